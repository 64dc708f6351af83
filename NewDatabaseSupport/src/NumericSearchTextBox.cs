/*
 * A text box that searches numeric values. FillBox keeps a copy of the search table. Each text
 * change parses the text as a number, collects the distinct ArticleNodeId values of rows with the
 * same product part, category and NumericValue, stores them in FoundIds and raises ItemChanged.
 * Clearing the text resets the box to every id in its table and raises ItemChanged with them. When
 * autocomplete is on, the box suggests the distinct NumericValue texts of its rows, and Restrict
 * narrows those suggestions to the given ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using SearchTableWorksEnums;

namespace NewDatabaseSupport
{
    public class NumericSearchTextBox:TextBox, ISearchControl
    {
        /// <summary>
        /// Last number parsed from the text; a failed parse leaves the previous number in place.
        /// </summary>
        private double _value;
        DataTable _searchTable;
        bool _useSearchTableAutocomplete;
        System.Collections.Generic.List<int> _foundIds;

        #region Public Events

        public event SelectedItemChangeHandler ItemChanged;

        #endregion

        #region Public Properties

        public bool SuppressRestriction { get; set; }
        public bool IsInitialized { get; private set; }
        public bool UseSearchTableAutocomplete
        {
            get { return _useSearchTableAutocomplete; }
            set
            {
                _useSearchTableAutocomplete = value;
                // Rebuilds the suggestion list at once; before FillBox has run this does nothing.
                InitAutocomplete();
            }
        }
        public bool ResetAllOthers { get; set; }
        public SearchTableWorksEnums.ProductParts ProductPart { get; set; }
        public SearchTableWorksEnums.SearchCategories Category { get; set; }
        public SearchTableWorksEnums.CategoryType CategoryType
        {
            get { return CategoryType.Numeric; }
            set
            {
                // Only Numeric is accepted and any other value throws; the getter always reports
                // Numeric.
                if (value != CategoryType.Numeric)
                    throw new NotSupportedException("The category type of this control must be numeric");
            }
        }
        public string ResetItem { get; set; }
        public bool AutoSetDropDownWidth { get; set; }
        public System.Collections.Generic.List<int> FoundIds
        {
            get { return _foundIds; }
            private set { _foundIds = value; }
        }
        public bool IsSelected { get; set; }
        #endregion

        #region Construction

        public NumericSearchTextBox()
        {
            CategoryType = CategoryType.Numeric;
            // Every text change, including the one Reset makes by clearing the text, runs
            // ValueChanged.
            TextChanged += (sender, args) => ValueChanged();
        }

        #endregion

        #region Public Methods

        public void FillBox(System.Data.DataTable table)
        {
            // Works on a copy, so later changes to the caller's table are not seen here.
            _searchTable = table.Copy();
            IsInitialized = true;
            InitAutocomplete();
        }

        void InitAutocomplete(System.Collections.Generic.ICollection<int> remainingIds = null)
        {
            if (UseSearchTableAutocomplete && IsInitialized)
            {
                // LIKE without wildcards compares the enum names, taken from their ToString, as
                // whole strings.
                string filterStr = string.Format("ProductPart LIKE '{0}' AND Category LIKE '{1}'",
                                                 ProductPart, Category);
                var rows = _searchTable.Select(filterStr);
                var list = new System.Collections.Generic.List<string>();
                foreach (DataRow row in rows)
                {
                    // With remainingIds, rows of other articles are skipped; without it, every row
                    // of this part and category counts.
                    if (remainingIds != null)
                    {
                        int id = Convert.ToInt32(row["ArticleNodeId"]);
                        if (!remainingIds.Contains(id))
                            continue;
                    }
                    string t = Convert.ToString(row["NumericValue"]);
                    if (list.Contains(t) == false)
                        list.Add(t);
                }
                this.AutoCompleteCustomSource.Clear();
                this.AutoCompleteCustomSource.AddRange(list.ToArray());
                this.AutoCompleteSource = AutoCompleteSource.CustomSource;
            }
        }
        public void Reset()
        {
            // If the text was not empty, this assignment fires TextChanged. ValueChanged then
            // calls Reset again and raises ItemChanged before the rest of this method runs.
            this.Text = string.Empty;
            // Select with no filter returns every row of the copied table, so FoundIds becomes
            // every distinct id, whatever its part and category.
            var rows = _searchTable.Select();
            var list = new System.Collections.Generic.List<int>();
            foreach (DataRow row in rows)
            {
                var id = Convert.ToInt32(row["ArticleNodeId"]);
                if (!list.Contains(id))
                    list.Add(id);
            }
            FoundIds = list;
            IsSelected = false;
            InitAutocomplete();
        }
        public void Restrict(System.Collections.Generic.ICollection<int> remainingIds)
        {
            InitAutocomplete(remainingIds);
        }

        #endregion

        #region Value change

        void ValueChanged()
        {
            if (!IsInitialized)
                return;
            //empty?
            if (Text == string.Empty)
            {
                Reset();
                if (ItemChanged != null)
                    ItemChanged(this, new SelectedItemChangedArgs(string.Empty, ProductPart, Category, CategoryType, FoundIds));
                return;
            }
            // The box is marked selected even when the text is not a number; in that case FoundIds
            // and the event stay as they were.
            IsSelected = true;
            double parsed;
            // The text is parsed with the current culture but written into the filter with the
            // invariant culture, so the filter always uses a dot: in a culture that uses a dot,
            // text 2.5 gives "NumericValue=2.5".
            if (!double.TryParse(Text, out parsed))
                return;
            _value = parsed;
            string filterStr = string.Format("ProductPart LIKE '{0}' AND Category LIKE '{1}' AND NumericValue={2}",
                                             ProductPart, Category,
                                             _value.ToString(CultureInfo.InvariantCulture));
            var rows = _searchTable.Select(filterStr);
            var list = new System.Collections.Generic.List<int>();
            foreach (DataRow row in rows)
            {
                int id = Convert.ToInt32(row["ArticleNodeId"]);
                // List.Contains keeps ids distinct: rows with ids 4, 4, 9 give [4, 9].
                if (!list.Contains(id))
                    list.Add(id);
            }
            FoundIds = list;

            if (ItemChanged != null)
                ItemChanged(this, new SelectedItemChangedArgs(string.Empty, ProductPart, Category, CategoryType, FoundIds));
        }

        #endregion
    }
}
