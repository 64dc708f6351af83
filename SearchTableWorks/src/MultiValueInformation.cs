using SearchTableWorksEnums;

namespace SearchTableWorks
{
    /// <summary>
    /// A part and category whose several values of one article are joined with a delimiter in
    /// one cell of the wide article table.
    /// </summary>
    public class MultiValueInformation
    {
        public MultiValueInformation(ProductParts productPart, SearchCategories searchCategory, string delimiter)
        {
            ProductPart = productPart;
            SearchCategory = searchCategory;
            Delimiter = delimiter;
        }

        public ProductParts ProductPart { get; }
        public SearchCategories SearchCategory { get; }
        public string Delimiter { get; }

        /// <summary>
        /// How many values were joined into cells while the table was built.
        /// </summary>
        public int PrintedItems { get; set; }

        /// <summary>
        /// Whether further values are joined; when off, the last value read replaces the cell.
        /// </summary>
        public bool CanBePrinted { get; set; } = true;
    }
}
