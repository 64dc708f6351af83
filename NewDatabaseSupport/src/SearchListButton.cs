/*
 * A button that stands for one fixed Value within a product part and category. FillBox reads the
 * matching rows of a search table into a list of ArticleNodeId and text pairs. A click collects
 * the ids whose text equals Value, stores them in FoundIds and raises ItemChanged. Reset restores
 * FoundIds to every id read by FillBox and also raises ItemChanged. Which column supplies the text
 * depends on CategoryType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using SearchTableWorksEnums;

namespace NewDatabaseSupport
{
    public class SearchListButton :System.Windows.Forms.Button, ISearchControl
    {
        #region Fields

        /// <summary>
        /// One pair per matching row, ArticleNodeId with the cell text, so an id can appear more
        /// than once.
        /// </summary>
        readonly List<KeyValuePair<int, string>> _completeList;
        /// <summary>
        /// All ids read by FillBox, used by Reset as the unfiltered set.
        /// </summary>
        List<int> _foundIds;

        #endregion
        #region Construction

        public SearchListButton(ProductParts part, SearchCategories cat, CategoryType type) : this()
        {
            ProductPart = part;
            Category = cat;
            CategoryType = type;
        }
        public SearchListButton()
        {
            // Sets the defaults that the designer attributes on ResetItem and AutoSetDropDownWidth
            // describe.
            ResetItem = "*";
            AutoSetDropDownWidth = true;
            _completeList = new List<KeyValuePair<int, string>>();
        }

        #endregion

        #region Protected Methods

        protected override void OnClick(EventArgs e)
        {
            // ItemChanged is raised before base.OnClick, so its handlers run before the button's
            // Click handlers.
            IsSelected = true;
            // Example: pairs (5,"Red"), (7,"red") and (9,"Blue") with Value "RED" and
            // case-insensitive comparing give [5, 7]; no match gives an empty list.
            FoundIds = _completeList.FindAll(MatchValue).ConvertAll(GetKey);
            InvokeItemChanged(new SelectedItemChangedArgs(Value, ProductPart, Category, CategoryType, FoundIds, ResetAllOthers));
            base.OnClick(e);
        }

        #endregion

        #region Public Properties

        [DefaultValue("")]
        [Description("The value which is used as 'selected' for this control")]
        [Category("Own Properties")]
        public string Value { get; set; }

        [DefaultValue(false)]
        [Description("True if the value which is used as 'selected' for this control should be searched with case sensitive comparing, else false(default)")]
        [Category("Own Properties")]
        public bool ValueCompareCaseSensitive { get; set; }

        [DefaultValue(false)]
        [Description("False (default) for restricting the list to selected item and reset item when selection changes, else true")]
        [Category("Own Properties")]
        public bool SuppressRestriction { get; set; }


        public bool IsInitialized { get; private set; }

        [DefaultValue(false)]
        [Description("True for resetting all other SearchControls in the same container, else false (default)")]
        [Category("Own Properties")]
        public bool ResetAllOthers { get; set; }

        [DefaultValue(typeof(ProductParts), "ProductParts.None")]
        [Description("ProductPart of the Box")]
        [Category("Own Properties")]
        public ProductParts ProductPart { get; set; }
        [DefaultValue(typeof(SearchCategories), "SearchCategories.None")]
        [Description("Category of the Box")]
        [Category("Own Properties")]
        public SearchCategories Category { get; set; }
        [DefaultValue(typeof(CategoryType), "CategoryType.Text")]
        [Description("CategoryType enum of the Box")]
        [Category("Own Properties")]
        public CategoryType CategoryType { get; set; }
        [DefaultValue("*")]
        [Description("The * item text for resetting this box")]
        [Category("Own Properties")]
        public string ResetItem { get; set; }

        [DefaultValue(true)]
        [Description("True for self adjusting behavior, else false")]
        [Category("Own Properties")]
        public bool AutoSetDropDownWidth { get; set; }

        [Browsable(false)]
        public List<int> FoundIds { get; set; }

        [Browsable(false)]
        public bool IsSelected { get; set; }

        #endregion

        #region Public Events

        [Category("Own Events")]
        public event SelectedItemChangeHandler ItemChanged;

        #endregion

        #region Event Invoker

        void InvokeItemChanged(SelectedItemChangedArgs args)
        {
            if (ItemChanged != null)
                ItemChanged(this, args);
        }

        #endregion

        #region Public Methods

        public void FillBox(DataTable table)
        {
            string columnName = "Value";
            // Category types not listed here keep the "Value" column.
            switch (CategoryType)
            {
                case CategoryType.Text:
                    columnName = "Value";
                    break;
                case CategoryType.Numeric:
                    columnName = "NumericValue";
                    break;
                case CategoryType.ProductId:
                    columnName = "ID";
                    break;
            }

            // Uses '=' where NumericSearchTextBox uses LIKE; both compare the enum names as whole
            // strings.
            string filterStr = string.Format("ProductPart = '{0}' AND Category = '{1}'", ProductPart, Category);
            DataRow[] found = table.Select(filterStr);

            foreach (DataRow dr in found)
            {
                _completeList.Add(new KeyValuePair<int, string>(Convert.ToInt32(dr["ArticleNodeId"]),
                                                               (dr[columnName] ?? string.Empty).ToString()));
            }
            // Each FillBox call appends to _completeList, and _foundIds then holds every id in it.
            _foundIds = _completeList.ConvertAll(GetKey);

            IsInitialized = true;
        }
        public void Reset()
        {
            // Passes a copy, so a later change to FoundIds leaves the set read by FillBox intact.
            FoundIds = new List<int>(_foundIds);
            InvokeItemChanged(new SelectedItemChangedArgs(Value, ProductPart, Category, CategoryType, FoundIds,
                                                          ResetAllOthers));
        }

        public void Restrict(System.Collections.Generic.ICollection<int> remainingIds)
        {
        }

        #endregion

        #region Helpers

        bool MatchValue(KeyValuePair<int, string> kvp)
        {
            // string.Compare here is culture-sensitive, and its third argument means ignoreCase,
            // so the flag is inverted. A null Value equals only a null text, which FillBox never
            // stores.
            return string.Compare(Value, kvp.Value, !ValueCompareCaseSensitive) == 0;
        }

        private static int GetKey(KeyValuePair<int, string> a)
        {
            return a.Key;
        }

        #endregion
    }
}
