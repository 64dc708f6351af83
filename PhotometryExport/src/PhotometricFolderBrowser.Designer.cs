using PhotometryExport.Resources;

namespace PhotometryExport
{
    partial class PhotometricFolderBrowser
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList _imageList;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox gbOutputType;
        private System.Windows.Forms.RadioButton rdbLdt;
        private System.Windows.Forms.RadioButton rdbIes;
        private System.Windows.Forms.TextBox tbPath;
        private System.Windows.Forms.Button btnBrowseFolders;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Panel panelWait;
        private System.Windows.Forms.Label LDCRotationDegreeLabel;
        private System.Windows.Forms.Label LDCRotationLabel;
        private System.Windows.Forms.NumericUpDown LDCRotationNumeric;
        private System.Windows.Forms.CheckBox cbEquipmentwise;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotometricFolderBrowser));
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbOutputType = new System.Windows.Forms.GroupBox();
            this.cbEquipmentwise = new System.Windows.Forms.CheckBox();
            this.LDCRotationDegreeLabel = new System.Windows.Forms.Label();
            this.LDCRotationLabel = new System.Windows.Forms.Label();
            this.LDCRotationNumeric = new System.Windows.Forms.NumericUpDown();
            this.rdbLdt = new System.Windows.Forms.RadioButton();
            this.rdbIes = new System.Windows.Forms.RadioButton();
            this.tbPath = new System.Windows.Forms.TextBox();
            this.btnBrowseFolders = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panelWait = new System.Windows.Forms.Panel();
            this.gbOutputType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LDCRotationNumeric)).BeginInit();
            this.panelWait.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList.Images.SetKeyName(0, "closedFolderIcon.png");
            this._imageList.Images.SetKeyName(1, "openFolderIcon.png");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.SizeChanged += new System.EventHandler(this.button_SizeChanged);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.SizeChanged += new System.EventHandler(this.button_SizeChanged);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gbOutputType
            // 
            resources.ApplyResources(this.gbOutputType, "gbOutputType");
            this.gbOutputType.Controls.Add(this.cbEquipmentwise);
            this.gbOutputType.Controls.Add(this.LDCRotationDegreeLabel);
            this.gbOutputType.Controls.Add(this.LDCRotationLabel);
            this.gbOutputType.Controls.Add(this.LDCRotationNumeric);
            this.gbOutputType.Controls.Add(this.rdbLdt);
            this.gbOutputType.Controls.Add(this.rdbIes);
            this.gbOutputType.Name = "gbOutputType";
            this.gbOutputType.TabStop = false;
            // 
            // cbEquipmentwise
            // 
            resources.ApplyResources(this.cbEquipmentwise, "cbEquipmentwise");
            this.cbEquipmentwise.Name = "cbEquipmentwise";
            this.cbEquipmentwise.UseVisualStyleBackColor = true;
            // 
            // LDCRotationDegreeLabel
            // 
            resources.ApplyResources(this.LDCRotationDegreeLabel, "LDCRotationDegreeLabel");
            this.LDCRotationDegreeLabel.Name = "LDCRotationDegreeLabel";
            // 
            // LDCRotationLabel
            // 
            resources.ApplyResources(this.LDCRotationLabel, "LDCRotationLabel");
            this.LDCRotationLabel.Name = "LDCRotationLabel";
            // 
            // LDCRotationNumeric
            // 
            this.LDCRotationNumeric.DecimalPlaces = 1;
            this.LDCRotationNumeric.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.LDCRotationNumeric, "LDCRotationNumeric");
            this.LDCRotationNumeric.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.LDCRotationNumeric.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.LDCRotationNumeric.Name = "LDCRotationNumeric";
            this.LDCRotationNumeric.ValueChanged += new System.EventHandler(this.LDCRotationNumeric_ValueChanged);
            // 
            // rdbLdt
            // 
            this.rdbLdt.AutoEllipsis = true;
            this.rdbLdt.Checked = true;
            resources.ApplyResources(this.rdbLdt, "rdbLdt");
            this.rdbLdt.Name = "rdbLdt";
            this.rdbLdt.TabStop = true;
            this.rdbLdt.UseVisualStyleBackColor = true;
            this.rdbLdt.CheckedChanged += new System.EventHandler(this.rdbLdt_CheckedChanged);
            // 
            // rdbIes
            // 
            this.rdbIes.AutoEllipsis = true;
            resources.ApplyResources(this.rdbIes, "rdbIes");
            this.rdbIes.Name = "rdbIes";
            this.rdbIes.UseVisualStyleBackColor = true;
            // 
            // tbPath
            // 
            this.tbPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            resources.ApplyResources(this.tbPath, "tbPath");
            this.tbPath.Name = "tbPath";
            this.tbPath.Leave += new System.EventHandler(this.tbPath_Leave);
            // 
            // btnBrowseFolders
            // 
            resources.ApplyResources(this.btnBrowseFolders, "btnBrowseFolders");
            this.btnBrowseFolders.Name = "btnBrowseFolders";
            this.btnBrowseFolders.UseVisualStyleBackColor = true;
            this.btnBrowseFolders.Click += new System.EventHandler(this.btnBrowseFolders_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // panelWait
            // 
            this.panelWait.Controls.Add(this.btnBrowseFolders);
            this.panelWait.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.panelWait, "panelWait");
            this.panelWait.Name = "panelWait";
            // 
            // PhotometricFolderBrowser
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tbPath);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbOutputType);
            this.Controls.Add(this.panelWait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PhotometricFolderBrowser";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportWindow_FormClosing);
            this.Load += new System.EventHandler(this.PhotometricFolderBrowser_Load);
            this.gbOutputType.ResumeLayout(false);
            this.gbOutputType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LDCRotationNumeric)).EndInit();
            this.panelWait.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
