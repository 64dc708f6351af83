/*
 * Contract shared by the search controls. Each box is bound to one product part and category and
 * gets its rows through FillBox. It reports the article ids that match its value in FoundIds and
 * through ItemChanged. Reset clears it, and Restrict narrows it to the ids left by other boxes.
 * NumericSearchTextBox and SearchListButton implement it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using SearchTableWorksEnums;

namespace NewDatabaseSupport
{
    public interface ISearchControl
    {
        #region Public Events

        [Category("Own Events")]
        event SelectedItemChangeHandler ItemChanged;

        #endregion

        #region Public Properties

        [DefaultValue(false)]
        [Description("False (default) for restricting the list to selected item and reset item when selection changes, else true")]
        [Category("Own Properties")]
        bool SuppressRestriction { get; set; }

        /// <summary>
        /// In both implementations this turns true only once FillBox has run, and
        /// NumericSearchTextBox ignores text changes until then.
        /// </summary>
        bool IsInitialized { get; }

        [DefaultValue(false)]
        [Description("True for resetting all other SearchControls in the same container, else false (default)")]
        [Category("Own Properties")]
        bool ResetAllOthers { get; set; }

        [DefaultValue(typeof(ProductParts), "ProductParts.None")]
        [Description("ProductPart of the Box")]
        [Category("Own Properties")]
        ProductParts ProductPart { get; set; }
        [DefaultValue(typeof(SearchCategories), "SearchCategories.None")]
        [Description("Category of the Box")]
        [Category("Own Properties")]
        SearchCategories Category { get; set; }
        [DefaultValue(typeof(CategoryType), "CategoryType.Text")]
        [Description("CategoryType enum of the Box")]
        [Category("Own Properties")]
        CategoryType CategoryType { get; set; }

        [DefaultValue("*")]
        [Description("The * item text for resetting this box")]
        [Category("Own Properties")]
        string ResetItem { get; set; }


        [DefaultValue(true)]
        [Description("True for self adjusting behavior, else false")]
        [Category("Own Properties")]
        bool AutoSetDropDownWidth { get; set; }

        [Browsable(false)]
        List<int> FoundIds { get; }

        [Browsable(false)]
        bool IsSelected { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Both implementations pick their rows by ProductPart and Category, so those properties
        /// should be set before this call.
        /// </summary>
        void FillBox(DataTable table);
        void Reset();
        /// <summary>
        /// NumericSearchTextBox uses the ids only to narrow its autocomplete list; the FoundIds it
        /// reports stay as they are.
        /// </summary>
        void Restrict(System.Collections.Generic.ICollection<int> remainingIds);

        #endregion
    }
}
