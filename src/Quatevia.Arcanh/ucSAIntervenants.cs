/*
 * A WinForms screen that lists the establishment's intervenant sections (SA) in a grid and edits
 * the selected one in a form below it. The grid is bound to _listeIntervenants, which is loaded
 * from SAIntervenantSrv. Selecting a row copies that item into the edit fields through
 * AfficherIntervenant. Saving runs VerifierSaisie, writes the fields back into the same list item
 * and persists it through the service. Grid row indexes are used directly as list indexes, so the
 * code assumes the grid and the list share one order. Unsaved rows carry Id -1 and an empty code
 * cell, and Etat.ModifEnCours is the shared dirty flag that load, display and save clear.
 */
namespace Quatevia.Arcanh
{
    using Quatevia.Arcanh.Domaine;
    using Quatevia.Arcanh.Service;
    using Quatevia.ArcanhBase.Common;
    using Quatevia.ArcanhBase.Domaine;
    using Quatevia.ArcanhBase.IHM;
    using Quatevia.ArcanhBase.Service.ImportFichier;
    using Quatevia.Outils.Forms;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class ucSAIntervenants : cadreBase
    {
        /// <summary>
        /// Lookup columns (code, libellé) for the edCodeSA balloon; filled once in
        /// InitialiserColonnes and handed over on every RequireData.
        /// </summary>
        private List<DataGridViewColumn> _colonnesRecherche = new List<DataGridViewColumn>();
        /// <summary>
        /// Items behind the grid rows, indexed by grid row index; ChargerListeIntervenants replaces
        /// the whole list.
        /// </summary>
        private QuateviaList<SAIntervenant> _listeIntervenants;
        private SAIntervenantSrv _saIntervSrv = new SAIntervenantSrv();
        /// <summary>
        /// Stops grIntervenants_RowValidating from running again while it is still prompting or
        /// removing a row; it is reset in a finally block.
        /// </summary>
        private bool _validating;
        private IContainer components;
        private DataGridViewColumn colonneCode;
        private DataGridViewColumn colonneLibelleLong;
        private TextBox edLibelleOfficiel;
        private TextBox tbRacine;
        private Button btAjouter;
        private Button btAnnuler;
        private Button btImporter;
        private Button btnImprimer;
        private Button btSupprimer;
        private Button btValider;
        private GroupBox gbInterv;
        private GroupBox gbListe;
        private Label label1;
        private Label label11;
        private Label label2;
        private Label label3;
        private Label label7;
        private Label label9;
        private Label lblInfoBulle;
        private Label lblTitre;
        private DataGridView grIntervenants;
        private LookupEdit edCodeSA;
        private LookupEdit edLibelleSaisi;
        private LookupEdit edSuffixe;
        private Panel pnSaisie;
        private Panel panelSuiviSejour;
        private Panel pnTypeInterv;
        private RadioButton rbInterim;
        private RadioButton rbExterieur;
        private RadioButton rbSalarie;
        private RadioButton rbSuiviMontant;
        private RadioButton rbSuiviMinutes;

        /// <summary>
        /// The designer controls must exist before ChargerEcran fills them. A failure is reported
        /// through TraiterErreur instead of escaping the constructor.
        /// </summary>
        public ucSAIntervenants()
        {
            this.InitializeComponent();
            try
            {
                base.GererEtatModif(this);
                this.Text = "Sections Intervenants : ENC HAD";
                this.lblTitre.Text = this.Text;
                ToolTip tooltip = new ToolTip();
                tooltip.SetToolTip(this.btValider, "Enregistre les modifications en cours");
                tooltip.SetToolTip(this.btAnnuler, "Annule les modifications en cours");
                this.ChargerEcran();
            }
            catch (Exception exc)
            {
                base.TraiterErreur(exc);
            }
        }

        /// <summary>
        /// Columns are created before the list is bound because AutoGenerateColumns is turned off.
        /// With no current establishment, the grid is left empty and the root stays blank.
        /// </summary>
        public override void ChargerEcran()
        {
            try
            {
                this.InitialiserColonnes();
                if (Etat.Etablissement != null)
                {
                    // The root is fixed. A full section code is this root, then the two characters
                    // of edCodeSA (MaxLength 2), then the suffix. For example "935310" + "21"
                    // gives RacineSA "93531021", and with suffix "1" the checked code is
                    // "935310211".
                    this.tbRacine.Text = "935310";
                    this.ChargerListeIntervenants();
                }
                Etat.ModifEnCours = false;
            }
            catch (Exception exc)
            {
                base.TraiterErreur(exc);
            }
        }
        
        /// <summary>
        /// Returns true when there is no row to save. Validation runs before the dirty check, so
        /// pressing Valider on an unchanged row still shows the checks and the suffix prompts.
        /// </summary>
        public override bool EnregistrerSaisie()
        {
            try
            {
                if (this.grIntervenants.CurrentRow == null)
                    return true;
                if (!this.VerifierSaisie())
                    return false;
                if (!Etat.ModifEnCours)
                    return true;
                SAIntervenant currentObject = this._listeIntervenants[this.grIntervenants.CurrentRow.Index];
                // Only for a row already stored (Id > 0): changing the root+code or the suffix
                // needs confirmation, and declining aborts the save without touching the item.
                if ((currentObject.Id > 0L) && (!(this.tbRacine.Text + this.edCodeSA.Text).Equals(currentObject.RacineSA) || !this.edSuffixe.Text.Trim().Equals(currentObject.SuffixeSaisi)) && !MessageEnc.MessageAsk("Modification du code SA", "La modification du code SA entrainera la perte de ses données déjà saisies dans le classeur.\nVoulez-vous continuer ?"))
                    return false;
                // The form fields are copied into the list item that the grid row points at, so
                // the grid shows the new values after Refresh.
                currentObject.IdEtab = Etat.Etablissement.Id;
                currentObject.RacineSA = this.tbRacine.Text + this.edCodeSA.Text.Trim();
                currentObject.SuffixeSaisi = this.edSuffixe.Text.Trim();
                currentObject.LibelleSaisi = this.edLibelleSaisi.Text;
                // Type codes are 1 salarié, 2 extérieur and 3 intérim. VerifierSaisie has already
                // required one of them, so one branch is always taken.
                if (this.rbSalarie.Checked)
                    currentObject.TypeIntervenant = 1;
                else
                    if (this.rbExterieur.Checked)
                    currentObject.TypeIntervenant = 2;
                else
                        if (this.rbInterim.Checked)
                    currentObject.TypeIntervenant = 3;
                    // Despite the indentation, this and the lines after it run after the type
                    // choice, whatever branch was taken. Suivi code 1 means minutes and 2 means
                    // montants.
                    if (this.rbSuiviMinutes.Checked)
                        currentObject.SuiviSejour = 1;
                    else
                        if (this.rbSuiviMontant.Checked)
                            currentObject.SuiviSejour = 2;
                        // New items carry Id -1 until saved. The Id is then read back from the
                        // service's last sequence, so later saves count as existing rows and
                        // trigger the confirmation above.
                        this._saIntervSrv.Enregistrer(currentObject);
                        if (currentObject.Id == -1L)
                            currentObject.Id = this._saIntervSrv.DerniereSequence();
                        this.grIntervenants.Refresh();
                        Etat.ModifEnCours = false;
                        return true;
            }
            catch (Exception exception)
            {
                throw new ArcanhException(exception, "EnregistrerSaisie");
            }
        }

        /// <summary>
        /// Stops at the first failing rule and shows its message as a tooltip on the control at
        /// fault. Order: code present, code official, suffix accepted by the service, full code not
        /// forbidden, no duplicate, libellé, type, suivi, then the suffix-versus-type prompts.
        /// </summary>
        public override bool VerifierSaisie()
        {
            try
            {
                if (this.grIntervenants.CurrentRow == null)
                {
                    return false;
                }
                // The root is prefixed, so this only fails when both the root and the code are
                // empty.
                string codeSA = this.tbRacine.Text + this.edCodeSA.Text.Trim();
                if (codeSA.Length == 0)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le code de SA est requis", this.edCodeSA);
                    return false;
                }
                if (!this.VerifierCodeSA(true))
                {
                    return false;
                }
                // The service returns an empty string when the suffix is acceptable; any other
                // text is the error shown.
                string msg = this._saIntervSrv.ControlerSuffixeErreur(this.edSuffixe.Text);
                if (msg != string.Empty)
                {
                    MessageEnc.MesssageToolTip(string.Empty, msg, this.edSuffixe);
                    return false;
                }
                // From here on, codeSA holds root + code + suffix, and both the forbidden-code
                // test and the duplicate scan use it.
                codeSA = this.tbRacine.Text + this.edCodeSA.Text.Trim() + this.edSuffixe.Text.Trim();
                if (codeSA == SAIntervenantSrv.CODE_SA_INTERDIT)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "La SA " + codeSA + " n'est pas autorisée car elle est spécifique à l’activité libérale des médecins intervenants en HAD hors comptabilité d’exploitation.", this.edCodeSA);
                    return false;
                }
                // i follows the list position so the current row is skipped. A row matching itself
                // is therefore not a duplicate, while another row with the same full code is.
                int i = 0;
                foreach (SAIntervenant item in this._listeIntervenants)
                {
                    if (item.CodeSASaisi.Trim().ToLower().Equals(codeSA) && (this.grIntervenants.CurrentRow.Index != i))
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Cette SA d'intervenant existe déjà", this.edCodeSA);
                        return false;
                    }
                    i++;
                }
                // An empty libellé is accepted only without a suffix, and the official libellé is
                // then copied in as the entered one.
                if (this.edLibelleSaisi.Text.Trim().Length == 0)
                {
                    if (this.edSuffixe.Text.Length > 0)
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Le libellé saisi est requis", this.edLibelleSaisi);
                        return false;
                    }
                    this.edLibelleSaisi.Text = this.edLibelleOfficiel.Text;
                }
                if (!this.rbSalarie.Checked && !this.rbExterieur.Checked && !this.rbInterim.Checked)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le type d'intervenant est obligatoire", this.pnTypeInterv);
                    return false;
                }
                if (!this.rbSuiviMinutes.Checked && !this.rbSuiviMontant.Checked)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le choix pour le suivi au séjour est obligatoire", this.panelSuiviSejour);
                    return false;
                }
                // Each type has a recommended suffix (salarié "1", extérieur "2", intérim "3"). On
                // a mismatch the user's answer becomes the result, so no later check runs.
                if (this.rbSalarie.Checked && (this.edSuffixe.Text != "1"))
                {
                    return MessageEnc.MessageAsk("Controle du code SA", "Il est préconisé que les intervenants de type « personnel salarié » doivent avoir un suffixe à « 1 ».\nVoulez vous malgré tout valider votre saisie ?");
                }
                if (this.rbExterieur.Checked && (this.edSuffixe.Text != "2"))
                {
                    return MessageEnc.MessageAsk("Controle du code SA", "Il est préconisé que les intervenants de type « Personnel extérieur hors intérim » doivent avoir un suffixe à « 2 ».\nVoulez vous malgré tout valider votre saisie ?");
                }
                if (this.rbInterim.Checked && (this.edSuffixe.Text != "3"))
                {
                    return MessageEnc.MessageAsk("Controle du code SA", "Il est préconisé que les intervenants de type « Personnel intérimaire » doivent avoir un suffixe à « 3 ».\nVoulez vous malgré tout valider votre saisie ?");
                }
                return true;
            }
            catch (Exception exception)
            {
                throw new ArcanhException(exception, "VerifierSaisie");
            }
        }

        /// <summary>
        /// Adding stops once the list holds NB_MAX_SA items.
        /// </summary>
        public override bool Ajouter()
        {
            try
            {
                if (this._listeIntervenants.Count >= SAIntervenantSrv.NB_MAX_SA)
                {
                    MessageEnc.MessageInfo("Ajout impossible", "Vous avez atteint le nombre maximal autorisé de " + SAIntervenantSrv.NB_MAX_SA + " Sections Intervenants.");
                    return false;
                }
                // Refuses to add when the last grid row is already a blank unsaved one, so at most
                // one such row exists. It also refuses when the user chooses to save pending
                // changes and the save fails. If the user declines to save, those changes are
                // dropped.
                if (((this.grIntervenants.Rows.Count > 0) && (this.grIntervenants.Rows[this.grIntervenants.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty)) || (Etat.ModifEnCours && MessageEnc.MessageAsk("Confirmation", "Voulez vous enregistrer la saisie en cours ?") && !this.EnregistrerSaisie()))
                {
                    return false;
                }
                SAIntervenant item = new SAIntervenant { Id = -1L };
                this._listeIntervenants.Add(item);
                // Clearing and then reassigning the data source makes the grid read the list
                // again, including the new item.
                this.grIntervenants.DataSource = null;
                this.grIntervenants.DataSource = this._listeIntervenants;
                // Selecting the last row selects the new blank item. The explicit
                // AfficherIntervenant call then clears the form for it.
                this.grIntervenants.CurrentCell = this.grIntervenants.Rows[this.grIntervenants.Rows.Count - 1].Cells[0];
                this.AfficherIntervenant();
                this.edCodeSA.Focus();
            }
            catch (Exception exception)
            {
                throw new ArcanhException(exception, "Ajouter");
            }
            return true;
        }

        /// <summary>
        /// Two paths. A stored row (non-empty code cell) is confirmed, deleted by Id in the
        /// service, removed from the grid, and the list is reloaded. A blank row is just removed.
        /// Returns false when there is no row or the user declines.
        /// </summary>
        public override bool Supprimer()
        {
            try
            {
                if (this.grIntervenants.CurrentRow != null)
                {
                    if (this.grIntervenants.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                    {
                        if (MessageEnc.MessageAsk(this.Text, "Etes vous certain de vouloir supprimer cette section d'intervenant ?"))
                        {
                            this._saIntervSrv.SupprimerParId(this._listeIntervenants[this.grIntervenants.CurrentRow.Index].Id);
                            this.grIntervenants.Rows.RemoveAt(this.grIntervenants.CurrentRow.Index);
                            this.ChargerListeIntervenants();
                            return true;
                        }
                    }
                    else
                    {
                        // After removing a blank row, the next current row is selected. If the
                        // grid became empty, a fresh blank row is added so the form always has a
                        // target.
                        this.grIntervenants.Rows.RemoveAt(this.grIntervenants.CurrentRow.Index);
                        if (this.grIntervenants.CurrentRow != null)
                        {
                            this.grIntervenants.CurrentRow.Selected = true;
                        }
                        else
                        {
                            this.Ajouter();
                        }
                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
                throw new ArcanhException(exception, "Supprimer");
            }
            return false;
        }

        /// <summary>
        /// Saving runs first, and the message appears only when the save succeeds or there is
        /// nothing to save.
        /// </summary>
        public override void Imprimer()
        {
            if (this.EnregistrerSaisie())
            {
                MessageEnc.MessageInfo(this.Text, "Cette fonctionnalité n'est pas disponible");
            }
        }

        /// <summary>
        /// Reloads from the service, sorts on the code column and selects the first row. An empty
        /// result gets a blank row through Ajouter so the user can start typing. Errors are
        /// reported here, not thrown.
        /// </summary>
        private void ChargerListeIntervenants()
        {
            try
            {
                this._listeIntervenants = this._saIntervSrv.ObtenirLesSAIntervenants();
                this.grIntervenants.AutoGenerateColumns = false;
                this.grIntervenants.DataSource = this._listeIntervenants;
                if (this._listeIntervenants.Count > 0)
                {
                    this.grIntervenants.Sort(this.grIntervenants.Columns[0], ListSortDirection.Ascending);
                    this.grIntervenants.CurrentCell = this.grIntervenants.Rows[0].Cells[0];
                }
                else
                {
                    this.Ajouter();
                }
            }
            catch (Exception exception)
            {
                base.TraiterErreur(exception, "ChargerListeIntervenants");
            }
        }

        /// <summary>
        /// The Columns.Count guard builds the columns only once, even though ChargerEcran may be
        /// called again.
        /// </summary>
        private void InitialiserColonnes()
        {
            try
            {
                if (this.grIntervenants.Columns.Count == 0)
                {
                    DataGridViewTextBoxColumn colCodeSA = new DataGridViewTextBoxColumn();
                    #region Propriete
                    colCodeSA.HeaderText = "Code SA";
                    colCodeSA.DataPropertyName = "CodeSASaisi";
                    // Widths are percentages of the grid width. With the designer width of 737:
                    // 737 * 11 / 100 = 81 with integer division, and 737 * 84.6 / 100 = 623.502,
                    // which rounds to 624, plus 1 gives 625.
                    colCodeSA.Width = Convert.ToInt16((this.grIntervenants.Width * 11) / 100);
                    colCodeSA.SortMode = DataGridViewColumnSortMode.Automatic;
                    #endregion
                    this.grIntervenants.Columns.Add(colCodeSA);

                    DataGridViewTextBoxColumn colLibelleSA = new DataGridViewTextBoxColumn();
                    #region Propriete
                    colLibelleSA.HeaderText = "Libellé";
                    colLibelleSA.DataPropertyName = "LibelleSaisi";
                    colLibelleSA.Width = Convert.ToInt16((this.grIntervenants.Width * 84.6) / 100.0) + 1;
                    colLibelleSA.SortMode = DataGridViewColumnSortMode.Automatic;
                    #endregion
                    this.grIntervenants.Columns.Add(colLibelleSA);
                    
                    #region Propriete
                    // The lookup list shows the official code and libellé. The balloon is widened
                    // to 600 so the 80 and 485 pixel columns fit.
                    this.edCodeSA.BalloonSize = new Size(600, 200);
                    DataGridViewTextBoxColumn colCode = new DataGridViewTextBoxColumn();
                    colCode.HeaderText = "Code SA";
                    colCode.DataPropertyName = "Code";
                    colCode.Width = 80;
                    colCode.SortMode = DataGridViewColumnSortMode.NotSortable;
                    DataGridViewTextBoxColumn colLibelle = new DataGridViewTextBoxColumn();
                    colLibelle.HeaderText = "Libellé";
                    colLibelle.DataPropertyName = "Libelle";
                    colLibelle.Width = 485;
                    colLibelle.SortMode = DataGridViewColumnSortMode.NotSortable;
                    #endregion
                    this._colonnesRecherche.Add(colCode);
                    this._colonnesRecherche.Add(colLibelle);
                }
            }
            catch (Exception exception)
            {
                throw new ArcanhException(exception, "InitialiserColonnes");
            }
        }

        /// <summary>
        /// A missing row or an unsaved one (Id -1) clears the fields and the type choice; the suivi
        /// radios are left as they are. Otherwise, setting the type radios also fires
        /// rbSalarie_CheckedChanged, which can change the suivi choice and the panel lock.
        /// </summary>
        private void AfficherIntervenant()
        {
            try
            {
                SAIntervenant intervenant = (this.grIntervenants.CurrentRow == null) ? null : this._listeIntervenants[this.grIntervenants.CurrentRow.Index];
                if ((intervenant == null) || (intervenant.Id == -1L))
                {
                    this.edCodeSA.Text = "";
                    this.edSuffixe.Text = "";
                    this.edLibelleSaisi.Text = "";
                    this.edLibelleOfficiel.Text = "";
                    this.rbSalarie.Checked = false;
                    this.rbExterieur.Checked = false;
                    this.rbInterim.Checked = false;
                }
                else
                {
                    // Strips the root to get the two-character code, for example "93531021" minus
                    // "935310" gives "21". edCodeSA must be set before RechercherLibelleOfficiel,
                    // because that method reads the field.
                    this.edCodeSA.Text = intervenant.RacineSA.Remove(0, this.tbRacine.Text.Length);
                    this.edSuffixe.Text = intervenant.SuffixeSaisi;
                    this.edLibelleSaisi.Text = intervenant.LibelleSaisi;
                    this.edLibelleOfficiel.Text = this.RechercherLibelleOfficiel().Libelle;
                    // Salarié always displays minutes and extérieur always displays montants,
                    // whatever is stored. Only intérim (or any other value) shows the stored
                    // SuiviSejour.
                    if (intervenant.TypeIntervenant == 1)
                    {
                        this.rbSalarie.Checked = true;
                        this.rbSuiviMinutes.Checked = true;
                    }
                    else if (intervenant.TypeIntervenant == 2)
                    {
                        this.rbExterieur.Checked = true;
                        this.rbSuiviMontant.Checked = true;
                    }
                    else
                    {
                        this.rbInterim.Checked = true;
                        if (intervenant.SuiviSejour == 1)
                        {
                            this.rbSuiviMinutes.Checked = true;
                        }
                        else
                        {
                            this.rbSuiviMontant.Checked = true;
                        }
                    }
                }
                // Reset after filling the form so that displaying a row does not leave the screen
                // marked as modified.
                Etat.ModifEnCours = false;
            }
            catch (Exception exception)
            {
                throw new ArcanhException(exception, "AfficherIntervenant");
            }
        }

        /// <summary>
        /// Scans every official code for an exact match with root + code as typed. The false flag
        /// is used from the code field's Validating handler, so no error tooltip appears there.
        /// </summary>
        private bool VerifierCodeSA(bool afficheMsgErreur)
        {
            bool ok = false;
            try
            {
                LibelleOfficiel[] tabLibellesSA = this._saIntervSrv.ObtenirLibellesSA();
                foreach (LibelleOfficiel libelleOffSA in tabLibellesSA)
                {
                    if (this.tbRacine.Text + this.edCodeSA.Text == libelleOffSA.Code)
                    {
                        ok = true;
                    }
                }
                if (!ok)
                {
                    if ( afficheMsgErreur )
                        MessageEnc.MesssageToolTip(string.Empty, "Le code de SA n'est pas valide", this.edCodeSA);
                    return false;
                }
            }
            catch (Exception exception)
            {
                throw new ArcanhException(exception, "VerifierCodeSA");
            }
            return ok;
        }

        /// <summary>
        /// Looks up the official entry for root + code; callers read its Libelle directly.
        /// </summary>
        private LibelleOfficiel RechercherLibelleOfficiel()
        {
            try
            {
                return this._saIntervSrv.ObtenirLibelleOfficiel(this.tbRacine.Text + this.edCodeSA.Text);
            }
            catch (Exception exception)
            {
                throw new ArcanhException(exception, "RechercherLibelleOfficiel");
            }
        }

        /// <summary>
        /// Prefix filter for the lookup. With an empty code, every code starting with "935310" is
        /// returned; "9353102" narrows the list to codes starting with that.
        /// </summary>
        private List<LibelleOfficiel> RechercherListeLibelleOfficiel(string codeRecherche)
        {
            List<LibelleOfficiel> listeLibelle = new List<LibelleOfficiel>();
            foreach (LibelleOfficiel libelleOffSA in this._saIntervSrv.ObtenirLibellesSA())
            {
                if (libelleOffSA.Code.StartsWith(codeRecherche))
                {
                    listeLibelle.Add(libelleOffSA);
                }
            }
            return listeLibelle;
        }

        private void btAjouter_Click(object sender, EventArgs e)
        {
            try
            {
                this.Ajouter();
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        private void btSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                this.Supprimer();
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// Builds the export dataset from the current list and makes sure the REP_FICHIERS folder
        /// exists under the establishment path. It then shows it in the report viewer with the
        /// SAIntervenants.xslt file from the application folder.
        /// </summary>
        private void btnImprimer_Click(object sender, EventArgs e)
        {
            try
            {
                dsExport dsA = this._saIntervSrv.TransformerEnDataSet(this._listeIntervenants);
                string folder = Etat.CheminEtablissement + @"\" + ConfigurationManager.AppSettings["REP_FICHIERS"];
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                string filename = "SA_INTERVENANT";
                new  frmReportView { TitreFenetre = "Liste des SA Intervenants", ModuleRapport = frmReportView.Module.Autre, Nomfichierhtml = filename + ".html", RepertoireTravail = Etat.CheminEtablissement + @"\", DataSetXml = dsA, NomfichierXsltPerso = Application.StartupPath + @"\SAIntervenants.xslt", NomDataTable = "SA_INTERV" }.ShowDialog();
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// The success tooltip is anchored on a hidden label and shown only when the save returns
        /// true.
        /// </summary>
        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.EnregistrerSaisie())
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", this.lblInfoBulle);
                }
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// For a stored row, the form is refilled from the list item, discarding edits. A blank row
        /// is removed instead, which may create a new blank row if the grid becomes empty.
        /// </summary>
        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                if ((this.grIntervenants.CurrentRow != null) && (this.grIntervenants.CurrentRow.Cells[0].Value.ToString() != string.Empty))
                {
                    this.AfficherIntervenant();
                }
                else
                {
                    this.Supprimer();
                }
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// A pending blank row is dropped before import so it is not kept alongside the imported
        /// data.
        /// </summary>
        private void btImporter_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if ((this.grIntervenants.CurrentRow != null) && (this.grIntervenants.CurrentRow.Cells[0].Value.ToString() == string.Empty))
            {
                this.Supprimer();
            }
            try
            {
                dsControle dsAnomalie = null;
                OpenFileDialog fichier = new OpenFileDialog();
                if (fichier.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // With an empty grid there is no prompt, and the import appends. Yes asks the
                // service to clear existing rows first, No appends, and Cancel stops. The finally
                // block still restores the cursor.
                DialogResult result = DialogResult.No;
                if (this.grIntervenants.Rows.Count > 0)
                {
                    result = MessageBox.Show("Voulez vous effacer les Intervenants déjà saisi ou les ajouter ?\n\"Oui\" pour effacer, \"Non\" pour ajouter.", "Import des intervenants", MessageBoxButtons.YesNoCancel);
                }
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                if (result == DialogResult.Yes)
                {
                    dsAnomalie = this._saIntervSrv.ImporterSAIntervenant(fichier.FileName, true, false);
                }
                else
                {
                    dsAnomalie = this._saIntervSrv.ImporterSAIntervenant(fichier.FileName, false, false);
                }
                // Counts the blocking anomalies. Any anomaly row opens the report, and the message
                // depends on whether at least one was blocking.
                int i = 0;
                foreach (dsControle.ERREURRow item in dsAnomalie.Tables["ERREUR"].Rows)
                {
                    if (item.Bloquant)
                    {
                        i++;
                    }
                }
                if (dsAnomalie.Tables["ERREUR"].Rows.Count > 0)
                {
                    if (i == 0)
                    {
                        MessageEnc.MessageInfo("Information", "Import réussi avec erreurs non bloquantes");
                    }
                    else if (dsAnomalie.Tables["ERREUR"].Rows.Count > 0)
                    {
                        MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");
                    }
                    new frmReportView { ModuleRapport = frmReportView.Module.Mco, RepertoireTravail = Etat.CheminEtablissement + @"\", DataSetXml = dsAnomalie, Nomfichierhtml = "ErreurImportSA.html", NomDataTable = "ERREUR", TitreFenetre = "Résultat de l'import de SA Intervenant" }.ShowDialog();
                }
                else
                {
                    MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
                }
                // The list is reloaded from the service after every import that reached the
                // service, whether it succeeded or not.
                this.ChargerListeIntervenants();
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Acts only when the user moves between rows in the visible, focused grid. With pending
        /// edits, the user may save, and the move is cancelled if saving fails. If the user does
        /// not save, or nothing is pending, a row whose RacineSA is empty is removed from the list
        /// and the move is cancelled.
        /// </summary>
        private void grIntervenants_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                if (!this._validating && (base.Visible && this.grIntervenants.Focused))
                {
                    this._validating = true;
                    try
                    {
                        if (Etat.ModifEnCours)
                        {
                            if (MessageEnc.MessageAsk("Confirmation", "Voulez vous enregistrer la saisie en cours ?"))
                            {
                                e.Cancel = !this.EnregistrerSaisie();
                            }
                            else if (this._listeIntervenants[this.grIntervenants.CurrentRow.Index].RacineSA == string.Empty)
                            {
                                this._listeIntervenants.RemoveAt(this.grIntervenants.CurrentRow.Index);
                                e.Cancel = true;
                            }
                        }
                        else if (this._listeIntervenants[this.grIntervenants.CurrentRow.Index].RacineSA == string.Empty)
                        {
                            this._listeIntervenants.RemoveAt(this.grIntervenants.CurrentRow.Index);
                            e.Cancel = true;
                        }
                    }
                    finally
                    {
                        this._validating = false;
                    }
                }
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// Each selection change refills the form, which also clears the dirty flag.
        /// </summary>
        private void grIntervenants_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                this.AfficherIntervenant();
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// Keys other than digits, control keys and '.' have their character replaced with '\0'.
        /// </summary>
        private void edNumerique_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsDigit(e.KeyChar) && (!char.IsControl(e.KeyChar) && (e.KeyChar != '.')))
                {
                    e.KeyChar = '\0';
                }
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// The matches follow what is already typed, root plus partial code, through
        /// RechercherListeLibelleOfficiel.
        /// </summary>
        private void edCodeSA_RequireData(object sender, LookupEditRequireDataEventArgs e)
        {
            try
            {
                e.Datasource = this.RechercherListeLibelleOfficiel(this.tbRacine.Text + this.edCodeSA.Text);
                e.Columns = this._colonnesRecherche;
                e.Grid.Refresh();
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// Takes the chosen code from cell 0 without the root (for example "93531021" gives "21")
        /// and the libellé from cell 1. It then runs the code-field validation so both libellé
        /// fields are filled as if the user had left the field.
        /// </summary>
        private void edCodeSA_RequireSelection(object sender, LookupEditRequireSelectionEventArgs e)
        {
            try
            {
                if (e.Grid.CurrentRow != null)
                {
                    this.edCodeSA.Text = e.Grid.CurrentRow.Cells[0].Value.ToString().Remove(0, this.tbRacine.Text.Length);
                    this.edLibelleOfficiel.Text = e.Grid.CurrentRow.Cells[1].Value.ToString();
                    this.edCodeSA_Validating(sender, new CancelEventArgs());
                    e.SelectedValue = null;
                }
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// A valid code fills the official libellé. The entered libellé is replaced only when it is
        /// empty or the code differs from the stored RacineSA, so a custom libellé survives
        /// revalidating the same code. An invalid code clears both fields. e.Cancel is never set,
        /// so focus can always leave.
        /// </summary>
        private void edCodeSA_Validating(object sender, CancelEventArgs e)
        {
            if (this.VerifierCodeSA(false))
            {
                LibelleOfficiel lblOfficiel = this.RechercherLibelleOfficiel();
                this.edLibelleOfficiel.Text = lblOfficiel.Libelle;
                SAIntervenant intervenant = this._listeIntervenants[this.grIntervenants.CurrentRow.Index];
                if (string.IsNullOrEmpty(intervenant.LibelleSaisi) || (intervenant.RacineSA != (this.tbRacine.Text + this.edCodeSA.Text)))
                {
                    this.edLibelleSaisi.Text = lblOfficiel.Libelle;
                }
            }
            else
            {
                this.edLibelleOfficiel.Text = "";
                this.edLibelleSaisi.Text = "";
            }
        }

        /// <summary>
        /// The text ends unchanged: "21" becomes "21 " and then "21" again, through two
        /// assignments.
        /// </summary>
        private void edCodeSA_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.edCodeSA.Text = this.edCodeSA.Text + " ";
                this.edCodeSA.Text = this.edCodeSA.Text.Remove(this.edCodeSA.Text.Length - 1);
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// Shared by all five radio buttons. Salarié forces minutes and extérieur forces montants,
        /// and both lock the suivi panel. Otherwise the panel is unlocked, and unless the event
        /// comes from a suivi radio both suivi choices are cleared, so the user must pick one. The
        /// sender check keeps a click on a suivi radio from erasing the choice just made.
        /// </summary>
        private void rbSalarie_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.rbSalarie.Checked)
                {
                    this.rbSuiviMinutes.Checked = true;
                    this.panelSuiviSejour.Enabled = false;
                }
                else if (this.rbExterieur.Checked)
                {
                    this.rbSuiviMontant.Checked = true;
                    this.panelSuiviSejour.Enabled = false;
                }
                else
                {
                    if (!sender.Equals(this.rbSuiviMinutes) && !sender.Equals(this.rbSuiviMontant))
                    {
                        this.rbSuiviMinutes.Checked = false;
                        this.rbSuiviMontant.Checked = false;
                    }
                    this.panelSuiviSejour.Enabled = true;
                }
            }
            catch (Exception exception)
            {
                base.AfficherErreur(exception);
            }
        }

        /// <summary>
        /// Disposes designer components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The grid is read-only, single full-row select, without user add or
        /// delete, and does not cause validation. The code field is limited to 2 characters and the
        /// suffix to 5. Salarié and minutes start checked. The five radio buttons all use
        /// rbSalarie_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucSAIntervenants));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.pnTypeInterv = new System.Windows.Forms.Panel();
            this.rbInterim = new System.Windows.Forms.RadioButton();
            this.rbExterieur = new System.Windows.Forms.RadioButton();
            this.rbSalarie = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.edCodeSA = new Quatevia.Outils.Forms.LookupEdit();
            this.colonneCode = new System.Windows.Forms.DataGridViewColumn();
            this.colonneLibelleLong = new System.Windows.Forms.DataGridViewColumn();
            this.tbRacine = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.edSuffixe = new Quatevia.Outils.Forms.LookupEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.edLibelleOfficiel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edLibelleSaisi = new Quatevia.Outils.Forms.LookupEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.btValider = new System.Windows.Forms.Button();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.gbInterv = new System.Windows.Forms.GroupBox();
            this.pnSaisie = new System.Windows.Forms.Panel();
            this.panelSuiviSejour = new System.Windows.Forms.Panel();
            this.rbSuiviMontant = new System.Windows.Forms.RadioButton();
            this.rbSuiviMinutes = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.btnImprimer = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.btAjouter = new System.Windows.Forms.Button();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.grIntervenants = new System.Windows.Forms.DataGridView();
            this.lblTitre = new System.Windows.Forms.Label();
            this.gbListe = new System.Windows.Forms.GroupBox();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.pnTypeInterv.SuspendLayout();
            this.gbInterv.SuspendLayout();
            this.pnSaisie.SuspendLayout();
            this.panelSuiviSejour.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grIntervenants)).BeginInit();
            this.gbListe.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnTypeInterv
            // 
            this.pnTypeInterv.Controls.Add(this.rbInterim);
            this.pnTypeInterv.Controls.Add(this.rbExterieur);
            this.pnTypeInterv.Controls.Add(this.rbSalarie);
            this.pnTypeInterv.Location = new System.Drawing.Point(148, 93);
            this.pnTypeInterv.Name = "pnTypeInterv";
            this.pnTypeInterv.Size = new System.Drawing.Size(601, 23);
            this.pnTypeInterv.TabIndex = 13;
            this.pnTypeInterv.TabStop = true;
            // 
            // rbInterim
            // 
            this.rbInterim.AutoSize = true;
            this.rbInterim.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbInterim.Location = new System.Drawing.Point(379, 3);
            this.rbInterim.Name = "rbInterim";
            this.rbInterim.Size = new System.Drawing.Size(127, 17);
            this.rbInterim.TabIndex = 1;
            this.rbInterim.Text = "Personnel Intérimaire";
            this.rbInterim.UseVisualStyleBackColor = true;
            this.rbInterim.CheckedChanged += new System.EventHandler(this.rbSalarie_CheckedChanged);
            // 
            // rbExterieur
            // 
            this.rbExterieur.AutoSize = true;
            this.rbExterieur.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbExterieur.Location = new System.Drawing.Point(155, 2);
            this.rbExterieur.Name = "rbExterieur";
            this.rbExterieur.Size = new System.Drawing.Size(199, 17);
            this.rbExterieur.TabIndex = 0;
            this.rbExterieur.Text = "Personnel extérieur hors intérimaire ";
            this.rbExterieur.UseVisualStyleBackColor = true;
            this.rbExterieur.CheckedChanged += new System.EventHandler(this.rbSalarie_CheckedChanged);
            // 
            // rbSalarie
            // 
            this.rbSalarie.AutoSize = true;
            this.rbSalarie.Checked = true;
            this.rbSalarie.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbSalarie.Location = new System.Drawing.Point(3, 3);
            this.rbSalarie.Name = "rbSalarie";
            this.rbSalarie.Size = new System.Drawing.Size(106, 17);
            this.rbSalarie.TabIndex = 0;
            this.rbSalarie.TabStop = true;
            this.rbSalarie.Text = "Personnel salarié";
            this.rbSalarie.UseVisualStyleBackColor = true;
            this.rbSalarie.CheckedChanged += new System.EventHandler(this.rbSalarie_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label9.Location = new System.Drawing.Point(12, 98);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(105, 13);
            this.label9.TabIndex = 69;
            this.label9.Text = "Type d\'intervenant :";
            // 
            // edCodeSA
            // 
            this.edCodeSA.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[] {
        this.colonneCode,
        this.colonneLibelleLong};
            this.edCodeSA.BalloonSize = new System.Drawing.Size(400, 200);
            this.edCodeSA.BalloonTitle = "";
            this.edCodeSA.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edCodeSA.Location = new System.Drawing.Point(109, 20);
            this.edCodeSA.MaxLength = 2;
            this.edCodeSA.Name = "edCodeSA";
            this.edCodeSA.Size = new System.Drawing.Size(21, 21);
            this.edCodeSA.TabIndex = 10;
            this.edCodeSA.ValueColumnIndex = 0;
            this.edCodeSA.RequireData += new Quatevia.Outils.Forms.LookupEditRequireDataEventHandler(this.edCodeSA_RequireData);
            this.edCodeSA.RequireSelection += new Quatevia.Outils.Forms.LookupEditRequireSelectionEventHandler(this.edCodeSA_RequireSelection);
            this.edCodeSA.DoubleClick += new System.EventHandler(this.edCodeSA_DoubleClick);
            this.edCodeSA.Validating += new System.ComponentModel.CancelEventHandler(this.edCodeSA_Validating);
            // 
            // colonneCode
            // 
            this.colonneCode.DataPropertyName = "Code";
            this.colonneCode.HeaderText = "Code SA";
            this.colonneCode.Name = "colonneCode";
            this.colonneCode.ReadOnly = true;
            // 
            // colonneLibelleLong
            // 
            this.colonneLibelleLong.DataPropertyName = "LibelleLong";
            this.colonneLibelleLong.HeaderText = "Libellé";
            this.colonneLibelleLong.Name = "colonneLibelleLong";
            this.colonneLibelleLong.ReadOnly = true;
            // 
            // tbRacine
            // 
            this.tbRacine.Location = new System.Drawing.Point(69, 20);
            this.tbRacine.Name = "tbRacine";
            this.tbRacine.ReadOnly = true;
            this.tbRacine.Size = new System.Drawing.Size(44, 21);
            this.tbRacine.TabIndex = 78;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label7.Location = new System.Drawing.Point(12, 52);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 13);
            this.label7.TabIndex = 76;
            this.label7.Text = "Suffixe";
            // 
            // edSuffixe
            // 
            this.edSuffixe.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[] {
        this.colonneCode,
        this.colonneLibelleLong};
            this.edSuffixe.BalloonSize = new System.Drawing.Size(400, 200);
            this.edSuffixe.BalloonTitle = "Suffixe éventuel";
            this.edSuffixe.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edSuffixe.Location = new System.Drawing.Point(69, 49);
            this.edSuffixe.MaxLength = 5;
            this.edSuffixe.Name = "edSuffixe";
            this.edSuffixe.Size = new System.Drawing.Size(48, 21);
            this.edSuffixe.TabIndex = 11;
            this.edSuffixe.ValueColumnIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label3.Location = new System.Drawing.Point(145, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 74;
            this.label3.Text = "Libellé officiel";
            // 
            // edLibelleOfficiel
            // 
            this.edLibelleOfficiel.BackColor = System.Drawing.Color.Lavender;
            this.edLibelleOfficiel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleOfficiel.Location = new System.Drawing.Point(225, 20);
            this.edLibelleOfficiel.MaxLength = 0;
            this.edLibelleOfficiel.Name = "edLibelleOfficiel";
            this.edLibelleOfficiel.ReadOnly = true;
            this.edLibelleOfficiel.Size = new System.Drawing.Size(522, 21);
            this.edLibelleOfficiel.TabIndex = 0;
            this.edLibelleOfficiel.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(145, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 72;
            this.label1.Text = "Libellé saisi";
            // 
            // edLibelleSaisi
            // 
            this.edLibelleSaisi.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edLibelleSaisi.BalloonSize = new System.Drawing.Size(0, 0);
            this.edLibelleSaisi.BalloonTitle = "";
            this.edLibelleSaisi.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleSaisi.Location = new System.Drawing.Point(225, 47);
            this.edLibelleSaisi.MaxLength = 255;
            this.edLibelleSaisi.Name = "edLibelleSaisi";
            this.edLibelleSaisi.Size = new System.Drawing.Size(522, 21);
            this.edLibelleSaisi.TabIndex = 12;
            this.edLibelleSaisi.ValueColumnIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.Location = new System.Drawing.Point(12, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 70;
            this.label2.Text = "Racine SA";
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(254, 177);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 23);
            this.btValider.TabIndex = 30;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(427, 177);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 23);
            this.btAnnuler.TabIndex = 31;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // gbInterv
            // 
            this.gbInterv.Controls.Add(this.pnSaisie);
            this.gbInterv.Location = new System.Drawing.Point(0, 317);
            this.gbInterv.Name = "gbInterv";
            this.gbInterv.Size = new System.Drawing.Size(761, 248);
            this.gbInterv.TabIndex = 7;
            this.gbInterv.TabStop = false;
            this.gbInterv.Text = "Saisie des sections";
            // 
            // pnSaisie
            // 
            this.pnSaisie.BackColor = System.Drawing.Color.Transparent;
            this.pnSaisie.Controls.Add(this.lblInfoBulle);
            this.pnSaisie.Controls.Add(this.panelSuiviSejour);
            this.pnSaisie.Controls.Add(this.edCodeSA);
            this.pnSaisie.Controls.Add(this.label11);
            this.pnSaisie.Controls.Add(this.pnTypeInterv);
            this.pnSaisie.Controls.Add(this.tbRacine);
            this.pnSaisie.Controls.Add(this.label9);
            this.pnSaisie.Controls.Add(this.label7);
            this.pnSaisie.Controls.Add(this.btValider);
            this.pnSaisie.Controls.Add(this.edSuffixe);
            this.pnSaisie.Controls.Add(this.btAnnuler);
            this.pnSaisie.Controls.Add(this.label3);
            this.pnSaisie.Controls.Add(this.edLibelleOfficiel);
            this.pnSaisie.Controls.Add(this.label2);
            this.pnSaisie.Controls.Add(this.label1);
            this.pnSaisie.Controls.Add(this.edLibelleSaisi);
            this.pnSaisie.Location = new System.Drawing.Point(0, 15);
            this.pnSaisie.Name = "pnSaisie";
            this.pnSaisie.Size = new System.Drawing.Size(761, 220);
            this.pnSaisie.TabIndex = 1;
            // 
            // panelSuiviSejour
            // 
            this.panelSuiviSejour.Controls.Add(this.rbSuiviMontant);
            this.panelSuiviSejour.Controls.Add(this.rbSuiviMinutes);
            this.panelSuiviSejour.Location = new System.Drawing.Point(148, 117);
            this.panelSuiviSejour.Name = "panelSuiviSejour";
            this.panelSuiviSejour.Size = new System.Drawing.Size(284, 23);
            this.panelSuiviSejour.TabIndex = 70;
            this.panelSuiviSejour.TabStop = true;
            // 
            // rbSuiviMontant
            // 
            this.rbSuiviMontant.AutoSize = true;
            this.rbSuiviMontant.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbSuiviMontant.Location = new System.Drawing.Point(155, 2);
            this.rbSuiviMontant.Name = "rbSuiviMontant";
            this.rbSuiviMontant.Size = new System.Drawing.Size(115, 17);
            this.rbSuiviMontant.TabIndex = 0;
            this.rbSuiviMontant.Text = "Suivi des montants";
            this.rbSuiviMontant.UseVisualStyleBackColor = true;
            this.rbSuiviMontant.CheckedChanged += new System.EventHandler(this.rbSalarie_CheckedChanged);
            // 
            // rbSuiviMinutes
            // 
            this.rbSuiviMinutes.AutoSize = true;
            this.rbSuiviMinutes.Checked = true;
            this.rbSuiviMinutes.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbSuiviMinutes.Location = new System.Drawing.Point(3, 3);
            this.rbSuiviMinutes.Name = "rbSuiviMinutes";
            this.rbSuiviMinutes.Size = new System.Drawing.Size(107, 17);
            this.rbSuiviMinutes.TabIndex = 0;
            this.rbSuiviMinutes.TabStop = true;
            this.rbSuiviMinutes.Text = "Suivi des minutes";
            this.rbSuiviMinutes.UseVisualStyleBackColor = true;
            this.rbSuiviMinutes.CheckedChanged += new System.EventHandler(this.rbSalarie_CheckedChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label11.Location = new System.Drawing.Point(12, 122);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(84, 13);
            this.label11.TabIndex = 71;
            this.label11.Text = "Suivi au séjour :";
            // 
            // btnImprimer
            // 
            this.btnImprimer.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnImprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnImprimer.Image = ((System.Drawing.Image)(resources.GetObject("btnImprimer.Image")));
            this.btnImprimer.Location = new System.Drawing.Point(670, 228);
            this.btnImprimer.Name = "btnImprimer";
            this.btnImprimer.Size = new System.Drawing.Size(45, 36);
            this.btnImprimer.TabIndex = 107;
            this.btnImprimer.UseVisualStyleBackColor = true;
            this.btnImprimer.Click += new System.EventHandler(this.btnImprimer_Click);
            // 
            // btImporter
            // 
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(427, 235);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(75, 23);
            this.btImporter.TabIndex = 106;
            this.btImporter.Text = "&Importer";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // btAjouter
            // 
            this.btAjouter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAjouter.Location = new System.Drawing.Point(165, 235);
            this.btAjouter.Name = "btAjouter";
            this.btAjouter.Size = new System.Drawing.Size(75, 23);
            this.btAjouter.TabIndex = 104;
            this.btAjouter.Text = "&Ajouter";
            this.btAjouter.UseVisualStyleBackColor = true;
            this.btAjouter.Click += new System.EventHandler(this.btAjouter_Click);
            // 
            // btSupprimer
            // 
            this.btSupprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btSupprimer.Location = new System.Drawing.Point(289, 235);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(75, 23);
            this.btSupprimer.TabIndex = 105;
            this.btSupprimer.Text = "&Supprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // grIntervenants
            // 
            this.grIntervenants.AllowUserToAddRows = false;
            this.grIntervenants.AllowUserToDeleteRows = false;
            this.grIntervenants.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.PowderBlue;
            this.grIntervenants.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.grIntervenants.BackgroundColor = System.Drawing.Color.Lavender;
            this.grIntervenants.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grIntervenants.CausesValidation = false;
            this.grIntervenants.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.PowderBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grIntervenants.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grIntervenants.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grIntervenants.DefaultCellStyle = dataGridViewCellStyle3;
            this.grIntervenants.GridColor = System.Drawing.Color.Gainsboro;
            this.grIntervenants.Location = new System.Drawing.Point(10, 20);
            this.grIntervenants.MultiSelect = false;
            this.grIntervenants.Name = "grIntervenants";
            this.grIntervenants.ReadOnly = true;
            this.grIntervenants.RowHeadersVisible = false;
            this.grIntervenants.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.grIntervenants.RowTemplate.Height = 18;
            this.grIntervenants.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grIntervenants.Size = new System.Drawing.Size(737, 202);
            this.grIntervenants.StandardTab = true;
            this.grIntervenants.TabIndex = 1;
            this.grIntervenants.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grIntervenants_RowValidating);
            this.grIntervenants.SelectionChanged += new System.EventHandler(this.grIntervenants_SelectionChanged);
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(769, 31);
            this.lblTitre.TabIndex = 6;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbListe
            // 
            this.gbListe.BackColor = System.Drawing.Color.Transparent;
            this.gbListe.Controls.Add(this.btnImprimer);
            this.gbListe.Controls.Add(this.btImporter);
            this.gbListe.Controls.Add(this.btAjouter);
            this.gbListe.Controls.Add(this.btSupprimer);
            this.gbListe.Controls.Add(this.grIntervenants);
            this.gbListe.Location = new System.Drawing.Point(0, 38);
            this.gbListe.Name = "gbListe";
            this.gbListe.Size = new System.Drawing.Size(761, 268);
            this.gbListe.TabIndex = 5;
            this.gbListe.TabStop = false;
            this.gbListe.Text = " Liste des sections paramétrées";
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(335, 187);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 129;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // ucSAIntervenants
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbInterv);
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.gbListe);
            this.Name = "ucSAIntervenants";
            this.Size = new System.Drawing.Size(769, 639);
            this.pnTypeInterv.ResumeLayout(false);
            this.pnTypeInterv.PerformLayout();
            this.gbInterv.ResumeLayout(false);
            this.pnSaisie.ResumeLayout(false);
            this.pnSaisie.PerformLayout();
            this.panelSuiviSejour.ResumeLayout(false);
            this.panelSuiviSejour.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grIntervenants)).EndInit();
            this.gbListe.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
