namespace Quatevia.ArcanhBase.IHM
{
    partial class ucMessage
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur.
        /// </summary>
        private void InitializeComponent()
        {
            this.laMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // laMessage
            // 
            this.laMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.laMessage.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.laMessage.Location = new System.Drawing.Point(0, 0);
            this.laMessage.Name = "laMessage";
            this.laMessage.Size = new System.Drawing.Size(150, 150);
            this.laMessage.TabIndex = 0;
            this.laMessage.Text = "label1";
            this.laMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.laMessage);
            this.Name = "ucMessage";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label laMessage;
    }
}
