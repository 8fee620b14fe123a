/*
 * Dialog that edits the working directory, the choice of data file and, on request, the e-PMSI
 * connection settings. The constructor loads current values from ParamRepertoire, Etat,
 * EPOPClientConfiguration and ParamSrv; the radio buttons and checkboxes only toggle which fields
 * are enabled. Every change is applied in btOK_Click, in this order: input checks, e-PMSI settings
 * saved, working directory changed with its data file recorded in Etat, then the data-file switch
 * handed to the owner's BasculerBase when the owner is a frmPrincipale. An exception is shown in a
 * message box and leaves the dialog open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ePMSI;
using Quatevia.Outils.ParamRep;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Paramétrage : répertoire de travail, fichier des données (changement, déplacement, import)
    /// et, sur demande, connexion à la plateforme e-PMSI
    /// </summary>
    public class frmParam : Form
    {
        #region Variables privées

        /// <summary>
        /// Fenêtre principale : elle fait le changement de base (BasculerBase)
        /// </summary>
        private Form _owner;
        /// <summary>
        /// Set once by the constructor; decides whether the e-PMSI group is shown, loaded from file
        /// and saved.
        /// </summary>
        private bool _afficherParamReseau;
        private ParamRepertoire _paramRepertoire = new ParamRepertoire();
        private EPOPClientConfiguration _configEpmsi = new EPOPClientConfiguration();
        private ParamSrv _srvParam = new ParamSrv();

        private GroupBox gbRepertoire;
        private TextBox txtRepertoire;
        private Button btParcourirRep;

        private GroupBox gbBase;
        private Label lblBaseActuelle;
        private TextBox txtBaseActuelle;
        private RadioButton rbConserver;
        private RadioButton rbBaseExistante;
        private RadioButton rbDeplacement;
        private RadioButton rbImport;
        private TextBox txtNouvelleBase;
        private Button btParcourirBase;

        private GroupBox gbEpmsi;
        private Label lblEnvironnement;
        private ComboBox cbEnvironnement;
        private Label lblUrl;
        private TextBox txtUrl;
        private Label lblUtilisateur;
        private TextBox txtUtilisateur;
        private CheckBox chkProxy;
        private Label lblProxy;
        private TextBox txtProxyHote;
        private NumericUpDown numProxyPort;
        private CheckBox chkProxyAuth;
        private TextBox txtProxyUtilisateur;
        private TextBox txtProxyMotDePasse;
        private Label lblPlateforme;
        private TextBox txtPlateforme;
        private Button btParcourirPlateforme;

        private Button btOK;
        private Button btAnnuler;

        /// <summary>
        /// Environnements e-PMSI : libellé affiché / valeur enregistrée
        /// </summary>
        private static readonly string[,] ENVIRONNEMENTS = { { "Production", "" }, { "Développement (DEVEL)", "DEVEL" }, { "Validation (VALID)", "VALID" } };

        #endregion

        #region Constructeur

        /// <param name="owner">fenêtre principale</param>
        /// <param name="afficherParamReseau">afficher les paramètres de connexion à la plateforme e-PMSI</param>
        public frmParam(Form owner, bool afficherParamReseau)
        {
            _owner = owner;
            _afficherParamReseau = afficherParamReseau;

            // The controls must exist before the fields below are filled, so InitializeComponent
            // runs first.
            InitializeComponent();

            this.Icon = Etat.IconeApplication;
            txtRepertoire.Text = _paramRepertoire.RepertoireTravail;
            txtBaseActuelle.Text = Etat.Ficher_BDD_Arcanh;
            // Keep is the starting choice, so accepting without picking another option does not
            // switch the data file.
            rbConserver.Checked = true;

            gbEpmsi.Visible = _afficherParamReseau;
            if (_afficherParamReseau)
            {
                _configEpmsi.LoadFromFile();

                string env = _srvParam.ObtenirEnvironnementPMSI();
                // Production, stored as an empty string, is the fallback; the loop then selects
                // the entry whose stored value equals the saved one, e.g. VALID selects index 2,
                // and a null or unknown value stays on index 0.
                cbEnvironnement.SelectedIndex = 0;
                for (int i = 0; i < ENVIRONNEMENTS.GetLength(0); i++)
                {
                    if (ENVIRONNEMENTS[i, 1] == env)
                        cbEnvironnement.SelectedIndex = i;
                }
                txtUrl.Text = _configEpmsi.EpmsiURL;
                txtUtilisateur.Text = _configEpmsi.EpmsiUser;
                chkProxy.Checked = _configEpmsi.UseProxy;
                txtProxyHote.Text = _configEpmsi.ProxyHost;
                // NumericUpDown throws when Value is outside Minimum..Maximum, so the saved port
                // is clamped first; with Minimum left at 0 and Maximum 65535, a saved 70000 shows
                // as 65535.
                numProxyPort.Value = Math.Max(numProxyPort.Minimum, Math.Min(numProxyPort.Maximum, _configEpmsi.ProxyPort));
                chkProxyAuth.Checked = _configEpmsi.UseProxyAutentification;
                txtProxyUtilisateur.Text = _configEpmsi.ProxyUser;
                txtProxyMotDePasse.Text = _configEpmsi.ProxyPassword;
                txtPlateforme.Text = _configEpmsi.RepertoirePlateforme;
            }
            else
            {
                // Without the e-PMSI group the form is cut to 40 pixels below the group's top, 252
                // + 40 = 292.
                this.ClientSize = new Size(this.ClientSize.Width, gbEpmsi.Top + 40);
            }
            // The buttons sit 32 pixels above the bottom edge after any resize: 494 - 32 = 462
            // with the group, 292 - 32 = 260 without.
            btOK.Top = btAnnuler.Top = this.ClientSize.Height - 32;
            GererBase();
            // Called directly so the proxy fields get the right enabled state even when no
            // checkbox value changed, for example when the e-PMSI group is hidden.
            chkProxy_CheckedChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Evénements

        private void btParcourirRep_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = "Répertoire de travail";
            dlg.SelectedPath = txtRepertoire.Text;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtRepertoire.Text = dlg.SelectedPath;
            }
            dlg.Dispose();
        }

        private void btParcourirBase_Click(object sender, EventArgs e)
        {
            FileDialog dlg;
            // Moving needs a destination that may not exist yet, so a save dialog proposes the
            // current file name; the other modes pick an existing file.
            if (rbDeplacement.Checked)
            {
                dlg = new SaveFileDialog();
                dlg.Title = "Nouvel emplacement du fichier de données";
                dlg.FileName = Path.GetFileName(Etat.Ficher_BDD_Arcanh);
            }
            else
            {
                dlg = new OpenFileDialog();
                dlg.Title = rbImport.Checked ? "Fichier de données à importer" : "Fichier de données à utiliser";
            }
            dlg.Filter = "Fichiers de données (*.db)|*.db|Tous les fichiers (*.*)|*.*";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtNouvelleBase.Text = dlg.FileName;
            }
            dlg.Dispose();
        }

        private void btParcourirPlateforme_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = "Dossier de la plateforme e-PMSI";
            dlg.SelectedPath = txtPlateforme.Text;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                txtPlateforme.Text = dlg.SelectedPath;
            }
            dlg.Dispose();
        }

        private void rbBase_CheckedChanged(object sender, EventArgs e)
        {
            GererBase();
        }

        private void chkProxy_CheckedChanged(object sender, EventArgs e)
        {
            // One handler serves both checkboxes: host, port and authentication follow Proxy,
            // while user and password need Proxy and Authentification both checked.
            txtProxyHote.Enabled = numProxyPort.Enabled = chkProxyAuth.Enabled = chkProxy.Checked;
            txtProxyUtilisateur.Enabled = txtProxyMotDePasse.Enabled = chkProxy.Checked && chkProxyAuth.Checked;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            try
            {
                string repertoire = txtRepertoire.Text.Trim();

                // Contrôles de saisie : l'import supprime le fichier actuel avant la copie, et la copie d'un fichier sur lui-même le vide ;
                // le fichier actuel est alors celui du nouveau répertoire de travail s'il change (ouvert avant le changement de fichier)
                string nouvelleBase = txtNouvelleBase.Text.Trim();
                string baseActuelle = Etat.Ficher_BDD_Arcanh;
                // Normalised to end with exactly one separator, as FichierIni.ObtenirFichierBDD
                // expects: a path typed with or without a final separator gives the same result.
                string repertoireBase = repertoire.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // Trailing separators are ignored in the comparison, so adding or removing a final
                // separator is not seen as a change; the comparison is case-sensitive.
                if (repertoire.TrimEnd(Path.DirectorySeparatorChar) != _paramRepertoire.RepertoireTravail.TrimEnd(Path.DirectorySeparatorChar))
                {
                    // Reads the new directory's ini without writing it, falling back to the
                    // default file name there, whereas ObtenirFichierBDD would also save the ini.
                    baseActuelle = new FichierIni(repertoireBase + Etat.Nom_Fic_INI).GetSetting("CONFIG", "DONNEES_ARCANH");
                    if (string.IsNullOrEmpty(baseActuelle))
                        baseActuelle = repertoireBase + FichierIni.FICHIER_BDD_DEFAUT;
                }
                if (!rbConserver.Checked)
                {
                    // Only the move mode may name a file that does not exist yet.
                    if (!rbDeplacement.Checked && !File.Exists(nouvelleBase))
                    {
                        MessageEnc.MesssageToolTip("Paramétrage", "Le fichier de données n'existe pas.", txtNouvelleBase);
                        return;
                    }
                    // Full paths are compared case-insensitively, so a relative or differently
                    // cased name of the same file is caught; an empty name makes GetFullPath
                    // throw, which the catch below reports.
                    if (string.Equals(Path.GetFullPath(nouvelleBase), Path.GetFullPath(baseActuelle), StringComparison.OrdinalIgnoreCase))
                    {
                        MessageEnc.MesssageToolTip("Paramétrage", "Ce fichier est le fichier de données actuel.", txtNouvelleBase);
                        return;
                    }
                    // Only import asks for confirmation; answering no leaves the dialog open with
                    // nothing saved.
                    if (rbImport.Checked && !MessageEnc.MessageAsk("Import du fichier de données", "Les données actuelles vont être remplacées par celles du fichier importé (une copie de sauvegarde est conservée).\nVoulez-vous continuer ?"))
                    {
                        return;
                    }
                }

                Cursor.Current = Cursors.WaitCursor;

                // Connexion à la plateforme e-PMSI
                if (_afficherParamReseau)
                {
                    // Math.Max turns a SelectedIndex of -1 into 0, so Production is stored in that
                    // case.
                    _srvParam.EnregistrerEnvironnementPMSI(ENVIRONNEMENTS[Math.Max(0, cbEnvironnement.SelectedIndex), 1]);
                    _configEpmsi.EpmsiURL = txtUrl.Text.Trim();
                    _configEpmsi.EpmsiUser = txtUtilisateur.Text.Trim();
                    _configEpmsi.UseProxy = chkProxy.Checked;
                    _configEpmsi.ProxyHost = txtProxyHote.Text.Trim();
                    _configEpmsi.ProxyPort = (int)numProxyPort.Value;
                    _configEpmsi.UseProxyAutentification = chkProxyAuth.Checked;
                    _configEpmsi.ProxyUser = txtProxyUtilisateur.Text.Trim();
                    // The password is kept exactly as typed, unlike the trimmed text fields.
                    _configEpmsi.ProxyPassword = txtProxyMotDePasse.Text;
                    _configEpmsi.RepertoirePlateforme = txtPlateforme.Text.Trim();
                    _configEpmsi.SaveToFile();
                }

                // Répertoire de travail : l'enregistrement appelle ParamRepertoire.MethodeDelegEnregistrer (changement de base)
                if (repertoire.TrimEnd(Path.DirectorySeparatorChar) != _paramRepertoire.RepertoireTravail.TrimEnd(Path.DirectorySeparatorChar))
                {
                    if (!Directory.Exists(repertoire))
                    {
                        Directory.CreateDirectory(repertoire);
                    }
                    // la base du nouveau répertoire est ouverte par frmPrincipale.EnregistrerModifRepertoire (Etat.BaseArcanh remis à null)
                    Etat.Ficher_BDD_Arcanh = FichierIni.ObtenirFichierBDD(repertoireBase);
                    _paramRepertoire.RepertoireTravail = repertoire;
                    // Etat.Ficher_BDD_Arcanh is set before this call so the handler run by saving
                    // finds the new directory's data file.
                    _paramRepertoire.Enregistrer();
                }

                // Fichier des données
                frmPrincipale fenetrePrincipale = _owner as frmPrincipale;
                // Runs after any directory change, matching the checks above that compare against
                // the new directory's file; when the owner is not a frmPrincipale the chosen mode
                // has no effect.
                if (!rbConserver.Checked && fenetrePrincipale != null)
                {
                    // Keep is excluded above, so any mode other than existing file or move is
                    // import.
                    frmPrincipale.EnummodeBasculeBDD mode = rbBaseExistante.Checked ? frmPrincipale.EnummodeBasculeBDD.BASE_EXISTANTE
                        : rbDeplacement.Checked ? frmPrincipale.EnummodeBasculeBDD.DEPLACEMENT : frmPrincipale.EnummodeBasculeBDD.IMPORT;
                    fenetrePrincipale.BasculerBase(nouvelleBase, mode);
                }

                Cursor.Current = Cursors.Default;
                // DialogResult is set only here: btOK has no DialogResult of its own, so a failed
                // check or an exception keeps the form open.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageEnc.MessageError("Paramétrage", ex.Message);
            }
        }

        #endregion

        #region Méthodes privées

        private void GererBase()
        {
            // The new-file box and its browse button are usable in every mode except Keep.
            txtNouvelleBase.Enabled = btParcourirBase.Enabled = !rbConserver.Checked;
        }

        #endregion

        /// <summary>
        /// Builds the three groups at fixed coordinates; the constructor relies on gbEpmsi.Top and
        /// the client height set here to hide the e-PMSI group and move the buttons, and the
        /// environment items are added in ENVIRONNEMENTS order so the combo index matches the array
        /// row.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbRepertoire = new GroupBox();
            this.txtRepertoire = new TextBox();
            this.btParcourirRep = new Button();
            this.gbBase = new GroupBox();
            this.lblBaseActuelle = new Label();
            this.txtBaseActuelle = new TextBox();
            this.rbConserver = new RadioButton();
            this.rbBaseExistante = new RadioButton();
            this.rbDeplacement = new RadioButton();
            this.rbImport = new RadioButton();
            this.txtNouvelleBase = new TextBox();
            this.btParcourirBase = new Button();
            this.gbEpmsi = new GroupBox();
            this.lblEnvironnement = new Label();
            this.cbEnvironnement = new ComboBox();
            this.lblUrl = new Label();
            this.txtUrl = new TextBox();
            this.lblUtilisateur = new Label();
            this.txtUtilisateur = new TextBox();
            this.chkProxy = new CheckBox();
            this.lblProxy = new Label();
            this.txtProxyHote = new TextBox();
            this.numProxyPort = new NumericUpDown();
            this.chkProxyAuth = new CheckBox();
            this.txtProxyUtilisateur = new TextBox();
            this.txtProxyMotDePasse = new TextBox();
            this.lblPlateforme = new Label();
            this.txtPlateforme = new TextBox();
            this.btParcourirPlateforme = new Button();
            this.btOK = new Button();
            this.btAnnuler = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numProxyPort)).BeginInit();
            this.SuspendLayout();
            // 
            // gbRepertoire
            // 
            this.gbRepertoire.Text = "Répertoire de travail";
            this.gbRepertoire.Location = new Point(10, 8);
            this.gbRepertoire.Size = new Size(520, 55);
            this.txtRepertoire.Location = new Point(10, 22);
            this.txtRepertoire.Size = new Size(410, 21);
            this.btParcourirRep.Location = new Point(428, 21);
            this.btParcourirRep.Size = new Size(82, 23);
            this.btParcourirRep.Text = "Parcourir...";
            this.btParcourirRep.Click += new EventHandler(this.btParcourirRep_Click);
            this.gbRepertoire.Controls.Add(this.txtRepertoire);
            this.gbRepertoire.Controls.Add(this.btParcourirRep);
            // 
            // gbBase
            // 
            this.gbBase.Text = "Fichier des données";
            this.gbBase.Location = new Point(10, 70);
            this.gbBase.Size = new Size(520, 175);
            this.lblBaseActuelle.Location = new Point(10, 24);
            this.lblBaseActuelle.Size = new Size(90, 16);
            this.lblBaseActuelle.Text = "Fichier actuel :";
            this.txtBaseActuelle.Location = new Point(100, 21);
            this.txtBaseActuelle.Size = new Size(410, 21);
            this.txtBaseActuelle.ReadOnly = true;
            this.rbConserver.Location = new Point(10, 50);
            this.rbConserver.Size = new Size(500, 18);
            this.rbConserver.Text = "Conserver le fichier actuel";
            this.rbBaseExistante.Location = new Point(10, 70);
            this.rbBaseExistante.Size = new Size(500, 18);
            this.rbBaseExistante.Text = "Utiliser un autre fichier de données existant";
            this.rbDeplacement.Location = new Point(10, 90);
            this.rbDeplacement.Size = new Size(500, 18);
            this.rbDeplacement.Text = "Déplacer le fichier de données vers un autre emplacement";
            this.rbImport.Location = new Point(10, 110);
            this.rbImport.Size = new Size(500, 18);
            this.rbImport.Text = "Importer un fichier de données (remplace les données actuelles)";
            this.rbConserver.CheckedChanged += new EventHandler(this.rbBase_CheckedChanged);
            this.rbBaseExistante.CheckedChanged += new EventHandler(this.rbBase_CheckedChanged);
            this.rbDeplacement.CheckedChanged += new EventHandler(this.rbBase_CheckedChanged);
            this.rbImport.CheckedChanged += new EventHandler(this.rbBase_CheckedChanged);
            this.txtNouvelleBase.Location = new Point(10, 140);
            this.txtNouvelleBase.Size = new Size(410, 21);
            this.btParcourirBase.Location = new Point(428, 139);
            this.btParcourirBase.Size = new Size(82, 23);
            this.btParcourirBase.Text = "Parcourir...";
            this.btParcourirBase.Click += new EventHandler(this.btParcourirBase_Click);
            this.gbBase.Controls.Add(this.lblBaseActuelle);
            this.gbBase.Controls.Add(this.txtBaseActuelle);
            this.gbBase.Controls.Add(this.rbConserver);
            this.gbBase.Controls.Add(this.rbBaseExistante);
            this.gbBase.Controls.Add(this.rbDeplacement);
            this.gbBase.Controls.Add(this.rbImport);
            this.gbBase.Controls.Add(this.txtNouvelleBase);
            this.gbBase.Controls.Add(this.btParcourirBase);
            // 
            // gbEpmsi
            // 
            this.gbEpmsi.Text = "Connexion à la plateforme e-PMSI";
            this.gbEpmsi.Location = new Point(10, 252);
            this.gbEpmsi.Size = new Size(520, 200);
            this.lblEnvironnement.Location = new Point(10, 24);
            this.lblEnvironnement.Size = new Size(110, 16);
            this.lblEnvironnement.Text = "Environnement :";
            this.cbEnvironnement.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbEnvironnement.Location = new Point(125, 21);
            this.cbEnvironnement.Size = new Size(200, 21);
            for (int i = 0; i < ENVIRONNEMENTS.GetLength(0); i++)
                this.cbEnvironnement.Items.Add(ENVIRONNEMENTS[i, 0]);
            this.lblUrl.Location = new Point(10, 52);
            this.lblUrl.Size = new Size(110, 16);
            this.lblUrl.Text = "Adresse e-PMSI :";
            this.txtUrl.Location = new Point(125, 49);
            this.txtUrl.Size = new Size(385, 21);
            this.lblUtilisateur.Location = new Point(10, 80);
            this.lblUtilisateur.Size = new Size(110, 16);
            this.lblUtilisateur.Text = "Identifiant :";
            this.txtUtilisateur.Location = new Point(125, 77);
            this.txtUtilisateur.Size = new Size(200, 21);
            this.chkProxy.Location = new Point(10, 106);
            this.chkProxy.Size = new Size(110, 18);
            this.chkProxy.Text = "Proxy";
            this.chkProxy.CheckedChanged += new EventHandler(this.chkProxy_CheckedChanged);
            this.lblProxy.Location = new Point(125, 107);
            this.lblProxy.Size = new Size(40, 16);
            this.lblProxy.Text = "Hôte :";
            this.txtProxyHote.Location = new Point(165, 104);
            this.txtProxyHote.Size = new Size(240, 21);
            this.numProxyPort.Location = new Point(415, 104);
            this.numProxyPort.Size = new Size(95, 21);
            this.numProxyPort.Maximum = 65535;
            this.chkProxyAuth.Location = new Point(125, 132);
            this.chkProxyAuth.Size = new Size(110, 18);
            this.chkProxyAuth.Text = "Authentification";
            this.chkProxyAuth.CheckedChanged += new EventHandler(this.chkProxy_CheckedChanged);
            this.txtProxyUtilisateur.Location = new Point(240, 130);
            this.txtProxyUtilisateur.Size = new Size(130, 21);
            this.txtProxyMotDePasse.Location = new Point(380, 130);
            this.txtProxyMotDePasse.Size = new Size(130, 21);
            this.txtProxyMotDePasse.UseSystemPasswordChar = true;
            this.lblPlateforme.Location = new Point(10, 166);
            this.lblPlateforme.Size = new Size(115, 16);
            this.lblPlateforme.Text = "Dossier plateforme :";
            this.txtPlateforme.Location = new Point(125, 163);
            this.txtPlateforme.Size = new Size(295, 21);
            this.btParcourirPlateforme.Location = new Point(428, 162);
            this.btParcourirPlateforme.Size = new Size(82, 23);
            this.btParcourirPlateforme.Text = "Parcourir...";
            this.btParcourirPlateforme.Click += new EventHandler(this.btParcourirPlateforme_Click);
            this.gbEpmsi.Controls.Add(this.lblEnvironnement);
            this.gbEpmsi.Controls.Add(this.cbEnvironnement);
            this.gbEpmsi.Controls.Add(this.lblUrl);
            this.gbEpmsi.Controls.Add(this.txtUrl);
            this.gbEpmsi.Controls.Add(this.lblUtilisateur);
            this.gbEpmsi.Controls.Add(this.txtUtilisateur);
            this.gbEpmsi.Controls.Add(this.chkProxy);
            this.gbEpmsi.Controls.Add(this.lblProxy);
            this.gbEpmsi.Controls.Add(this.txtProxyHote);
            this.gbEpmsi.Controls.Add(this.numProxyPort);
            this.gbEpmsi.Controls.Add(this.chkProxyAuth);
            this.gbEpmsi.Controls.Add(this.txtProxyUtilisateur);
            this.gbEpmsi.Controls.Add(this.txtProxyMotDePasse);
            this.gbEpmsi.Controls.Add(this.lblPlateforme);
            this.gbEpmsi.Controls.Add(this.txtPlateforme);
            this.gbEpmsi.Controls.Add(this.btParcourirPlateforme);
            // 
            // btOK / btAnnuler
            // 
            this.btOK.Location = new Point(374, 462);
            this.btOK.Size = new Size(75, 23);
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btAnnuler.DialogResult = DialogResult.Cancel;
            this.btAnnuler.Location = new Point(455, 462);
            this.btAnnuler.Size = new Size(75, 23);
            this.btAnnuler.Text = "Annuler";
            // 
            // frmParam
            // 
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btAnnuler;
            this.ClientSize = new Size(540, 494);
            this.Controls.Add(this.gbRepertoire);
            this.Controls.Add(this.gbBase);
            this.Controls.Add(this.gbEpmsi);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btAnnuler);
            this.Font = new Font("Tahoma", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmParam";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Paramétrage";
            ((System.ComponentModel.ISupportInitialize)(this.numProxyPort)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
