/*
 * A fixed tool-window dialog where the user picks an export folder, a photometry format and,
 * optionally, a rotation around G0 and equipment-wise export. Construction builds the designer
 * controls, sets translated captions and prefills the folder box. The caller then shows the dialog
 * and reads FolderPath, PhotometryType, RotationAroundG0 and EquipmentwiseExport. The text box is
 * the only store for the folder path.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PhotometryExport
{
    public partial class PhotometricFolderBrowser : Form
    {
        /// <summary>
        /// Stays null until the rotation spinner's value changes, so an untouched spinner gives no
        /// rotation value rather than zero.
        /// </summary>
        public double? RotationAroundG0 { get; set; }
        public bool EquipmentwiseExport
        {
            get { return cbEquipmentwise.Checked; }
            set { cbEquipmentwise.Checked = value; }
        }
        public PhotometricFolderBrowser()
        {
            InitPhotometricFolderBrowser();
        }

        /// <summary>
        /// The rotation label, spinner and degree label are made visible only when the flag is
        /// true.
        /// </summary>
        public PhotometricFolderBrowser(Boolean enableLdcRotationAroundG0)
        {
            InitPhotometricFolderBrowser();
            if (enableLdcRotationAroundG0)
            {
                ShowLdcRotationControls();
            }
        }

        private void ShowLdcRotationControls()
        {
            LDCRotationLabel.Visible = true;
            LDCRotationNumeric.Visible = true;
            LDCRotationDegreeLabel.Visible = true;
        }
        /// <summary>
        /// InitializeComponent must run first, because the captions and the path prefill write to
        /// the controls it creates.
        /// </summary>
        private void InitPhotometricFolderBrowser()
        {
            InitializeComponent();
            RotationAroundG0 = null;
            SetTranslations();
            // Prefills the folder box with the folder browser's root special folder and creates
            // that folder if it is absent. Any exception is swallowed, and the box keeps whatever
            // it held.
            try
            {
                if (!Directory.Exists(Environment.GetFolderPath(folderBrowserDialog1.RootFolder)))
                {
                    Directory.CreateDirectory(
                        Environment.GetFolderPath(folderBrowserDialog1.RootFolder));
                }

                tbPath.Text = Environment.GetFolderPath(folderBrowserDialog1.RootFolder);
                FolderPath = tbPath.Text;

            }
            catch (Exception)
            {
            }
        }

        private void SetTranslations()
        {
            gbOutputType.Text = Resources.Resource.exportFormat;
            Text = Resources.Resource.chooseTargetFolderAndFormat;
            btnOK.Text = Resources.Resource.ok;
            btnCancel.Text = Resources.Resource.cancel;
            LDCRotationLabel.Text = Resources.Resource.LdcRotationAroundG0;
        }

        public string InitialFolder { get; set; }

        public bool AllowFolderCreation { get; set; }

        /// <summary>
        /// Backed directly by the text box, so callers read exactly what the user typed or picked.
        /// </summary>
        public string FolderPath
        {
            get { return tbPath.Text; }
            private set { tbPath.Text = value; }
        }

        public PhotometryType PhotometryType { get; private set; }

        public bool RotateBy90 { get; private set; }

        public string TitleText
        {
            // Returns empty until the window handle has been created, although the setter always
            // writes Text.
            get { return !Created ? string.Empty : Text; }
            set { Text = value; }
        }

        public string ExportFormatText
        {
            get { return gbOutputType == null ? string.Empty : gbOutputType.Text; }
            set
            {
                if (gbOutputType != null)
                {
                    gbOutputType.Text = value;
                }
            }
        }

        [Obsolete("Wer das sieht, kann es löschen. Es wird nicht mehr verwendet und bald gelöscht.")]
        public string NoConvTex { get; set; }

        public string CancelText
        {
            get { return btnCancel == null ? string.Empty : btnCancel.Text; }
            set
            {
                if (btnCancel != null)
                {
                    btnCancel.Text = value;
                }
            }
        }

        public string OKText
        {
            get { return btnOK == null ? string.Empty : btnOK.Text; }
            set
            {
                if (btnOK != null)
                {
                    btnOK.Text = value;
                }
            }
        }

        public string RotateText
        {
            get { return LDCRotationLabel == null ? string.Empty : LDCRotationLabel.Text; }
            set
            {
                if (LDCRotationLabel != null)
                {
                    LDCRotationLabel.Text = value;
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ExportWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Read while closing, so the format is set on both OK and Cancel. With neither radio
            // button checked it falls back to RALNEREN_4.
            PhotometryType = rdbIes.Checked
                                  ? PhotometryType.IES
                                  : rdbLdt.Checked
                                        ? PhotometryType.LDT
                                        : PhotometryType.RALNEREN_4;
        }

        private void btnBrowseFolders_Click(object sender, EventArgs e)
        {
            // Opens the browser at the current path when there is one. On cancel, the path is left
            // unchanged.
            if (FolderPath != string.Empty)
            {
                folderBrowserDialog1.SelectedPath = FolderPath;
            }
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                FolderPath = folderBrowserDialog1.SelectedPath;
                tbPath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Turns a relative entry into an absolute path under the process's current directory, so
        /// out becomes &lt;current directory&gt;\out. Text that makes Path throw ArgumentException
        /// clears the box.
        /// </summary>
        private void tbPath_Leave(object sender, EventArgs e)
        {
            try
            {
                var path = tbPath.Text;

                if (!Path.IsPathRooted(path))
                {
                    tbPath.Text = Path.Combine(Directory.GetCurrentDirectory(), path);
                }
            }
            catch (ArgumentException)
            {
                tbPath.Text = "";
            }
        }

        private void button_SizeChanged(object sender, EventArgs e)
        {
            AlignButtons();
        }

        /// <summary>
        /// Places OK 4 pixels left of Cancel and moves both to the larger of their tops. Cancel at
        /// left 300 and OK 75 wide gives OK a left of 221.
        /// </summary>
        private void AlignButtons()
        {
            btnOK.Left = btnCancel.Left - btnOK.Width - 4;
            int top = Math.Max(btnOK.Top, btnCancel.Top);
            btnOK.Top = top;
            btnCancel.Top = top;
        }

        private void PhotometricFolderBrowser_Load(object sender, EventArgs e)
        {

        }

        private void LDCRotationNumeric_ValueChanged(object sender, EventArgs e)
        {
            // The local variable taken from sender hides the field of the same name. The designer
            // limits the spinner to -180 through 180 in steps of 0.1.
            var LDCRotationNumeric = (NumericUpDown)sender;
            RotationAroundG0 = new double?((double)LDCRotationNumeric.Value);
        }

        private void rdbLdt_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
