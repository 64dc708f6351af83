/*
 * A combo box that filters articles by one product part and category: FillBox reads search table
 * rows, keeps this box's values keyed by article node id, and lists each distinct value once after
 * a reset item. Picking a value narrows the list to the reset item and that value, gathers the
 * matching ids into FoundIds and raises ItemChanged; picking the reset item rebuilds the full
 * list. Restrict lets a caller show only the values of given ids. The counter
 * _allowSelectedItemChangedEvent is lowered around each internal change of Items or SelectedIndex,
 * so those changes neither rebuild the list nor raise ItemChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SearchTableWorksEnums;

namespace NewDatabaseSupport
{
    [DesignerCategory("Component")]
    public partial class SearchBox : ComboBox, ISearchControl
    {
        #region fields
        private List<KeyValuePair<int, string>> _completeList;
        /// <summary>
        /// Zero means selection changes are handled; each internal edit lowers it and raises it
        /// back afterwards, so a nonzero value marks a change made by this class itself.
        /// </summary>
        private int _allowSelectedItemChangedEvent; //some methods work with clearing, insertion, etc. so this is just a locker for those methods
        /// <summary>
        /// Article node ids whose values may appear in the list; InnerRestrict sorts it so
        /// AddValues can binary search it.
        /// </summary>
        private List<int> _foundIds;
        private int _maxItemWidth;
        /// <summary>
        /// FillBox puts every distinct id of the table here, including ids whose rows belong to
        /// other parts or categories.
        /// </summary>
        private List<int> _allArticleNodeIds; // contains all article node ids (needed to filter DataGridView if all items selected)
        #endregion fields

        #region constructor
        /// <summary>
        /// Chains to the parameterless constructor first, so the reset item, width setting and
        /// KeyDown handler are in place before part, category and type are set.
        /// </summary>
        public SearchBox(ProductParts part, SearchCategories cat, CategoryType type) : this()
        {
            ProductPart = part;
            Category = cat;
            CategoryType = type;
        }

        private string _selectedText = string.Empty;
        public SearchBox()
        {
            ResetItem = "*";
            AutoSetDropDownWidth = true;
            InitializeComponent();
            _completeList = new List<KeyValuePair<int, string>>();

            this.KeyDown += new KeyEventHandler(this.KeyIsPressed);
        }

        private void KeyIsPressed(object sender, KeyEventArgs e)
        {
            // FindString returns the first item that starts with the typed text, ignoring case, or
            // -1; with -1 nothing is selected, which the change handler treats as the reset item.
            if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                this.SelectedIndex = this.FindString(this.Text);
            }
        }
        #endregion constructor

        #region properties
        [DefaultValue(false), Category("Own Properties"),
         Description("False (default) for restricting the list to selected item and reset item " + "when selection changes, else true")]
        public bool SuppressRestriction { get; set; }

        public bool IsInitialized { get; private set; }

        [DefaultValue(false), Category("Own Properties"),
         Description("True for resetting all other SearchControls in the same container, else false (default)")]
        public bool ResetAllOthers { get; set; }

        [DefaultValue(typeof(ProductParts), "ProductParts.None"), Category("Own Properties"),
        Description("ProductPart of the Box")]
        public ProductParts ProductPart { get; set; }

        [DefaultValue(typeof(SearchCategories), "SearchCategories.None"), Category("Own Properties"),
         Description("Category of the Box")]
        public SearchCategories Category { get; set; }

        [DefaultValue(typeof(CategoryType), "CategoryType.Text"), Category("Own Properties"),
         Description("CategoryType enum of the Box")]
        public CategoryType CategoryType { get; set; }

        [DefaultValue("*"), Category("Own Properties"),
         Description("The * item text for resetting this box")]
        public string ResetItem { get; set; }

        [DefaultValue(true), Category("Own Properties")]
        [Description("True for self adjusting behavior, else false")]
        public bool AutoSetDropDownWidth { get; set; }

        [Category("Own Events")]
        public event SelectedItemChangeHandler ItemChanged;

        [Browsable(false)]
        public List<int> FoundIds { get; private set; }

        [Browsable(false)]
        public bool IsSelected { get; set; }

        public bool MaxItemsLimitReached { get; private set; }
        #endregion properties

        #region methods
        public void FillBox(DataTable table)
        {
            if (table == null)  return; // return empty box
            string column = "Value"; // which column to search data: text value column or numeric value column
            switch (CategoryType)
            {
                case CategoryType.Text:
                    column = "Value";
                    break;
                case CategoryType.Numeric:
                    column = "NumericValue";
                    break;
                case CategoryType.Id:
                    column = "ID";
                    break;
                default:
                    break;
            }
            // A missing column returns before the list or IsInitialized is touched, so the earlier
            // contents stay.
            if (!table.Columns.Contains(column)) return; // return empty box if needed column isn't available
            _allArticleNodeIds = new List<int>();
            var helper = new Dictionary<int, short>();
            _completeList.Clear();
            string targetPart = ProductPart.ToString();
            string targetCat = Category.ToString();

            // Each distinct article id is recorded once from any row, but only rows whose part and
            // category text equal this box's enum names give values; a DBNull value becomes an
            // empty string.
            foreach (DataRow row in table.Rows)
            {
                int articleNodeId = Convert.ToInt32(row["ArticleNodeId"]); // To Int
                string part = Convert.ToString(row["ProductPart"]);
                string cat = Convert.ToString(row["Category"]);
                if (!helper.ContainsKey(articleNodeId))
                {
                    helper.Add(articleNodeId, 0);
                    _allArticleNodeIds.Add(articleNodeId);
                }
                if (targetPart != part || targetCat != cat)
                    continue;
                var value = row[column] == DBNull.Value ? String.Empty : Convert.ToString(row[column]);
                _completeList.Add(new KeyValuePair<int, string>(articleNodeId, value));
            }
            IsInitialized = true;
            // Null lists the values of all article ids and quietly selects the reset item.
            Restrict(null);
        }

        public void Reset()
        {
            // Setting SelectedIndex to 0 when it already is 0 raises no change, so the handler is
            // called directly to rebuild the list and raise ItemChanged; an empty box does
            // nothing.
            if (Items.Count > 0)
            {
                if (SelectedIndex == 0)
                {
                    OnSelectedIndexChanged(null);
                }
                else
                {
                    SelectedIndex = 0;
                }
            }
        }

        public void Restrict(ICollection<int> remainingIds)
        {
            InnerRestrict(remainingIds);
            // With the counter lowered, selecting the reset item skips the handler's logic, so a
            // restriction never raises ItemChanged; the base SelectedIndexChanged event still
            // fires.
            _allowSelectedItemChangedEvent--;
            SelectedIndex = 0;
            _allowSelectedItemChangedEvent++;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                _completeList.Clear();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region event overrides
        protected override void InitLayout()
        {
            base.InitLayout();
            // The drop-down width starts from the reset item's text width, and AddValues only
            // widens it from there.
            if (!DesignMode)
                _maxItemWidth = TextRenderer.MeasureText(ResetItem, Font).Width;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // For a value, unless SuppressRestriction is set, the list shrinks to the reset item
            // plus the choice: picking "B" from "*","A","B" leaves "*","B" at index 1, and
            // FoundIds gets the id of every entry whose text equals "B" exactly. For the reset
            // item or no selection, the full list is rebuilt and FoundIds holds all ids.
            if (_allowSelectedItemChangedEvent == 0)
            {
                _selectedText = (SelectedItem ?? ResetItem).ToString();
                
                if (_selectedText != ResetItem)
                {
                    if (!SuppressRestriction)
                    {
                        _allowSelectedItemChangedEvent--;
                        Items.Clear();
                        Items.Add(ResetItem);
                        Items.Add(_selectedText);
                        SelectedIndex = 1;
                        _allowSelectedItemChangedEvent++;
                    }
                    IsSelected = true;
                    // An id appears more than once here if several of its entries carry the same
                    // text.
                    FoundIds = _completeList.FindAll(MatchValue).ConvertAll(GetKey);
                }
                else
                {
                    IsSelected = false;
                    // This takes effect because the counter is still zero here; it lists the
                    // values of all ids again.
                    Restrict(null);
                    FoundIds = new List<int>(_allArticleNodeIds ?? new List<int>());
                }
                if(ItemChanged != null)
                    ItemChanged(this, new SelectedItemChangedArgs(_selectedText, ProductPart, Category, CategoryType, FoundIds, ResetAllOthers));
            }
            base.OnSelectedIndexChanged(e);
        }
        #endregion event overrides

        #region helper methods
        private bool MatchValue(KeyValuePair<int, string> kvp)
        {
            return _selectedText == kvp.Value;
        }

        /// <summary>
        /// will only restrict when _allowSelectedItemChangedEvent is zero
        /// </summary>
        /// <param name="remainingIds"></param>
        private void InnerRestrict(ICollection<int> remainingIds)
        {
            // Does nothing while another internal change is under way. Null needs
            // _allArticleNodeIds from FillBox, and a non-null collection needs _foundIds from an
            // earlier null call.
            if (_allowSelectedItemChangedEvent == 0)
            {
                _allowSelectedItemChangedEvent--;
                if (remainingIds == null) // this parameter must be optional but not in C#5.0
                    _foundIds = new List<int>(_allArticleNodeIds);
                else
                {
                    _foundIds.Clear();
                    _foundIds.AddRange(remainingIds);
                }

                // Numeric values are sorted as numbers and rewritten with format G in the current
                // culture, so "10.50" becomes "10.5"; values that do not parse keep their text and
                // go last. Because _completeList itself is rewritten, later matches compare
                // against these strings.
                if (CategoryType == CategoryType.Numeric)
                {
                    var tempList = new List<KeyValuePair<int, double>>();
                    var unparsed = new List<KeyValuePair<int, string>>();
                    foreach (var kvp in _completeList)
                    {
                        double number;
                        if (double.TryParse(kvp.Value, out number))
                            tempList.Add(new KeyValuePair<int, double>(kvp.Key, number));
                        else
                            unparsed.Add(kvp);
                    }
                    var sorted = tempList.OrderBy(x => x.Value);
                    _completeList.Clear();
                    foreach (var kvp in sorted)
                    {
                        _completeList.Add(new KeyValuePair<int, string>(kvp.Key, kvp.Value.ToString("G")));
                    }
                    _completeList.AddRange(unparsed);
                }
                else //CategoryType == CategoryType.Id || CategoryType == CategoryType.Text)
                {
                    // Text and Id values sort as strings, so an id "10" comes before "9".
                    var sorted = _completeList.OrderBy(x => x.Value);
                    _completeList = new List<KeyValuePair<int, string>>(sorted);
                }
                Items.Clear();
                // Sorted so AddValues can use BinarySearch.
                _foundIds.Sort();
                _completeList.ForEach(AddValues);
                Items.Insert(0, ResetItem);
                // Widens the drop-down when the widest item would not fit beside the scroll bar:
                // Width 120, scroll bar 17 and widest 110 give 110 >= 103, so DropDownWidth
                // becomes 127. The width is never reduced.
                if (AutoSetDropDownWidth && _maxItemWidth >= (Width - SystemInformation.VerticalScrollBarWidth))
                    DropDownWidth = _maxItemWidth + SystemInformation.VerticalScrollBarWidth;
                _allowSelectedItemChangedEvent++;
            }
        }

        private void AddValues(KeyValuePair<int, string> pair)
        {
            try
            {
                // Items.Contains keeps each text once, even when several ids share it.
                if (!Items.Contains(pair.Value) && _foundIds.BinarySearch(pair.Key) >= 0)
                {
                    Items.Add(pair.Value);
                    if (AutoSetDropDownWidth)
                    {
                        var textWidth = (SizeF)TextRenderer.MeasureText(pair.Value, Font);
                        if (textWidth.Width > _maxItemWidth)
                            _maxItemWidth = (int)textWidth.Width;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Running out of memory skips only this item and sets the flag; later items are
                // still tried.
                MaxItemsLimitReached = true;
            }
        }

        /// <summary>
        /// Used with ConvertAll to turn matching entries into their article ids.
        /// </summary>
        private static int GetKey(KeyValuePair<int, string> a) { return a.Key; }
        #endregion helper methods
        #endregion methods
    }
}
