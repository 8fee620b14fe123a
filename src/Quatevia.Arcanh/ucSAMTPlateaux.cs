/*
 * Shows and edits the SAMTPlateaux entries of the current Etat.Etablissement, as a read-only grid
 * (grSAMT) above an edit panel for the selected row. _listeSAMTP is the grid's DataSource, and
 * every read or write goes through grSAMT.CurrentRow.Index, so grid row i is taken to be list item
 * i. Selecting a row calls AfficherSAMT to fill the panel, and Valider calls EnregistrerSaisie,
 * which runs VerifierSaisie and then saves through SAMTPlateauxSrv. Ajouter appends a blank item
 * with Id -1, which is dropped again on cancel, on leaving the row or before an import.
 * Etat.ModifEnCours records unsaved panel edits, and grSAMT_RowValidating reads it to offer a save
 * before the selection moves.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Quatevia.Outils.Forms;

using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;

using SpreadsheetGear;
using System.Configuration;
using System.ComponentModel;
using Quatevia.ArcanhBase.Service.ImportFichier;

#endregion

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Fills in the cadreBase overrides ChargerEcran, EnregistrerSaisie, VerifierSaisie, Ajouter
    /// and Supprimer. Throughout, a full code is tbRacine's text followed by edCodeSA's text, and
    /// edSuffixe is kept and compared separately.
    /// </summary>
    public class ucSAMTPlateaux : cadreBase
    {
        /// <summary>
        /// Replaced on each ChargerListeSAMT and appended to by Ajouter. Because code here indexes
        /// it with the grid's current row index, its order must match the rows the grid shows.
        /// </summary>
        QuateviaList<SAMTPlateaux> _listeSAMTP;

        /// <summary>
        /// Two columns (Code, Libelle) built once in InitialiserColonnes. They are never added to
        /// grSAMT and are handed to edCodeSA's lookup popup in edCodeSA_RequireData.
        /// </summary>
        List<DataGridViewColumn> _colonnesRecherche = new List<DataGridViewColumn>();

        /// <summary>
        /// Single service instance used for every load, lookup, check, save, delete, import and
        /// export on this screen.
        /// </summary>
        SAMTPlateauxSrv _saSrv = new SAMTPlateauxSrv();

        /// <summary>
        /// Builds the controls, registers the control with the base class for edit tracking, sets
        /// the title and the button tooltips, and loads the data. Errors are displayed here rather
        /// than thrown.
        /// </summary>
        public ucSAMTPlateaux()
        {
            try
            {
                InitializeComponent();
                // Comes after InitializeComponent so the child controls already exist when this
                // control is passed to the base class.
                base.GererEtatModif(this);

                this.Text = "SAMT Plateaux techniques SSR";
                lblTitre.Text = this.Text;

                System.Windows.Forms.ToolTip wToolTip = new System.Windows.Forms.ToolTip();
                wToolTip.SetToolTip(btValider, "Enregistre les modifications en cours");
                wToolTip.SetToolTip(btAnnuler, "Annule les modifications en cours");

                // Loading selects a row, and AfficherSAMT fills the panel from it.
                ChargerEcran();

                // Reset after loading so a freshly opened screen does not count as edited.
                Etat.ModifEnCours = false;
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// Marks the panel as holding unsaved edits. grSAMT_RowValidating reads this flag to decide
        /// whether to ask about saving.
        /// </summary>
        private void controle_Changed(object sender, EventArgs e)
        {
            Etat.ModifEnCours = true;
        }

        #region Méthodes hérités cadre de base

        /// <summary>
        /// Columns are prepared first. The root text, the code length limit and the list are set
        /// only when an establishment is selected; otherwise the grid stays empty.
        /// </summary>
        public override void ChargerEcran()
        {
            try
            {
                InitialiserColonnes();

                if (Etat.Etablissement != null)
                {
                    // AfficherSAMT strips exactly this text's length from stored RacineSA values,
                    // so stored codes must start with it.
                    this.tbRacine.Text = "93271";
                    // Replaces the designer's MaxLength of 17 for the editable part of the code.
                    edCodeSA.MaxLength = 15;

                    if (Etat.Etablissement != null)
                    {
                        ChargerListeSAMT();
                    }
                }
            }
            catch (Exception x)
            {
                TraiterErreur(x);
            }
        }

        /// <summary>
        /// Returns true with nothing to do when no row is current. Returns false when validation
        /// fails or the user declines a code change. Otherwise it copies the panel into the list
        /// item, saves it, and assigns the id for a new item. Exceptions are wrapped in
        /// ArcanhException for the caller to show.
        /// </summary>
        public override bool EnregistrerSaisie()
        {
            try
            {
                if (grSAMT.CurrentRow != null)
                {
                    if (VerifierSaisie() == true)
                    {
                        // The selected grid row's index picks the matching list item.
                        SAMTPlateaux wSAMTP = _listeSAMTP[grSAMT.CurrentRow.Index];

                        // The confirmation applies only to items already saved (positive Id), and
                        // only when the combined root+code or the trimmed suffix differs from the
                        // stored value.
                        if (wSAMTP.Id > 0)
                        {
                            if (tbRacine.Text + edCodeSA.Text != wSAMTP.RacineSA || edSuffixe.Text.Trim() != wSAMTP.SuffixeSaisi)
                            {
                                if (!MessageEnc.MessageAsk("Modification du code SA", "La modification du code SA entrainera la perte de ses données déjà saisies dans le classeur.\nVoulez-vous continuer ?"))
                                {
                                    return false;
                                }
                            }
                        }

                        // Panel values go into the bound object, so the grid shows them after the
                        // refresh below.
                        wSAMTP.IdEtab = Etat.Etablissement.Id;
                        wSAMTP.RacineSA = tbRacine.Text + edCodeSA.Text;
                        wSAMTP.SuffixeSaisi = edSuffixe.Text.Trim();
                        wSAMTP.LibelleSaisi = edLibelleSaisi.Text;

                        _saSrv.Enregistrer(wSAMTP);

                        // New items carry Id -1 from Ajouter. Taking the service's last sequence
                        // gives the object its real id, so a later save updates it and the
                        // code-change confirmation above then applies.
                        if (wSAMTP.Id == -1)
                            wSAMTP.Id = _saSrv.DerniereSequence();

                        // Redraws the grid so the row shows the new code and label from the bound
                        // object.
                        grSAMT.Refresh();

                        Etat.ModifEnCours = false;
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception x)
            {
                throw new ArcanhException(x, "EnregistrerSaisie");
            }
        }

        /// <summary>
        /// Méthode permettant de vérifier le remplissage d'une saisie complète
        /// </summary>
        /// <returns>Booléen indiquant si la vérification c'est effectué sans erreurs</returns>
        public override bool VerifierSaisie()
        {
            bool verifOK;

            try
            {
                bool controlBalneo = false;
                bool ajoutDerniereLigne = false;

                // A last row with an empty first cell is the unsaved row from Ajouter, so this
                // check is for an addition and the caps further down apply.
                if (grSAMT.Rows.Count > 0 && grSAMT.Rows[grSAMT.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty)
                    ajoutDerniereLigne = true;

                //Pas de ligne en cours
                if (grSAMT.CurrentRow == null)
                {
                    return false;
                }

                Dictionary<string, object> dico = new Dictionary<string, object>();

                // For example, a root R and a typed code X give RX, which must equal some
                // LibelleOfficiel.Code exactly.
                string codeSA = tbRacine.Text + edCodeSA.Text.Trim();
                if (edCodeSA.Text.Length == 0)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le code SAMT est manquant", edCodeSA);
                    return false;
                }

                bool codeSATrouve = false;
                // Scans the whole official list. A match also flags the code as Balneo when it
                // starts with SAMTPlateaux.RACINE_SA_BALNEO_NA, and that flag picks which cap is
                // tested later.
                foreach (LibelleOfficiel wLibelle in _saSrv.ObtenirLibellesSA())
                {
                    if (codeSA == wLibelle.Code)
                    {
                        codeSATrouve = true;
                        if (wLibelle.Code.StartsWith(SAMTPlateaux.RACINE_SA_BALNEO_NA))
                        {
                            controlBalneo = true;
                        }
                    }
                }

                if (!codeSATrouve)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le code SAMT est invalide", edCodeSA);
                    return false;
                }

                // The service returns an empty string when the suffix is acceptable; otherwise it
                // returns the message to show.
                string suffixeErreur = _saSrv.ControlerSuffixeErreur(edSuffixe.Text);
                if (suffixeErreur != string.Empty)
                {
                    MessageEnc.MesssageToolTip(string.Empty, suffixeErreur, edSuffixe);
                    return false;
                }

                // Controle unicité code SA
                int cpt = 0;
                // cpt follows the list index so the current row is not compared with itself. Each
                // stored CodeSASaisi is trimmed and lower-cased before being compared with
                // root+code+suffix.
                foreach (SAMTPlateaux wSAMTP in _listeSAMTP)
                {
                    codeSA = tbRacine.Text + edCodeSA.Text.Trim() + edSuffixe.Text.Trim();
                    if (wSAMTP.CodeSASaisi.Trim().ToLower().Equals(codeSA) && grSAMT.CurrentRow.Index != cpt)
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Cette SAMT existe déjà", edCodeSA);
                        return false;
                    }
                    cpt++;
                }
                                
                // Editing an existing row never counts against the caps; only adding a row does.
                if (ajoutDerniereLigne)
                {
                    int compteurTotalHorsBalneo = 0;
                    int compteurTotalBalneo = 0;

                    // Counts the rows in each category. Items whose RacineSA is empty, such as a
                    // blank new row, are not counted.
                    foreach (SAMTPlateaux wSAMTP in _listeSAMTP)
                    {
                        if (wSAMTP.RacineSA != string.Empty)
                        {
                            if (wSAMTP.EstSABalneo)
                            {
                                compteurTotalBalneo++;
                            }
                            else
                            {
                                compteurTotalHorsBalneo++;
                            }
                        }
                    }
                    // For example, with N Balneo rows already present and NB_MAX_SA_BALNEO equal
                    // to N, a new Balneo code is refused, while a non-Balneo code is tested only
                    // against NB_MAX_SA_HORS_BALNEO on the next check.
                    if ((compteurTotalBalneo) >= (SAMTPlateauxSrv.NB_MAX_SA_BALNEO) & (controlBalneo))
                    {
                        MessageEnc.MessageInfo("Ajout SAMT Plateaux impossible", "Vous avez déjà saisi " + (SAMTPlateauxSrv.NB_MAX_SA_BALNEO) + " SAMT plateaux « Balnéothérapie », vous ne pouvez plus en ajouter");
                        return false;
                    }
                    if ((compteurTotalHorsBalneo) >= (SAMTPlateauxSrv.NB_MAX_SA_HORS_BALNEO) && (!controlBalneo))
                    {
                        MessageEnc.MessageInfo("Ajout SAMT Plateaux impossible", "Vous avez déjà saisi " + (SAMTPlateauxSrv.NB_MAX_SA_HORS_BALNEO) + " SAMT plateaux hors « Balnéothérapie », vous ne pouvez plus en ajouter");
                        return false;
                    }
                }

                // controle libellé
                if (edLibelleSaisi.Text.Trim().Length == 0)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le libellé saisi est obligatoire", edLibelleSaisi);
                    verifOK = false;
                    return false;
                }
                verifOK = true;
            }
            catch (Exception x)
            {
                throw new ArcanhException(x, "VerifierSaisie");
            }

            return verifOK;
        }

        /// <summary>
        /// Refuses when 90 items exist, when a blank unsaved row already ends the grid, or when the
        /// pending edits cannot be saved. Otherwise it appends an Id -1 item, rebinds the grid,
        /// selects the new last row and clears the panel.
        /// </summary>
        public override bool Ajouter()
        {
            try
            {
                // Counts every item in the list regardless of category, on top of the two category
                // caps checked in VerifierSaisie.
                if (_listeSAMTP.Count == 90)
                {
                    MessageEnc.MessageInfo("Ajout impossible", "Vous avez atteint le nombre maximal autorisé de " + 90 + " SAMT Plateaux.");
                    return false;
                }

                if (grSAMT.Rows.Count > 0 && grSAMT.Rows[grSAMT.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty)
                    return false;
                // Saves the current row first. EnregistrerSaisie returns true when no row is
                // current, so an empty grid still gets its first row.
                if (EnregistrerSaisie() == false) return false;

                SAMTPlateaux wSAMTP = new SAMTPlateaux() { Id = -1L };
                _listeSAMTP.Add(wSAMTP);

                // Setting DataSource to null and back makes the grid rebuild its rows from the
                // list, so the appended item has a row that can be made current.
                grSAMT.DataSource = null;
                grSAMT.DataSource = _listeSAMTP;
                grSAMT.CurrentCell = grSAMT.Rows[grSAMT.Rows.Count - 1].Cells[0];
                // Called explicitly; because the new item has Id -1, AfficherSAMT empties the
                // fields.
                AfficherSAMT();
                edCodeSA.Focus();
            }
            catch (Exception x)
            {
                throw new ArcanhException(x, "Ajouter");
            }

            return true;
        }

        /// <summary>
        /// Takes one of two paths, depending on the first cell. A saved row is deleted through the
        /// service by Id after confirmation, and the list is then reloaded. A blank unsaved row is
        /// only removed from the list, and a new blank row is added when none is left current.
        /// Returns false when no row is current or the user declines.
        /// </summary>
        public override bool Supprimer()
        {
            try
            {
                if (grSAMT.CurrentRow != null)
                {
                    if (grSAMT.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                    {
                        if (MessageEnc.MessageAsk(Text, "Etes vous certain de vouloir supprimer cette SAMT ?"))
                        {
                            SAMTPlateaux wSAMTP = _listeSAMTP[grSAMT.CurrentRow.Index];

                            _saSrv.SupprimerParId(wSAMTP.Id);
                            grSAMT.Rows.RemoveAt(grSAMT.CurrentRow.Index);

                            // Reloading replaces _listeSAMTP with the service's copy, so list and
                            // grid indexes line up again after the removal.
                            ChargerListeSAMT();
                            return true;
                        };
                    }
                    else
                    {
                        // No service call is made here, since the blank item was never saved.
                        _listeSAMTP.RemoveAt(grSAMT.CurrentRow.Index);
                        if (grSAMT.CurrentRow != null)
                        {
                            grSAMT.CurrentRow.Selected = true;
                        }
                        else
                        {
                            // Keeps one row on screen so the panel has something to edit.
                            this.Ajouter();
                        }
                        return true;
                    }
                }
            }
            catch (Exception x)
            {
                throw new ArcanhException(x, "Supprimer");
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Replaces the list with the establishment's items and binds it. It then either sorts by
        /// code and selects the first row, or adds a blank row when none exist. Errors go to
        /// TraiterErreur instead of being thrown.
        /// </summary>
        private void ChargerListeSAMT()
        {
            try
            {
                _listeSAMTP = _saSrv.ObtenirLesSAMTPlateaux(Etat.Etablissement.Id);

                // Turned off so the grid shows only the two columns built in InitialiserColonnes.
                grSAMT.AutoGenerateColumns = false;
                grSAMT.DataSource = _listeSAMTP;

                if (_listeSAMTP.Count > 0)
                {
                    // Sorting before selecting makes row 0 the lowest code.
                    grSAMT.Sort(grSAMT.Columns[0], ListSortDirection.Ascending);
                    grSAMT.CurrentCell = grSAMT.Rows[0].Cells[0];
                }
                else
                {
                    Ajouter();
                }
            }
            catch (Exception x)
            {
                TraiterErreur(x, "ChargerListeSAMT");
            }
        }

        /// <summary>
        /// Runs its body only while the grid has no columns, so repeated ChargerEcran calls do not
        /// duplicate columns. Widths are taken from the grid's width at that moment. With the
        /// designer width of 738, the code column gets 738*11/100 = 81 (integer division), and the
        /// label column gets Convert.ToInt16(624.348) + 1 = 625.
        /// </summary>
        private void InitialiserColonnes()
        {
            try
            {
                if (grSAMT.Columns.Count == 0)
                {
                    // grille des sections saisies
                    DataGridViewTextBoxColumn codeSections = new DataGridViewTextBoxColumn();
                    codeSections.HeaderText = "Code SA";
                    codeSections.DataPropertyName = "CodeSASaisi";
                    codeSections.Width = Convert.ToInt16(grSAMT.Width * 11 / 100);
                    codeSections.SortMode = DataGridViewColumnSortMode.Automatic;
                    grSAMT.Columns.Add(codeSections);

                    DataGridViewTextBoxColumn libelleSections = new DataGridViewTextBoxColumn();
                    libelleSections.HeaderText = "Libellé ";
                    libelleSections.DataPropertyName = "LibelleSaisi";
                    libelleSections.Width = Convert.ToInt16(((grSAMT.Width) * 84.6 / 100)) + 1;
                    libelleSections.SortMode = DataGridViewColumnSortMode.Automatic;
                    grSAMT.Columns.Add(libelleSections);
                    
                    // Sets the size of edCodeSA's lookup popup, which lists the search columns
                    // below.
                    edCodeSA.BalloonSize = new System.Drawing.Size(600, 200);
                    
                    // grille de recherche
                    DataGridViewTextBoxColumn codeModele = new DataGridViewTextBoxColumn();
                    codeModele.HeaderText = "Code SA";
                    codeModele.DataPropertyName = "Code";
                    codeModele.Width = 80;
                    codeModele.SortMode = DataGridViewColumnSortMode.NotSortable;

                    DataGridViewTextBoxColumn libelleModele = new DataGridViewTextBoxColumn();
                    libelleModele.HeaderText = "Libellé";
                    libelleModele.DataPropertyName = "Libelle";
                    libelleModele.Width = 485;
                    libelleModele.SortMode = DataGridViewColumnSortMode.NotSortable;

                    _colonnesRecherche.Add(codeModele);
                    _colonnesRecherche.Add(libelleModele);                                     
                }
            }
            catch (Exception x)
            {
                TraiterErreur(x, "InitialiserColonnes");
            }
        }

        /// <summary>
        /// Fills the panel from the current row's item. When the row index is past the end of the
        /// list, it falls back to the first item. A missing or new (Id -1) item empties all fields.
        /// The method ends by clearing ModifEnCours, since the panel now matches the item.
        /// </summary>
        private void AfficherSAMT()
        {
            try
            {
                SAMTPlateaux wSAMTP = null;

                if (grSAMT.CurrentRow != null && _listeSAMTP.Count != 0)
                {
                    if (grSAMT.CurrentRow.Index >= _listeSAMTP.Count)
                        wSAMTP = _listeSAMTP[0];
                    else
                        wSAMTP = _listeSAMTP[grSAMT.CurrentRow.Index];
                }

                if (wSAMTP == null || wSAMTP.Id == -1)
                {
                    edCodeSA.Text = "";
                    edSuffixe.Text = "";
                    edLibelleSaisi.Text = "";
                    edLibelleOfficiel.Text = "";
                }
                else
                {
                    // Removes the root's length from the front. For example, a stored RX with root
                    // R shows X.
                    edCodeSA.Text = wSAMTP.RacineSA.Remove(0, tbRacine.Text.Length);
                    edSuffixe.Text = wSAMTP.SuffixeSaisi;
                    edLibelleSaisi.Text = wSAMTP.LibelleSaisi;
                    // Must come after edCodeSA is set, because the lookup reads the field text. An
                    // unknown code shows the Libelle of a new, empty LibelleOfficiel.
                    edLibelleOfficiel.Text = (RechercherLibelleOfficiel() ?? new LibelleOfficiel()).Libelle;
                }

                Etat.ModifEnCours = false;
            }
            catch (Exception x)
            {
                throw new ArcanhException(x, "AfficherSAMT");
            }
        }

        /// <summary>
        /// Returns true only when root+code exactly equals an official code, and shows the message
        /// only when asked to. The suffix plays no part.
        /// </summary>
        private bool VerifierCodeSA(bool afficheMsgErreur)
        {
            // verifie que le code saisi est le code qui a permit d'afficher le libelle officiel
            bool codeOK = false;

            try
            {
                foreach (LibelleOfficiel wLibelle in _saSrv.ObtenirLibellesSA())
                {
                    if (this.tbRacine.Text + edCodeSA.Text == wLibelle.Code)
                    {
                        codeOK = true;
                    }
                }

                if (!codeOK)
                {
                    if (afficheMsgErreur)
                        MessageEnc.MesssageToolTip(string.Empty, "Le code de SAMT n'est pas valide", edCodeSA);
                    return false;
                }
            }
            catch (Exception x)
            {
                throw new ArcanhException(x, "VerifierCodeSA");
            }

            return codeOK;
        }

        /// <summary>
        /// Looks up the text currently in the fields, not the stored item, so it reflects unsaved
        /// typing.
        /// </summary>
        private LibelleOfficiel RechercherLibelleOfficiel()
        {
            try
            {
                return _saSrv.ObtenirLibelleOfficiel(this.tbRacine.Text + edCodeSA.Text);
            }
            catch (Exception x)
            {
                throw new ArcanhException(x, "RechercherLibelleOfficiel");
            }
        }

        /// <summary>
        /// Returns every official label whose code starts with the given prefix, in the service's
        /// order. An empty prefix returns all of them.
        /// </summary>
        private List<LibelleOfficiel> RechercherListeLibelleOfficiel(string codeRecherche)
        {
            List<LibelleOfficiel> wListeRetour = new List<LibelleOfficiel>();

            foreach (LibelleOfficiel wLibelle in _saSrv.ObtenirLibellesSA())
            {
                if (wLibelle.Code.StartsWith(codeRecherche))
                {
                    wListeRetour.Add(wLibelle);
                }
            }

            return wListeRetour;
        }

        #region évènements

        /// <summary>
        /// Errors from Ajouter or EnregistrerSaisie arrive here wrapped and are displayed.
        /// </summary>
        private void btAjouter_Click(object sender, EventArgs e)
        {
            try
            {
                Ajouter();
                edCodeSA.Focus();
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        private void btSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                Supprimer();
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// Drops a blank unsaved current row, asks for a file, and, when the grid has rows, asks
        /// whether to replace (Yes) or append (No). It then imports, shows the outcome, and reloads
        /// the list. An empty grid skips the question and takes the append path.
        /// </summary>
        private void btImporter_Click(Object sender, EventArgs e)
        {
            // The cursor is set before the try block, and the finally block restores it, also
            // after the early returns below.
            Cursor.Current = Cursors.WaitCursor;
            if (grSAMT.CurrentRow != null)
                if (grSAMT.CurrentRow.Cells[0].Value.ToString() == string.Empty)
                    Supprimer();

            try
            {
                dsControle wDatasetImport = null;

                OpenFileDialog wDlg = new OpenFileDialog();

                if (wDlg.ShowDialog(this) != DialogResult.OK)
                    return;

                DialogResult wDlgResult = DialogResult.No;

                if (grSAMT.Rows.Count > 0)
                {
                    wDlgResult = MessageBox.Show("Voulez vous effacer les SAMT déjà saisies ou les ajouter ?\n\"Oui\" pour effacer, \"Non\" pour ajouter.", "Import des SAMT", MessageBoxButtons.YesNoCancel);
                }

                if (wDlgResult == DialogResult.Cancel)
                    return;

                // Yes passes true as ImporterSAMT's second argument and No passes false; the third
                // is false in both cases.
                if (wDlgResult == DialogResult.Yes)
                {
                    wDatasetImport = _saSrv.ImporterSAMT(wDlg.FileName, true, false);
                }
                else
                {
                    wDatasetImport = _saSrv.ImporterSAMT(wDlg.FileName, false, false);
                }
                int importKO = 0;

                // Only rows flagged Bloquant count as failures; the others are warnings.
                foreach (dsControle.ERREURRow wRow in wDatasetImport.Tables["ERREUR"].Rows)
                {
                    if (wRow.Bloquant)
                    {
                        importKO += 1;
                    }
                }

                // Any error row opens the HTML report, preceded by a partial-success message when
                // none are blocking or a failure message otherwise.
                if (wDatasetImport.Tables["ERREUR"].Rows.Count > 0)
                {
                    if(importKO == 0)
                    {
                        MessageEnc.MessageInfo("Information", "Import réussi avec erreurs non bloquantes");
                    }
                    else if (wDatasetImport.Tables["ERREUR"].Rows.Count > 0)
                    {
                        MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");
                    }
                    frmReportView wReport = new frmReportView();
                    wReport.ModuleRapport = frmReportView.Module.IMPORT_FICHIER;
                    wReport.RepertoireTravail = Etat.CheminEtablissement + @"\";
                    wReport.DataSetXml = wDatasetImport;
                    wReport.Nomfichierhtml = "ErreurImportSAMTPlat.html";
                    wReport.NomDataTable = "ERREUR";
                    wReport.TitreFenetre = "Résultat de l'import des SAMT plateaux techniques SSR";
                    wReport.ShowDialog();
                    wReport.Dispose();
                }
                else
                {
                    MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
                }
                // Reloaded in every outcome, so imported items appear in the grid.
                grSAMT.DataSource = null;
                ChargerListeSAMT();
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Converts the current list into a dataset, creates the REP_FICHIERS folder from the app
        /// settings under the establishment path if it is missing, and opens the report viewer. The
        /// viewer uses SAMTP.xslt from the application folder, and the table name matches the file
        /// base name.
        /// </summary>
        private void btnImprimer_Click(object sender, EventArgs e)
        {
            // impression de la liste des SAMT plateaux

            try
            {
                dsExport wDataset = _saSrv.TransformerEnDataSet(_listeSAMTP);

                string cheminRepFichiers = Etat.CheminEtablissement + @"\" + System.Configuration.ConfigurationManager.AppSettings["REP_FICHIERS"];
                if (!Directory.Exists(cheminRepFichiers))
                {
                    Directory.CreateDirectory(cheminRepFichiers);
                }

                string nomFichier = "SAMTP";

                frmReportView wReport = new frmReportView();

                wReport.TitreFenetre = "Liste des SAMT Plateaux";
                wReport.ModuleRapport = frmReportView.Module.EXPORTASCII;
                wReport.Nomfichierhtml = nomFichier + ".html";
                wReport.RepertoireTravail = Etat.CheminEtablissement + @"\";
                wReport.NomfichierXsltPerso = Application.StartupPath + @"\" + nomFichier + ".xslt";
                wReport.DataSetXml = wDataset;
                wReport.NomDataTable = nomFichier;
                wReport.ShowDialog();
                wReport.Dispose();
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// On success, anchors the confirmation tooltip on lblInfoBulle, a hidden label placed
        /// between the two buttons.
        /// </summary>
        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                if (EnregistrerSaisie())
                {
                    Etat.ModifEnCours = false;
                    MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", lblInfoBulle);
                }
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// For a saved row, reloads its stored values into the panel, discarding the edits. For the
        /// blank unsaved row, removes it through Supprimer.
        /// </summary>
        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                if (grSAMT.CurrentRow != null && grSAMT.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                    AfficherSAMT();
                else 
                    Supprimer();
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// Each selection change refills the panel from the newly current item.
        /// </summary>
        private void grSAMT_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                AfficherSAMT();
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// Re-entrancy guard: while it is set, further RowValidating calls do nothing, so a save or
        /// message box that moves focus cannot start a second validation.
        /// </summary>
        private bool _validating = false;
        /// <summary>
        /// Acts only when the control is visible and the grid has focus. With pending edits, it
        /// offers to save and cancels the row change when the save fails. When the user declines,
        /// or there were no edits, a current item with an empty RacineSA is removed from the list
        /// and the row change is cancelled.
        /// </summary>
        private void grSAMT_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                // Onle RowValidating event will be raised in any current event queue
                if (_validating == false)
                {
                    if (this.Visible && grSAMT.Focused)
                    {
                        // only execute this routine each time focus has been moved to this grid (not on initial page load)
                        // The RowValidating event handler may indirectly cause grid focus to
                        // shift to another cell, thin causing the RowValidating event handler
                        // to execute again (before exiting the first time).  This infinite recursion
                        // could potentially occur since the RowValidating event handler may always
                        // refuse to allow that particular form to loose focus.
                        _validating = true;
                        try
                        {
                            // Give the Row validating event an oportunity to verify the cell content,
                            // if it isn't valid report the error to the user.
                            if (Etat.ModifEnCours == true)
                            {
                                if (MessageEnc.MessageAsk("Confirmation", "Voulez vous enregistrer la saisie en cours ?"))
                                {
                                    e.Cancel = !EnregistrerSaisie();
                                }
                                else
                                {
                                    if (_listeSAMTP[grSAMT.CurrentRow.Index].RacineSA == string.Empty)
                                    {
                                        _listeSAMTP.RemoveAt(grSAMT.CurrentRow.Index);
                                        e.Cancel = true;
                                    }
                                }
                            }
                            else
                            {
                                if (_listeSAMTP[grSAMT.CurrentRow.Index].RacineSA == string.Empty)
                                {
                                    _listeSAMTP.RemoveAt(grSAMT.CurrentRow.Index);
                                    e.Cancel = true;
                                }
                            }
                        }
                        finally // Restore the value of _validating
                        {
                            _validating = false;
                        }
                    }
                }
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// Accepts only digits, control keys and '.', so letters never reach the code field.
        /// </summary>
        private void edCodeSA_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar) && e.KeyChar != '.')
                {
                    e.Handled = true;
                }
                else
                {
                    // Return is replaced with the null character, so the key is not passed on as
                    // Return.
                    if (e.KeyChar == (char)Keys.Return)
                        e.KeyChar = '\0';
                }
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// Fills the popup with the official labels whose code starts with root + typed text;
        /// typing narrows the list.
        /// </summary>
        private void edCodeSA_RequireData(object sender, LookupEditRequireDataEventArgs e)
        {
            try
            {
                e.Datasource = RechercherListeLibelleOfficiel(this.tbRacine.Text + edCodeSA.Text);
                e.Columns = _colonnesRecherche;
                e.Grid.Refresh();
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// Copies the chosen code, minus the root, and its official label into the panel. It then
        /// runs the Validating logic so the entered label is prefilled too. SelectedValue is
        /// cleared after that.
        /// </summary>
        private void edCodeSA_RequireSelection(object sender, LookupEditRequireSelectionEventArgs e)
        {
            try
            {
                if (e.Grid.CurrentRow == null)
                    return;

                // Assumes the selected code starts with the root, because the popup list is
                // filtered by that prefix.
                edCodeSA.Text = e.Grid.CurrentRow.Cells[0].Value.ToString().Remove(0, tbRacine.Text.Length);
                edLibelleOfficiel.Text = e.Grid.CurrentRow.Cells[1].Value.ToString();

                this.edCodeSA_Validating(sender, new CancelEventArgs());

                e.SelectedValue = null;                
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// When root+code matches an official label, shows that label. It also copies the label
        /// into the entered label when the row has none yet or the code differs from the stored
        /// one, so a label the user typed for an unchanged code is kept. It never cancels the
        /// validation.
        /// </summary>
        private void edCodeSA_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                LibelleOfficiel wLibelle = RechercherLibelleOfficiel();

                if (wLibelle != null)
                {
                    edLibelleOfficiel.Text = wLibelle.Libelle;
                    SAMTPlateaux wSAMTP = _listeSAMTP[grSAMT.CurrentRow.Index];
                    if (String.IsNullOrEmpty(wSAMTP.LibelleSaisi) || wSAMTP.RacineSA != tbRacine.Text + edCodeSA.Text)
                        edLibelleSaisi.Text = wLibelle.Libelle;
                }
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        /// <summary>
        /// Sets the text twice, once with a trailing space and once without it, leaving the content
        /// unchanged.
        /// </summary>
        private void edCodeSA_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                edCodeSA.Text = edCodeSA.Text + " ";
                edCodeSA.Text = edCodeSA.Text.Remove(edCodeSA.Text.Length - 1);
            }
            catch (Exception x)
            {
                AfficherErreur(x);
            }
        }

        #endregion

        #region DESIGNER

        private IContainer components;

        /// <summary>
        /// Disposes the designer's component container, then lets the base class release the
        /// controls.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
 private Label lblTitre;
 private Button btnImprimer;
 private Button btImporter;
 private Button btAjouter;
 private Button btSupprimer;
 private GroupBox gbListe;
 private DataGridView grSAMT;
 private Button btValider;
 private Button btAnnuler;
 private Label label8;
 /// <summary>
 /// The three LookupEdit fields are the library's lookup boxes; only edCodeSA has data and
 /// selection handlers attached.
 /// </summary>
 private LookupEdit edSuffixe;
 private TextBox tbRacine;
 private Label label3;
 private TextBox edLibelleOfficiel;
 private Label label1;
 private LookupEdit edLibelleSaisi;
 private Label label2;
 private LookupEdit edCodeSA;
 private GroupBox gbSA;
 private Panel pnSaisie;
 private Label lblInfoBulle; 
                 
        /// <summary>
        /// Builds the layout. The grid is read-only, users cannot add or delete rows in it, and it
        /// selects one full row at a time, so rows change only through Ajouter, Supprimer, import
        /// and reloads. The suffix is limited to 2 characters and the entered label to 255.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof( ucSAMTPlateaux));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblTitre = new System.Windows.Forms.Label();
            this.btnImprimer = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.btAjouter = new System.Windows.Forms.Button();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.gbListe = new System.Windows.Forms.GroupBox();
            this.grSAMT = new System.Windows.Forms.DataGridView();
            this.btValider = new System.Windows.Forms.Button();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.edSuffixe = new Quatevia.Outils.Forms.LookupEdit();
            this.tbRacine = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.edLibelleOfficiel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edLibelleSaisi = new Quatevia.Outils.Forms.LookupEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.edCodeSA = new Quatevia.Outils.Forms.LookupEdit();
            this.gbSA = new System.Windows.Forms.GroupBox();
            this.pnSaisie = new System.Windows.Forms.Panel();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.gbListe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grSAMT)).BeginInit();
            this.gbSA.SuspendLayout();
            this.pnSaisie.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(792, 31);
            this.lblTitre.TabIndex = 13;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnImprimer
            // 
            this.btnImprimer.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnImprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnImprimer.Image = ((System.Drawing.Image)(resources.GetObject("btnImprimer.Image")));
            this.btnImprimer.Location = new System.Drawing.Point(701, 226);
            this.btnImprimer.Name = "btnImprimer";
            this.btnImprimer.Size = new System.Drawing.Size(45, 36);
            this.btnImprimer.TabIndex = 108;
            this.btnImprimer.UseVisualStyleBackColor = true;
            this.btnImprimer.Click += new System.EventHandler(this.btnImprimer_Click);
            // 
            // btImporter
            // 
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(445, 233);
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
            this.btAjouter.Location = new System.Drawing.Point(183, 233);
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
            this.btSupprimer.Location = new System.Drawing.Point(307, 233);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(75, 23);
            this.btSupprimer.TabIndex = 105;
            this.btSupprimer.Text = "&Supprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // gbListe
            // 
            this.gbListe.BackColor = System.Drawing.Color.Transparent;
            this.gbListe.Controls.Add(this.btnImprimer);
            this.gbListe.Controls.Add(this.btImporter);
            this.gbListe.Controls.Add(this.btAjouter);
            this.gbListe.Controls.Add(this.btSupprimer);
            this.gbListe.Controls.Add(this.grSAMT);
            this.gbListe.Location = new System.Drawing.Point(3, 44);
            this.gbListe.Name = "gbListe";
            this.gbListe.Size = new System.Drawing.Size(761, 268);
            this.gbListe.TabIndex = 12;
            this.gbListe.TabStop = false;
            this.gbListe.Text = " Liste des sections paramétrées";
            // 
            // grSAMT
            // 
            this.grSAMT.AllowUserToAddRows = false;
            this.grSAMT.AllowUserToDeleteRows = false;
            this.grSAMT.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.PowderBlue;
            this.grSAMT.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.grSAMT.BackgroundColor = System.Drawing.Color.Lavender;
            this.grSAMT.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grSAMT.CausesValidation = false;
            this.grSAMT.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.PowderBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grSAMT.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grSAMT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grSAMT.DefaultCellStyle = dataGridViewCellStyle4;
            this.grSAMT.GridColor = System.Drawing.Color.Gainsboro;
            this.grSAMT.Location = new System.Drawing.Point(8, 20);
            this.grSAMT.MultiSelect = false;
            this.grSAMT.Name = "grSAMT";
            this.grSAMT.ReadOnly = true;
            this.grSAMT.RowHeadersVisible = false;
            this.grSAMT.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.grSAMT.RowTemplate.Height = 18;
            this.grSAMT.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grSAMT.Size = new System.Drawing.Size(738, 200);
            this.grSAMT.StandardTab = true;
            this.grSAMT.TabIndex = 1;
            this.grSAMT.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grSAMT_RowValidating);
            this.grSAMT.SelectionChanged += new System.EventHandler(this.grSAMT_SelectionChanged);
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(269, 89);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 23);
            this.btValider.TabIndex = 10;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(427, 89);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 23);
            this.btAnnuler.TabIndex = 11;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label8.Location = new System.Drawing.Point(12, 41);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 13);
            this.label8.TabIndex = 101;
            this.label8.Text = "Suffixe";
            // 
            // edSuffixe
            // 
            this.edSuffixe.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edSuffixe.BalloonSize = new System.Drawing.Size(400, 200);
            this.edSuffixe.BalloonTitle = "Suffixe éventuel";
            this.edSuffixe.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edSuffixe.Location = new System.Drawing.Point(69, 38);
            this.edSuffixe.MaxLength = 2;
            this.edSuffixe.Name = "edSuffixe";
            this.edSuffixe.Size = new System.Drawing.Size(48, 21);
            this.edSuffixe.TabIndex = 2;
            this.edSuffixe.ValueColumnIndex = 0;
            // 
            // tbRacine
            // 
            this.tbRacine.Enabled = false;
            this.tbRacine.Location = new System.Drawing.Point(69, 13);
            this.tbRacine.Name = "tbRacine";
            this.tbRacine.ReadOnly = true;
            this.tbRacine.Size = new System.Drawing.Size(35, 21);
            this.tbRacine.TabIndex = 78;
            this.tbRacine.Text = "93271";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label3.Location = new System.Drawing.Point(207, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 74;
            this.label3.Text = "Libellé officiel";
            // 
            // edLibelleOfficiel
            // 
            this.edLibelleOfficiel.BackColor = System.Drawing.Color.Lavender;
            this.edLibelleOfficiel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleOfficiel.Location = new System.Drawing.Point(287, 13);
            this.edLibelleOfficiel.MaxLength = 0;
            this.edLibelleOfficiel.Name = "edLibelleOfficiel";
            this.edLibelleOfficiel.ReadOnly = true;
            this.edLibelleOfficiel.Size = new System.Drawing.Size(459, 21);
            this.edLibelleOfficiel.TabIndex = 0;
            this.edLibelleOfficiel.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(207, 41);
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
            this.edLibelleSaisi.Location = new System.Drawing.Point(287, 38);
            this.edLibelleSaisi.MaxLength = 255;
            this.edLibelleSaisi.Name = "edLibelleSaisi";
            this.edLibelleSaisi.Size = new System.Drawing.Size(459, 21);
            this.edLibelleSaisi.TabIndex = 3;
            this.edLibelleSaisi.ValueColumnIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.Location = new System.Drawing.Point(12, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 70;
            this.label2.Text = "Racine SA";
            // 
            // edCodeSA
            // 
            this.edCodeSA.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edCodeSA.BalloonSize = new System.Drawing.Size(400, 200);
            this.edCodeSA.BalloonTitle = "";
            this.edCodeSA.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edCodeSA.Location = new System.Drawing.Point(103, 13);
            this.edCodeSA.MaxLength = 17;
            this.edCodeSA.Name = "edCodeSA";
            this.edCodeSA.Size = new System.Drawing.Size(71, 21);
            this.edCodeSA.TabIndex = 1;
            this.edCodeSA.ValueColumnIndex = 0;
            this.edCodeSA.RequireData += new Quatevia.Outils.Forms.LookupEditRequireDataEventHandler(this.edCodeSA_RequireData);
            this.edCodeSA.RequireSelection += new Quatevia.Outils.Forms.LookupEditRequireSelectionEventHandler(this.edCodeSA_RequireSelection);
            this.edCodeSA.DoubleClick += new System.EventHandler(this.edCodeSA_DoubleClick);
            this.edCodeSA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edCodeSA_KeyPress);
            this.edCodeSA.Validating += new System.ComponentModel.CancelEventHandler(this.edCodeSA_Validating);
            // 
            // gbSA
            // 
            this.gbSA.Controls.Add(this.pnSaisie);
            this.gbSA.Location = new System.Drawing.Point(3, 330);
            this.gbSA.Name = "gbSA";
            this.gbSA.Size = new System.Drawing.Size(761, 152);
            this.gbSA.TabIndex = 14;
            this.gbSA.TabStop = false;
            this.gbSA.Text = "Saisie des sections";
            // 
            // pnSaisie
            // 
            this.pnSaisie.BackColor = System.Drawing.Color.Transparent;
            this.pnSaisie.Controls.Add(this.lblInfoBulle);
            this.pnSaisie.Controls.Add(this.edCodeSA);
            this.pnSaisie.Controls.Add(this.label8);
            this.pnSaisie.Controls.Add(this.edSuffixe);
            this.pnSaisie.Controls.Add(this.btValider);
            this.pnSaisie.Controls.Add(this.tbRacine);
            this.pnSaisie.Controls.Add(this.btAnnuler);
            this.pnSaisie.Controls.Add(this.label3);
            this.pnSaisie.Controls.Add(this.edLibelleOfficiel);
            this.pnSaisie.Controls.Add(this.label1);
            this.pnSaisie.Controls.Add(this.label2);
            this.pnSaisie.Controls.Add(this.edLibelleSaisi);
            this.pnSaisie.Location = new System.Drawing.Point(0, 15);
            this.pnSaisie.Name = "pnSaisie";
            this.pnSaisie.Size = new System.Drawing.Size(761, 121);
            this.pnSaisie.TabIndex = 1;
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(350, 94);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 129;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // ucSAMTPlateaux
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.gbListe);
            this.Controls.Add(this.gbSA);
            this.Name = "ucSAMTPlateaux";
            this.Size = new System.Drawing.Size(792, 491);
            this.gbListe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grSAMT)).EndInit();
            this.gbSA.ResumeLayout(false);
            this.pnSaisie.ResumeLayout(false);
            this.pnSaisie.PerformLayout();
            this.ResumeLayout(false);

        }  
     
        #endregion
    }
}
