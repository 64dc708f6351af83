/*
 * Carries the data of the two search events. SelectedItemChangedArgs reports which box changed:
 * its value, product part, category, category type and the article ids it found.
 * SelectionChangedArgs carries the ids still left after a selection. NumericSearchTextBox and
 * SearchListButton build SelectedItemChangedArgs when their value changes or they are reset, and
 * pass them to handlers through SelectedItemChangeHandler.
 */
using System.Collections.Generic;
using SearchTableWorksEnums;

namespace NewDatabaseSupport
{
    public delegate void SelectionChangedHandler(object sender, SelectionChangedArgs args);
    public delegate void SelectedItemChangeHandler(object sender, SelectedItemChangedArgs args);

    /// <summary>
    /// Container for changed items and found productIds
    /// </summary>
    public class SelectedItemChangedArgs
    {
        #region Construction

        /// <summary>
        /// Copies artIds into a new list, so later changes to the caller's collection do not reach
        /// the event. ArticleStrings stays null with this overload, and a null artIds makes the
        /// List constructor throw.
        /// </summary>
        public SelectedItemChangedArgs(string value, ProductParts part, SearchCategories cat, CategoryType type, IEnumerable<int> artIds)
        {
            Value = value;
            ProdPart = part;
            Category = cat;
            CategoryType = type;
            ArticleIds = new System.Collections.Generic.List<int>(artIds);
        }

        /// <summary>
        /// String counterpart of the overload above: it fills ArticleStrings and leaves ArticleIds
        /// null, so handlers must check which of the two is set.
        /// </summary>
        public SelectedItemChangedArgs(string value, ProductParts part, SearchCategories cat, CategoryType type, IEnumerable<string> artIds)
        {
            Value = value;
            ProdPart = part;
            Category = cat;
            CategoryType = type;
            ArticleStrings = new System.Collections.Generic.List<string>(artIds);
        }

        /// <summary>
        /// Chains to the five-argument overload first and then sets the flag; the overloads without
        /// resetAllOthers leave it false.
        /// </summary>
        public SelectedItemChangedArgs(string value, ProductParts part, SearchCategories cat, CategoryType type, IEnumerable<int> artIds, bool resetAllOthers):this(value, part, cat, type, artIds)
        {
            ResetAllOthers = resetAllOthers;
        }
        public SelectedItemChangedArgs(string value, ProductParts part, SearchCategories cat, CategoryType type, IEnumerable<string> artIds, bool resetAllOthers):this(value, part, cat, type, artIds)
        {
            ResetAllOthers = resetAllOthers;
        }

        #endregion

        #region Public Properties

        public string Value { get; private set; }
        public ProductParts ProdPart { get; private set; }
        public SearchCategories Category { get; private set; }
        public CategoryType CategoryType { get; private set; }

        public System.Collections.Generic.List<int> ArticleIds { get; private set; }
        public System.Collections.Generic.List<string> ArticleStrings { get; private set; }
        public bool ResetAllOthers { get; private set; }

        #endregion
    }

    public class SelectionChangedArgs
    {
        #region Public Properties

        public System.Collections.Generic.List<int> RemainingIds { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so later changes to that list show
        /// through RemainingIds.
        /// </summary>
        public SelectionChangedArgs(System.Collections.Generic.List<int> remainingIds)
        {
            this.RemainingIds = remainingIds;
        }

        #endregion
    }
}
