/*
 * Shows a fixed-size About dialog whose title, product line and version line are read from Etat
 * after InitializeComponent, so those Etat values must be set before the form is built; OK both
 * accepts and cancels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Fenêtre "A propos" : nom et version du logiciel
    /// </summary>
    public class frmAPropos : Form
    {
        private Label lblProduit;
        private Label lblVersion;
        private Label lblDescription;
        private Button btOK;

        public frmAPropos()
        {
            InitializeComponent();

            this.Icon = Etat.IconeApplication;
            this.Text = "A propos de " + Etat.NomProduit;
            lblProduit.Text = Etat.TitreProduit;
            lblVersion.Text = "Version " + Etat.VersionProduit + " - Année " + Etat.Annee;
        }

        private void InitializeComponent()
        {
            this.lblProduit = new Label();
            this.lblVersion = new Label();
            this.lblDescription = new Label();
            this.btOK = new Button();
            this.SuspendLayout();
            // 
            // lblProduit
            // 
            this.lblProduit.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.lblProduit.ForeColor = Color.MidnightBlue;
            this.lblProduit.Location = new Point(12, 12);
            this.lblProduit.Size = new Size(396, 25);
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new Point(12, 42);
            this.lblVersion.Size = new Size(396, 20);
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new Point(12, 70);
            this.lblDescription.Size = new Size(396, 60);
            this.lblDescription.Text = "Paramétrage des sections d'analyse de l'établissement, constitution du classeur " +
                "ARCAnH de l'Etude Nationale de Coûts (ENC) et transmission sur la plateforme e-PMSI.";
            // 
            // btOK
            // 
            this.btOK.DialogResult = DialogResult.OK;
            this.btOK.Location = new Point(333, 136);
            this.btOK.Size = new Size(75, 23);
            this.btOK.Text = "OK";
            // 
            // frmAPropos
            // 
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btOK;
            this.ClientSize = new Size(420, 171);
            this.Controls.Add(this.lblProduit);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btOK);
            this.Font = new Font("Tahoma", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAPropos";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
