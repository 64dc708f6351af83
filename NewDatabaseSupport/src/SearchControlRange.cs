/*
 * A search criterion that selects articles whose NumericValue lies between a typed lower and upper
 * bound, for rows matching the control's ProductPart and Category. FillBox keeps a copy of the
 * table and the distinct ArticleNodeId values. Typing arms a timer, and once no edit has come for
 * Interval milliseconds, or a box is validated, OnSelectionChanged parses the bounds, queries the
 * copy and raises ItemChanged with the matching ids. Reset drops the bounds and restores all ids,
 * while Restrict only narrows the autocomplete lists. ArrangeControls places the labels and boxes
 * by ContentAlignment or by fixed box edges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace NewDatabaseSupport
{
    public partial class SearchControlRange : UserControl, ISearchControl
    {
        #region Fields

        /// <summary>
        /// Holds 0 until set. 0 matches no ContentAlignment member, so the alignment-based left
        /// placement and SetControlTop leave positions unchanged.
        /// </summary>
        private ContentAlignment _contentAlignment;

        /// <summary>
        /// Left edge of the lower box and right edge of the upper box, both relative to this
        /// control. ArrangeControls pins the boxes to them when the left edge is above 0 and the
        /// right edge is beyond the left.
        /// </summary>
        private int _leftBoxLeftPosition;

        private int _rightBoxRightPosition;

        /// <summary>
        /// Containing the article ids which are the result of this searching criterion 
        /// (after filtering them in each searching step).
        /// </summary>
        private List<int> _foundArticleIds;

        /// <summary>
        /// Private copy of the table given to FillBox; every query and autocomplete list reads from
        /// it.
        /// </summary>
        private DataTable _searchTable;

        /// <summary>
        /// Bounds of the last executed search after margins, used to skip repeating the same query.
        /// </summary>
        private double _lastLower;

        private double _lastUpper;

        private AutoCompleteMode _autoCompleteMode;

        private bool _useSearchTableAutocomplete;

        #endregion Fields

        #region Constructors

        public SearchControlRange()
        {
            InitializeComponent();

            // Double buffering limits flicker while the children are moved.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            TextBoxesTotalWidth = 200;
            UpperValueMargin = 0.0;
            LowerValueMargin = 0.0;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Fraction added to the upper bound before querying; with 0.1, an upper bound of 200
        /// becomes 220.
        /// </summary>
        [Category("SearchControlRange")]
        public double UpperValueMargin { get; set; }

        /// <summary>
        /// Fraction subtracted from the lower bound before querying; with 0.1, 100 becomes 90.
        /// </summary>
        [Category("SearchControlRange")]
        public double LowerValueMargin { get; set; }

        /// <summary>
        /// Exposed in the parent's coordinates. With Location.X 50, setting 120 stores 70 and
        /// reading returns 120; setting does not rearrange.
        /// </summary>
        public int LeftBoxLeftPosition
        {
            get { return _leftBoxLeftPosition + Location.X; }
            set { _leftBoxLeftPosition = value - Location.X; }
        }

        public int RightBoxRightPosition
        {
            get { return _rightBoxRightPosition + Location.X; }
            set { _rightBoxRightPosition = value - Location.X; }
        }

        private int _horizontalDistance = 4;

        [Category("SearchControlRange")]
        public int HorizontalDistance
        {
            get { return _horizontalDistance; }
            // Negative values are ignored and the old distance stays.
            set { if (value < 0) { return; } else { _horizontalDistance = value; } }
        }

        [Category("SearchControlRange")]
        public ContentAlignment ContentAlignment
        {
            get { return _contentAlignment; }
            set { _contentAlignment = value; ArrangeControls(); }
        }

        /// <summary>
        /// Width that both boxes, the 'to' label and its two gaps should fit in. Values of 0 or
        /// less disable the shrinking in the alignment layout.
        /// </summary>
        [Category("SearchControlRange")]
        public int TextBoxesTotalWidth { get; set; }

        [Category("SearchControlRange")]
        public string TextFrom { get { return lblFrom.Text; } set { lblFrom.Text = value; ArrangeControls(); } }

        [Category("SearchControlRange")]
        public string TextTo { get { return lblTo.Text; } set { ArrangeControls(); lblTo.Text = value; } }

        [Category("SearchControlRange")]
        public string TextUnit { get { return lblUnit.Text; } set { ArrangeControls(); lblUnit.Text = value; } }

        private int _interval = 1000;

        /// <summary>
        /// Quiet time in milliseconds after the last edit before a search runs; zero or negative
        /// values are ignored.
        /// </summary>
        [Category("SearchControlRange")]
        public int Interval
        { get { return _interval; } set { _interval = value > 0 ? value : _interval; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// First sets each child's top against the tallest child, then places the lefts from the
        /// fixed box edges or from ContentAlignment. Box widths only shrink here: each becomes half
        /// of TextBoxesTotalWidth minus the 'to' label and two gaps. Example: 200, a 16 wide label
        /// and distance 4 give (200 - 16 - 8) / 2 = 88.
        /// </summary>
        public void ArrangeControls()
        {
            int h = GetMaxValue(new[] { lblFrom.Height, lblTo.Height, lblUnit.Height, txtLower.Height, txtUpper.Height });

            SetControlTop(lblFrom, h);
            SetControlTop(lblTo, h);
            SetControlTop(lblUnit, h);
            SetControlTop(txtLower, h);
            SetControlTop(txtUpper, h);

            // Fixed-edge layout: the boxes sit on the stored edges, the From and unit labels go
            // outside them, and the 'to' label is centred in the gap.
            if (_leftBoxLeftPosition > 0 && _rightBoxRightPosition > _leftBoxLeftPosition)
            {
                int boxWidth = txtUpper.Right - txtLower.Left - lblTo.Width + 2 * _horizontalDistance;
                // Shrinks only when the boxes' current span is wider than the space between the
                // fixed edges.
                if (boxWidth > _rightBoxRightPosition - _leftBoxLeftPosition)
                {
                    boxWidth = TextBoxesTotalWidth - lblTo.Width - 2 * _horizontalDistance;
                    txtLower.Width = boxWidth / 2;
                    txtUpper.Width = boxWidth / 2;
                }
                txtLower.Left = _leftBoxLeftPosition;
                lblFrom.Left = txtLower.Left - lblFrom.Width - _horizontalDistance;
                txtUpper.Left = _rightBoxRightPosition - txtUpper.Width;
                lblUnit.Left = txtUpper.Right + _horizontalDistance;
                lblTo.Left = txtLower.Right + (txtUpper.Left - txtLower.Right - lblTo.Width) / 2;
                return;
            }

            if (TextBoxesTotalWidth > 0)
            {
                // Shrinks only when the boxes and the 'to' label already span more than
                // TextBoxesTotalWidth.
                int boxWidth = txtUpper.Right - txtLower.Left - lblTo.Width;
                if (boxWidth > TextBoxesTotalWidth)
                {
                    boxWidth = TextBoxesTotalWidth - lblTo.Width - 2 * _horizontalDistance;
                    txtLower.Width = boxWidth / 2;
                    txtUpper.Width = boxWidth / 2;
                }
            }

            switch (ContentAlignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    {
                        lblFrom.Left = 0;
                        txtLower.Left = lblFrom.Right + _horizontalDistance;
                        lblTo.Left = txtLower.Right + _horizontalDistance;
                        txtUpper.Left = lblTo.Right + _horizontalDistance;
                        lblUnit.Left = txtUpper.Right + _horizontalDistance;
                        break;
                    }

                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    {
                        // Right alignment is built from the unit label leftwards.
                        lblUnit.Left = Width - lblUnit.Width;
                        txtUpper.Left = lblUnit.Left - txtUpper.Width - _horizontalDistance;
                        lblTo.Left = txtUpper.Left - lblTo.Width - _horizontalDistance;
                        txtLower.Left = lblTo.Left - txtLower.Width - _horizontalDistance;
                        lblFrom.Left = txtLower.Left - lblFrom.Width - _horizontalDistance;
                        break;
                    }

                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.TopCenter:
                    {
                        // Sums all five widths and five gaps; From starts at half the remaining
                        // width. A 391 wide control with a 300 total starts at 45.
                        int totalWidth = lblUnit.Width + lblTo.Width + lblFrom.Width + txtLower.Width + txtUpper.Width + 5 * _horizontalDistance;
                        lblFrom.Left = (int)(Width - totalWidth) / 2;
                        txtLower.Left = lblFrom.Right + _horizontalDistance;
                        lblTo.Left = txtLower.Right + _horizontalDistance;
                        txtUpper.Left = lblTo.Right + _horizontalDistance;
                        lblUnit.Left = txtUpper.Right + _horizontalDistance;
                    }
                    break;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ArrangeControls();
        }

        /// <summary>
        /// Top band: centred within the tallest child's height at the top. Bottom band: the same
        /// band at the bottom. Middle: centred in the whole control. With Height 24, band 20 and a
        /// 13 high label, these give 3, 7 and 5.
        /// </summary>
        private void SetControlTop(Control control, int maxControlHeight)
        {
            switch (ContentAlignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    control.Top = (int)(maxControlHeight - control.Height) / 2;
                    break;

                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    control.Top = Height - maxControlHeight + (int)(maxControlHeight - control.Height) / 2;
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    control.Top = (int)(Height - control.Height) / 2;
                    break;
            }
        }

        /// <summary>
        /// Returns -1 for an empty array, otherwise the largest value.
        /// </summary>
        private static int GetMaxValue(int[] values)
        {
            if (values.Length < 1) { return -1; }
            int max = values[0];
            for (int i = 0; i < values.Length; i++)
            {
                max = max < values[i] ? values[i] : max;
            }
            return max;
        }

        /// <summary>
        /// Child fonts are set explicitly, and the layout is redone because child sizes follow the
        /// font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            lblFrom.Font = Font;
            lblTo.Font = Font;
            lblUnit.Font = Font;
            txtLower.Font = Font;
            txtUpper.Font = Font;
            ArrangeControls();
        }

        private void SearchControlRange_Load(object sender, EventArgs e)
        {
            ArrangeControls();
        }

        /// <summary>
        /// Clears the id list and, for a null table, stops there. Otherwise it copies the table and
        /// collects each ArticleNodeId once, in row order. It then makes all of them the current
        /// result, marks the control initialized and builds the autocomplete lists.
        /// </summary>
        public void FillBox(DataTable table)
        {
            _allArticleIds.Clear();

            if (table == null)
            { return; }

            _searchTable = table.Copy();

            foreach (DataRow row in _searchTable.Rows)
            {
                int articleId = Convert.ToInt32(row["ArticleNodeId"]);
                if (!_allArticleIds.Contains(articleId))
                {
                    _allArticleIds.Add(articleId);
                }
            }

            _foundArticleIds = new List<int>(_allArticleIds);

            IsInitialized = true;

            InitAutocomplete();
        }

        /// <summary>
        /// Commas become dots and parsing uses the invariant culture, so '1,5' and '1.5' both give
        /// 1.5. Text that does not parse, including empty text, yields false and 0.
        /// </summary>
        private static bool ParseToDouble(string text, out double value)
        {
            bool success = true;
            try
            { value = double.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture); }
            catch (Exception)
            {
                value = 0;
                success = false;
            }
            return success;
        }

        /// <summary>
        /// DateTime ticks of the last edit in either box; -1 means no edit is waiting for a search.
        /// </summary>
        private long _lastTextChangedTimeStamp = -1;

        private readonly List<int> _allArticleIds = new List<int>();

        /// <summary>
        /// True until a search runs after Reset; it forces that query even when the bounds equal
        /// the stored ones.
        /// </summary>
        private bool _firstSearch = true;

        /// <summary>
        /// Invalid text counts as no bound. With neither bound the control resets and reports all
        /// ids.
        /// </summary>
        private void OnSelectionChanged()
        {
            // Cleared first so the timer cannot start this search again.
            _lastTextChangedTimeStamp = -1;
            timer1.Enabled = false;
            double lower;
            bool isLowerValid = ParseToDouble(txtLower.Text, out lower);
            double upper;
            bool isUpperValid = ParseToDouble(txtUpper.Text, out upper);

            // Reversed bounds are swapped: '10' and '5' become 5 and 10, and are written back
            // below.
            if (isLowerValid & isUpperValid & lower > upper)
            {
                double temp = lower;
                lower = upper;
                upper = temp;
            }

            // Writing the text back can raise TextChanged and re-arm the timer; that rerun stops
            // at the unchanged-bounds check below.
            txtLower.Text = isLowerValid ? lower.ToString() : String.Empty;
            txtUpper.Text = isUpperValid ? upper.ToString() : String.Empty;

            if (isLowerValid)
            { lower -= lower * LowerValueMargin; }
            if (isUpperValid)
            { upper += upper * UpperValueMargin; }

            if (!isLowerValid && !isUpperValid)
            { Reset(); }
            else
            {
                // Identical bounds return before ItemChanged, so nothing is raised.
                if (!_firstSearch && lower == _lastLower && upper == _lastUpper)
                { return; }

                _firstSearch = false;

                _lastLower = lower;
                _lastUpper = upper;

                // Filter on the copy: product part and category must match their enum names,
                // followed by one or two NumericValue comparisons.
                StringBuilder criterionBuilder = new StringBuilder(String.Format(@"ProductPart LIKE '{0}' AND Category LIKE '{1}' AND ", ProductPart, Category));
                if (isLowerValid)
                { criterionBuilder.Append(String.Format(@"NumericValue>={0}", lower)); }
                if (isLowerValid & isUpperValid)
                { criterionBuilder.Append(@" AND "); }
                if (isUpperValid)
                { criterionBuilder.Append(String.Format(@"NumericValue<={0}", upper)); }
                // Numbers were formatted with the current culture. Commas in the whole filter
                // become dots because the DataTable filter syntax reads a dot as the decimal
                // point.
                criterionBuilder.Replace(",", ".");

                DataRow[] foundRows = _searchTable.Select(criterionBuilder.ToString());
                // Rebuilt from the matching rows, each ArticleNodeId once, in row order.
                _foundArticleIds.Clear();
                foreach (DataRow row in foundRows)
                {
                    int articleId = Convert.ToInt32(row["ArticleNodeId"]);
                    if (!_foundArticleIds.Contains(articleId))
                    { _foundArticleIds.Add(articleId); }
                }
            }

            // Raise the selection changed event
            if (ItemChanged != null)
            {
                // Listeners get a copy, so they cannot alter this control's result list.
                ItemChanged(this, new SelectedItemChangedArgs
                    (String.Empty, ProductPart, Category, CategoryType,
                     new List<int>(_foundArticleIds)));
            }
        }

        /// <summary>
        /// Clearing the text raises TextChanged, so the timer and timestamp are reset after it,
        /// leaving no pending search. The result returns to all ids, and the next search always
        /// runs.
        /// </summary>
        public void Reset()
        {
            txtLower.Text = String.Empty;
            txtUpper.Text = String.Empty;
            timer1.Enabled = false;
            _lastTextChangedTimeStamp = -1;
            _foundArticleIds = new List<int>(_allArticleIds);
            _firstSearch = true;
            IsSelected = false;
            InitAutocomplete();
        }

        /// <summary>
        /// Narrows only the autocomplete suggestions to remainingIds; the search result is
        /// unchanged.
        /// </summary>
        public void Restrict(ICollection<int> remainingIds)
        {
            InitAutocomplete(remainingIds);
        }

        #region ISearchControl Members

        public bool SuppressRestriction { get; set; }

        public bool IsInitialized { get; private set; }

        public bool ResetAllOthers { get; set; }

        public SearchTableWorksEnums.ProductParts ProductPart { get; set; }

        public SearchTableWorksEnums.SearchCategories Category { get; set; }

        public SearchTableWorksEnums.CategoryType CategoryType { get; set; }

        public string ResetItem { get; set; }

        public bool AutoSetDropDownWidth { get; set; }

        /// <summary>
        /// Always a fresh copy, because the container sorts lists it receives here in place. Falls
        /// back to all ids, then to an empty list.
        /// </summary>
        public List<int> FoundIds
        {
            get { return new List<int>(_foundArticleIds ?? _allArticleIds ?? new List<int>()); }
        }

        public bool IsSelected { get; set; }

        /// <summary>
        /// The change event.
        /// </summary>
        public event SelectedItemChangeHandler ItemChanged;

        #endregion ISearchControl Members

        #region Event-Handlers

        /// <summary>
        /// A search runs once more than Interval ms have passed since the last edit. With Interval
        /// 1000, an edit 1.2 s ago triggers it; at 0.8 s the tick does nothing.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (_lastTextChangedTimeStamp < 0)
            { return; }
            TimeSpan interval = new TimeSpan(DateTime.Now.Ticks - _lastTextChangedTimeStamp);
            if (interval > new TimeSpan(0, 0, 0, 0, _interval))
            {
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Shared by both boxes. It tests the user control's own Text and runs the search at once
        /// when that is not blank.
        /// </summary>
        private void txtLower_Validated(object sender, EventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(Text))
            { OnSelectionChanged(); }
        }

        /// <summary>
        /// Each edit pushes the quiet period forward and starts the timer.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            _lastTextChangedTimeStamp = DateTime.Now.Ticks;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Summary of the bounds for display, empty when both boxes are empty. With both set and
        /// the designer labels, it gives 'From 5 to 10 lm'.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(txtLower.Text) && string.IsNullOrEmpty(txtUpper.Text))
            {
                return String.Empty;
            }

            if (string.IsNullOrEmpty(txtUpper.Text))
            {
                return String.Format("{0}{1} {2}", txtLower.Text, lblTo.Text, lblUnit.Text).Trim();
            }

            if (string.IsNullOrEmpty(txtLower.Text))
            {
                return String.Format("{0}{1} {2}", lblTo.Text, txtUpper.Text, lblUnit.Text).Trim();
            }

            return String.Format("{0} {1} {2} {3} {4}",
                                           lblFrom.Text, txtLower.Text,
                                           lblTo.Text, txtUpper.Text, lblUnit.Text).Trim();
        }

        #endregion Event-Handlers

        #region AutoCompletion

        /// <summary>
        /// Does nothing until UseSearchTableAutocomplete is on and FillBox has run, since both
        /// lists read _searchTable.
        /// </summary>
        private void InitAutocomplete(ICollection<int> remainingIds = null)
        {
            if (!UseSearchTableAutocomplete || !IsInitialized)
            { return; }

            InitAutocompleteLower(remainingIds);
            InitAutocompleteUpper(remainingIds);
        }

        /// <summary>
        /// Suggests each distinct NumericValue text from rows of this part and category, only rows
        /// in remainingIds when given, and skips DBNull. When the upper box's text parses, only
        /// values not above it are kept; that parse uses the current culture, unlike ParseToDouble.
        /// </summary>
        private void InitAutocompleteLower(ICollection<int> remainingIds = null)
        {
            string criterion = String.Format(@"ProductPart LIKE '{0}' AND Category LIKE '{1}'", ProductPart, Category);
            DataRow[] foundRows = _searchTable.Select(criterion);
            List<string> strings = new List<string>();
            foreach (DataRow row in foundRows)
            {
                double value;
                string test;

                if (remainingIds != null)
                {
                    int articleNodeId = Convert.ToInt32(row["ArticleNodeId"]);
                    if (!remainingIds.Contains(articleNodeId))
                    { continue; }
                }

                if (row["NumericValue"] is DBNull)
                { continue; }
                value = Convert.ToDouble(row["NumericValue"]);
                test = Convert.ToString(row["NumericValue"]);
                if (!strings.Contains(test))
                {
                    double upper;
                    if (!double.TryParse(txtUpper.Text, out upper) || value <= upper)
                    {
                        strings.Add(test);
                    }
                }
            }

            txtLower.AutoCompleteCustomSource.Clear();
            txtLower.AutoCompleteCustomSource.AddRange(strings.ToArray());
            txtLower.AutoCompleteSource = AutoCompleteSource.CustomSource;
        }

        /// <summary>
        /// Mirror of the lower list: when the lower box's text parses, only values not below it are
        /// kept.
        /// </summary>
        private void InitAutocompleteUpper(ICollection<int> remainingIds = null)
        {
            string criterion = String.Format(@"ProductPart LIKE '{0}' AND Category LIKE '{1}'", ProductPart, Category);
            DataRow[] foundRows = _searchTable.Select(criterion);
            List<string> strings = new List<string>();
            foreach (DataRow row in foundRows)
            {
                double value;
                string test;

                if (remainingIds != null)
                {
                    int articleNodeId = Convert.ToInt32(row["ArticleNodeId"]);
                    if (!remainingIds.Contains(articleNodeId))
                    { continue; }
                }

                if (row["NumericValue"] is DBNull)
                { continue; }
                value = Convert.ToDouble(row["NumericValue"]);
                test = Convert.ToString(row["NumericValue"]);
                if (!strings.Contains(test))
                {
                    double lower;
                    if (!double.TryParse(txtLower.Text, out lower) || value >= lower)
                    {
                        strings.Add(test);
                    }
                }
            }

            txtUpper.AutoCompleteCustomSource.Clear();
            txtUpper.AutoCompleteCustomSource.AddRange(strings.ToArray());
            txtUpper.AutoCompleteSource = AutoCompleteSource.CustomSource;
        }

        /// <summary>
        /// Setting it rebuilds both lists at once.
        /// </summary>
        public bool UseSearchTableAutocomplete
        {
            get { return _useSearchTableAutocomplete; }
            set
            {
                _useSearchTableAutocomplete = value;
                InitAutocomplete();
            }
        }

        /// <summary>
        /// Forwarded to both boxes; the suggestion source itself is set when the lists are built.
        /// </summary>
        public AutoCompleteMode AutoCompleteMode
        {
            get { return _autoCompleteMode; }
            set
            {
                _autoCompleteMode = value;
                txtLower.AutoCompleteMode = value;
                txtUpper.AutoCompleteMode = value;
            }
        }

        #endregion AutoCompletion

        #endregion Methods
    }
}
