/*
 * Shows a welcome dialog describing the entry steps, with a checkbox initialised from the stored
 * AFFICHER_ACCUEIL value read through ParamSrv. When the form closes, the checkbox state is
 * written back through ParamSrv as OUI or NON, and a failure is shown in a message box instead of
 * being propagated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Ecran d'accueil : présentation des étapes de saisie,
    /// avec le choix de l'afficher au démarrage (paramètre AFFICHER_ACCUEIL)
    /// </summary>
    public class frmAccueil : Form
    {
        /// <summary>
        /// Valeur du paramètre AFFICHER_ACCUEIL quand l'écran est affiché au démarrage
        /// </summary>
        public const string AFFICHER_AU_DEMARRAGE = "OUI";

        private ParamSrv _srvParam = new ParamSrv();

        private Label lblTitre;
        private Label lblTexte;
        private CheckBox chkAfficherDemarrage;
        private Button btFermer;

        public frmAccueil()
        {
            InitializeComponent();

            this.Icon = Etat.IconeApplication;
            this.Text = "Accueil - " + Etat.NomProduit;
            lblTitre.Text = "Bienvenue dans " + Etat.TitreProduit;
            // Any stored value other than exactly OUI, including null, leaves the box unchecked.
            chkAfficherDemarrage.Checked = _srvParam.Obtenir_AfficherAccueil() == AFFICHER_AU_DEMARRAGE;
        }

        /// <summary>
        /// Hooked to FormClosed in InitializeComponent, so it runs for Fermer, Escape and the
        /// window close box alike.
        /// </summary>
        private void frmAccueil_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                _srvParam.EnregistrerAfficherAccueil(chkAfficherDemarrage.Checked ? AFFICHER_AU_DEMARRAGE : "NON");
            }
            catch (Exception ex)
            {
                MessageEnc.MessageError("Accueil", ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.lblTitre = new Label();
            this.lblTexte = new Label();
            this.chkAfficherDemarrage = new CheckBox();
            this.btFermer = new Button();
            this.SuspendLayout();
            // 
            // lblTitre
            // 
            this.lblTitre.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.lblTitre.ForeColor = Color.MidnightBlue;
            this.lblTitre.Location = new Point(12, 12);
            this.lblTitre.Size = new Size(496, 25);
            // 
            // lblTexte
            // 
            this.lblTexte.BackColor = Color.White;
            this.lblTexte.Location = new Point(12, 45);
            this.lblTexte.Padding = new Padding(8);
            this.lblTexte.Size = new Size(496, 215);
            this.lblTexte.Text =
                "Les étapes de la saisie, dans l'ordre du menu :\r\n\r\n" +
                "1. Identification : créez votre établissement (FINESS, raison sociale, statut, activités, champs ENC) " +
                "et sélectionnez-le comme établissement courant.\r\n" +
                "2. Sections d'analyse : déclarez les SA de chaque rubrique (sections cliniques, médico-techniques, " +
                "activités spécifiques, logistique...), par saisie, coche ou import de fichier.\r\n" +
                "3. Correspondance des SA : rapprochez les codes SA de l'an passé de ceux de cette année.\r\n" +
                "4. Classeur ARCAnH : générez le classeur, saisissez et enregistrez vos données.\r\n" +
                "5. Transmission : transmettez vos données sur la plateforme e-PMSI ou exportez l'archive.\r\n\r\n" +
                "Le menu Paramétrage permet de choisir le dossier de travail et le fichier des données.";
            // 
            // chkAfficherDemarrage
            // 
            this.chkAfficherDemarrage.Location = new Point(12, 270);
            this.chkAfficherDemarrage.Size = new Size(300, 20);
            this.chkAfficherDemarrage.Text = "Afficher cet écran au démarrage";
            // 
            // btFermer
            // 
            this.btFermer.DialogResult = DialogResult.OK;
            this.btFermer.Location = new Point(433, 268);
            this.btFermer.Size = new Size(75, 23);
            this.btFermer.Text = "Fermer";
            // 
            // frmAccueil
            // 
            this.AcceptButton = this.btFermer;
            this.CancelButton = this.btFermer;
            this.ClientSize = new Size(520, 303);
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.lblTexte);
            this.Controls.Add(this.chkAfficherDemarrage);
            this.Controls.Add(this.btFermer);
            this.Font = new Font("Tahoma", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAccueil";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.frmAccueil_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
