namespace Quatevia.Arcanh
{
    partial class ucCorrespSA
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucCorrespSA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "ucTranscodageMCO";
            this.Size = new System.Drawing.Size(835, 663);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
