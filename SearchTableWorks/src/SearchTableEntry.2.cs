using SearchTableWorksEnums;
using System;

namespace SearchTableWorks
{
    /// <summary>
    /// Contains an entry of the search table
    /// </summary>
    public class SearchTableEntry
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTableEntry"/> class.
        /// </summary>
        /// <param name="productID">The product identifier.</param>
        /// <param name="languageID">The language identifier.</param>
        /// <param name="productPart">The product part.</param>
        /// <param name="searchCategory">The product part value category.</param>
        /// <param name="value">The product part value.</param>
        /// <param name="dependency">The dependency.</param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public SearchTableEntry(int productID, int languageID, ProductParts productPart, SearchCategories searchCategory, double value, object dependency)
             : this(productID, languageID, productPart, searchCategory, dependency)
        {
            // Value is set after the chained constructor has already set the key fields and the
            // dependency, so the numeric value sits on top of the same identity as an entry
            // without a value.
            Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTableEntry"/> class.
        /// </summary>
        /// <param name="productID">The product identifier.</param>
        /// <param name="languageID">The language identifier.</param>
        /// <param name="productPart">The product part.</param>
        /// <param name="searchCategory">The product part value category.</param>
        /// <param name="value">The product part value.</param>
        /// <param name="dependency">The dependency.</param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public SearchTableEntry(int productID, int languageID, ProductParts productPart, SearchCategories searchCategory, int value, object dependency)
            : this(productID, languageID, productPart, searchCategory, (double)value, dependency)
        {
            
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTableEntry"/> class.
        /// </summary>
        /// <param name="productID">The product identifier.</param>
        /// <param name="languageID">The language identifier.</param>
        /// <param name="productPart">The product part.</param>
        /// <param name="searchCategory">The search category.</param>
        /// <param name="valueRelatedDependency">The related dependency id</param>        
        /// <param name="dependency">The dependency.</param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public SearchTableEntry(int productID, int languageID, ProductParts productPart, SearchCategories searchCategory, int? valueRelatedDependency, object dependency)
            : this(productID, languageID, productPart, searchCategory, dependency)
        {
            // A null related dependency is stored as 0. This also overwrites the id the chained
            // constructor took from a non-string dependency, so the explicit argument wins.
            ValueRelatedDependency = valueRelatedDependency ?? 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTableEntry"/> class.
        /// </summary>
        /// <param name="productID">The product identifier.</param>
        /// <param name="languageID">The language identifier.</param>
        /// <param name="productPart">The product part.</param>
        /// <param name="searchCategory">The search category.</param>
        /// <param name="dependency">The dependency.</param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public SearchTableEntry(int productID, int languageID, ProductParts productPart, SearchCategories searchCategory, object dependency)
        {
            // Every constructor chains to this one, so a null dependency is rejected whichever
            // overload is used.
            if (dependency == null)
            {
                throw new ArgumentNullException("dependency");
            }

            ProductID = productID;
            LanguageID = languageID;
            SearchCategory = searchCategory;
            ProductPart = productPart;

            // A string dependency makes the entry a String type with ValueRelatedDependency 0. Any
            // other object is unboxed as an int, so a boxed long or double throws
            // InvalidCastException here.
            if (dependency is string)
            {
                ValueRelatedDependency = 0;
                DependencyType = DependencyTypes.String;

                Dependency = (string)dependency;
            }
            else
            {
                // Dependency stays null on this branch. Equals and GetHashCode then tell entries
                // apart by ValueRelatedDependency alone.
                ValueRelatedDependency = (int)dependency;

                // The dependency type depends on the search category, so SearchCategory must be
                // assigned before this switch. Any category not listed here is treated as a group.
                switch(SearchCategory)
                {
                    case SearchCategories.GeometryLuminaire: DependencyType = DependencyTypes.Geometry; break;
                    case SearchCategories.GeometryLamp: DependencyType = DependencyTypes.Geometry; break;
                    case SearchCategories.MaterialLuminaire: DependencyType = DependencyTypes.Material; break;
                    default: DependencyType = DependencyTypes.Group; break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        /// <value>
        /// The product identifier.
        /// </value>
        public int ProductID { get; }

        /// <summary>
        /// Gets the language identifier.
        /// </summary>
        /// <value>
        /// The language identifier.
        /// </value>
        public int LanguageID { get; }

        /// <summary>
        /// Gets the product part.
        /// </summary>
        /// <value>
        /// The product part.
        /// </value>
        public ProductParts ProductPart { get; }

        /// <summary>
        /// Gets the search category.
        /// </summary>
        /// <value>
        /// The search category.
        /// </value>
        public SearchCategories SearchCategory { get; }

        /// <summary>
        /// Gets the dependency type.
        /// </summary>
        /// <value>
        /// The dependency type.
        /// </value>
        public DependencyTypes DependencyType { get; }

        /// <summary>
        /// Gets the dependency.
        /// </summary>
        /// <value>
        /// The dependency.
        /// </value>
        public string Dependency { get; }

        /// <summary>
        /// Gets the related dependency id.
        /// </summary>
        /// <value>
        /// The related dependency.
        /// </value>
        public int ValueRelatedDependency { get;  }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value { get;  }


        /// <summary>
        /// Checks whether two SearchTableEntries are equally
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Value and DependencyType are left out of equality. Two entries that differ only in
            // Value count as duplicates, so a Contains check before Add keeps whichever was added
            // first.
            if (!(obj is SearchTableEntry entry))
            {
                return false;
            }

            return
                ProductID == entry.ProductID &&
                LanguageID == entry.LanguageID &&
                SearchCategory == entry.SearchCategory &&
                ProductPart == entry.ProductPart &&
                ValueRelatedDependency == entry.ValueRelatedDependency &&
                Dependency == entry.Dependency;
        }

        /// <summary>
        /// Get hash code of this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Overflow in the multiply-add wraps instead of throwing, even in a checked build.
            unchecked
            {
                // For example, ProductID 5 gives 17*23+5 = 396 after the first step. Each later
                // field multiplies the running total by 23 before it is added, so the order of
                // fields changes the result.
                int ht = 17;
                ht = ht * 23 + ProductID;
                ht = ht * 23 + LanguageID;
                ht = ht * 23 + SearchCategory.GetHashCode();
                ht = ht * 23 + ProductPart.GetHashCode();
                // The id is hashed only when Dependency is null, which matches equality: string
                // entries never carry an id, because it is always 0 on that branch.
                ht = ht * 23 + (Dependency?.GetHashCode() ?? ValueRelatedDependency);

                return ht;
            }
        }
    }
}
