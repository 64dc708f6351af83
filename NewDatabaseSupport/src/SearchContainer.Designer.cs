namespace NewDatabaseSupport
{
    partial class SearchContainer
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SearchContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SearchContainer";
            this.Size = new System.Drawing.Size(297, 321);
            this.Load += new System.EventHandler(this.SearchContainer_Load);
            this.ResumeLayout(false);
        }
    }
}
