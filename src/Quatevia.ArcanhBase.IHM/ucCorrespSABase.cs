/*
 * Lets the user map each previous-year section code to current-year codes in a grid, then checks
 * and saves that mapping through TranscodageSrv. ChargerEcran builds the rows from saved
 * correspondences or, when none exist, from one row per old code. Codes that exist identically in
 * both years are paired automatically, and those rows are hidden. As the user picks values, the
 * combo lists of the two code columns are filtered against each other by section type, and a side
 * list shows current-year codes not yet used as a target. Validation rebuilds CorrespAANA objects
 * by parsing the displayed cell text, collects rule violations into a dsControle, saves the list
 * and opens an error or synthesis report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.ArcanhBase.IHM
{
    public partial class ucCorrespSABase : IHM.cadreBase
    {

        /// <summary>
        /// Current-year codes the grid maps to. ChargerEcran, validation, import and the
        /// remaining-codes list all read this field, so a list assigned through ListeNouveauCodesSA
        /// only takes effect at the next ChargerEcran call.
        /// </summary>
        private List<SABase> _lstNouveauCodesSA = new List<SABase>();

        public List<SABase> ListeNouveauCodesSA
        {
            get { return _lstNouveauCodesSA; }
            set { _lstNouveauCodesSA = value; }
        }

        /// <summary>
        /// One service instance serves every correspondence read, save, deletion and import, and
        /// the synthesis report.
        /// </summary>
        private TranscodageSrv _transcodSrv = new TranscodageSrv();

        /// <summary>
        /// Previous-year codes loaded by ChargerEcran. Validation looks up here the type of each
        /// old code it parses back from the grid.
        /// </summary>
        private List<SABase> _lstSaOld = new List<SABase>();

        /// <summary>
        /// Choices for the current-year column: the 'Supprimé / Non Concerné' entry at index 0,
        /// then the current-year codes. It is rebuilt on each load and used as is by rows added
        /// with btAjouter.
        /// </summary>
        private List<SABase> _lstNouveauCodesSA_AvecNC;

        /// <summary>
        /// Choices for the previous-year column, with a 'Non Concerné' entry at index 0 before the
        /// old codes.
        /// </summary>
        private List<SABase> _lstSaOld_AvecNC = new List<SABase>();

        /// <summary>
        /// Created on first use and reused on later reloads, so repeated loads set the tooltip on
        /// the same instance.
        /// </summary>
        private ToolTip _toolTip;

        public ucCorrespSABase()
        {
            try
            {
                InitializeComponent();

                // With Etat.Annee = N, the title names N - 1 and N, and it also becomes the
                // control's Text.
                this.lblTitre.Text = "Correspondance des sections si le découpage a changé entre " + (Etat.Annee - 1) + " et " + Etat.Annee;
                this.Text = this.lblTitre.Text;
                // At this point _lstNouveauCodesSA is still the empty list from its initializer,
                // so this first load pairs no old code automatically.
                if (Etat.Etablissement != null)
                {
                    ChargerEcran();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// These indexes follow the column order of the AddRange in InitializeComponent: old code,
        /// old label, new code (the combo column), new label. Reordering the columns requires
        /// changing them.
        /// </summary>
        private const int ColCodeAA = 0;
        private const int ColLibelleAA = 1;
        private const int ColCodeNA = 2;
        private const int ColLibelleNA = 3;

        /// <summary>
        /// Loading is done by the constructor and ChargerEcran, so this handler has nothing to do.
        /// </summary>
        private void ucCorrespSABase_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets the headers and texts, then decides whether the screen is usable. The grid, import
        /// and remaining-codes boxes are hidden for period N + 1, or when the service reports no
        /// previous-year codes for the establishment.
        /// </summary>
        private void GererAffichageEcran()
        {
            try
            {
                this.colSA_AA.HeaderText = "Code SA " + (Etat.Annee - 1);
                this.colSA_AA.Width = 330;
                this.colSA_NA.HeaderText = "Code SA " + Etat.Annee;
                this.colSA_NA.Width = 330;
                // The label columns stay in the grid, only hidden, because validation and
                // CellValueChanged still read and write them.
                this.colSA_AA_Lib.Visible = false;
                this.colSA_NA_Lib.Visible = false;
                this.lblInfo.Visible = true;
                this.gbListeSectionRestante.Text = "SA " + Etat.Annee + " à affecter";
                // Without an establishment only the headers are set, and the info label keeps its
                // designer text.
                if (Etat.Etablissement == null)
                {
                    return;
                }
                else
                {
                    // An establishment year one above the working year means the N + 1 period was
                    // chosen, and no mapping can be entered then.
                    if (Etat.Etablissement.Annee == Etat.Annee + 1)
                    {
                        lblInfo.Text = "Cet écran n'est pas accessible car vous avez choisi la période N + 1 : " + (Etat.Annee + 1);
                        gbListe.Visible = false;
                        gbImport.Visible = false;
                        gbListeSectionRestante.Visible = false;
                    }
                    else
                    {
                        if (_transcodSrv.EtablissementAvecAncienCodeSA(Etat.Etablissement))
                        {
                            if (Etat.TypeLogicel == Etat.EnumTypeLogicel.ENC)
                            {
                                lblInfo.Text = "Si votre découpage a changé entre " + (Etat.Annee - 1) + " et " + Etat.Annee + ", vous devez nous indiquer la correspondance entre les anciens numéros de SA et les nouveaux lors de cette étape.\n";
                                lblInfo.Text += "Pour lancer la comparaison entre les 2 années, merci d’appuyer sur le bouton suivant « Valider »";
                            }
                            else
                            {
                                lblInfo.Text = "Si votre découpage a changé entre " + (Etat.Annee - 1) + " et " + Etat.Annee + ", vous devez nous indiquer la correspondance entre les anciens numéros de SA et les nouveaux lors de cette étape.\n";
                                lblInfo.Text += "Pour lancer la comparaison entre les 2 années, merci d’appuyer sur le bouton suivant « Valider »";
                            }

                            if (_toolTip == null)
                                _toolTip = new ToolTip();
                            _toolTip.SetToolTip(this.btValider, "Controle et valide la correspondance");
                            // A usable screen starts with no pending changes.
                            Etat.ModifEnCours = false;
                        }
                        else
                        {
                            if (Etat.TypeLogicel == Etat.EnumTypeLogicel.ENC)
                            {
                                lblInfo.Text = "Cet écran n'est pas accessible car aucun découpage " + (Etat.Annee - 1) + " existe pour votre établissement " + Etat.Etablissement.Finess;
                            }
                            else
                            {
                                lblInfo.Text = "Cet écran n'est pas accessible car il n'y a pas de données " + (Etat.Annee - 1);
                            }

                            gbListe.Visible = false;
                            gbImport.Visible = false;
                            gbListeSectionRestante.Visible = false;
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
        /// Rebuilds the whole grid from saved data and the current code lists. Import, reset and
        /// cancel call it again, so a reload discards any unsaved rows.
        /// </summary>
        public override void ChargerEcran()
        {
            try
            {
                GererAffichageEcran();

                // The grid is filled only for an establishment on the working year that has
                // previous-year codes. Otherwise the grid keeps whatever rows it had.
                if (Etat.Etablissement != null && Etat.Etablissement.Annee == Etat.Annee && _transcodSrv.EtablissementAvecAncienCodeSA(Etat.Etablissement))
                {
                    this._lstSaOld = _transcodSrv.ListeAncienCodeSA(Etat.Etablissement);

                    this._lstNouveauCodesSA_AvecNC = new List<SABase>();
                    // Validation reads any cell text containing 'Non Concerné' back as the code
                    // 'NC', so both this entry and the old-year one below stand for NC.
                    SABase nc = new SABase("Supprimé / Non Concerné", "", "");

                    this._lstNouveauCodesSA_AvecNC.Add(nc);
                    this._lstNouveauCodesSA_AvecNC.AddRange(_lstNouveauCodesSA);

                    this._lstSaOld_AvecNC = new List<SABase>();
                    this._lstSaOld_AvecNC.Add(new SABase("Non Concerné", "", ""));
                    this._lstSaOld_AvecNC.AddRange(_lstSaOld);
                    List<CorrespAANA> lstCorresp = _transcodSrv.ObtenirCorrespAANA(Etat.Etablissement);

                    // A saved row whose target is no longer a current-year code loses its target
                    // and its automatic flag, so the user must pick again. 'NC' targets are kept.
                    foreach (CorrespAANA corresp in lstCorresp)
                    {
                        if (corresp.CodeSA_NA != "NC" && _lstNouveauCodesSA.Find(o => o.CodeSASaisi == corresp.CodeSA_NA) == null)
                        {
                            corresp.CodeSA_NA = "";
                            corresp.LibelleSA_NA = "";
                            corresp.CorrespAuto = false;
                        }
                    }

                    // Evaluated before the loop below, because that loop may add rows to
                    // lstCorresp.
                    bool bCorrespInexistante = lstCorresp.Count <= 0;

                    // Holds the old codes that have no identical current-year code. Further down,
                    // their rows get a fixed, read-only old-code cell.
                    List<CorrespAANA> lstAfiltrer = new List<CorrespAANA>();
                    foreach (SABase oldSa in this._lstSaOld)
                    {
                        CorrespAANA corresp = new CorrespAANA();
                        corresp.IdEtab = Etat.Etablissement.Id;
                        corresp.CodeSA_AA = oldSa.CodeSASaisi;
                        corresp.TypeSA_AA = oldSa.TypeSA;
                        corresp.LibelleSA_AA = oldSa.LibelleSaisi;

                        corresp.CodeSA_NA = "";
                        corresp.LibelleSA_NA = "";
                        corresp.CorrespAuto = false;
                        // An old code with an identical current-year code is paired automatically:
                        // for example, old 'A' is paired with new 'A' and flagged CorrespAuto.
                        foreach (SABase newSa in this._lstNouveauCodesSA)
                        {
                            if (newSa.CodeSASaisi == oldSa.CodeSASaisi)
                            {
                                corresp.CodeSA_NA = oldSa.CodeSASaisi;
                                corresp.LibelleSA_NA = oldSa.LibelleSaisi;
                                corresp.CorrespAuto = true;
                                break;
                            }
                        }

                        if (corresp.CorrespAuto == false)
                        {
                            lstAfiltrer.Add(corresp);
                        }

                        // With no saved correspondences, the generated rows become the grid
                        // content. Otherwise they only feed lstAfiltrer, and the saved rows are
                        // shown.
                        if (bCorrespInexistante)
                        {
                            lstCorresp.Add(corresp);
                        }
                    }
                    this.grCorresp.Rows.Clear();

                    foreach (CorrespAANA corresp in lstCorresp)
                    {
                        int rowIndex = this.grCorresp.Rows.Add();
                        // Every lstAfiltrer entry has an empty CodeSA_NA, so this test reduces to
                        // whether the old code lacks an automatic match. Such rows get a read-only
                        // text cell. Rows whose old code is empty, 'NC' or automatically matched
                        // get a selectable combo.
                        if (lstAfiltrer.Find(o => o.CodeSA_AA == corresp.CodeSA_AA && (o.CodeSA_NA == corresp.CodeSA_NA || o.CodeSA_NA == "")) != null)
                        {
                            // The display text is 'code (type)', plus ' - label' when a label
                            // exists. Validation cuts this text at ' (' to get the code back.
                            string strCodeSA_AA_Affiche = corresp.CodeSA_AA + " (" + corresp.TypeSA_AA.ToString() + ")" + (string.IsNullOrEmpty(corresp.LibelleSA_AA) ? "" : " - " + corresp.LibelleSA_AA);
                            if (corresp.CodeSA_AA == "NC")
                            {
                                strCodeSA_AA_Affiche = "Non Concerné";
                            }

                            this.grCorresp.Rows[rowIndex].Cells[ColCodeAA].Value = strCodeSA_AA_Affiche;
                            this.grCorresp.Rows[rowIndex].Cells[ColLibelleAA].Value = corresp.LibelleSA_AA;
                            this.grCorresp.Rows[rowIndex].Cells[ColCodeAA].ReadOnly = true;
                        }
                        else
                        {
                            // The designer column holds text cells, so this row alone gets a combo
                            // in the old-code column.
                            this.grCorresp.Rows[rowIndex].Cells[ColCodeAA] = new DataGridViewComboBoxCell();
                            RetirerCelluleRemplacee(this.grCorresp.Rows[rowIndex], ColCodeAA);
                            // Candidates are filtered by the row's old type, and the entry whose
                            // code equals the row's current target is left out.
                            List<SABase> lstFiltAA = FiltrerCodeSAPourCorresp(this._lstSaOld_AvecNC, corresp.TypeSA_AA, corresp.CodeSA_NA, true);
                            ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeAA]).DataSource = lstFiltAA;
                            ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeAA]).DisplayMember = "CodeSA_Type_Affichage";
                            ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeAA]).ReadOnly = false;
                            // The combo value is the display text of the matching item. A saved
                            // code missing from the filtered list leaves the cell empty.
                            if (corresp.CodeSA_AA != string.Empty)
                            {
                                if (corresp.CodeSA_AA == "NC")
                                {
                                    ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeAA]).Value = "Non Concerné";
                                    this.grCorresp.Rows[rowIndex].Cells[ColLibelleAA].Value = "";
                                }
                                else
                                {
                                    SABase sabase = lstFiltAA.Find(o => o.CodeSASaisi == corresp.CodeSA_AA);
                                    if (sabase != null)
                                    {
                                        ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeAA]).Value = sabase.CodeSA_Type_Affichage;
                                        this.grCorresp.Rows[rowIndex].Cells[ColLibelleAA].Value = sabase.LibelleSaisi;
                                    }
                                }

                            }
                        }

                        // The target list is filtered by the old code's type and leaves out the
                        // current-year code equal to the old code, since that pair is made
                        // automatically.
                        List<SABase> lstFiltNA = FiltrerCodeSAPourCorresp(this._lstNouveauCodesSA_AvecNC, corresp.TypeSA_AA, corresp.CodeSA_AA, true);
                        ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeNA]).DataSource = lstFiltNA;
                        ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeNA]).DisplayMember = "CodeSA_Type_Affichage";
                        if (corresp.CodeSA_NA != string.Empty)
                        {
                            if (corresp.CodeSA_NA == "NC")
                            {
                                ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeNA]).Value = "Supprimé / Non Concerné";
                                this.grCorresp.Rows[rowIndex].Cells[ColLibelleNA].Value = "";
                            }
                            else
                            {
                                SABase sabase = lstFiltNA.Find(o => o.CodeSASaisi == corresp.CodeSA_NA);
                                if (sabase != null)
                                {
                                    ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeNA]).Value = sabase.CodeSA_Type_Affichage;
                                    this.grCorresp.Rows[rowIndex].Cells[ColLibelleNA].Value = sabase.LibelleSaisi;
                                }
                            }
                        }
                        // Automatic rows get a read-only text target cell and are hidden. They
                        // stay in Rows, so validation still sees them and flags them automatic
                        // through its Visible and ReadOnly checks.
                        if (corresp.CorrespAuto == true)
                        {
                            this.grCorresp.Rows[rowIndex].Cells[ColCodeNA] = new DataGridViewTextBoxCell();
                            RetirerCelluleRemplacee(this.grCorresp.Rows[rowIndex], ColCodeNA);
                            SABase sabase = _lstNouveauCodesSA.Find(o => o.CodeSASaisi == corresp.CodeSA_NA);
                            if (sabase != null)
                            {
                                ((DataGridViewComboBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeAA]).Value = sabase.CodeSA_Type_Affichage;
                                this.grCorresp.Rows[rowIndex].Cells[ColLibelleAA].Value = sabase.LibelleSaisi;
                                ((DataGridViewTextBoxCell)this.grCorresp.Rows[rowIndex].Cells[ColCodeNA]).Value = sabase.CodeSA_Type_Affichage;
                                this.grCorresp.Rows[rowIndex].Cells[ColLibelleNA].Value = sabase.LibelleSaisi;
                            }
                            this.grCorresp.Rows[rowIndex].Cells[ColCodeNA].ReadOnly = true;
                            this.grCorresp.Rows[rowIndex].DefaultCellStyle.BackColor = Color.White;
                            this.grCorresp.Rows[rowIndex].Visible = false;
                        }

                    }
                    // Runs after every row exists, because the remaining list depends on all
                    // target cells.
                    this.ChargerListeSARestante();
                }

            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Sous Mono, Cells[i] = cellule insère la nouvelle cellule sans retirer l'ancienne (restée en i + 1) : on la retire
        /// </summary>
        private void RetirerCelluleRemplacee(DataGridViewRow row, int colonne)
        {
            // Acts only when the row holds more cells than the grid has columns, so it changes
            // nothing where replacement works in place. It must run right after each Cells[i]
            // assignment.
            if (row.Cells.Count > this.grCorresp.Columns.Count)
            {
                row.Cells.RemoveAt(colonne + 1);
            }
        }

        /// <summary>
        /// Supprime la ligne courante ; la cellule courante est d'abord libérée car Mono la laisse sur la ligne supprimée
        /// quand la ligne précédente est masquée (correspondance automatique), ce qui fait échouer le clic suivant
        /// </summary>
        private void SupprimerLigneCourante()
        {
            DataGridViewRow row = this.grCorresp.CurrentRow;
            this.grCorresp.CurrentCell = null;
            this.grCorresp.Rows.Remove(row);
        }

        /// <summary>
        /// Lists the current-year codes not used as a target in any row, hidden automatic rows
        /// included. It compares each code's display text with the target cell text, so the cost is
        /// codes × rows.
        /// </summary>
        private void ChargerListeSARestante()
        {
            this.lbSectionRestante.Items.Clear();
            foreach (SABase sa in this._lstNouveauCodesSA)
            {
                bool bExiste = false;
                foreach (DataGridViewRow row in this.grCorresp.Rows)
                {
                    // A target cell cleared to null is skipped, so a row without a target frees
                    // its code for the list.
                    if (row.Cells[ColCodeNA].Value != null)
                    {
                        string codeSANA = row.Cells[ColCodeNA].Value.ToString();
                        if (sa.CodeSA_Type_Affichage == codeSANA)
                        {
                            bExiste = true;
                            break;
                        }
                    }
                }
                if (!bExiste)
                {
                    this.lbSectionRestante.Items.Add(sa);
                }
            }
        }

        /// <summary>
        /// With a NULL type, the input list itself is returned, not a copy. Otherwise it keeps
        /// entries of that type or of NULL type, minus the one whose code equals codeSASel.
        /// </summary>
        private List<SABase> FiltrerCodeSAPourCorresp(List<SABase> lstSaAFiltrer, SABase.enumTypeSA enumTypeSA, string codeSASel, bool avecNC)
        {
            List<SABase> lstFiltre = new List<SABase>();
            try
            {
                if (enumTypeSA == SABase.enumTypeSA.NULL)
                {
                    lstFiltre = lstSaAFiltrer;
                }
                else
                {
                    lstFiltre = lstSaAFiltrer.FindAll(o => (o.TypeSA == enumTypeSA || o.TypeSA == SABase.enumTypeSA.NULL) && o.CodeSASaisi != codeSASel);
                }
                // With avecNC false, a NULL-typed first entry is dropped. The NC entries sit at
                // index 0 of both _AvecNC lists, and every call in this control passes true.
                if (!avecNC && lstFiltre[0].TypeSA == SABase.enumTypeSA.NULL)
                {
                    lstFiltre.RemoveRange(0, 1);
                }
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
            return lstFiltre;
        }

        /// <summary>
        /// Checks the grid, then saves the rebuilt list whatever errors were found. Errors only
        /// change the message and open the error report instead of the synthesis report. Returns
        /// true on every path, including after an exception.
        /// </summary>
        public override bool EnregistrerSaisie()
        {

            try
            {
                List<CorrespAANA> lstCorrespNew = new List<CorrespAANA>();
                dsControle ds = ControlerCorrespSaisie(ref lstCorrespNew);


                //Enfin on enregistre les correspondances SA AA - NA
                _transcodSrv.EnregistrerCorrespAANA(lstCorrespNew);

                if (ds.ERREUR.Count > 0)
                {
                    string strAvertissement = "La correspondance des SA entre " + (Etat.Annee - 1) + " et " + Etat.Annee + " contient des erreurs.\n";
                    // For ENC, the warning adds that the transmission will not be available.
                    if (Etat.TypeLogicel == Etat.EnumTypeLogicel.ENC)
                    {
                        strAvertissement += "La transmission vers e-PMSI ne sera pas disponible.";
                    }
                    MessageEnc.MessageInfo("Correspondance des SA", strAvertissement);
                    AfficherRapportErreur(ds, "Résultat de la validation", "ErreurCorrespManuel.html");
                }
                else
                {
                    MessageEnc.MessageInfo("Correspondance des SA", "Données enregistrées avec succès");
                }

                if (ds.ERREUR.Count <= 0)
                {
                    AfficherRapportSynthese();

                }

                // Saving ends the pending-change state even when errors were reported.
                Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
            return true;
        }

        /// <summary>
        /// Turns each grid row back into a CorrespAANA added to lstCorrespNew and records rule
        /// violations in the returned dsControle. A pass over the rows is followed by checks over
        /// the current-year codes, the old codes and the automatic pairs.
        /// </summary>
        public dsControle ControlerCorrespSaisie(ref List<CorrespAANA> lstCorrespNew)
        {
            dsControle ds = new dsControle();
            ds.IdFichier = 99;

            try
            {
                // A 1-based row counter reported with row errors. Hidden automatic rows are
                // counted too, so it follows the grid order, not the visible rows.
                int ligneGrid = 0;
                ControlerSrv srv = new ControlerSrv();
                foreach (DataGridViewRow row in this.grCorresp.Rows)
                {
                    ligneGrid += 1;
                    Quatevia.ArcanhBase.Domaine.CorrespAANA corAdd = new Quatevia.ArcanhBase.Domaine.CorrespAANA();
                    // Hidden rows and rows whose target cell is read-only come from automatic
                    // matching.
                    if (!row.Visible || row.Cells[ColCodeNA].ReadOnly)
                    {
                        corAdd.CorrespAuto = true;
                    }
                    else
                    {
                        corAdd.CorrespAuto = corAdd.CorrespAuto;
                    }
                    string codeSAAA = "";
                    // Cell text is parsed back to a code: text containing 'Non Concerné' gives
                    // 'NC', other text is cut before ' (' (so 'A (X) - Label' gives 'A'), and an
                    // empty cell gives ''.
                    if (row.Cells[ColCodeAA].Value != null && row.Cells[ColCodeAA].Value.ToString() != "")
                    {
                        if (row.Cells[ColCodeAA].Value.ToString().IndexOf("Non Concerné") < 0)
                        {
                            codeSAAA = row.Cells[ColCodeAA].Value.ToString().Substring(0, row.Cells[ColCodeAA].Value.ToString().IndexOf(" ("));
                        }
                        else
                            codeSAAA = "NC";
                    }

                    corAdd.CodeSA_AA = codeSAAA;
                    // 'NC', '' and unknown codes find nothing here and keep the default type.
                    SABase saAA = _lstSaOld.Find(o => o.CodeSASaisi == codeSAAA);
                    if (saAA != null)
                    {
                        corAdd.TypeSA_AA = saAA.TypeSA;
                    }
                    if (row.Cells[ColLibelleAA].Value != null && row.Cells[ColLibelleAA].Value.ToString() != "")
                    {
                        corAdd.LibelleSA_AA = row.Cells[ColLibelleAA].Value.ToString();
                    }

                    string codeSANA = "";
                    if (row.Cells[ColCodeNA].Value != null && row.Cells[ColCodeNA].Value.ToString() != "")
                    {
                        if (row.Cells[ColCodeNA].Value.ToString().IndexOf("Non Concerné") < 0)
                        {
                            codeSANA = row.Cells[ColCodeNA].Value.ToString().Substring(0, row.Cells[ColCodeNA].Value.ToString().IndexOf(" ("));
                        }
                        else
                            codeSANA = "NC";
                    }


                    corAdd.CodeSA_NA = codeSANA;
                    // The target's suffix and label come from the current-year list. 'NC' and ''
                    // find nothing and leave them unset.
                    SABase sa = _lstNouveauCodesSA.Find(o => o.CodeSASaisi == codeSANA);
                    if (sa != null)
                    {
                        corAdd.SuffixeSA_NA = sa.SuffixeSaisi;
                        corAdd.LibelleSA_NA = sa.LibelleSaisi;
                    }

                    // Rows empty on both sides and NC-to-NC rows are dropped. All other rows are
                    // added even when flagged, so duplicates and half-filled rows are saved as
                    // well.
                    if (!(codeSAAA == "" && codeSANA == ""))
                    {
                        if (!(codeSAAA == "NC" && codeSANA == "NC"))
                        {
                            // The duplicate check compares the code pair only: two rows mapping A
                            // to B give CORR0x on the second one.
                            if (lstCorrespNew.Find(o => o.CodeSA_AA == corAdd.CodeSA_AA && o.CodeSA_NA == corAdd.CodeSA_NA) != null)
                            {
                                srv.AjouterErreurDsControl(ref ds, "CORR0x", "Correspondance en doublon trouvé.", corAdd.CodeSA_AA + " - " + corAdd.CodeSA_NA, false, ligneGrid);
                            }
                            else
                            {
                                // One empty side means a choice was left unset. The message asks
                                // for 'Non concerné' when nothing matches.
                                if ((corAdd.CodeSA_AA == "" || corAdd.CodeSA_NA == ""))
                                {
                                    srv.AjouterErreurDsControl(ref ds, "CORR02", "Correspondance manquante pour la SA – Mettre « Non concerné » si pas de correspondance", corAdd.CodeSA_AA + corAdd.CodeSA_NA, false, ligneGrid);
                                }

                            }
                            lstCorrespNew.Add(corAdd);
                        }
                    }
                }


                // Each current-year code must be a target at least once (CORR07, reported with row
                // -1 because no row is involved). Being a target several times is accepted unless
                // one of the sources is 'NC' (CORR08).
                foreach (SABase saNew in this._lstNouveauCodesSA)
                {
                    List<CorrespAANA> lstCorresp = lstCorrespNew.FindAll(o => o.CodeSA_NA == saNew.CodeSASaisi);
                    if (lstCorresp == null || lstCorresp.Count == 0)
                    {
                        srv.AjouterErreurDsControl(ref ds, "CORR07", "SA paramétrée en [n] sans correspondance. S'il s'agit d'une nouvelle section, ajouter une ligne et mettre « Non concerné » en [n-1]".Replace("[n]", Etat.Annee.ToString()).Replace("[n-1]", (Etat.Annee - 1).ToString()), saNew.CodeSASaisi, false, -1);
                    }
                    else if (lstCorresp.Count > 1)
                    {
                        if (lstCorresp.Find(o => o.CodeSA_AA == "NC") != null)
                        {
                            srv.AjouterErreurDsControl(ref ds, "CORR08", "SA paramétrée en [n] déclarée plusieurs fois dont une avec une correspondance « Non concerné »".Replace("[n]", Etat.Annee.ToString()), "Non Concerné;" + saNew.CodeSASaisi, true, -1);
                        }
                    }
                }

                // An old code mapped several times must not also be mapped to 'NC' (CORR09). A
                // single 'NC' mapping is accepted.
                foreach (SABase saOld in this._lstSaOld)
                {
                    List<CorrespAANA> lstCorresp = lstCorrespNew.FindAll(o => o.CodeSA_AA == saOld.CodeSASaisi);
                    if (lstCorresp.Count > 1)
                    {
                        if (lstCorresp.Find(o => o.CodeSA_NA == "NC") != null)
                        {
                            srv.AjouterErreurDsControl(ref ds, "CORR09", "SA [n-1] déclarée avec une correspondance « Supprimé / Non concerné » alors qu'elle est toujours présente en [n]".Replace("[n]", Etat.Annee.ToString()).Replace("[n-1]", (Etat.Annee - 1).ToString()), saOld.CodeSASaisi + ";Supprimé / Non Concerné", true, -1);
                        }
                    }
                }
                // CORR10 flags manual rows whose two ends both belong to automatic pairs. With
                // automatic A→A and B→B, a manual row A→B is reported.
                foreach (CorrespAANA correspEnCours in lstCorrespNew.FindAll(o => o.CorrespAuto == true))
                {
                    foreach (CorrespAANA corresp in lstCorrespNew.FindAll(o => o.CorrespAuto != true && o.CodeSA_AA == correspEnCours.CodeSA_AA))
                    {
                        if (lstCorrespNew.FindAll(o => o.CorrespAuto == true && o.CodeSA_NA == corresp.CodeSA_NA).Count >= 1)
                        {
                            srv.AjouterErreurDsControl(ref ds, "CORR10", "Ces 2 SA ne peuvent pas être associées. Elles ont été affectées automatiquement car elle existent encore cette année.", corresp.CodeSA_AA + ";" + corresp.CodeSA_NA, true, -1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
            return ds;
        }

        /// <summary>
        /// Adds a free row. Both code cells are combos over the full, unfiltered lists with nothing
        /// selected, and focus moves to the old-code cell.
        /// </summary>
        private void btAjouter_Click(object sender, EventArgs e)
        {
            try
            {
                int index = this.grCorresp.Rows.Add();

                // The designer column holds text cells, so the old-code cell is swapped for a
                // combo before it gets a list.
                this.grCorresp.Rows[index].Cells[ColCodeAA] = new DataGridViewComboBoxCell();
                RetirerCelluleRemplacee(this.grCorresp.Rows[index], ColCodeAA);
                ((DataGridViewComboBoxCell)this.grCorresp.Rows[index].Cells[ColCodeAA]).DataSource = _lstSaOld_AvecNC;
                ((DataGridViewComboBoxCell)this.grCorresp.Rows[index].Cells[ColCodeAA]).DisplayMember = "CodeSA_Type_Affichage";
                ((DataGridViewComboBoxCell)this.grCorresp.Rows[index].Cells[ColCodeAA]).Value = "";
                ((DataGridViewComboBoxCell)this.grCorresp.Rows[index].Cells[ColCodeAA]).ReadOnly = false;

                ((DataGridViewComboBoxCell)this.grCorresp.Rows[index].Cells[ColCodeNA]).DataSource = _lstNouveauCodesSA_AvecNC;
                ((DataGridViewComboBoxCell)this.grCorresp.Rows[index].Cells[ColCodeNA]).DisplayMember = "CodeSA_Type_Affichage";
                ((DataGridViewComboBoxCell)this.grCorresp.Rows[index].Cells[ColCodeNA]).Value = "";
                ((DataGridViewComboBoxCell)this.grCorresp.Rows[index].Cells[ColCodeNA]).ReadOnly = false;

                this.grCorresp.CurrentCell = this.grCorresp.Rows[index].Cells[ColCodeAA];
                Etat.ModifEnCours = true;
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// A row can be removed when it has neither an old code nor a real target ('Supprimé / Non
        /// Concerné' counts as none), when its old code is missing or 'Non Concerné', or when
        /// another row shows the same old-code text. Otherwise the row is kept, so that the old
        /// code still has a correspondence.
        /// </summary>
        private void btSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                bool bSupprimable = false;
                string codeSaAA = "";
                if (this.grCorresp.CurrentRow.Cells[ColCodeAA].Value != null)
                {
                    codeSaAA = this.grCorresp.CurrentRow.Cells[ColCodeAA].Value.ToString();
                }
                else
                {
                    bSupprimable = true;
                }

                string codeSaNA = "";
                if (this.grCorresp.CurrentRow.Cells[ColCodeNA].Value != null && this.grCorresp.CurrentRow.Cells[ColCodeNA].Value.ToString() != "Supprimé / Non Concerné")
                {
                    codeSaNA = this.grCorresp.CurrentRow.Cells[ColCodeNA].Value.ToString();
                }

                // This early return skips the remaining-list refresh and does not set the
                // pending-change flag.
                if (codeSaAA == "" && codeSaNA == "")
                {
                    SupprimerLigneCourante();
                    return;
                }
                else
                {
                    if (this.grCorresp.CurrentRow.Cells[ColCodeAA].Value == null || this.grCorresp.CurrentRow.Cells[ColCodeAA].Value.ToString() == "Non Concerné")
                    {
                        bSupprimable = true;
                    }
                    else
                    {
                        // The comparison uses display text, so another row counts only if it shows
                        // exactly the same old-code text.
                        foreach (DataGridViewRow row in this.grCorresp.Rows)
                        {
                            if (row.Index != this.grCorresp.CurrentRow.Index)
                            {
                                if (row.Cells[ColCodeAA].Value != null)
                                {
                                    string codeSa = row.Cells[ColCodeAA].Value.ToString();
                                    if (codeSa == codeSaAA)
                                    {
                                        bSupprimable = true;
                                    }

                                }
                            }
                        }
                    }
                    if (bSupprimable)
                    {
                        SupprimerLigneCourante();
                        Etat.ModifEnCours = true;
                    }
                    else
                    {
                        MessageEnc.MessageInfo("Suppression impossible", "Cette ligne ne peut pas être supprimée car cette SA doit avoir une correspondance.");
                    }
                }
                ChargerListeSARestante();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Imports a correspondence file through the service and logs the outcome as a software
        /// activity. It then shows either the error report or the synthesis report followed by a
        /// grid reload. Cancelling the dialog changes nothing.
        /// </summary>
        private void btImporter_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                dsControle ds = null;
                OpenFileDialog openFileDialog = new OpenFileDialog();

                System.Windows.Forms.DialogResult result = openFileDialog.ShowDialog(this);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    ds = _transcodSrv.ImporterCorrespANAA(new FileInfo(openFileDialog.FileName), this._lstNouveauCodesSA);

                    ActiviteLogicielSrv servActivite = new ActiviteLogicielSrv();
                    // The activity is recorded as successful only when the ERREUR table is empty.
                    servActivite.EnregistrerActivite(ActiviteLogicielEnum.ImportCorresp.ToString(), (ds.Tables["ERREUR"].Rows.Count <= 0));

                    if (ds.Tables["ERREUR"].Rows.Count > 0)
                    {
                        MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");
                        AfficherRapportErreur(ds, "Résultat de l'import", "ErreurImportCorresp.html");
                    }
                    else
                    {
                        MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
                        AfficherRapportSynthese();
                        // The grid is reloaded only after a clean import, so after errors it keeps
                        // the user's unsaved rows.
                        ChargerEcran();
                    }
                }
                openFileDialog.Dispose();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default; ;
            }
        }

        /// <summary>
        /// Opens the error report modeless, reading the ERREUR table of ds, with the establishment
        /// folder as working directory.
        /// </summary>
        private void AfficherRapportErreur(dsControle ds, string titreFenetre, string nomfichierhtml)
        {
            try
            {
                frmReportView frm = new frmReportView();
                frm.ModuleRapport = frmReportView.Module.Erreur;
                frm.RepertoireTravail = Etat.CheminEtablissement + "\\";
                frm.DataSetXml = ds;
                frm.Nomfichierhtml = nomfichierhtml;
                frm.NomDataTable = "ERREUR";
                frm.TitreFenetre = titreFenetre;
                frm.Show();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Generates the synthesis HTML from the current-year codes, then shows it modally and
        /// disposes the form. The file name is appended directly to CheminFichiersEtab, so that
        /// path needs a trailing separator.
        /// </summary>
        private void AfficherRapportSynthese()
        {
            try
            {
                // The folder is created first so that generation can write the file into it.
                if (!Directory.Exists(Etat.CheminFichiersEtab))
                {
                    Directory.CreateDirectory(Etat.CheminFichiersEtab);
                }
                this._transcodSrv.GenererRapportSynthese(_lstNouveauCodesSA, Quatevia.ArcanhBase.Domaine.Etat.CheminFichiersEtab + @"RapportCorresp.HTML");

                // on ouvre le rapport
                frmReportView frm = new frmReportView();
                frm.ModuleRapport = frmReportView.Module.FichierDefini;
                frm.Nomfichierhtml = Etat.CheminFichiersEtab + @"RapportCorresp.HTML";
                frm.TitreFenetre = "Résultat de l'import";
                frm.ShowDialog();
                frm.Dispose();
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Saves, then refreshes the remaining list. The grid is not reloaded, so user rows and
        /// hidden automatic rows stay as they are.
        /// </summary>
        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                this.EnregistrerSaisie();
                this.ChargerListeSARestante();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Discards grid edits by rebuilding from saved data, then clears the pending-change flag.
        /// </summary>
        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                this.ChargerEcran();
                Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Keeps a row consistent after a code choice. It copies the chosen item's label into the
        /// label column and narrows the other code column to the chosen type, clearing that
        /// column's value when it no longer fits.
        /// </summary>
        private void grCorresp_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Values set by code, such as loading or filtering, are neither dirty nor a
                // pending list choice, so they pass without reaction.
                if (this.grCorresp.IsCurrentCellDirty || _choixListeEnCours)
                {
                    if (e.ColumnIndex == ColCodeAA || e.ColumnIndex == ColCodeNA)
                    {
                        int numLigne = e.RowIndex;
                        SABase saBaseSel = null;
                        if (((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[e.ColumnIndex]).Value != null)
                        {
                            foreach (SABase saBase in ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[e.ColumnIndex]).Items)
                            {
                                // Items are matched on display text, which is the form in which
                                // combo values are stored in this grid.
                                if (saBase.CodeSA_Type_Affichage == ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[e.ColumnIndex]).Value.ToString())
                                {
                                    saBaseSel = saBase;
                                    if (e.ColumnIndex == ColCodeAA)
                                    {
                                        this.grCorresp.Rows[numLigne].Cells[ColLibelleAA].Value = saBase.LibelleSaisi;
                                    }
                                    else
                                    {
                                        this.grCorresp.Rows[numLigne].Cells[ColLibelleNA].Value = saBase.LibelleSaisi;
                                    }
                                    break;
                                }
                            }
                            if (saBaseSel != null)
                            {
                                if (e.ColumnIndex == ColCodeAA)
                                {
                                    // Choosing old code A of type X narrows the target list to
                                    // type X or NULL entries other than A.
                                    List<SABase> lstSA = this.FiltrerCodeSAPourCorresp(_lstNouveauCodesSA_AvecNC, saBaseSel.TypeSA, saBaseSel.CodeSASaisi, true);

                                    ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeNA]).DataSource = lstSA;
                                    ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeNA]).DisplayMember = "CodeSA_Type_Affichage";
                                    if (((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeNA]).Value != null && !lstSA.Exists(o => o.CodeSA_Type_Affichage == ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeNA]).Value.ToString()))
                                    {
                                        ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeNA]).Value = null;
                                    }
                                }
                                else
                                {
                                    // Only combo old-code cells are refiltered. Fixed text cells
                                    // keep their value.
                                    if (this.grCorresp.Rows[numLigne].Cells[ColCodeAA].GetType() == typeof(DataGridViewComboBoxCell))
                                    {
                                        List<SABase> lstSA = this.FiltrerCodeSAPourCorresp(this._lstSaOld_AvecNC, saBaseSel.TypeSA, saBaseSel.CodeSASaisi, true);
                                        ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeAA]).DataSource = lstSA;
                                        ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeAA]).DisplayMember = "CodeSA_Type_Affichage";
                                        if (((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeAA]).Value != null && !lstSA.Exists(o => o.CodeSA_Type_Affichage == ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeAA]).Value.ToString()))
                                        {
                                            ((DataGridViewComboBoxCell)this.grCorresp.Rows[numLigne].Cells[ColCodeAA]).Value = null;
                                        }
                                    }
                                }
                            }
                        }
                        // Only a target change alters which current-year codes remain unused.
                        if (e.ColumnIndex == ColCodeNA)
                        {
                            ChargerListeSARestante();
                        }
                    }
                    // Any dirty edit, label columns included, marks the screen as modified.
                    Etat.ModifEnCours = true;
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Sous Mono, IsCurrentCellDirty n'est jamais vrai (NotifyCurrentCellDirty y est sans effet) : le choix de l'utilisateur
        /// dans la liste de la cellule en cours d'édition en tient lieu, jusqu'à la fin de l'édition ; Mono ne signale pas le choix au clavier
        /// par SelectionChangeCommitted : une touche dans la liste compte aussi comme choix
        /// </summary>
        private bool _choixListeEnCours;

        /// <summary>
        /// Sous Mono, la liste sélectionne un élément à l'entrée dans la cellule et la fin de l'édition l'écrit dans la cellule :
        /// sans choix de l'utilisateur, la valeur d'avant l'édition est remise
        /// </summary>
        private object _valeurAvantEdition;

        /// <summary>
        /// The grid reuses its editing ComboBox across cells, so each handler is removed before it
        /// is added, keeping exactly one subscription. KeyDown binds to the same method through
        /// delegate variance.
        /// </summary>
        private void grCorresp_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox liste = e.Control as ComboBox;
            if (liste != null)
            {
                // Captured before any list interaction, so that CellEndEdit can put it back.
                _valeurAvantEdition = this.grCorresp.CurrentCell.Value;
                _choixListeEnCours = false;
                liste.SelectionChangeCommitted -= liste_SelectionChangeCommitted;
                liste.SelectionChangeCommitted += liste_SelectionChangeCommitted;
                liste.KeyDown -= liste_SelectionChangeCommitted;
                liste.KeyDown += liste_SelectionChangeCommitted;
            }
        }

        /// <summary>
        /// Shared by SelectionChangeCommitted and KeyDown, so any key pressed in the list counts as
        /// a choice.
        /// </summary>
        private void liste_SelectionChangeCommitted(object sender, EventArgs e)
        {
            _choixListeEnCours = true;
        }

        /// <summary>
        /// Without a user choice, the value read when editing started is put back, undoing the item
        /// the list selected on entry. Text cells are left as edited.
        /// </summary>
        private void grCorresp_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!_choixListeEnCours && this.grCorresp.CurrentCell is DataGridViewComboBoxCell)
            {
                this.grCorresp.CurrentCell.Value = _valeurAvantEdition;
            }
            // Reset after each edit, so that later value changes made by code are not taken for
            // user choices in CellValueChanged.
            _choixListeEnCours = false;
        }

        /// <summary>
        /// Deletes the establishment's saved correspondences and rebuilds the grid. With nothing
        /// saved, ChargerEcran again generates one row per old code, automatic pairs included.
        /// </summary>
        private void btRéinit_Click(object sender, EventArgs e)
        {
            try
            {
                this._transcodSrv.SupprimerCorrespAANA(Etat.Etablissement);
                this.ChargerEcran();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Having a handler, even an empty one, stops the grid from showing its default error
        /// dialog, for example when a combo value is not among its items after refiltering.
        /// </summary>
        private void grCorresp_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Double-clicking a remaining code has no effect.
        /// </summary>
        private void lbSectionRestante_DoubleClick(object sender, EventArgs e)
        {
        }
    }
}
