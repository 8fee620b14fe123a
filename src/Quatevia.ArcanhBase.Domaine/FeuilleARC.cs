/*
 * Reads a SpreadsheetGear worksheet whose layout is marked by texts in its cells and records where
 * its table and its anchor rows and columns are. The constructor scans row 0 for column markers,
 * then scans column 0 for hide markers while reading the row markers from column 1. It then groups
 * columns by type value along the type row, and rows by type value down the type column.
 * ObtenirPlageColonneTypeSA does the column grouping and reads TabColDeb, so the column markers
 * must be scanned before it runs. A PlageCOL maps each type text to a COLS holding its first
 * index, its last index and the list of indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quatevia.ArcanhBase.Common;

namespace Quatevia.ArcanhBase.Domaine
{
    public class FeuilleARC
    {
        public SpreadsheetGear.IWorksheet Sheet;
        public string Nom = "";
        public bool MontantNegatifInterdit;

        #region Ancres Lignes
        public int LigneTypeSA = -1;
        public int LigneCodeSA = -1;
        public int LigneTypeSASortie = -1;
        public int LigneCodeSortie2_ENC = -1; // ce code correspond au code de la colonne de sortie hors FB
        public Dictionary<string, int> LignesCodeSortieRTC = new Dictionary<string, int>();
        public int ColCodeSortie = -1;
        public int ColCodeImport = -1;
        public int ColTypeSAEnLigne = -1; // Colonne TypeSA
        public int TabLigneDeb = -1;
        public int TabLigneFin = -1;
        public int TabColDeb = -1;
        public int TabColFin = -1;
        #endregion

        private PlageCOL _plagLignes = new PlageCOL();

        public FeuilleARC(SpreadsheetGear.IWorksheet sheet)
        {
            try
            {
                Sheet = sheet;
                Nom = sheet.Name;

                // Scans row 0 from column 0 through COL_MAXI_TAB_PARCOURS. A cell containing
                // MASQUER, in any case, hides its whole column, and each marker found stores its
                // column, with a later match overwriting an earlier one.
                foreach (SpreadsheetGear.IRange cell in Sheet.Cells[0, 0, 0, COL_MAXI_TAB_PARCOURS])
                {
                    if (cell.Text.ToUpper().Contains("MASQUER") && !cell.EntireColumn.Hidden)
                    {
                        cell.EntireColumn.Hidden = true;
                    }
                    if (cell.Text.ToUpper().Contains("COL_IMPORT")) { ColCodeImport = cell.Column; }
                    if (cell.Text.ToUpper().Contains("COL_SORTIE")) { ColCodeSortie = cell.Column; }
                    if (cell.Text.ToUpper().Contains("COL_DEB_TAB")) { TabColDeb = cell.Column; }
                    if (cell.Text.ToUpper().Contains("COL_FIN_TAB")) { TabColFin = cell.Column; }
                    if (cell.Text.ToUpper().Contains("COL_TYP_SA")) { ColTypeSAEnLigne = cell.Column; }
                }

                // Hides rows by the text in column 0, but matches row markers against the text in
                // column 1 of the same row.
                foreach (SpreadsheetGear.IRange cell in Sheet.Cells[0, 0, LIG_MAXI_TAB_PARCOURS, 0])
                {
                    if (cell.Text.ToUpper().Contains("MASQUER") && !cell.EntireRow.Hidden)
                    {
                        cell.EntireRow.Hidden = true;
                    }
                    if (Sheet.Cells[cell.Row, 1].Text.ToUpper().Contains("LIG_TYP_SA"))
                    { LigneTypeSA = cell.Row; }
                    if (Sheet.Cells[cell.Row, 1].Text.ToUpper().Contains("LIG_COD_SA"))
                    { LigneCodeSA = cell.Row; }
                    if (Sheet.Cells[cell.Row, 1].Text.ToUpper().Contains("LIG_TYPSA_SORTIE"))
                    { LigneTypeSASortie = cell.Row; }
                    if (Sheet.Cells[cell.Row, 1].Text.ToUpper().Contains("LIG_SORTIE_2"))
                    {
                        LigneCodeSortie2_ENC = cell.Row;
                    }
                    if (Sheet.Cells[cell.Row, 1].Text.ToUpper().Contains("LIG_SORTIE_"))
                    {
                        // A LIG_SORTIE_2 marker also contains LIG_SORTIE_, so that row is recorded
                        // here as well. The key is the original, non-uppercased text, and
                        // Dictionary.Add throws on a repeated marker text.
                        LignesCodeSortieRTC.Add(Sheet.Cells[cell.Row, 1].Text, cell.Row);
                    }
                    if (Sheet.Cells[cell.Row, 1].Text.ToUpper().Contains("LIG_DEB_TAB"))
                    { TabLigneDeb = cell.Row; }
                    if (Sheet.Cells[cell.Row, 1].Text.ToUpper().Contains("LIG_FIN_TAB"))
                    { TabLigneFin = cell.Row; }
                }

                // Runs only when the type row is below row 0. If COL_DEB_TAB already set
                // TabColDeb, the grouping starts from that column; otherwise the table bounds fall
                // back to the first unmasked column and the last grouped column.
                if (LigneTypeSA > 0)
                {
                    _plageCols = ObtenirPlageColonneTypeSA(Sheet, LigneTypeSA);
                    if (TabColDeb == -1) { TabColDeb = _plageCols.NumPremColTab; }
                    if (TabColFin == -1) { TabColFin = PlageCols.NumDerColTab; }

                }

                if (ColTypeSAEnLigne > 0)
                {
                    _plagLignes = new PlageCOL();

                    string cle = "";
                    // Groups rows by the text in the type column from the start row to the end
                    // row. A key keeps the row where it first appears as Debut, while Fin and
                    // ListIdxCol follow every later row that has the same text.
                    for (int i = TabLigneDeb; i <= TabLigneFin; i++)
                    {
                        if (Sheet.Cells[i, ColTypeSAEnLigne].Text.Trim() != string.Empty)
                        {
                            cle = Sheet.Cells[i, ColTypeSAEnLigne].Text.Trim();

                            if (!_plagLignes.ContainsKey(cle))
                            {
                                _plagLignes.Add(cle, new COLS(cle));
                                _plagLignes[cle].Debut = i;
                            }

                            if (!Sheet.Cells[i, ColTypeSAEnLigne].MergeCells)
                            {
                                _plagLignes[cle].Fin = i;
                                _plagLignes[cle].ListIdxCol.Add(i);
                            }
                            else
                            {
                                // For a merged cell, every row of the merge area is added and the
                                // loop skips past it. Example: a cell at row 10 merged over 3 rows
                                // gives Fin 12 and ListIdxCol 10, 11, 12, and i moves to 12 so the
                                // next pass reads row 13.
                                int rowmerge = Sheet.Cells[i, ColTypeSAEnLigne].MergeArea.RowCount;
                                for (int a = 0; a < rowmerge; a++)
                                {
                                    _plagLignes[cle].Fin = i + a;
                                    _plagLignes[cle].ListIdxCol.Add(i + a);
                                }
                                i += rowmerge - 1;
                            }
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a repeated marker, is rethrown wrapped with the sheet
                // name.
                throw new ArcanhException(ex, "Creation FEUILLE " + Sheet.Name + "");
            }
        }

        #region Accès Partages
        /// <summary>
        /// Scan limits counted in cells. The constructor's ranges include the limit, while
        /// ObtenirPlageColonneTypeSA stops one column before it.
        /// </summary>
        private const int COL_MAXI_TAB_PARCOURS = 2500;
        private const int LIG_MAXI_TAB_PARCOURS = 1000;

        /// <summary>
        /// The field initializer runs before the constructor body, so the value computed in the
        /// constructor is kept.
        /// </summary>
        private PlageCOL _plageCols = null;
       
        public PlageCOL PlageCols
        {
            get
            {
                // Computed on first read if the constructor did not set it. When Sheet is null or
                // LigneTypeSA is negative, the value stays null and the check repeats on the next
                // read.
                if (_plageCols == null)
                {
                    if (Sheet != null && this.LigneTypeSA >= 0)
                        _plageCols = ObtenirPlageColonneTypeSA(this.Sheet, this.LigneTypeSA);
                    else
                        _plageCols = null;
                }
                return _plageCols;
            }
        }
        #endregion

       
        public PlageCOL PlageLignes
        {
            get
            {
                return _plagLignes;
            }
        }

        #region méthodes

        /// <summary>
        /// Remarque : il faut le descriptif.TabForOmissii.LigCodeSA
        /// </summary>
        /// <param name="numLigneTypeSA">ligne des TypeSA code</param>
        /// <returns></returns>
        public PlageCOL ObtenirPlageColonneTypeSA(SpreadsheetGear.IWorksheet feuille, int numLigneTypeSA)
        {
            try
            {
                PlageCOL plageCols = new PlageCOL();
                string cle = "";

                int ColDebPcoursNA = 3;
                if (this.TabColDeb > 3)
                {
                    ColDebPcoursNA = this.TabColDeb;
                }

                for (int col = ColDebPcoursNA; col < COL_MAXI_TAB_PARCOURS; col++)
                {
                    // Skips empty cells, the header text TYPE in any case, and merged cells.
                    if (feuille.Cells[numLigneTypeSA, col].Text.Trim() != string.Empty && feuille.Cells[numLigneTypeSA, col].Text.Trim().ToUpper() != "TYPE" && !feuille.Cells[numLigneTypeSA, col].MergeCells)
                    {
                        cle = feuille.Cells[numLigneTypeSA, col].Text.Trim();
                        if (!plageCols.ContainsKey(cle))
                        {
                            plageCols.Add(cle, new COLS(cle));
                            plageCols[cle].Debut = col;

                            // NumPremColTab is the first column that starts a new key and whose
                            // row-0 cell does not contain MASQUER; unlike the constructor's check,
                            // this one is case-sensitive.
                            if (!feuille.Cells[0, col].Text.Contains("MASQUER") && plageCols.NumPremColTab == -1)
                                plageCols.NumPremColTab = col;
                        }
                        plageCols[cle].Fin = col;
                        plageCols[cle].ListIdxCol.Add(col);
                    }

                }
                // cle holds the last key read, and that key's Fin is the last matching column, so
                // NumDerColTab gets that column. With no match, cle stays empty and both bounds
                // stay -1. Example: A at columns 3 and 4, B at 5 and A at 6 give A from 3 to 6
                // with ListIdxCol 3, 4, 6, B from 5 to 5, and NumDerColTab 6.
                if (plageCols.ContainsKey(cle))
                    plageCols.NumDerColTab = plageCols[cle].Fin;

                return plageCols;
            }
            catch (Exception ex)
            { throw new ArcanhException(ex, "ObtenirPlageColonneTypeSA"); }
        }

        #endregion



    }

    public class PlageCOL : Dictionary<string, COLS>
    {
        public int NumPremColTab = -1;
        public int NumDerColTab = -1;


    }

    /// <summary>
    /// Objet pour renseigner le début et la fin d'une colonne récupérer dans une feuille
    /// </summary>
    public class COLS
    {
        private string _cleCol = "";
        public int Debut = -1;
        public int Fin = -1;
        public List<int> ListIdxCol = new List<int>();

        public COLS(string cleCol) { _cleCol = cleCol; }

        /// <summary>
        /// Counts the span from Debut to Fin, not the entries in ListIdxCol. In the example above A
        /// gives 4, though only 3 columns hold A; with both bounds at -1 it gives 1.
        /// </summary>
        public int NbCol { get { return (Fin - Debut) + 1; } }

    }
}
