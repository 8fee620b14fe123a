/*
 * Lists the SSR specific activity sections of the loaded establishment in the grid grSAC and lets
 * the user add, edit, delete, import and print them. ChargerEcran sets up the columns and
 * ChargerListeSA binds the service's list _listeSA to the grid. Any change of row calls
 * AfficherSA, which copies the selected item into the edit fields; Valider, Ajouter and row
 * changes then go through EnregistrerSaisie, which runs VerifierSaisie before writing the fields
 * back into the item and the service. A row being added is an item with Id -1 whose code cell is
 * empty, and several methods detect "add in progress" from that empty first cell.
 * Etat.ModifEnCours records unsaved edits, and _listeSA is indexed with grSAC.CurrentRow.Index
 * throughout.
 */
#region


using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.ArcanhBase.IHM;
using Quatevia.Outils.Forms;

#endregion

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Affichage - saisie des actes et activités spécifiques SSR par l'utilisateur.
    /// </summary>
    public partial class ucActSpe_SSR : cadreBase
    {
        /// <summary>
        /// Items loaded for the current establishment and bound as the grid's DataSource; the code
        /// assumes grid row i shows _listeSA[i] when it reads, saves or removes the current row.
        /// </summary>
        private QuateviaList<ActSpe_SSR> _listeSA;
        /// <summary>
        /// Column definitions for the edCodeSA lookup popup; built once by InitialiserColonnes and
        /// handed to the popup on every RequireData event.
        /// </summary>
        private readonly List<DataGridViewColumn> _colonnesRecherche = new List<DataGridViewColumn>();
        /// <summary>
        /// Re-entrancy guard for grSAC_RowValidating; the message boxes and list removals done
        /// inside that handler could otherwise trigger a nested validation.
        /// </summary>
        private bool _validating;

        #region Accesseurs

        /// <summary>
        /// Every data access (load, lookup of official labels, save, delete, import, export) goes
        /// through this service instance.
        /// </summary>
        private readonly ActSpe_SSRSrv _saSrv = new ActSpe_SSRSrv();

        #endregion

        #region Constructeur

        /// <summary>
        /// Contructeur
        /// </summary>
        public ucActSpe_SSR()
        {
            try
            {
                InitializeComponent();
                // Called right after InitializeComponent so that the controls it receives already
                // exist.
                GererEtatModif(this);
                Text = "Autres activités spécifiques SSR ";
                lblTitre.Text = Text;
                // Loading can create a placeholder row through Ajouter; the flag is cleared
                // afterwards so that the screen starts with no pending change.
                ChargerEcran();
                Etat.ModifEnCours = false;
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        #endregion

        #region Méthodes publiques


        /// <summary>
        /// Chargement des informations liées à l'établissement chargé.
        /// </summary>
        public override void ChargerEcran()
        {
            try
            {
                // Safe to repeat on every reload, because InitialiserColonnes only builds columns
                // while the grid has none.
                InitialiserColonnes();
                if (Etat.Etablissement != null)
                {
                    // The hidden root prefix is emptied, so every "tbRacine.Text + edCodeSA.Text"
                    // in this class reduces to the typed code alone, and every Remove(0,
                    // tbRacine.Text.Length) removes nothing.
                    tbRacine.Text = "";
                    // Narrows the designer limits (17 for the code, 255 for the label) to the
                    // lengths used on this screen.
                    edCodeSA.MaxLength = 8;
                    edLibelleSaisi.MaxLength = 150;

                    if (Etat.Etablissement != null)
                    {
                        ChargerListeSA();
                    }
                }
            }
            catch (Exception e)
            {
                TraiterErreur(e);
            }
        }


        /// <summary>
        /// Chargement du grid contenant pour l'établissement courant les sections préétablies ou non.
        /// </summary>
        private void ChargerListeSA()
        {
            try
            {
                // Replaces the whole list; rows that were added in the grid but never saved are
                // lost here.
                _listeSA = _saSrv.ObtenirLesACTSPE_SSR(Etat.Etablissement.Id);

                // Only the two columns from InitialiserColonnes are shown; they find their values
                // through DataPropertyName.
                grSAC.AutoGenerateColumns = false;
                grSAC.DataSource = _listeSA;

                if (_listeSA.Count > 0)
                {
                    // Sorts ascending on the code column and makes the first row current, which
                    // raises SelectionChanged and therefore AfficherSA.
                    grSAC.Sort(grSAC.Columns[0], ListSortDirection.Ascending);
                    grSAC.CurrentCell = grSAC.Rows[0].Cells[0];
                }
                else
                {
                    // With no sections yet, an add starts at once, so the edit panel always has a
                    // row to work on.
                    Ajouter();
                }
            }
            catch (Exception e)
            {
                TraiterErreur(e, "ChargerListeSAC");
            }
        }


        /// <summary>
        /// Initialise les colonnes de la datagrid view
        /// </summary>
        private void InitialiserColonnes()
        {
            try
            {
                // Columns are created only once; a second call would otherwise add duplicate
                // columns and duplicate popup columns.
                if (grSAC.Columns.Count == 0)
                {
                    var colonneCode = new DataGridViewTextBoxColumn
                                          {
                                              HeaderText = @"Code SA",
                                              DataPropertyName = "CodeSASaisi",
                                              Width = Convert.ToInt16(grSAC.Width*11/100),
                                              SortMode = DataGridViewColumnSortMode.Automatic
                                          };
                    grSAC.Columns.Add(colonneCode);


                    var colonneLibelle = new DataGridViewTextBoxColumn
                                             {
                                                 HeaderText = @"Libellé",
                                                 DataPropertyName = "LibelleSaisi",
                                                 Width = Convert.ToInt16(grSAC.Width*84.6/100) + 1,
                                                 SortMode = DataGridViewColumnSortMode.Automatic
                                             };
                    grSAC.Columns.Add(colonneLibelle);

                    // Widens the popup so that it can hold the two lookup columns, 80 + 485 = 565
                    // pixels.
                    edCodeSA.BalloonSize = new Size(600, 200);

                    // These columns read Code and Libelle from the LibelleOfficiel objects that
                    // RechercherListeLibelleOfficiel supplies to the popup.
                    var grdCodeTypeSA = new DataGridViewTextBoxColumn
                                            {
                                                HeaderText = @"Code SA",
                                                DataPropertyName = "Code",
                                                Width = 80,
                                                SortMode = DataGridViewColumnSortMode.NotSortable
                                            };
                    var grdLibelleTypeSA = new DataGridViewTextBoxColumn
                                               {
                                                   HeaderText = @"Libellé",
                                                   DataPropertyName = "Libelle",
                                                   Width = 485,
                                                   SortMode = DataGridViewColumnSortMode.NotSortable
                                               };
                    _colonnesRecherche.Add(grdCodeTypeSA);
                    _colonnesRecherche.Add(grdLibelleTypeSA);
                }
            }
            catch (Exception e)
            {
                TraiterErreur(e, "InitialiserColonnes");
            }
        }
        
        #endregion

        #region Méthodes privées


        /// <summary>
        /// Event clik sur le bouton Valider.
        /// </summary>
        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                // EnregistrerSaisie returns false both on a validation error and when the user
                // refuses a code change; in those cases the pending-change flag stays set.
                if (EnregistrerSaisie())
                {
                    Etat.ModifEnCours = false;
                    // The hidden lblInfoBulle is passed as the control to which the confirmation
                    // tooltip is attached.
                    MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", lblInfoBulle);
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        /// <summary>
        /// Event click sur le bouton annuler
        /// </summary>
        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                // A row that has a code is shown again from its stored values, which discards the
                // edits; an empty placeholder row is removed instead, and Supprimer does that
                // without asking.
                if (grSAC.CurrentRow != null && grSAC.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                {
                    AfficherSA();
                }
                else
                {
                    Supprimer();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Event click sur le bouton ajouter
        /// </summary>
        private void btAjouter_Click(object sender, EventArgs e)
        {
            try
            {
                    // Ajouter can refuse silently (placeholder already present, or save failed);
                    // focus moves to the code box either way.
                    Ajouter();
                edCodeSA.Focus();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        /// <summary>
        /// Event click sur le bouton supprimer
        /// </summary>
        private void btSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                Supprimer();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        private void btImporter_Click(object sender, EventArgs e)
        {
            // The wait cursor is set before the try, and the finally block restores it on every
            // exit, including the Cancel return.
            Cursor.Current = Cursors.WaitCursor;
            // An unsaved placeholder row is discarded before the file is chosen; this step runs
            // outside the try, so its exceptions are not caught here.
            if (grSAC.CurrentRow != null && grSAC.CurrentRow.Cells[0].Value.ToString() == string.Empty)
            {
                Supprimer();
            }
            try
            {
                dsControle DatasetErreur = null;
                var fld = new OpenFileDialog();
                if (fld.ShowDialog(this) == DialogResult.OK)
                {
                    // No means "append": when the grid is empty the question is skipped and the
                    // import appends.
                    var retour = DialogResult.No;
                    if (grSAC.Rows.Count > 0)
                    {
                        retour = MessageBox.Show("Voulez vous effacer les sections déjà saisies ou les ajouter ?" +
                                                 "\n\"Oui\" pour effacer, \"Non\" pour ajouter.",
                                                 @"Import des SA", MessageBoxButtons.YesNoCancel);
                    }
                    if (retour == DialogResult.Cancel)
                    {
                        return;
                    }
                    // Only the second argument differs between the two calls: true after Yes
                    // (erase the existing sections), false after No; the third argument is false
                    // in both.
                    if (retour == DialogResult.Yes)
                    {
                            DatasetErreur = _saSrv.ImporterACTSPE_SSR(fld.FileName, true, false);
                    }
                    else
                    {
                            DatasetErreur = _saSrv.ImporterACTSPE_SSR(fld.FileName, false, false);
                    }
                    // Counts the ERREUR rows flagged Bloquant. No rows gives a success message;
                    // rows with none blocking gives "success with non-blocking errors"; any
                    // blocking row gives a failure message.
                    int nbErreurBloquante = 0;
                    foreach (dsControle.ERREURRow Er in DatasetErreur.Tables["ERREUR"].Rows)
                    {
                        if (Er.Bloquant)
                        {
                            nbErreurBloquante++;
                        }
                    }
                    if (DatasetErreur.Tables["ERREUR"].Rows.Count > 0)
                    {
                        if (nbErreurBloquante == 0)
                        {
                            MessageEnc.MessageInfo("Information", "Import réussi avec erreurs non bloquantes");
                        }
                        else
                        {
                            if (DatasetErreur.Tables["ERREUR"].Rows.Count > 0)
                            {
                                MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");
                            }
                        }
                        // The report is shown whenever there is at least one error row; it uses
                        // the ERREUR table and writes its HTML file in the establishment folder.
                        var affRap = new frmReportView
                                         {
                                             ModuleRapport = frmReportView.Module.ImportResultat,
                                             RepertoireTravail = Etat.CheminEtablissement + "\\",
                                             DataSetXml = DatasetErreur,
                                             Nomfichierhtml = "ErreurImportActSpeSSR.html",
                                             NomDataTable = "ERREUR",
                                             TitreFenetre = "Résultat de l'import",
                                         };
                        affRap.ShowDialog();
                        // The viewer is modal, so it can be disposed as soon as ShowDialog
                        // returns.
                        affRap.Dispose();
                    }
                    else
                    {
                        MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
                    }
                    // Detaches the grid from the old list before ChargerListeSA binds the freshly
                    // loaded one, and this happens after every import outcome.
                    grSAC.DataSource = null;
                    ChargerListeSA();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void btnImprimer_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds the export dataset from the list as it stands in memory.
                dsExport dsExport = _saSrv.TransformerEnDataSet(_listeSA);
                // The REP_FICHIERS subfolder of the establishment folder is created if it is
                // missing.
                string repTravail = Etat.CheminEtablissement + "\\" + ConfigurationManager.AppSettings["REP_FICHIERS"];
                if (!Directory.Exists(repTravail))
                {
                    Directory.CreateDirectory(repTravail);
                }
                // The same name serves as the HTML file name and as the data table name given to
                // the viewer.
                string nomFichier = "ACTSPE_SSR";
                var rep = new frmReportView
                              {
                                  TitreFenetre = "Liste des Autres activités spécifiques SSR",
                                  ModuleRapport = frmReportView.Module.Export_ClassificationLocale,
                                  Nomfichierhtml = nomFichier + ".html",
                                  RepertoireTravail = Etat.CheminEtablissement + "\\",
                                  NomfichierXsltPerso = Application.StartupPath + "\\ActSpe_SSR.xslt",
                                  DataSetXml = dsExport,
                                  NomDataTable = nomFichier,
                              };
                rep.ShowDialog();
                rep.Dispose();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// RowValidating runs before the current row changes, so any unsaved edit has already been
        /// handled or cancelled by the time this handler shows the new row.
        /// </summary>
        private void grSAC_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                AfficherSA();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void grSAC_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                // Acts only on moves made by the user inside the visible grid, not on current-cell
                // changes made by code while the grid lacks focus, and never re-entrantly.
                if (!_validating && Visible && grSAC.Focused)
                {
                    _validating = true;
                    try
                    {
                        if (Etat.ModifEnCours)
                        {
                            if (MessageEnc.MessageAsk("Confirmation",
                                                      "Voulez vous enregistrer la saisie en cours ?"))
                            {
                                // If the save fails, the move is cancelled so the user stays on
                                // the row being edited.
                                e.Cancel = !EnregistrerSaisie();
                            }
                            else
                            {
                                // Enlever la nouvelle saisie.
                                if (_listeSA[grSAC.CurrentRow.Index].RacineSA == string.Empty)
                                {
                                    _listeSA.RemoveAt(grSAC.CurrentRow.Index);
                                    e.Cancel = true;
                                }
                            }
                        }
                        else
                        {
                            // Enlever la nouvelle saisie.
                            if (_listeSA[grSAC.CurrentRow.Index].RacineSA == string.Empty)
                            {
                                _listeSA.RemoveAt(grSAC.CurrentRow.Index);
                                e.Cancel = true;
                            }
                        }
                    }
                    finally
                    {
                        _validating = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Ajoute une nouvelle section dans le gris, sauf si la saisie courante en cours est incomplète
        /// </summary>
        /// <returns>false si le nombre max est atteint ou la saisie en cours est incomplète</returns>
        public bool Ajouter()
        {
            try
            {
                // The total is compared for equality with NB_MAX_TOTAL, so the refusal applies
                // once the count reaches the limit exactly.
                if (_listeSA.Count == ActSpe_SSRSrv.NB_MAX_TOTAL)
                {
                    MessageEnc.MessageInfo("Ajout de section impossible",
                                           "Vous avez déjà saisi " + ActSpe_SSRSrv.NB_MAX_TOTAL +
                                           " sections, vous ne pouvez plus en ajouter.");
                    return false;
                }
                // A placeholder row whose code cell is still empty already exists, so no second
                // one is added.
                if (grSAC.Rows.Count > 0 && grSAC.Rows[grSAC.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty)
                {
                    return false;
                }
                // The current row is saved first; a validation failure or a refused code change
                // blocks the add.
                if (!EnregistrerSaisie())
                {
                    return false;
                }

                // Id -1 marks the item as unsaved: AfficherSA shows blank fields for it, and
                // EnregistrerSaisie gives it a real Id after the first save.
                var saSAC = new ActSpe_SSR {Id = -1};
                _listeSA.Add(saSAC);
                // Re-binding makes the grid show the appended item.
                grSAC.DataSource = null;
                grSAC.DataSource = _listeSA;

                // Makes the new last row current, then clears the edit fields for it through
                // AfficherSA.
                grSAC.CurrentCell = grSAC.Rows[grSAC.Rows.Count - 1].Cells[0];
                AfficherSA();
                edCodeSA.Focus();
            }
            catch (Exception e)
            {
                // Wraps the failure with the method name; the button handlers that call this
                // display it.
                throw new ArcanhException(e, "Ajouter");
            }
            return true;
        }


        /// <summary>
        /// Suppression de la section affichée en cours.
        /// </summary>
        /// <returns></returns>
        public override bool Supprimer()
        {
            try
            {
                if (grSAC.CurrentRow != null)
                {
                    // A row that has a code is deleted only after confirmation: first by Id
                    // through the service, then from the grid, then the list is reloaded from the
                    // service.
                    if (grSAC.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                    {
                        if (MessageEnc.MessageAsk(Text, "Etes vous certain de vouloir supprimer cette section ?"))
                        {
                            _saSrv.SupprimerParId(_listeSA[grSAC.CurrentRow.Index].Id);
                            grSAC.Rows.RemoveAt(grSAC.CurrentRow.Index);
                            ChargerListeSA();
                            return true;
                        }
                    }
                    else
                    {
                        // An empty placeholder row has nothing stored, so it is removed from the
                        // grid only.
                        grSAC.Rows.RemoveAt(grSAC.CurrentRow.Index);
                        if (grSAC.CurrentRow != null)
                        {
                            grSAC.CurrentRow.Selected = true;
                        }
                        else
                        {
                            // When no row remains, a new placeholder is started so that the edit
                            // panel is never left without a row.
                            Ajouter();
                        }
                        Etat.ModifEnCours = false;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "Supprimer");
            }
            // Reached when there is no current row or when the user declines the deletion.
            return false;
        }


        /// <summary>
        /// Affichage de la section courante
        /// Ou 1er enregistrement de la grid
        /// Ou vide si grid vide
        /// </summary>
        public void AfficherSA()
        {
            try
            {
                ActSpe_SSR saAffich = null;

                if (grSAC.CurrentRow != null && _listeSA.Count != 0)
                {
                    // If the current row index lies past the end of the list, the first item is
                    // shown instead of indexing out of range.
                    if (grSAC.CurrentRow.Index >= _listeSA.Count)
                    {
                        saAffich = _listeSA[0];
                    }
                    else
                    {
                        saAffich = _listeSA[grSAC.CurrentRow.Index];
                    }
                }

                // No row, an empty list or a placeholder (Id -1) all give empty edit fields.
                if (saAffich == null || saAffich.Id == -1)
                {
                    edCodeSA.Text = "";
                    edSuffixe.Text = "";
                    edLibelleSaisi.Text = "";
                    edLibelleOfficiel.Text = "";
                }
                else
                {
                    // Strips the hidden prefix length from the stored root; with the prefix
                    // emptied by ChargerEcran, a root "ABCD" is shown as "ABCD".
                    edCodeSA.Text = saAffich.RacineSA.Remove(0, tbRacine.Text.Length);
                    edSuffixe.Text = saAffich.SuffixeSaisi;
                    edLibelleSaisi.Text = saAffich.LibelleSaisi;
                    // The official label is looked up again from the code just shown; when the
                    // lookup returns null, the Libelle of a new LibelleOfficiel is used instead of
                    // dereferencing null.
                    edLibelleOfficiel.Text = (RechercherLibelleOfficiel() ?? new LibelleOfficiel()).Libelle;
                    // Enables or disables the suffix box according to the stored root.
                    GererAffichageSuffixe(saAffich.RacineSA);
                }
                // Filling the fields from the stored item is not a user edit.
                Etat.ModifEnCours = false;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "AfficherSAC");
            }
        }

        /// <summary>
        /// Recupere la liste des SA 
        /// à partir d'un code entré par l'utilisateur
        /// </summary>
        /// <param name="codePartiel">code entré par l'utilisateur</param>
        /// <returns>code des SA</returns>
        private List<LibelleOfficiel> RechercherListeLibelleOfficiel(string codePartiel)
        {
            // Builds a new list on each call with every official label whose code starts with the
            // typed text; an empty text matches every label.
            var recherche = new List<LibelleOfficiel>();
            foreach (LibelleOfficiel libelle in _saSrv.ObtenirLibellesSA())
            {
                if (libelle.Code.StartsWith(codePartiel))
                {
                    recherche.Add(libelle);
                }
            }
            return recherche;
        }

        /// <summary>
        /// Verifie si le code SA actuel existe
        /// </summary>
        /// <param name="afficheMsgErreur">Demande à ce que message d'erreur soit affiché</param>
        /// <returns>True si dans la liste//False sinon</returns>
        private bool VerifierCodeSA(bool afficheMsgErreur)
        {
            // Exact comparison of the full code (prefix plus typed text) against each official
            // code; the scan does not stop at the first match.
            bool trouve = false;
            try
            {
                foreach (LibelleOfficiel libelle in _saSrv.ObtenirLibellesSA())
                {
                    if (tbRacine.Text + edCodeSA.Text == libelle.Code)
                    {
                        trouve = true;
                    }
                }
                if (!trouve)
                {
                    if (afficheMsgErreur)
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Le code de SA n'est pas valide", edCodeSA);
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "VerifierCodeSA");
            }
            return trouve;
        }



        /// <summary>
        /// Enregistrement de la section courante en base si modification en cours.
        /// </summary>
        /// <returns></returns>
        public override bool EnregistrerSaisie()
        {
            try
            {
                // With no current row there is nothing to save, and the method returns true so
                // that Ajouter can continue.
                if (grSAC.CurrentRow != null)
                {
                    if (VerifierSaisie())
                    {
                        ActSpe_SSR sac = _listeSA[grSAC.CurrentRow.Index];
                        // Only rows already stored (Id > 0) whose root or trimmed suffix has
                        // changed need confirmation, because changing the code loses their data
                        // already entered in the workbook.
                        if (sac.Id > 0 &&
                            (!(tbRacine.Text + edCodeSA.Text).Equals(sac.RacineSA) ||
                             !edSuffixe.Text.Trim().Equals(sac.SuffixeSaisi)))
                        {
                            if (!MessageEnc.MessageAsk("Modification du code SA",
                                                       "La modification du code SA entrainera la perte de ses données déjà saisies dans le classeur.\nVoulez-vous continuer ?"))
                            {
                                return false;
                            }
                        }
                        sac.IdEtab = Etat.Etablissement.Id;
                        // The root is saved untrimmed, while the suffix is trimmed before being
                        // stored and compared.
                        sac.RacineSA = tbRacine.Text + edCodeSA.Text;
                        sac.SuffixeSaisi = edSuffixe.Text.Trim();
                        sac.LibelleSaisi = edLibelleSaisi.Text;
                        _saSrv.Enregistrer(sac);
                        // After a first save the item's Id is replaced by the sequence value read
                        // back from the service, so later saves and deletions use the real Id.
                        if (sac.Id == -1)
                        {
                            sac.Id = _saSrv.DerniereSequence();
                        }
                        // Repaints the grid so that the bound cells show the new code and label.
                        grSAC.Refresh();
                        Etat.ModifEnCours = false;
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "EnregistrerSaisie");
            }
        }

        /// <summary>
        /// Vérification que les données saisies/selectionnées sont correctes
        /// </summary>
        /// <returns>true si succès, false sinon</returns>
        public override bool VerifierSaisie()
        {
            try
            {
                bool unAteliercree = false;
                bool unParccree = false;
                bool nouvelElement = false;
                // Add mode is detected from the last grid row's empty code cell, not from the
                // current row.
                if (grSAC.Rows.Count > 0 && grSAC.Rows[grSAC.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty)
                {
                    // Cas Ajout
                    nouvelElement = true;
                }
                if (grSAC.CurrentRow == null)
                {
                    return false;
                }

                //Vérification des données saisies

                string code = tbRacine.Text + edCodeSA.Text.Trim();
                // Tests the untrimmed length, so a code made only of spaces passes this check and
                // is rejected later by the lookup.
                if (edCodeSA.Text.Length == 0)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le code SA est manquant", edCodeSA);
                    return false;
                }
                bool _trouve = false;
                // The code must match an official code exactly; the match also sets whether it is
                // of the Atelier type or, failing that, the Parc type.
                foreach (LibelleOfficiel _libelle in _saSrv.ObtenirLibellesSA())
                {
                    if (code == _libelle.Code)
                    {
                        _trouve = true;
                        if (_saSrv.EstActSpe_Type_Atelier(_libelle.Code))
                        {
                            unAteliercree = true;
                        }
                        else if (_saSrv.EstActSpe_Type_Parc(_libelle.Code))
                        {
                            unParccree = true;
                        }
                    }
                }
                if (!_trouve)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le code SA est invalide", edCodeSA);
                    return false;
                }

                // An empty string from the service means the suffix is accepted; anything else is
                // the message to show.
                string msgerr = _saSrv.ControlerSuffixeErreur(edSuffixe.Text);
                if (msgerr != string.Empty)
                {
                    MessageEnc.MesssageToolTip(string.Empty, msgerr, edSuffixe);
                    return false;
                }

                // Controle de l'unicité de la section dans le grid
                int i = 0;
                // The key is prefix + code + suffix, for example "X" with suffix "1" gives "X1";
                // it is compared with each item's trimmed, lowercased CodeSASaisi, skipping the
                // current row's own index.
                foreach (ActSpe_SSR sa in _listeSA)
                {
                    code = tbRacine.Text + edCodeSA.Text.Trim() + edSuffixe.Text.Trim();
                    if (sa.CodeSASaisi.Trim().ToLower().Equals(code) && grSAC.CurrentRow.Index != i)
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Cette SA existe déjà", edCodeSA);
                        return false;
                    }
                    ++i;
                }

                // Type quotas apply only in add mode; existing items are counted by type, and
                // items with an empty root (placeholders) are not counted.
                if (nouvelElement)
                {
                    int nbAtelierExistant = 0;
                    int nbParcExistant = 0;
                    foreach (ActSpe_SSR sa in _listeSA)
                    {
                        if (sa.RacineSA != string.Empty)
                        {
                            if (_saSrv.EstActSpe_Type_Atelier(sa.RacineSA))
                            {
                                nbAtelierExistant++;
                            }
                            if (_saSrv.EstActSpe_Type_Parc(sa.RacineSA))
                            {
                                nbParcExistant++;
                            }
                        }
                    }
                    // An Atelier code is refused once NB_MAX_SA_ATEL Atelier items already exist,
                    // so the count can never exceed the limit through this screen.
                    if (unAteliercree && nbAtelierExistant >= ActSpe_SSRSrv.NB_MAX_SA_ATEL)
                    {
                        MessageEnc.MessageInfo("Ajout Impossible",
                                               "Vous avez déjà saisi " + ActSpe_SSRSrv.NB_MAX_SA_ATEL +
                                               " Activités spécifiques SSR de type "
                                               + "« Atelier », vous ne pouvez plus en ajouter");
                        return false;
                    }
                    // The same rule applies to Parc codes with NB_MAX_SA_PARC.
                    if (unParccree && nbParcExistant >= ActSpe_SSRSrv.NB_MAX_SA_PARC)
                    {
                        MessageEnc.MessageInfo("Ajout Impossible",
                                               "Vous avez déjà saisi " + ActSpe_SSRSrv.NB_MAX_SA_PARC +
                                               " Activités spécifiques SSR de type " +
                                               "« Parc », vous ne pouvez plus en ajouter");
                        return false;
                    }
                }

                // The entered label is mandatory, and a label made only of spaces counts as empty.
                if (edLibelleSaisi.Text.Trim().Length == 0)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le libellé saisi est obligatoire", edLibelleSaisi);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "VerifierSaisie");
            }
        }

        #endregion

        #region Event SA associé

        /// <summary>
        /// Retourne faux si le caractère entrée n'est pas un entier
        /// </summary>
        private void edCodeSA_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Accepts only digits, control characters and '.'; any other key is marked handled
                // and is not inserted.
                if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && !(e.KeyChar == '.'))
                {
                    e.Handled = true;
                }
                else if (e.KeyChar == '\r')
                {
                    // Enter passes the first test as a control character and is then replaced by
                    // the null character.
                    e.KeyChar = '\0';
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        /// <summary>
        /// Rappel la recherche avec les derniers critères
        /// </summary>
        private void edCodeSA_RequireData(object sender, LookupEditRequireDataEventArgs e)
        {
            try
            {
                // The popup lists the official labels whose code starts with what has been typed
                // so far, shown through the two lookup columns.
                e.Datasource = RechercherListeLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
                e.Columns = _colonnesRecherche;
                e.Grid.Refresh();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        /// <summary>
        /// Cloture de la recherche par sélection d'un code
        /// </summary>
        private void edCodeSA_RequireSelection(object sender, LookupEditRequireSelectionEventArgs e)
        {
            try
            {
                // Nothing happens when the popup has no current row.
                if (e.Grid.CurrentRow == null)
                {
                    return;
                }
                // Cell 0 holds the official code and cell 1 its label, following the order of
                // _colonnesRecherche.
                edCodeSA.Text = (e.Grid.CurrentRow.Cells[0].Value.ToString()).Remove(0, tbRacine.Text.Length);
                edLibelleOfficiel.Text = e.Grid.CurrentRow.Cells[1].Value.ToString();
                // Runs the validation logic by hand so that picking from the popup has the same
                // effect as typing the code: suffix state and default label.
                edCodeSA_Validating(sender, new System.ComponentModel.CancelEventArgs());
                e.SelectedValue = null;
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Vérification de l'unicité du code section après saisie
        /// </summary>
        private void edCodeSA_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // An unknown code leaves the fields as they are and does not cancel the focus
                // change; VerifierSaisie rejects it at save time.
                LibelleOfficiel lib = RechercherLibelleOfficiel();
                if (lib != null)
                {
                    GererAffichageSuffixe(lib.Code);
                    edLibelleOfficiel.Text = lib.Libelle;
                    ActSpe_SSR sac = _listeSA[grSAC.CurrentRow.Index];
                    // The official label is copied into the entered label only when the row has no
                    // label yet or when its code differs from the stored root, so a label the user
                    // kept for an unchanged code is not overwritten.
                    if (string.IsNullOrEmpty(sac.LibelleSaisi) || sac.RacineSA != tbRacine.Text + edCodeSA.Text)
                    {
                        edLibelleSaisi.Text = lib.Libelle;
                    }
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        /// <summary>
        /// Supprime la mise en forme bleu du texte quand le textbox a le focus
        /// </summary>
        private void edCodeSA_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Appending a space and removing it leaves the text unchanged; only the act of
                // assigning Text twice matters.
                edCodeSA.Text = edCodeSA.Text + " ";
                edCodeSA.Text = edCodeSA.Text.Remove(edCodeSA.Text.Length - 1);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        #endregion

        #region Méthodes privéess

        private LibelleOfficiel RechercherLibelleOfficiel()
        {
            try
            {
                // The lookup uses the full code (prefix plus typed text); callers treat a null
                // result as "code not found".
                return _saSrv.ObtenirLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "RechercherLibelleOfficiel");
            }
        }

        /// <summary>
        /// Affichage du suffixe si la racine SA le permet
        /// </summary>
        /// <param name="codeSA"></param>
        private void GererAffichageSuffixe(string codeSA)
        {
            // The decision depends only on the root code given, whether stored or just typed.
            if (_saSrv.SaisieSuffixeAutorisee(codeSA))
            {
                edSuffixe.Enabled = true;
            }
            else
            {
                // A suffix that is not allowed is also cleared, because EnregistrerSaisie saves
                // whatever the suffix box contains.
                edSuffixe.Text = "";
                edSuffixe.Enabled = false;
            }
        }

        #endregion
    }
}
