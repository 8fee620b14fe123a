using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Barre de progression avec le libellé de l'étape en cours
    /// (affichée pendant les traitements longs : génération du classeur...)
    /// </summary>
    public class ucProgression : UserControl
    {
        private Label lblEtape;
        private ProgressBar pbProgression;

        public ucProgression()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Avance la barre à l'étape donnée ; nbEtapes à 0 efface la barre
        /// </summary>
        /// <param name="nbEtapes">nombre total d'étapes</param>
        /// <param name="etape">étape en cours</param>
        /// <param name="message">libellé de l'étape</param>
        public void Progresser(int nbEtapes, int etape, string message)
        {
            // A total of zero or less resets the bar and clears the label instead of passing it to
            // Maximum.
            if (nbEtapes <= 0)
            {
                pbProgression.Value = 0;
                lblEtape.Text = "";
            }
            else
            {
                pbProgression.Maximum = nbEtapes;
                // Maximum is set first so the clamped value fits. With 5 steps, step 7 shows 5 and
                // step -1 shows 0.
                pbProgression.Value = Math.Max(0, Math.Min(etape, nbEtapes));
                lblEtape.Text = message;
            }
            // Repaints at once so progress shows while the caller keeps the UI thread busy.
            this.Refresh();
        }

        private void InitializeComponent()
        {
            this.lblEtape = new Label();
            this.pbProgression = new ProgressBar();
            this.SuspendLayout();
            // 
            // lblEtape
            // 
            this.lblEtape.Location = new Point(3, 3);
            this.lblEtape.Name = "lblEtape";
            this.lblEtape.Size = new Size(294, 20);
            this.lblEtape.Text = "";
            // 
            // pbProgression
            // 
            this.pbProgression.Location = new Point(3, 26);
            this.pbProgression.Name = "pbProgression";
            this.pbProgression.Size = new Size(294, 20);
            // 
            // ucProgression
            // 
            this.Controls.Add(this.lblEtape);
            this.Controls.Add(this.pbProgression);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "ucProgression";
            this.Size = new Size(300, 50);
            this.ResumeLayout(false);
        }
    }
}
