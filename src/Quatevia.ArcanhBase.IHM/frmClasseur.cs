/*
 * Hosts a SpreadsheetGear workbook for accounting data entry and sends saves, imports and sheet
 * clearing through a ClasseurBaseSrv service. The constructor builds a replacement context menu,
 * switches calculation to manual and loads the visible sheet names into the tab combo. After that,
 * formulas are recalculated only after a cell edit or a paste. Most handlers that touch the view
 * wrap their work in the workbook set lock, and ForcerValidationCellule takes that lock only when
 * it is not already held. Cut, copy, paste, delete and undo are intercepted to respect locked
 * cells, template formulas and data validation. A shared flag tracks unsaved changes so that
 * closing can offer to save.
 */
using System;
using System.Data;
using System.Media;
using System.Linq;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

using log4net;

using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Interface graphique principale d'utilisation d'arcanh
    /// </summary>
    public partial class frmClasseur : Quatevia.ArcanhBase.IHM.frmBase
    {
        #region ATTRIBUTS
        //-----------------------------------------------------------------------------

        private IWorkbook _classeur = null;
        /// <summary>
        /// Service that owns saving, importing, clearing sheets, protection and per-cell input
        /// checks. It also exposes the flags that enable the import and delete buttons on each tab
        /// change.
        /// </summary>
        private ClasseurBaseSrv _service = null;
        /// <summary>
        /// Source range of a pending cut. It is not cleared when cut; CollerArcanh clears it after
        /// a successful paste and then resets this field to null. CopierArcanh also resets it, so a
        /// copy cancels a pending cut.
        /// </summary>
        private IRange _cellulesCoupees = null;
        /// <summary>
        /// Unsaved-change flag. Edits, imports, deletes, pastes and a changed active cell set it;
        /// only a successful EnregistrerClasseur resets it. frmClasseur_FormClosing reads it to
        /// decide whether to ask about saving.
        /// </summary>
        private bool _modifDetectee = false;
        /// <summary>
        /// Locked state of the range last copied or cut. CollerArcanh reads it to choose between
        /// pasting values only and pasting formulas.
        /// </summary>
        private bool _cellCopierVerouiller = false;

        //-----------------------------------------------------------------------------
        #endregion

        #region CONSTRUCTEURS
        //-----------------------------------------------------------------------------

        /// <summary>
        /// Constructeur
        /// </summary>
        public frmClasseur(IWorkbook classeur, ClasseurBaseSrv service)
        {
            try
            {
                InitializeComponent();

                this.Icon = Quatevia.ArcanhBase.Domaine.Etat.IconeApplication;
                toolTip1.SetToolTip(btFigerVolet, "Figer / libérer les volets");
                toolTip1.SetToolTip(btExportExcel, "Exporter le classeur au format Excel.");
                toolTip1.SetToolTip(btImporterClasseur, "Importer les données depuis un classeur Arcanh.");
                toolTip1.SetToolTip(btImporter, "Importer les données dans la feuille courante à partir d'un fichier 'csv' ou 'txt'");
                // The tooltip names the previous year's workbook, for example 2023 when Etat.Annee
                // is 2024, which matches the file filter and title used in btImportImmo_Click.
                toolTip1.SetToolTip(btImportImmo, "Importer les amortissements cumulés l'exercice précédent à l'aide du classeur Arcanh " + (Quatevia.ArcanhBase.Domaine.Etat.Annee - 1).ToString());
                toolTip1.SetToolTip(btSuppr, "Effacer les données de la feuille.");
                toolTip1.SetToolTip(cbZoom, "Zoom");

                // Paramétrage du menu contextuel de la classeur
                ContextMenuStrip cm = new ContextMenuStrip();

                // The cut, copy and paste items call the form's own handlers instead of the view's
                // built-in commands, so the keyboard shortcuts in wbView_KeyDown and the menu
                // behave the same way.
                ToolStripMenuItem cutMenu = new ToolStripMenuItem("Couper", null, new EventHandler(this.CouperArcanh));
                // The icons are taken by name from the view's default context menu, which must
                // still be the original menu at this point, before it is replaced below.
                cutMenu.Image = wbView.ContextMenuStrip.Items["cutMenuItem"].Image;
                cm.Items.Add(cutMenu);

                ToolStripMenuItem copyMenu = new ToolStripMenuItem("Copier", null, new EventHandler(this.CopierArcanh));
                copyMenu.Image = wbView.ContextMenuStrip.Items["copyMenuItem"].Image;
                cm.Items.Add(copyMenu);

                ToolStripMenuItem pasteMenu = new ToolStripMenuItem("Coller", null, new EventHandler(this.CollerArcanh));
                pasteMenu.Image = wbView.ContextMenuStrip.Items["pasteMenuItem"].Image;
                cm.Items.Add(pasteMenu);

                cm.Items.Add(new ToolStripSeparator());

                // Adding the existing find/replace item moves it into the new menu at index 4 (cut
                // 0, copy 1, paste 2, separator 3). Ctrl+F in wbView_KeyDown clicks that index.
                cm.Items.Add(wbView.ContextMenuStrip.Items["findReplaceMenuItem"]);

                // On affecte à notre menu contextuel à la classeur
                wbView.ContextMenuStrip = cm;

                // Turns off the view's explorers, designer and built-in edit commands, so editing
                // actions go through the custom menu and the key handling only.
                wbView.AllowRangeExplorer = false;
                wbView.AllowShapeExplorer = false;
                wbView.AllowWorkbookExplorer = false;
                wbView.AllowWorkbookDesigner = false;
                wbView.AllowChartExplorer = false;
                wbView.AllowEditCommands = false;

                _classeur = classeur;
                // With manual calculation, formulas are refreshed only where Calculate is called
                // explicitly, which is in wbView_CellEndEdit and CollerArcanh.
                _classeur.WorkbookSet.Calculation = Calculation.Manual;
                _service = service;

                this.Text = "Saisie comptable v" + Quatevia.ArcanhBase.Domaine.Etat.VersionProduit + " - " + Etat.Etablissement.Finess + " " + Etat.Etablissement.RaisonSociale;
                // When the establishment's year is one more than the current working year (for
                // example 2025 against 2024), a banner with that year is appended to the title.
                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Annee == Etat.Annee + 1)
                {
                    this.Text += "         ~ ~ ~ ~ ~ ~ ~ ~      ANNÉE " + Etat.Etablissement.Annee + "       ~ ~ ~ ~ ~ ~ ~ ~";
                }

                #region Initialisation des composants avec les propriétés
                //-----------------------------------------------------------------------------

                ChargerClasseur();

                //-----------------------------------------------------------------------------
                #endregion
            }
            catch (Exception) { throw; }
        }

        //-----------------------------------------------------------------------------
        #endregion

        #region METHODES
        //-----------------------------------------------------------------------------

        private void ChargerClasseur()
        {
            try
            {
                // The lock is held while the workbook is attached and the sheet names are read;
                // the finally block releases it even if loading fails.
                this.wbView.GetLock();
                this.wbView.ActiveWorkbook = _classeur;

                cbListeOnglets.Items.Clear();

                if (_classeur != null)
                {
                    foreach (IWorksheet onglet in _classeur.Sheets)
                    {
                        // Only visible sheets are listed, so hidden sheets cannot be chosen from
                        // the combo.
                        if (onglet.Visible == SheetVisibility.Visible)
                        {
                            cbListeOnglets.Items.Add(onglet.Name);
                            if (_classeur.ActiveSheet == onglet)
                            {
                                // Setting the selection raises
                                // cbListeOnglets_SelectedIndexChanged, which selects the sheet
                                // that is already active.
                                cbListeOnglets.SelectedItem = onglet.Name;
                            }
                        }
                    }
                }

                // Re-activates the current cell once the workbook is attached to the view.
                this.wbView.ActiveCell.Activate();
            }
            catch (Exception er) { this.TraiterErreur(er); }
            finally { this.wbView.ReleaseLock(); }
        }

        //-----------------------------------------------------------------------------

        private bool EnregistrerClasseur()
        {
            // Stays false unless the service reports success. frmClasseur_FormClosing uses this
            // result to cancel the close when a save fails.
            bool sauverService = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            this.wbView.GetLock();

            try
            {
                // Runs the cell-validation step while the lock from the line above is held.
                // ForcerValidationCellule sees the lock and does not take or release it again.
                this.ForcerValidationCellule();
                				
                // A false return is turned into an exception, so the error is shown by the catch
                // block and the flag reset below is skipped.
                if (_service.EnregistrerClasseur())
                {
                    sauverService = true;
                    this.AfficherErreur(new Quatevia.ArcanhBase.Common.ArcanhInfoException("Le classeur a été enregistré", "Enregistrement du classeur"));
                }
                else
                {
                    throw new Quatevia.ArcanhBase.Common.ArcanhException("Une erreur est survenue sur l'enregistrement du classeur", "Erreur");
                }

                // Reached only after a successful save, so the unsaved-change flag survives a
                // failed save.
                _modifDetectee = false;
            }
            catch (Exception er)
            {
                this.AfficherErreur(er);
            }
            finally
            {
                // The lock is released only if it is still held, then focus returns to the grid
                // for further input.
                if (wbView.ActiveWorkbookSet.HasLock) { wbView.ReleaseLock(); }
                wbView.Focus();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            return sauverService;
        }

        private void ForcerValidationCellule()
        {
            // Records whether this call took the lock, so it releases only a lock it took itself.
            // It can therefore be called from locked code (save, delete, freeze panes, Excel
            // export) and from unlocked code (closing, text import).
            bool releaselock = false;
            try
            {
                if (!this.wbView.ActiveWorkbookSet.HasLock)
                {
                    releaselock = true;
                    wbView.ActiveWorkbookSet.GetLock();
                }

                if (this.wbView.ActiveCell != null)
                {
                    // Values are compared as strings before and after re-activating the cell. A
                    // difference, such as null becoming "12", sets the unsaved-change flag.
                    object valeurAvantActivate = this.wbView.ActiveCell.Value;
                    this.wbView.ActiveCell.Activate();
                    if (Convert.ToString(valeurAvantActivate) != Convert.ToString(this.wbView.ActiveCell.Value))
                    {
                        this._modifDetectee = true;
                    }
                }
            }
            catch (Exception) { }
            finally { if (releaselock) { wbView.ActiveWorkbookSet.ReleaseLock(); } }
        }

        //-----------------------------------------------------------------------------
        #endregion

        #region EVENEMENTS
        //-----------------------------------------------------------------------------

        private void cbListeOnglets_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo holds sheet names as strings. The name is looked up in the active workbook
            // and that sheet is selected under the view lock.
            if (wbView.ActiveWorkbook != null)
            {
                this.wbView.GetLock();
                try
                {
                    wbView.ActiveWorkbook.Sheets[this.cbListeOnglets.SelectedItem.ToString()].Select();
                }
                finally
                {
                    this.wbView.ReleaseLock();
                }
            }
        }

        private void btEnregistrer_Click(object sender, EventArgs e)
        {
            EnregistrerClasseur();
        }

        private void btnEnregistrerExcel_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            this.wbView.GetLock();

            try
            {
                this.ForcerValidationCellule();
                System.Windows.Forms.SaveFileDialog boiteEnregistrer = new System.Windows.Forms.SaveFileDialog();
                // The default name combines the year, the Finess number and today's date. Slashes
                // in the short date are replaced by dashes because "/" cannot appear in a file
                // name.
                boiteEnregistrer.FileName = "ArcanH_" + Quatevia.ArcanhBase.Domaine.Etat.Annee + "_" + Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Finess + "_(" + DateTime.Now.ToShortDateString().Replace("/", "-") + ")";
                boiteEnregistrer.Filter = "Excel 2007-2010 (*.xlsx)|*.xlsx";

                if (boiteEnregistrer.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Writes the active workbook as .xlsx to the chosen path. The lock taken above
                    // is held during the dialog and the save, and released in finally.
                    wbView.ActiveWorkbook.SaveAs(boiteEnregistrer.FileName, FileFormat.OpenXMLWorkbook);
                }
            }
            catch (Exception er) { this.AfficherErreur(er); }
            finally { this.wbView.ReleaseLock(); System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default; }
        }

        private void btImporter_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog boiteImporter = new System.Windows.Forms.OpenFileDialog();

                if (boiteImporter.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // Yes clears the current sheet before importing, No merges the file into the
                // existing data, and Cancel aborts with nothing changed.
                DialogResult modeImport = System.Windows.Forms.MessageBox.Show("Voulez vous effacer les données déjà saisies dans cet onglet avant d'effectuer l'import ?\n - \"Oui\" pour effacer et prendre en compte que les données du fichier,\n - \"Non\" pour mettre à jour cet onglet avec les données du fichier.",
                                                                               "Import dans l'onglet courant", MessageBoxButtons.YesNoCancel);
                if (modeImport == DialogResult.Cancel)
                {
                    return;
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                dsControle ds = new dsControle();

                // In replace mode, the active cell is first committed to the sheet so that it is
                // cleared along with the rest of the sheet's data.
                if (modeImport == DialogResult.Yes)
                {
                    ForcerValidationCellule();
                    _service.SupprimerDonneesFeuille();
                }

                // The service fills ds with its checks. The ERREUR table and NombreErreurBloquante
                // decide the message and the report below.
                _service.Importer("TEXT", boiteImporter.FileName, ref ds);

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                if (ds.ERREUR.Rows.Count > 0)
                {
                    // With only non-blocking alerts, the import counts as a change. When there are
                    // blocking errors, the unsaved-change flag is left as it was.
                    if (ds.NombreErreurBloquante <= 0)
                    {
                        this._modifDetectee = true;
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Import effectuée mais des alertes ont été relevées");
                    }
                    else
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Des erreurs bloquantes ont été détectées");
                    }
                }
                else
                {
                    this._modifDetectee = true;
                    Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo(this.Text, "Votre fichier a été importé avec succès.");
                }

                this.AfficherRapport(ds);
            }
            catch (Exception er) { AfficherErreur(er); }
            finally { System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default; }
        }

        private void btImporterClasseur_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog boiteImporter = new System.Windows.Forms.OpenFileDialog();
                boiteImporter.Filter = "Classeur ARCAnH (*.xlsx)|*.xlsx";
                // Unlike the text import, this import does not ask about clearing first. The flag
                // below is set whatever errors are found.
                boiteImporter.Title = "Sélectionnez le classeur « ARCAnH " + Quatevia.ArcanhBase.Domaine.Etat.Annee + " » que vous souhaitez importer";

                if (boiteImporter.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                dsControle ds = new dsControle();
                _service.Importer("EXCEL", boiteImporter.FileName, ref ds);

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                if (ds.ERREUR.Rows.Count > 0)
                {
                    if (ds.NombreErreurBloquante <= 0)
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Import effectuée mais des alertes ont été relevées.");
                    }
                    else
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Des erreurs bloquantes ont été détectées et toutes les données n'ont pas pu être importées.\n");
                    }
                }
                else
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo(this.Text, "Les données du classeur ont été importées avec succès.");
                }

                this._modifDetectee = true;
                this.AfficherRapport(ds);
            }
            catch (Exception er) { AfficherErreur(er); }
            finally { System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default; }
        }

        private void btImportImmo_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog boiteImporter = new System.Windows.Forms.OpenFileDialog();
                // The filter accepts both .xlsx and .xls files from the previous year's workbook,
                // for example year 2023 when Etat.Annee is 2024.
                boiteImporter.Filter = "Classeur ARCAnH " + (Quatevia.ArcanhBase.Domaine.Etat.Annee - 1) + "|*.xlsx;*.xls";
                boiteImporter.Title = "Sélectionnez votre classeur « ARCAnH " + (Quatevia.ArcanhBase.Domaine.Etat.Annee - 1) + " »";

                if (boiteImporter.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                dsControle ds = new dsControle();
                // Imports with the "IMMO" mode into the current workbook through the service. The
                // results are handled the same way as the workbook import.
                _service.Importer("IMMO", boiteImporter.FileName, ref ds);

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                if (ds.ERREUR.Rows.Count > 0)
                {
                    if (ds.NombreErreurBloquante <= 0)
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Import effectuée mais des alertes ont été relevées.");
                    }
                    else
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Des erreurs bloquantes ont été détectées et toutes les données n'ont pas pu être importées.\n");
                    }
                }
                else
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo(this.Text, "Les données du classeur ont été importées avec succès.");
                }

                this._modifDetectee = true;
                this.AfficherRapport(ds);
            }
            catch (Exception er) { AfficherErreur(er); }
            finally { System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default; }
        }

        private void btSuppr_Click(object sender, EventArgs e)
        {
            wbView.GetLock();
            try
            {
                // Clears the sheet only after confirmation, and commits the active cell first so
                // that its value is cleared too.
                if (Quatevia.ArcanhBase.Common.MessageEnc.MessageAsk("Confirmation", "Confirmez vous la suppression de toutes les données de la feuille en cours ?"))
                {
                    ForcerValidationCellule();
                    this._service.SupprimerDonneesFeuille();
                    this._modifDetectee = true;
                }
            }
            finally { this.wbView.ReleaseLock(); }
        }

        private void btnFigerVolet_Click(object sender, EventArgs e)
        {
            wbView.GetLock();
            try
            {
                // Toggles frozen panes. When they are already frozen, the split counts are reset
                // to zero before the panes are unfrozen.
                if (wbView.ActiveWorksheet.WindowInfo.FreezePanes)
                {
                    wbView.ActiveWorksheet.WindowInfo.SplitColumns = 0;
                    wbView.ActiveWorksheet.WindowInfo.SplitRows = 0;
                    wbView.ActiveWorksheet.WindowInfo.FreezePanes = false;
                }
                else
                {
                    int split;
                    // The freeze goes at the active cell, counted from the first visible column.
                    // For example, with active column 5 and scroll column 2, the split is 3
                    // columns. When the active cell is left of the visible area, the split becomes
                    // 0.
                    if ((split = wbView.ActiveCell.Column - wbView.ActiveWorksheet.WindowInfo.ScrollColumn) >= 0)
                    {
                        wbView.ActiveWorksheet.WindowInfo.SplitColumns = split;
                    }
                    else
                    {
                        wbView.ActiveWorksheet.WindowInfo.SplitColumns = 0;
                    }

                    // Rows follow the same rule: active row 10 with scroll row 4 gives 6 frozen
                    // rows, and a negative difference gives 0.
                    if ((split = wbView.ActiveCell.Row - wbView.ActiveWorksheet.WindowInfo.ScrollRow) >= 0)
                    {
                        wbView.ActiveWorksheet.WindowInfo.SplitRows = split;
                    }
                    else
                    {
                        wbView.ActiveWorksheet.WindowInfo.SplitRows = 0;
                    }
                    wbView.ActiveWorksheet.WindowInfo.FreezePanes = true;

                    this.ForcerValidationCellule();
                }

                wbView.Focus();
            }
            catch (Exception er) { AfficherErreur(er); }
            finally { this.wbView.ReleaseLock(); }
        }

        private void btQuitter_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //
        // Evènements du composant SpreadSheetGear
        //

        private void wbView_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            // Keeps the tab combo in line with a tab chosen directly in the grid. This raises
            // cbListeOnglets_SelectedIndexChanged, which reselects the same sheet.
            cbListeOnglets.SelectedItem = this.wbView.ActiveSheet.Name;

            // Gestion des boutons d'import et d'effacement
            btImporter.Enabled = _service.BoutonImporterActif;
            // The service decides for each sheet whether the text import, the fixed-asset import
            // and the delete button are available.
            btImportImmo.Enabled = _service.BoutonImporterImmoActif_ENC;
            btSuppr.Enabled = _service.BoutonSupprimerActif;

            // Gestion du zoom
            this.GererZoom(sender);
        }

        private void wbView_ShowError(object sender, ShowErrorEventArgs e)
        {
            try
            {
                // Messages about locked or protected cells and the AutoFill-direction message are
                // ignored. Any other message is rethrown as an ArcanhException to the caller.
                if (e.Message != "Operation is not valid on locked cells."
                  && e.Message != "Locked cells cannot be modified when protection is enabled."
                  && e.Message != "Operation cannot be performed on a protected worksheet."
                  && e.Message != "AutoFill destination must contain source and extend it either down or right.")
                {
                    // Handled is set in finally, so it is set both when a message is ignored and
                    // when an exception is thrown.
                    throw new Quatevia.ArcanhBase.Common.ArcanhException(e.Message, "Erreur");
                }
            }
            finally { e.Handled = true; }
        }

        private void wbView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete clears the selection only when no cell in it is locked, whether directly
                // or through a locked whole column or row. Otherwise the key is left unhandled.
                if (e.KeyValue == (int)System.Windows.Forms.Keys.Delete)
                {
                    wbView.ActiveWorkbookSet.GetLock();

                    try
                    {
                        bool cellulePlageVerrouilleeDetectee = false;
                        foreach (IRange plage in wbView.RangeSelection)
                        {
                            if (plage.Locked || (plage.EntireColumn.LockedDefined && plage.EntireColumn.Locked) || (plage.EntireRow.LockedDefined && plage.EntireRow.Locked))
                            {
                                cellulePlageVerrouilleeDetectee = true;
                                break;
                            }
                        }

                        if (!cellulePlageVerrouilleeDetectee)
                        {
                            // The clear goes through the command manager so that it can be undone.
                            // If the cleared selection then fails its data validation, the undo
                            // just below restores the old contents.
                            this.wbView.ActiveCommandManager.Execute(this.wbView.ActiveCommandManager.CreateCommandClearContents(this.wbView.RangeSelection));

                            if (wbView.RangeSelection.ValidationDefined && !wbView.RangeSelection.Validation.Value)
                            {
                                if (this.wbView.ActiveCommandManager.CanUndo) { this.wbView.ActiveCommandManager.Undo(); }
                            }

                            foreach (IRange plageTmp in wbView.RangeSelection)
                            {
                                // After the clear, each unlocked cell whose counterpart in the
                                // template workbook (same sheet name and address) holds a formula
                                // is set to 0. For example, a cleared B5 whose template is
                                // "=SUM(B1:B4)" becomes 0 instead of empty.
                                if (!plageTmp.Locked && ClasseurBaseSrv.WorkbookModele.Worksheets[wbView.ActiveSheet.Name].Cells[plageTmp.Address].Formula.StartsWith("="))
                                {
                                    plageTmp.Value = 0;
                                }
                            }
                            e.Handled = true;
                            this._modifDetectee = true;
                        }
                    }
                    finally { wbView.ActiveWorkbookSet.ReleaseLock(); }
                }
                else if (e.KeyCode == Keys.C && e.Control == true)
                {
                    this.CopierArcanh(sender, EventArgs.Empty);
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.X && e.Control == true)
                {
                    this.CouperArcanh(sender, EventArgs.Empty);
                    e.Handled = true;
                    this._modifDetectee = true;
                }
                else if (e.KeyCode == Keys.V && e.Control == true)
                {
                    this.CollerArcanh(sender, EventArgs.Empty);
                    this._modifDetectee = true;
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.F && e.Control == true)
                {
                    // Index 4 is the find/replace item that the constructor moved into the custom
                    // menu, after cut, copy, paste and the separator.
                    wbView.ContextMenuStrip.Items[4].PerformClick();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Z && e.Control == true)
                {
                    try
                    {
                        wbView.ActiveWorkbookSet.GetLock();
                        // Ctrl+Z undoes the last command-manager action under the workbook set
                        // lock.
                        if (this.wbView.ActiveCommandManager.CanUndo) { this.wbView.ActiveCommandManager.Undo(); }
                    }
                    finally { wbView.ActiveWorkbookSet.ReleaseLock(); }
                }
            }
            catch (Exception er) { AfficherErreur(er); }
        }

        private void wbView_RangeSelectionChanged(object sender, RangeSelectionChangedEventArgs e)
        {
            wbView.ActiveWorkbookSet.GetLock();

            try
            {
                if (this.wbView.ActiveCell != null)
                {
                    double somme = 0.0;
                    foreach (IRange plage in wbView.RangeSelection)
                    {
                        // Empty cells are skipped. Any other value must parse as a number. For
                        // example, 10, an empty cell and 2.5 give "Somme : 12,5".
                        if (plage.Value != null && plage.Value.ToString() != string.Empty)
                        {
                            double res = 0.0;

                            if (Double.TryParse(plage.Value.ToString(), out res))
                            {
                                somme += res;
                            }
                            else
                            {
                                // A single non-numeric value, such as "abc", resets the sum to 0
                                // and stops the loop, so a mixed selection shows 0.
                                somme = 0.0;
                                break;
                            }
                        }
                    }

                    // Dots are replaced by commas so the total uses the French decimal mark
                    // whatever the culture formatting gave.
                    this.toolStripStatusLabel2.Text = "Somme : " + somme.ToString().Replace(".", ",");
                }
            }
            finally { wbView.ActiveWorkbookSet.ReleaseLock(); }
        }

        private void wbView_CellBeginEdit(object sender, CellBeginEditEventArgs e)
        {
            // Cancels editing before it starts on a locked cell, so protected cells never open an
            // editor.
            if (this.wbView.ActiveCell.Locked) { e.Cancel = true; }
        }

        private void wbView_CellEndEdit(object sender, CellEndEditEventArgs e)
        {
            // On force le . par , dans le cas de formule =(A1*1.10)
            if (Application.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
            {
                // Sets the current culture's decimal separator to ".". The decimal.TryParse below
                // then accepts dot-based numbers.
                Application.CurrentCulture.NumberFormat.NumberDecimalSeparator = ".";
            }
            decimal temp = new decimal();
            // Formulas and percent-formatted cells get dots turned into commas, for example
            // "=A1*1.10" becomes "=A1*1,10". A plain number such as "12.5" parses and becomes
            // "12,5" with spaces removed. Any other text is left unchanged.
            if (e.Entry.StartsWith("="))
            {
                e.Entry = e.Entry.Replace(".", ",");
            }
            else if (e.ActiveCell.NumberFormat.EndsWith("%"))
            {
                e.Entry = e.Entry.Replace(".", ",");
            }
            else if (decimal.TryParse(e.Entry.Replace(",", "."), out temp))
            {
                e.Entry = e.Entry.Replace(".", ",").Replace(" ", "");
            }

            // Calculation is manual (see constructor), so recalculating here makes dependent
            // formulas reflect the entry before the service checks the cell.
            wbView.ActiveWorkbookSet.Calculate();
            wbView.Refresh();
            _service.ControleSaisieCellule(e);
            _modifDetectee = true;
        }

        private void frmClasseur_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.ForcerValidationCellule();
                
                // Asks about saving only when changes were flagged. Declining closes without
                // saving, and a failed save cancels the close so no data is lost.
                if (_modifDetectee)
                {
                    if (Quatevia.ArcanhBase.Common.MessageEnc.MessageAsk("Fermeture du classeur", "Souhaitez vous enregistrer le classeur ?"))
                    {
                        if (!EnregistrerClasseur())
                        {
                            e.Cancel = true;
                        }
                    }
                }

                if (!e.Cancel)
                {
                    // When the close goes ahead, the workbook is closed and its workbook set
                    // disposed under the lock.
                    wbView.ActiveWorkbookSet.GetLock();
                    wbView.ActiveWorkbook.Close();
                    ((IDisposable)wbView.ActiveWorkbookSet).Dispose();
                    wbView.ActiveWorkbookSet.ReleaseLock();
                }
            }
            catch (Exception er) { this.AfficherErreur(er); }
        }

        private void AfficherRapport(dsControle ds)
        {
            try
            {
                // The report window opens only when the import recorded errors or alerts. It is
                // shown modeless, so the grid stays usable.
                if (ds.Tables["ERREUR"].Rows.Count > 0)
                {
                    frmReportView rep = new frmReportView();
                    rep.ModuleRapport = frmReportView.Module.Erreur;
                    rep.RepertoireTravail = Etat.CheminEtablissement;
                    rep.DataSetXml = ds;
                    rep.Nomfichierhtml = "ErreurImport.html";
                    rep.NomDataTable = "ERREUR";
                    rep.TitreFenetre = "Résultat de l'import.";
                    rep.Show();
                }
            }
            catch (Exception er) { TraiterErreur(er); }
        }

        /// <summary>
        /// Cette méthode permet à l'utilisateur de copier le contenu d'une ou d'une plage de cellules. Fonctionnement identique à la touche "Ctrl+C".
        /// </summary>
        private void CopierArcanh(object sender, System.EventArgs e)
        {
            this.wbView.ActiveWorkbookSet.GetLock();

            try
            {
                // Dropping any pending cut source means that a later paste copies without clearing
                // the earlier cut.
                this._cellulesCoupees = null;
                // Records whether the copied range is locked, so the next paste copies values only
                // from locked cells and formulas otherwise.
                this._cellCopierVerouiller = wbView.RangeSelection.Locked;
                this.wbView.ActiveCommandManager.Execute(this.wbView.ActiveCommandManager.CreateCommandCopy(this.wbView.RangeSelection));
            }
            finally { this.wbView.ActiveWorkbookSet.ReleaseLock(); }
        }

        /// <summary>
        /// Cette méthode permet à l'utilisateur de coller le contenu d'une ou d'une plage de cellules. Fonctionnement identique à la touche "Ctrl+V".
        /// </summary>
        private void CollerArcanh(object sender, System.EventArgs e)
        {
            this.wbView.ActiveWorkbookSet.GetLock();

            try
            {
                // Protection is reapplied to the workbook through the service before pasting.
                _service.ProtegeTout(this.wbView.ActiveWorkbook, true);
                bool result;
                // A locked source pastes values only. For example, a locked cell showing 120 from
                // a formula pastes as 120. An unlocked source pastes its formulas.
                if (_cellCopierVerouiller)
                {
                    result = this.wbView.ActiveCommandManager.Execute(this.wbView.ActiveCommandManager.CreateCommandPasteSpecial(this.wbView.RangeSelection, PasteType.Values, PasteOperation.None, false, false));
                }
                else
                {
                    result = this.wbView.ActiveCommandManager.Execute(this.wbView.ActiveCommandManager.CreateCommandPasteSpecial(this.wbView.RangeSelection, PasteType.Formulas, PasteOperation.None, false, false));
                }

                // A cut completes only when the paste succeeded. For example, cut A1:A3 then paste
                // at C1: C1:C3 get the data, A1:A3 are cleared, and a second paste no longer
                // clears anything.
                if ((_cellulesCoupees != null) && (result))
                {
                    this.wbView.ActiveCommandManager.Execute(this.wbView.ActiveCommandManager.CreateCommandClearContents(this._cellulesCoupees));
                    _cellulesCoupees = null;
                }

                // The paste can change formula inputs, so the workbook is recalculated and the
                // view redrawn, as calculation is manual.
                this.wbView.ActiveWorkbookSet.Calculate();
                this.wbView.Refresh();
            }
            finally { this.wbView.ActiveWorkbookSet.ReleaseLock(); }
        }

        /// <summary>
        /// Cette méthode permet à l'utilisateur de couper le contenu d'une ou d'une plage de cellules. Fonctionnement identique à la touche "Ctrl+X".
        /// </summary>
        private void CouperArcanh(object sender, System.EventArgs e)
        {
            this.wbView.ActiveWorkbookSet.GetLock();

            try
            {
                // Keeps the selected range as the cut source. It stays in place until CollerArcanh
                // clears it after a successful paste.
                this._cellulesCoupees = this.wbView.RangeSelection;
                this._cellCopierVerouiller = wbView.RangeSelection.Locked;
                this.wbView.ActiveCommandManager.Execute(this.wbView.ActiveCommandManager.CreateCommandCopy(this.wbView.RangeSelection));
            }
            finally { this.wbView.ActiveWorkbookSet.ReleaseLock(); }
        }

        /// <summary>
        /// Windows message code for a mouse-wheel event, checked in WndProc.
        /// </summary>
        private const int WM_MOUSEWHEEL = 0x020A;
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_MOUSEWHEEL)
            {
                // Passing the form as sender takes the non-ComboBox branch of GererZoom, which
                // updates the combo to show the sheet's zoom. This runs before the base class
                // processes the message.
                this.GererZoom(this);
            }

            base.WndProc(ref m);
        }

        private void cbZoom_SelectedValueChanged(object sender, EventArgs e)
        {
            this.GererZoom(sender);
            wbView.Focus();
        }

        private void GererZoom(object sender)
        {
            try
            {
                this.wbView.GetLock();
                // The sender's type name chooses the direction: a ComboBox sender applies the
                // combo's value to the sheet, and any other sender copies the sheet's zoom into
                // the combo.
                if (sender.GetType().Name == "ComboBox")
                {
                    int zoom = 100;
                    if (!string.IsNullOrEmpty(cbZoom.Text))
                    {
                        // Strips "%" and parses the number: "130%" gives 130. An empty text keeps
                        // 100, and text that does not parse leaves 0, which the range check below
                        // rejects.
                        int.TryParse(cbZoom.Text.Replace("%", ""), out zoom);
                    }

                    // Only values from 11 to 399 are applied. Anything else returns without
                    // change, and finally still releases the lock.
                    if (zoom > 10 && zoom < 400)
                    {
                        this.wbView.ActiveWorkbook.ActiveWorksheet.WindowInfo.Zoom = zoom;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // When the selected item differs from the sheet's zoom, the matching list
                    // entry is searched for. For example, a sheet at 85 selects "85%", while a
                    // sheet at 90 matches no entry and the text is set to "90%".
                    if (this.cbZoom.SelectedItem != null && this.cbZoom.SelectedItem.ToString() != this.wbView.ActiveWorkbook.ActiveWorksheet.WindowInfo.Zoom.ToString() + "%")
                    {
                        bool err = false;
                        foreach (object liste in this.cbZoom.Items)
                        {
                            if (liste.ToString().Replace("%", "") == this.wbView.ActiveWorkbook.ActiveWorksheet.WindowInfo.Zoom.ToString())
                            {
                                // Selecting an item raises cbZoom_SelectedValueChanged, which
                                // applies the same zoom again through the ComboBox branch.
                                this.cbZoom.SelectedItem = liste;
                                err = true;
                            }
                        }

                        if (!err) { this.cbZoom.Text = this.wbView.ActiveWorkbook.ActiveWorksheet.WindowInfo.Zoom.ToString() + "%"; }
                    }
                    else
                    {
                        // When nothing is selected or the selection already matches, the combo
                        // text is set directly from the sheet's zoom.
                        this.cbZoom.Text = this.wbView.ActiveWorkbook.ActiveWorksheet.WindowInfo.Zoom.ToString() + "%";
                    }
                }
            }
            finally { this.wbView.ReleaseLock(); }
        }

        //-----------------------------------------------------------------------------
        #endregion
    }
}
