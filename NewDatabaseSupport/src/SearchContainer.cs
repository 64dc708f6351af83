/*
 * Coordinates a set of child search controls that each narrow a table of articles by one
 * criterion, and combines their results into one id list. On Load it subscribes to ItemChanged of
 * every child implementing ISearchControl, and it takes a progress bar from its children or
 * creates one. When a child reports a change, the container intersects the non-empty FoundIds of
 * all children, pushes the result back through Restrict and raises SelectionChanged with it.
 * FillSearchBoxes and Reset clear the result to null, meaning no restriction, and also raise
 * SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;

namespace NewDatabaseSupport
{
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
    [DesignerCategory("Component")]
    public partial class SearchContainer : UserControl
    {
        #region Fields

        /// <summary>
        /// Table handed to each child's FillBox by FillSearchBoxes.
        /// </summary>
        private DataTable _searchTable;

        /// <summary>
        /// Sorted intersection of the children's results. Null means no criterion has narrowed the
        /// set yet, which is not the same as an empty result.
        /// </summary>
        private List<int> _foundIds;

        /// <summary>
        /// Progress bar shown while a change is processed; found among the children at Load or
        /// created there.
        /// </summary>
        private ProgressBar _pgb;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Runs the parameterless constructor first, so the designer layout exists before the table
        /// is stored.
        /// </summary>
        public SearchContainer(DataTable searchTable) : this()
        {
            SearchTable = searchTable;
        }

        public SearchContainer()
        {
            InitializeComponent();
            // Replaces the Font auto-scaling set in InitializeComponent, so this container is not
            // rescaled.
            AutoScaleMode = AutoScaleMode.None;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns the current list reference, not a copy.
        /// </summary>
        public List<int> FoundIds => _foundIds;

        public DataTable SearchTable
        {
            get { return _searchTable; }
            set { _searchTable = value; }
        }

        #endregion Properties

        #region Events

        public event SelectionChangedHandler SelectionChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// With forceRefresh every child is refilled from SearchTable. Otherwise only children that
        /// are not initialized, are selected or have null FoundIds are refilled. Afterwards the
        /// combined result is dropped and SelectionChanged reports null.
        /// </summary>
        public void FillSearchBoxes(bool forceRefresh)
        {
            foreach (Control control in Controls)
            {
                if (control is ISearchControl)
                {
                    ISearchControl scontrol = (ISearchControl)control;
                    if (forceRefresh)
                    {
                        scontrol.FillBox(SearchTable);
                    }
                    else
                    {
                        if (!(scontrol.IsInitialized) || scontrol.IsSelected || scontrol.FoundIds == null)
                        { scontrol.FillBox(SearchTable); }
                    }
                }
            }

            _foundIds = null;
            OnSelectionChanged();
        }

        public void FillSearchBoxes()
        {
            FillSearchBoxes(false);
        }

        /// <summary>
        /// Resets every child with its ItemChanged handler detached, so any change a child raises
        /// while resetting is not processed here. The handler is then reattached, and listeners are
        /// told null.
        /// </summary>
        public void Reset()
        {
            foreach (Control control in Controls)
            {
                if (control is ISearchControl)
                {
                    ((ISearchControl)control).ItemChanged -= searchControl_ItemChanged;
                    ((ISearchControl)control).Reset();
                    ((ISearchControl)control).ItemChanged += searchControl_ItemChanged;
                }
            }
            _foundIds = null;
            OnSelectionChanged();
        }

        /// <summary>
        /// Declared with new rather than override, so it runs only when called through this type.
        /// When disposing with a components container, it detaches and disposes the search
        /// children.
        /// </summary>
        public new void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                foreach (Control control in Controls)
                {
                    if (control is ISearchControl)
                    {
                        ((ISearchControl)control).ItemChanged -= searchControl_ItemChanged;
                        control.Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }

        protected void OnSelectionChanged()
        {
            // Passes the _foundIds reference itself; null tells listeners that no restriction
            // applies.
            if (SelectionChanged != null)
            { SelectionChanged(this, new SelectionChangedArgs(_foundIds)); }
        }

        /// <summary>
        /// Intersects _foundIds with one child's ids. A null list is ignored, and the first list is
        /// copied and sorted as the start value. Afterwards each id of the smaller list is looked
        /// up in the larger, starting at the last match since both ascend. Example: _foundIds
        /// [2,5,9] and criterion [7,1,5,3,2], sorted to [1,2,3,5,7]: 2 is at 1, 5 at 3, 9 missing,
        /// giving [2,5].
        /// </summary>
        private void LimitFoundArticles(List<int> foundIdsCriterion)
        {
            if (foundIdsCriterion == null)
            { return; }
            if (_foundIds == null)
            {
                _foundIds = new List<int>(foundIdsCriterion);
                _foundIds.Sort();
                return;
            }

            List<int> tempFoundIds = new List<int>();
            // Sorts the caller's list in place; binary search needs ascending order.
            foundIdsCriterion.Sort();
            int resultIndex;
            if (foundIdsCriterion.Count > _foundIds.Count)
            {
                int searchIndex = 0;
                foreach (int id in _foundIds)
                {
                    if ((resultIndex = foundIdsCriterion.BinarySearch(searchIndex, foundIdsCriterion.Count - searchIndex, id, null)) >= 0)
                    {
                        searchIndex = resultIndex;
                        tempFoundIds.Add(id);
                    }
                }
            }
            else
            {
                int searchIndex = 0;
                foreach (int id in foundIdsCriterion)
                {
                    if ((resultIndex = _foundIds.BinarySearch(searchIndex, _foundIds.Count - searchIndex, id, null)) >= 0)
                    {
                        searchIndex = resultIndex;
                        tempFoundIds.Add(id);
                    }
                }
            }
            _foundIds = new List<int>(tempFoundIds);
            _foundIds.Sort();
        }

        /// <summary>
        /// Recomputes the combined result after one child changed; children with null or empty
        /// FoundIds do not narrow it. With args.ResetAllOthers, each other narrowing child is reset
        /// and restricted to the sender's ids, and the result becomes the sender's ids. Otherwise
        /// all narrowing results are intersected and every unselected child is restricted to that.
        /// </summary>
        private void searchControl_ItemChanged(object sender, SelectedItemChangedArgs args)
        {
            _pgb.Show();
            ISearchControl senderAsSearchControl = sender as ISearchControl;
            if (senderAsSearchControl != null)
            {
                _foundIds = null;
                foreach (Control control in Controls)
                {
                    if (control is ISearchControl)
                    {
                        ISearchControl scontrol = (ISearchControl)control;
                        if (scontrol.FoundIds != null && scontrol.FoundIds.Count > 0)
                        {
                            if (args.ResetAllOthers && scontrol != senderAsSearchControl)
                            {
                                // Detached around Reset so the reset cannot re-enter this method.
                                scontrol.ItemChanged -= searchControl_ItemChanged;
                                scontrol.Reset();
                                scontrol.ItemChanged += searchControl_ItemChanged;
                                scontrol.Restrict(senderAsSearchControl.FoundIds);
                            }
                            else
                            {
                                LimitFoundArticles(scontrol.FoundIds);
                            }
                        }
                        // Step is sized at Load so that two steps per child fill the bar.
                        _pgb.PerformStep();
                    }
                }
                if (args.ResetAllOthers)
                {
                    _foundIds = senderAsSearchControl.FoundIds;
                }
                else
                {
                    foreach (object control in Controls)
                    {
                        ISearchControl scontrol = control as ISearchControl;
                        if (scontrol != null && !scontrol.IsSelected)
                        { scontrol.Restrict(_foundIds); _pgb.PerformStep(); }
                    }
                }
                // An empty sender result is skipped by the intersection above, so it is forced to
                // an empty list here instead of leaving null or other children's ids.
                if (senderAsSearchControl.FoundIds != null && senderAsSearchControl.FoundIds.Count == 0)
                { _foundIds = new List<int>(); }
                OnSelectionChanged();
            }
            _pgb.Value = 0;
            _pgb.Hide();
        }

        /// <summary>
        /// Subscribes every ISearchControl child and counts it, and adopts a ProgressBar child if
        /// one exists.
        /// </summary>
        private void SearchContainer_Load(object sender, EventArgs e)
        {
            int n = 0;
            foreach (Control control in Controls)
            {
                if (control is ISearchControl)
                {
                    n++;
                    ((ISearchControl)control).ItemChanged += searchControl_ItemChanged;
                }
                else if (control is ProgressBar)
                { _pgb = (ProgressBar)control; }
            }
            if (_pgb == null)
            {
                _pgb = new ProgressBar();
                _pgb.Minimum = 0;
                _pgb.Maximum = 100;
                // Two steps per child over 0 to 100: with 5 children Step = 100 / 10 = 10; with
                // none, n counts as 1, giving 50.
                _pgb.Step = 100 / ((n == 0 ? 1 : n) * 2);
            }
            _pgb.Hide();
        }

        #endregion Methods

        #region Classes

        /// <summary>
        /// Carries RemainingIds, the combined result when the event was raised, or null when
        /// nothing narrows the set.
        /// </summary>
        public class SelectionChangedArgs
        {
            #region Constructors

            public SelectionChangedArgs(List<int> remainingIds)
            {
                RemainingIds = remainingIds;
            }

            #endregion Constructors

            #region Properties

            public List<int> RemainingIds { get; private set; }

            #endregion Properties
        }

        #endregion Classes

        #region Delegates

        public delegate void SelectionChangedHandler(object sender, SelectionChangedArgs args);

        #endregion Delegates
    }
}
