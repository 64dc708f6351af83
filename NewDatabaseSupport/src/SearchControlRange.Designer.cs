namespace NewDatabaseSupport
{
    partial class SearchControlRange
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TextBox txtLower;

        private System.Windows.Forms.TextBox txtUpper;

        private System.Windows.Forms.Label lblUnit;

        private System.Windows.Forms.Timer timer1;

        private System.Windows.Forms.Label lblTo;

        private System.Windows.Forms.Label lblFrom;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtLower = new System.Windows.Forms.TextBox();
            this.txtUpper = new System.Windows.Forms.TextBox();
            this.lblUnit = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblTo = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtLower
            // 
            this.txtLower.Location = new System.Drawing.Point(64, 0);
            this.txtLower.Name = "txtLower";
            this.txtLower.Size = new System.Drawing.Size(100, 20);
            this.txtLower.TabIndex = 0;
            this.txtLower.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtLower.Validated += new System.EventHandler(this.txtLower_Validated);
            // 
            // txtUpper
            // 
            this.txtUpper.Location = new System.Drawing.Point(211, 0);
            this.txtUpper.Name = "txtUpper";
            this.txtUpper.Size = new System.Drawing.Size(100, 20);
            this.txtUpper.TabIndex = 2;
            this.txtUpper.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtUpper.Validated += new System.EventHandler(this.txtLower_Validated);
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(317, 3);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(17, 13);
            this.lblUnit.TabIndex = 4;
            this.lblUnit.Text = "lm";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(170, 3);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(16, 13);
            this.lblTo.TabIndex = 1;
            this.lblTo.Text = "to";
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(23, 3);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(30, 13);
            this.lblFrom.TabIndex = 3;
            this.lblFrom.Text = "From";
            // 
            // SearchControlRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.txtUpper);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.txtLower);
            this.Name = "SearchControlRange";
            this.Size = new System.Drawing.Size(391, 24);
            this.Load += new System.EventHandler(this.SearchControlRange_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
