using System;
using System.ComponentModel;
using System.Windows.Forms;
using SearchTableWorks;
using SearchTableWorksEnums;

namespace NewDatabaseSupport
{
    /// <summary>
    /// The dialog NewDbSupporter.CheckAndBuildSearchTable shows: it builds the search table of the
    /// database from the profile through a <see cref="SearchTableManager"/> as soon as it is shown,
    /// with a progress bar and a cancel button. ShowDialog gives OK when the build succeeded, Cancel
    /// when it was cancelled, Abort when it failed.
    /// </summary>
    public class BuildSearchTableScreen : Form
    {
        #region fields
        private readonly SearchTableProfile _profile;
        private readonly string _dbPath;
        private readonly string _dbPass;
        private readonly SearchTableType _searchTableType;
        private SearchTableManager _searchTableManager;
        private bool _building;
        private readonly ProgressBar _progressBar;
        private readonly Label _lblState;
        private readonly Button _btnCancel;
        #endregion fields

        #region constructor
        /// <summary>
        /// Throws ArgumentNullException for a null profile (NewDbSupporter then keeps no dialog).
        /// </summary>
        public BuildSearchTableScreen(SearchTableProfile profile, string dbPath, string dbPass, SearchTableType searchTableType)
        {
            _profile = profile ?? throw new ArgumentNullException(nameof(profile));
            _dbPath = dbPath;
            _dbPass = dbPass;
            _searchTableType = searchTableType;

            _lblState = new Label { Left = 12, Top = 12, Width = 360, Text = "Building the search table..." };
            _progressBar = new ProgressBar { Left = 12, Top = 36, Width = 360, Height = 20, Minimum = 0, Maximum = 100 };
            _btnCancel = new Button { Left = 297, Top = 66, Width = 75, Text = "Cancel" };
            _btnCancel.Click += (sender, e) => CancelBuild();
            Controls.AddRange(new Control[] { _lblState, _progressBar, _btnCancel });
            Text = "Search table";
            ClientSize = new System.Drawing.Size(384, 101);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }
        #endregion constructor

        #region properties
        /// <summary>True to drop and recreate an existing search table.</summary>
        public bool OverrideExisting { get; set; }

        /// <summary>True to delete and refill the entries in any case.</summary>
        public bool AlwaysRefill { get; set; }
        #endregion properties

        #region methods
        /// <summary>
        /// Starts the build each time the dialog is shown (NewDbSupporter shows the same dialog
        /// again); the manager reports back on this thread.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible || _building) return;
            _progressBar.Value = 0;
            _btnCancel.Enabled = true;
            _lblState.Text = "Building the search table...";
            _searchTableManager?.Dispose();
            _searchTableManager = new SearchTableManager(_dbPath, _dbPass, _searchTableType);
            _searchTableManager.OnProgressChanged += SearchTableManager_OnProgressChanged;
            _searchTableManager.OnFinished += SearchTableManager_OnFinished;
            _building = true;
            _searchTableManager.BuildSearchTableInDb(_profile.Languages, _profile.Criteria, _profile.Settings, OverrideExisting, AlwaysRefill);
        }

        /// <summary>
        /// Closing the window while building cancels the build; the dialog closes when the manager
        /// has finished.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_building)
            {
                e.Cancel = true;
                CancelBuild();
            }
            base.OnFormClosing(e);
        }

        private void CancelBuild()
        {
            if (!_building) return;
            _btnCancel.Enabled = false;
            _lblState.Text = "Cancelling...";
            _searchTableManager.CancelSearchTableCreation();
        }

        private void SearchTableManager_OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(_progressBar.Maximum, e.ProgressPercentage));
        }

        private void SearchTableManager_OnFinished(object sender, RunWorkerCompletedEventArgs e)
        {
            _building = false;
            // Result may only be read when the work neither failed nor was cancelled.
            if (e.Error != null)
                DialogResult = DialogResult.Abort;
            else if (e.Cancelled || (e.Result is NonQueryResult && (NonQueryResult)e.Result == NonQueryResult.Cancelled))
                DialogResult = DialogResult.Cancel;
            else
                DialogResult = (e.Result is NonQueryResult && (NonQueryResult)e.Result == NonQueryResult.Success) ? DialogResult.OK : DialogResult.Abort;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _searchTableManager?.Dispose();
            base.Dispose(disposing);
        }
        #endregion methods
    }
}
