/*
 * Lists the SAC_SSR sections of the current establishment in a grid and edits the selected one in
 * the panel below it. The list comes from SAC_SSRSrv into _listeSAC, which is bound to grSAC.
 * Selecting a row copies its entry into the edit fields (AfficherSAC). Valider writes the fields
 * back through VerifierSaisie and EnregistrerSaisie. Ajouter appends a blank entry with Id -1, and
 * Supprimer deletes either a stored entry or that blank row. Every full code is the fixed prefix
 * shown in tbRacine followed by the text typed in edCodeSA, and Etat.ModifEnCours tracks whether
 * the panel holds unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.Outils.Forms;
using SpreadsheetGear;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;

namespace Quatevia.Arcanh
{
    /// <summary>des SAC spécifique au SSR
    /// 
    /// </summary>
    public partial class ucSAC_SSR : cadreBase
    {
        /// <summary>
        /// Entries bound to grSAC. Most methods read it with grSAC.CurrentRow.Index, so they rely
        /// on a grid row index being the index of the same entry in this list.
        /// </summary>
        private QuateviaList<SAC_SSR> _listeSAC;
        /// <summary>
        /// Set only while grSAC_RowValidating runs. Its message boxes and row removals can raise
        /// RowValidating again, and this flag makes those nested calls do nothing.
        /// </summary>
        private bool _validating;
        private SAC_SSRSrv _saSrv = new SAC_SSRSrv();
        /// <summary>
        /// Columns for the lookup balloon of edCodeSA, not for grSAC. InitialiserColonnes builds
        /// them once and edCodeSA_RequireData hands them to the balloon on each search.
        /// </summary>
        private List<DataGridViewColumn> _colonnesRecherche = new List<DataGridViewColumn>();

        public ucSAC_SSR()
        {
            try
            {
                // Must run first, because every later step reads or writes the designer controls.
                InitializeComponent();

                GererEtatModif(this);

                this.Text = "Sections d'hospitalisation SSR";
                lblTitre.Text = this.Text;

                ToolTip infobulle = new ToolTip();

                // Loading can fill the fields or add a blank entry. The modified flag is therefore
                // cleared only after loading, so the screen opens as unmodified.
                ChargerEcran();

                Etat.ModifEnCours = false;
            }
            catch (Exception e)
            {
                // A failure is shown to the user instead of escaping from the constructor.
                AfficherErreur(e);
            }
        }

        public override void ChargerEcran()
        {
            try
            {
                // Columns are built even without an establishment, so the grid keeps its layout
                // when it stays empty.
                InitialiserColonnes();

            	
                // Without an establishment, the prefix stays blank and no list is loaded, so the
                // grid stays empty.
                if (Etat.Etablissement != null)
                {
                    // Fixed prefix of every code on this screen. AfficherSAC strips this many
                    // characters from a stored RacineSA, and other methods put it in front of the
                    // typed text.
                    tbRacine.Text = "934";
            		edCodeSA.MaxLength = 17;

                    if (Etat.Etablissement != null)
                    {
                        ChargerListeSAC();
                    }
                }
                
            }
            catch (Exception e)
            {
                TraiterErreur(e);
            }
        }

        
        
        private void ChargerListeSAC()
        {
            try
            {                   
                // Replaces the bound list with a new one from the service. Entries edited but not
                // saved are not kept.
                this._listeSAC = _saSrv.ObtenirLesSAC_SSR(Etat.Etablissement.Id);
                // Must be set before DataSource. Otherwise the grid would add a column for each
                // property of SAC_SSR next to the two built in InitialiserColonnes.
                this.grSAC.AutoGenerateColumns = false;
                this.grSAC.DataSource = _listeSAC;

                if (this._listeSAC.Count > 0)
                {
                	// Sorts on the code column and selects the first row. The selection change
                	// then fills the edit fields through AfficherSAC.
                	grSAC.Sort(grSAC.Columns[0], ListSortDirection.Ascending);
                    grSAC.CurrentCell = grSAC.Rows[0].Cells[0];
                }
                else
                {
                	// An empty list gets a blank entry at once. With no rows, Count is 0, no last
                	// blank row exists and EnregistrerSaisie returns true for a null CurrentRow,
                	// so Ajouter adds an Id -1 entry for the user to fill.
                	this.Ajouter();
                }
            }
            catch (Exception e)
            {
                TraiterErreur(e, "ChargerListeSAC");
            }
        }

        private void InitialiserColonnes()
        {
            try
            {
                // Ajout des colonnes dynamiquement si elles n'existent pas déjà
                if (this.grSAC.Columns.Count == 0)
                {
                    // colonne Code
                    DataGridViewTextBoxColumn colTexteCode = new DataGridViewTextBoxColumn();
                    colTexteCode.HeaderText = "Code SA";
                    colTexteCode.DataPropertyName = "CodeSASaisi";
                    // Integer arithmetic. With the designer grid width of 738, 738 * 11 = 8118 and
                    // 8118 / 100 = 81 pixels.
                    colTexteCode.Width = Convert.ToInt16(this.grSAC.Width * 11 / 100);
                    colTexteCode.SortMode = DataGridViewColumnSortMode.Automatic;
                    this.grSAC.Columns.Add(colTexteCode);

                    // colonne Libellé
                    DataGridViewTextBoxColumn colTexteLibelle = new DataGridViewTextBoxColumn();
                    colTexteLibelle.HeaderText = "Libellé";
                    colTexteLibelle.DataPropertyName = "LibelleSaisi";
                    // Floating-point arithmetic. 738 * 84.6 / 100 = 624.348, Convert.ToInt16
                    // rounds it to 624, and the + 1 gives 625, so the two columns take 706 of the
                    // 738 pixels.
                    colTexteLibelle.Width = Convert.ToInt16(this.grSAC.Width * 84.6 / 100d) + 1;
                    colTexteLibelle.SortMode = DataGridViewColumnSortMode.Automatic;
                    this.grSAC.Columns.Add(colTexteLibelle);               

                    // Boite de recherche code SA
                    edCodeSA.BalloonSize = new Size(600, 200);

                    // Bound to the Code and Libelle properties of LibelleOfficiel, the items that
                    // RechercherListeLibelleOfficiel returns. Widths of 80 + 485 fit within the
                    // 600-pixel balloon set above.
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

                    // Kept aside for the lookup balloon and never added to grSAC.
                    _colonnesRecherche.Add(colCode);
                    _colonnesRecherche.Add(colLibelle);
                }
            }
            catch (Exception e)
            {
                TraiterErreur(e, "InitialiserColonnes");
            }
        }


        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                // When the entry fails a check, VerifierSaisie has already shown its own tooltip,
                // so nothing more is shown here.
                if (EnregistrerSaisie())
                {
                    Etat.ModifEnCours = false;
                    MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", lblInfoBulle);
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                // A row with a code reloads its stored values and drops the edits. The blank row
                // being added has an empty code, so Supprimer removes it instead.
                if (grSAC.CurrentRow != null && grSAC.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                {
                    AfficherSAC();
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

        private void btAjouter_Click(object sender, EventArgs e)
        {
            try
            {
                // Ajouter returns false without adding a row at the limit, when a blank row
                // already exists, or when the current entry fails its checks. The focus moves to
                // the code field in every case.
                Ajouter();
                edCodeSA.Focus();

            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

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

        /// <summary>
        /// import de la liste des SAC à partir d'un fichie batch
        /// </summary>
        private void btImporter_Click(object sender, EventArgs e)
        {
            // The wait cursor is set back in the finally block, whether the import succeeds or
            // not.
            Cursor.Current = Cursors.WaitCursor;

            // on supprime la ligne vide du datagrid (*) s'il y en a une
            if (grSAC.CurrentRow != null && grSAC.CurrentRow.Cells[0].Value.ToString() == string.Empty)
            {
                Supprimer();
            }

            try
            {
                dsControle resultats = null;
                                
                OpenFileDialog ofd = new OpenFileDialog();

                // Cancelling the file dialog leaves the list as it is.
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;

                // With an empty grid, no question is asked. The default No means the file is
                // imported with the append option.
                DialogResult re = DialogResult.No;
                if (grSAC.Rows.Count > 0)
                {
                    // Yes passes true, which the question describes as erasing the existing SAC.
                    // No passes false, which adds to them. Cancel stops the import.
                    re = MessageBox.Show("Voulez vous effacer les SAC déjà saisies ou les ajouter ?\n\"Oui\" pour effacer, \"Non\" pour ajouter."
                        , "Import des SAC", MessageBoxButtons.YesNoCancel);
                }

                if (re == DialogResult.Cancel)
                    return;
                else if (re == DialogResult.Yes)
                {
                    resultats = _saSrv.ImporterSAC_SSR(ofd.FileName, true);
                }
                else
                {
                    resultats = _saSrv.ImporterSAC_SSR(ofd.FileName, false);
                }


                // Only rows flagged Bloquant count as failures. For example, 3 error rows of which
                // 1 is blocking give nbErreurs = 1.
                int nbErreurs = 0;
                foreach (dsControle.ERREURRow ligne in resultats.Tables["ERREUR"].Rows)
                {
                    if (ligne.Bloquant)
                        nbErreurs++;
                }


                // No error rows gives the plain success message. If error rows exist, none
                // blocking means success with warnings and at least one blocking means failure. In
                // both error cases, the ERREUR table is shown as a report.
                if (resultats.Tables["ERREUR"].Rows.Count > 0)
                {
                    if (nbErreurs == 0)
                        MessageEnc.MessageInfo("Information", "Import réussi avec erreurs non bloquantes");
                    else if (resultats.Tables["ERREUR"].Rows.Count > 0)
                        MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");

                    frmReportView frm = new frmReportView();

                    frm.ModuleRapport = frmReportView.Module.Local;
                    // The report HTML is written in the establishment folder.
                    frm.RepertoireTravail = Etat.CheminEtablissement + "\\";
                    frm.DataSetXml = resultats;
                    frm.Nomfichierhtml = "ErreurImportSAC.html";
                    frm.NomDataTable = "ERREUR";
                    frm.TitreFenetre = "Résultat de l'import de SAC";
                    frm.ShowDialog();
                    frm.Dispose();
                }
                else
                {
                    MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
                }

                // The grid is unbound before the reload so that it binds to the new list returned
                // by the service.
                grSAC.DataSource = null;

                ChargerListeSAC();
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
                // Prints the entries as loaded in _listeSAC, converted by the service into a
                // dsExport.
                dsExport ds = _saSrv.TransformerEnDataSet(_listeSAC);

                // création du répertoire temporaire s'il n'existe pas
                string repertoireComplet = Etat.CheminEtablissement + "\\" + System.Configuration.ConfigurationManager.AppSettings["REP_FICHIERS"];
                // The working folder is the establishment path plus the REP_FICHIERS application
                // setting. It is created when missing.
                if (!System.IO.Directory.Exists(repertoireComplet))
                    System.IO.Directory.CreateDirectory(repertoireComplet);

                string nomelement = "SAC";

                frmReportView frm = new frmReportView();

                frm.TitreFenetre = "Liste des SAC";
                frm.ModuleRapport = frmReportView.Module.AlimentationBase;
                frm.Nomfichierhtml = nomelement + ".html";
                frm.RepertoireTravail = Etat.CheminEtablissement + "\\";
                // The layout comes from an XSLT file in the application folder, applied to the
                // SAC_SSR table.
                frm.NomfichierXsltPerso = Application.StartupPath + "\\SAC_SSR.xslt"; 

                frm.DataSetXml = ds;
                frm.NomDataTable = "SAC_SSR";
                frm.ShowDialog();
                frm.Dispose();


            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        private void grSAC_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Every selection change reloads the fields from the list without asking.
                // Prompting to save is left to grSAC_RowValidating, which runs before the
                // selection moves.
                AfficherSAC();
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
                if (!_validating)
                {
                    // Acts only when the user moves within a visible, focused grid. Row changes
                    // made in code while focus is elsewhere, such as in Ajouter or
                    // ChargerListeSAC, pass through unchecked.
                    if (this.Visible && this.grSAC.Focused)
                    {
                        _validating = true;
                        try
                        {
                            // With unsaved edits, the user chooses: saving cancels the move if the
                            // save fails, and declining discards the edits.
                            if (Etat.ModifEnCours)
                            {
                                if (MessageEnc.MessageAsk("Confirmation", "Voulez vous enregistrer la saisie en cours ?"))
                                {
                                    e.Cancel = !EnregistrerSaisie();
                                }
                                else
                                {
                                    // An empty RacineSA marks an entry that was never saved.
                                    // Leaving it removes it from the list, and the move is
                                    // cancelled because the row it was leaving no longer exists.
                                    if ((_listeSAC[grSAC.CurrentRow.Index].RacineSA == string.Empty))
                                    {
                                        _listeSAC.RemoveAt(grSAC.CurrentRow.Index);
                                        e.Cancel = true;
                                    }
                                }
                            }
                            else
                            {
                                // Without edits, an unsaved blank entry is also removed when the
                                // user leaves it.
                                if ((_listeSAC[grSAC.CurrentRow.Index].RacineSA == string.Empty))
                                {
                                    _listeSAC.RemoveAt(grSAC.CurrentRow.Index);
                                    e.Cancel = true;
                                }
                            }
                        }
                        finally
                        {
                            // Cleared in finally so an exception or a nested event cannot leave
                            // the guard stuck on.
                            _validating = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        /// <summary>
        /// Ajout d'un SAC
        /// </summary>
        public bool Ajouter()
        {
            try
            {
                // on verifie déjà si on peut ajouter les SAC SSR
                // nombre maxi de SAC SSR = 40
                if (this._listeSAC.Count == SAC_SSRSrv.NB_MAX_SA)
                {
                	MessageEnc.MessageInfo("Ajout SAC Impossible", "Vous avez déjà saisi " + SAC_SSRSrv.NB_MAX_SA + " SAC, vous ne pouvez plus en ajouter.");
                	return false;
                }
                
                // Only one blank row may exist at a time, and it is always the last one because
                // new entries are appended.
                if (grSAC.Rows.Count > 0 && grSAC.Rows[grSAC.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty)
                {
					// On a la ligne vide (*), on ne peut donc pas créer un nouveau SAC
                	return false;
                }
                
                // sauvegarde de la saisie en cours si elle est valide
                if (!EnregistrerSaisie())
                {
                	// la saisie n'est pas valide on ne rajoute pas de ligne
                	return false;
                }
                
                // ajout dans la liste
                SAC_SSR sacModel = new SAC_SSR { Id = -1 }; // On signale que c'est nouveau cf nouveau SSR saisi dans SAC_SSR (d'où = -1)
                // Id -1 marks the entry as new. EnregistrerSaisie replaces it with the stored
                // sequence after the first save.
                _listeSAC.Add(sacModel);

                // on repositionne sur la nouvelle ligne insérée
				grSAC.DataSource = null;
				// Setting DataSource to null and then back to the list forces the grid to rebuild
				// its rows so the added entry appears. The columns survive because
				// AutoGenerateColumns is false.
				grSAC.DataSource = _listeSAC;                                               
                // Selecting the last row may already raise SelectionChanged. The explicit
                // AfficherSAC call still makes sure the fields show the blank entry.
                grSAC.CurrentCell = grSAC.Rows[grSAC.Rows.Count - 1].Cells[0];
                AfficherSAC();
                edCodeSA.Focus();
            }
            catch (Exception e)
            {
                // Wrapped with the method name. The button handlers catch it and show it through
                // AfficherErreur.
                throw new ArcanhException(e, "Ajouter");
            }
            return true;
        }
        
        /// <summary>Supprimer une section sélectionnée
        /// 
        /// </summary>
        /// <returns>Vrai si suppression ok / Faux sinon</returns>
        public override bool Supprimer()
        {
            try
            {
                // With no current row, nothing is deleted and the method returns false.
                if (grSAC.CurrentRow != null)
                {
                    if (grSAC.CurrentRow.Cells[0].Value.ToString() != string.Empty) // Si ce n'est pas la ligne de saisie vide
                    {
                        // A stored entry needs confirmation. Answering no falls through to return
                        // false.
                        if (MessageEnc.MessageAsk(this.Text, "Etes vous certain de vouloir supprimer cette SAC ?"))
                        {
                            // The entry is deleted by Id through the service. The list is then
                            // reloaded from the service, which also starts a blank entry when none
                            // remain.
                            this._saSrv.SupprimerParId(this._listeSAC[grSAC.CurrentRow.Index].Id);
                            this.grSAC.Rows.RemoveAt(grSAC.CurrentRow.Index);

                            ChargerListeSAC();
                            return true;
                        }
                    }
                    else
                    {
                        // The blank row has never been stored, so it is removed from the grid
                        // only, without confirmation or a service call.
                        grSAC.Rows.RemoveAt(grSAC.CurrentRow.Index);

                        if (grSAC.CurrentRow != null)
                        {
                            grSAC.CurrentRow.Selected = true;
                        }
                        else
                        {
                            // When the grid is left empty, Ajouter starts a new blank entry so the
                            // user always has a row to type into.
                            Ajouter();
                        }

                        // The pending edit was discarded along with the row, so the screen is no
                        // longer modified.
                        Etat.ModifEnCours = false;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "Supprimer");
            }

            return false;
        }

        /// <summary>Affiche la section sélectionnée en mode lecture
        /// 
        /// </summary>
        public void AfficherSAC()
        {
            try
            {
                SAC_SSR sac = null;

                if (grSAC.CurrentRow != null && _listeSAC.Count != 0)
                {
                    // If the grid reports a row index beyond the list, the first entry is shown
                    // instead.
                    if (grSAC.CurrentRow.Index >= _listeSAC.Count)
                    {
                        sac = _listeSAC[0];
                    }
                    else
                    {
                        sac = _listeSAC[grSAC.CurrentRow.Index];
                    }
                }

                // A missing or new entry (Id -1) shows empty fields.
                if (sac == null || sac.Id == -1)
                {
                    this.edCodeSA.Text = "";
                    this.edSuffixe.Text = "";
                    this.edLibelleSaisi.Text = "";
                    this.edLibelleOfficiel.Text = "";
                }
                else
                {
                    // RacineSA holds the prefix too. For a stored root made of the three-character
                    // prefix followed by "12", Remove(0, 3) leaves "12" in edCodeSA.
                    edCodeSA.Text = sac.RacineSA.Remove(0, this.tbRacine.Text.Length);
                    edSuffixe.Text = sac.SuffixeSaisi;
                    edLibelleSaisi.Text = sac.LibelleSaisi;
                    // RechercherLibelleOfficiel reads edCodeSA, so edCodeSA must be filled before
                    // this line.
                    edLibelleOfficiel.Text = RechercherLibelleOfficiel().Libelle;
                }

                // Filling the fields is not a user edit, so the flag is reset afterwards.
                Etat.ModifEnCours = false;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "AfficherSAC");
            }


        }

        /// <summary>Renvoi le libellé officiel du code SA saisi dans la base de données
        /// 
        /// </summary>
        /// <returns></returns>
        private LibelleOfficiel RechercherLibelleOfficiel()
        {
            try
            {
                // Looks up the label of the full code: the prefix plus the untrimmed typed text.
                // edCodeSA_Validating copes with a null result.
                return this._saSrv.ObtenirLibelleOfficiel(this.tbRacine.Text + this.edCodeSA.Text);
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "RechercherLibelleOfficiel");
            }
        }

        /// <summary>Renvoi la liste des libellés officiels dont les codes com,mencent par la chaine saisie
        /// 
        /// </summary>
        /// <returns></returns>
        private List<LibelleOfficiel> RechercherListeLibelleOfficiel(string codeRecherche)
        {
            List<LibelleOfficiel> listeSA = new List<LibelleOfficiel>();

            // Scans every official label and keeps the codes beginning with the given text. With
            // empty typed text, this keeps every code that starts with the prefix.
            foreach (LibelleOfficiel sa in _saSrv.ObtenirLibellesSA())
            {
                if (sa.Code.StartsWith(codeRecherche))
                {
                    listeSA.Add(sa);
                }
            }

            return listeSA;
        }

        /// <summary>Vérifie si le code SA existe
        /// 
        /// </summary>
        /// <param name="afficheMsgErreur"></param>
        /// <returns></returns>
        private bool VerifierCodeSA(bool afficheMsgErreur)
        {
            bool valide = false;

            try
            {
                // The full code must equal one official code exactly. The loop does not stop at
                // the first match.
                foreach (LibelleOfficiel sa in _saSrv.ObtenirLibellesSA())
                {
                    if ((tbRacine.Text + edCodeSA.Text) == sa.Code)
                        valide = true;
                }

                if (!valide)
                {
                    if (afficheMsgErreur)
                        MessageEnc.MesssageToolTip(string.Empty, "Le code de SAC n'est pas valide", this.edCodeSA);
                    return false;
                }

            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "VerifierCodeSA");

            }
            return valide;
        }

        public override bool EnregistrerSaisie()
        {
            try
            {
                // With no current row there is nothing to save. Returning true lets Ajouter go
                // ahead on an empty grid.
                if (this.grSAC.CurrentRow != null)
                {
                    if (this.VerifierSaisie())
                    {
                        // This is the same object the grid is bound to, so the assignments below
                        // change the grid row directly.
                        SAC_SSR sac = this._listeSAC[grSAC.CurrentRow.Index];

                        // Only stored entries are asked to confirm a change of code or suffix,
                        // because data already recorded under the old code would be lost.
                        if (sac.Id > 0)
                        {
                            // on demande confirmation dans le cas où l'utilisateur modifie le code racine dans un SAC deka existant
                            if (this.tbRacine.Text + this.edCodeSA.Text != sac.RacineSA || this.edSuffixe.Text.Trim() != sac.SuffixeSaisi)
                            {
                                if (!MessageEnc.MessageAsk("Modification du code SA", 
                                    "La modification du code SA entrainera la perte de ses données déjà saisies dans le classeur.\nVoulez-vous continuer ?"))
                                {
                                    return false;
                                }
                            }
                        }
                        
                        sac.IdEtab = Etat.Etablissement.Id;
                        sac.RacineSA = this.tbRacine.Text + this.edCodeSA.Text;
                        // The suffix is trimmed both here and in the comparison above, so trailing
                        // spaces never count as a change.
                        sac.SuffixeSaisi = this.edSuffixe.Text.Trim();
                        sac.LibelleSaisi = this.edLibelleSaisi.Text;
                        // Stored before the Id is fetched. A new entry gets its real Id from
                        // DerniereSequence only after this insert.
                        this._saSrv.Enregistrer(sac);

                        if (sac.Id == -1)
                        {
                            // From now on, the entry is treated as stored, so a later change of
                            // its code or suffix asks for confirmation.
                            sac.Id =  this._saSrv.DerniereSequence();
                        }
                        
                        // The grid is repainted to show the new values, because the entry was
                        // changed in place.
                        this.grSAC.Refresh();
                        Etat.ModifEnCours = false;
                        
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "EnregistrerSaisie");
            }
        }

        /// <summary>Enregistrer la saisie en cours dans la liste des SAC
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool VerifierSaisie()
        {
            try
            {

                // Checks run in a fixed order: row, code present, code known, no duplicate, label,
                // suffix, count. The first one that fails shows a tooltip on its field and returns
                // false.
                if (this.grSAC.CurrentRow == null)
                {
                    return false;
                }

                Dictionary<string, object> dicoRecherche = new Dictionary<string, object>();

                // vérification que le code SA saisi n'est pas vide
                string identifiant = this.tbRacine.Text + this.edCodeSA.Text.Trim();
                
                if (this.edCodeSA.Text.Length == 0)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le code SAC est manquant", this.edCodeSA);
                    return false;
                }

                bool trouve = false;
                // The full code must match an official code exactly; a mere prefix match is not
                // enough.
                foreach (LibelleOfficiel sa in _saSrv.ObtenirLibellesSA())
                {
                    if (identifiant == sa.Code)
                        trouve = true;
                }
                if (!trouve)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le code SAC est invalide", this.edCodeSA);
                    return false;
                }

                // vérification qu'on n'a pas le même code SA déjà inséré
                int n = 0;
                foreach (SAC_SSR sac in this._listeSAC)
                {
                    identifiant = this.tbRacine.Text + this.edCodeSA.Text.Trim() + this.edSuffixe.Text.Trim();

                    if (sac.CodeSASaisi.Trim().ToLower().Equals(identifiant) && grSAC.CurrentRow.Index != n)
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Cette SAC existe déjà", this.edCodeSA);
                        return false;
                    }

                    n++;
                }	

                // vérification du libellé obligatoire
                if (this.edLibelleSaisi.Text.Trim().Length == 0)
                {
                    MessageEnc.MesssageToolTip(string.Empty, "Le libellé saisi est obligatoire", this.edLibelleSaisi);
                    return false;
                }

                // vérification du suffixe
                string erreurSuffixe = this._saSrv.ControlerSuffixeErreur(this.edSuffixe.Text);
                if (erreurSuffixe != string.Empty)
                {
                    MessageEnc.MesssageToolTip(string.Empty, erreurSuffixe, this.edSuffixe);
                    return false;
                }
                
                
                // vérification du nombre maxi de SSR
                if (this._listeSAC != null)
                {
                	if (this._listeSAC.Count > SAC_SSRSrv.NB_MAX_SA)
                	{
                		MessageEnc.MesssageToolTip(string.Empty, "Le nombre de SAC SSR maximum est de " + SAC_SSRSrv.NB_MAX_SA, this.edCodeSA);
                    	return false;
                	}
                }

                return true;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e,"VerifierSaisie");
            }            
        }



        private void edCodeSA_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only digits, control keys and '.' reach the field. Any other key is marked
                // handled and dropped.
                if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar) || e.KeyChar == '.')
                {
                    if (e.KeyChar == '\r')
                    {
                        // Enter is replaced by the null character, so pressing it has no effect in
                        // the field.
                        e.KeyChar = '\0';
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void edCodeSA_RequireData(object sender, LookupEditRequireDataEventArgs e)
        {
            try
            {
                // The balloon lists the official codes that start with the full code typed so far,
                // shown with the Code and Libelle columns.
                e.Datasource = RechercherListeLibelleOfficiel(this.tbRacine.Text + this.edCodeSA.Text);
                e.Columns = _colonnesRecherche;
                e.Grid.Refresh();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void edCodeSA_RequireSelection(object sender, LookupEditRequireSelectionEventArgs e)
        {
            try
            {
                if (e.Grid.CurrentRow != null)
                {
                    // Cell 0 holds the full official code, so the prefix is removed before it goes
                    // into edCodeSA. Cell 1 holds the official label.
                    edCodeSA.Text = e.Grid.CurrentRow.Cells[0].Value.ToString().Remove(0, this.tbRacine.Text.Length);
                    edLibelleOfficiel.Text = e.Grid.CurrentRow.Cells[1].Value.ToString();
                    // Validating is run directly so that choosing from the balloon also fills the
                    // typed label.
                    edCodeSA_Validating(sender, new CancelEventArgs());
                    // The field text was set directly above, and SelectedValue is cleared.
                    e.SelectedValue = null;
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void edCodeSA_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // An unknown code leaves both label fields untouched. This handler never cancels
                // focus changes.
                LibelleOfficiel libelleOfficiel = RechercherLibelleOfficiel();
                if (libelleOfficiel != null)
                {
                    edLibelleOfficiel.Text = libelleOfficiel.Libelle;
					
                    //Remplir automatiquement libellé saisi si il n'y en a pas déjà
                    SAC_SSR sac = this._listeSAC[grSAC.CurrentRow.Index];
                    // The official label is copied only when the entry has no label yet or its
                    // stored root differs from the current code. A label typed for the unchanged
                    // stored code is kept.
                    if( string.IsNullOrEmpty(sac.LibelleSaisi) ||
                    	sac.RacineSA != this.tbRacine.Text + this.edCodeSA.Text )
                    {
                    	edLibelleSaisi.Text = libelleOfficiel.Libelle;
                    }

                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void edCodeSA_DoubleClick(object sender, EventArgs e)
        {
			try
			{
				// Appending a space and then removing it leaves the text unchanged. The text is
				// still assigned twice, so any handling tied to text changes in the lookup runs.
				edCodeSA.Text = edCodeSA.Text + " ";
            	edCodeSA.Text = edCodeSA.Text.Remove(edCodeSA.Text.Length - 1);
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
        }
    }
}
