/*
 * Imports a semicolon-delimited text file into a SpreadsheetGear worksheet, and exports a
 * worksheet back to that same format. Each line's row code, column code and value are checked
 * against lookup dictionaries that map codes to worksheet row and column indices, and against the
 * target cell's lock state, number format and data validation. Accepted values are staged in an
 * in-memory DataTable, and each failed check is added to the dsControle report. After reading,
 * IntegrerImport writes the staged rows to the sheet, and the report is saved in a finally block
 * even on failure. ExporterSaisiesFichier writes unlocked cells through FormaterValeur. The
 * ImportClasseur flag and the optional WorkbookModele template change behaviour in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Service.ImportFichier;
using SpreadsheetGear;
using Quatevia.ArcanhBase.Domaine;
using System.Windows.Forms;


namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Service d'import fichier ASIP qui traite les clients lourds
    /// </summary>
    public class ImportFichierClasseurSrv : ControlerSrv
    {

        /// <summary>
        /// Classeur modèle des fichiers clients pour le patch 
        /// </summary>
        public SpreadsheetGear.IWorkbook WorkbookModele;

        /// retour chariot utilisé dans le fichier de saisie
        public const string COD_RETOUR_CHARIOT_IMPORT = "__n__";

        /// <summary>
        /// May be null; in that case the keyword substitution step in ImporterFichier is skipped.
        /// </summary>
        private PatcheurBaseSrv _patchService;

        public ImportFichierClasseurSrv(PatcheurBaseSrv patchService)
        {
            _patchService = patchService;
        }

        /// <summary>
        /// Import d'un fichier ASIP pour l'ARC avec une colonne fixe (Compte|Montant)
        /// </summary>
        public dsControle ImporterFichier(ref dsControle dsRapport, FeuilleARC feuille, string nomfichier, TYPE_FIC typeFic, Dictionary<string, int> listeComptes, int colonneFixe)
        {
            // Wraps the fixed column into a listeSA holding only the reserved key COL_FIXE. Later
            // lookups fall back to this key when a line's column code is not found. Example:
            // colonneFixe 5 gives {"COL_FIXE":5}, so each accepted value of a LIGNE_MNT file is
            // written to column 5 of its row.
            var listeSA = new Dictionary<string, int>();
            listeSA.Add("COL_FIXE", colonneFixe);
            return ImporterFichier(ref dsRapport, feuille, nomfichier, typeFic, listeComptes, listeSA);
        }

        /// <summary>
        /// Import d'un fichier ASIP pour l'ARC
        /// </summary>
        public dsControle ImporterFichier(ref dsControle dsRapport, FeuilleARC feuille, string nomfichier, TYPE_FIC typeFic, Dictionary<string, int> listeComptes, Dictionary<string, int> listeSA)
        {
            // Defaults CellVideAuth to false, so an empty amount is reported as C105.
            return ImporterFichier(ref dsRapport, feuille, nomfichier, typeFic, listeComptes, listeSA, false);
        }

        /// <summary>
        /// Import d'un fichier ASIP pour l'ARC
        /// </summary>
        public dsControle ImporterFichier(ref dsControle datasetRapport, FeuilleARC feuille, string nomfichier, TYPE_FIC typeFic, Dictionary<string, int> listeComptes, Dictionary<string, int> listeSA, bool CellVideAuth)
        {
            datasetRapport.IdFichier = 0;
            bool skip, doublon = false;
            // Counts every line read, blank ones included. It is the line number attached to each
            // error, and it decides whether IntegrerImport runs.
            int nbLignesFichier = 0;
            // Staging table with one row per accepted (row code, column code) pair or per
            // CODE_LIBRE line. INDEX_LIG and INDEX_COL are worksheet coordinates, MONTANT holds
            // the parsed number, and TEXTE holds a non-numeric value or formula. IMPORT_OK stays
            // unset unless a check fails, and IntegrerImport skips only rows where it reads
            // "false".
            DataTable dataFichier = new DataTable();
            dataFichier.Columns.Add("COMPTE");
            dataFichier.Columns.Add("MONTANT");
            dataFichier.Columns.Add("TEXTE");
            dataFichier.Columns.Add("SA");
            dataFichier.Columns.Add("INDEX_COL", typeof(int));
            dataFichier.Columns.Add("INDEX_LIG", typeof(int));
            dataFichier.Columns.Add("IMPORT_OK");

            // Field positions used for any TYPE_FIC other than the two handled below.
            int ColCompte = 0;
            int ColSA = 1;
            int ColMontant = 3;
            int ColAttenduNbCol = 2;

            if (typeFic == TYPE_FIC.LIGNE_MNT)
            {
                // LIGNE_MNT lines are "code;amount". ColSA keeps 1 but the column-code check is
                // skipped in this mode.
                ColCompte = 0;
                ColMontant = 1;
                ColAttenduNbCol = 2;
            }
            else if (typeFic == TYPE_FIC.LIGNE_COL_MNT)
            {
                // LIGNE_COL_MNT lines are "code;columnCode;amount", the layout
                // ExporterSaisiesFichier writes.
                ColCompte = 0;
                ColSA = 1;
                ColMontant = 2;
                ColAttenduNbCol = 3;
            }

            //Log
            StreamReader file = null;
            string ligneFichier = null;
            //End Log



            try
            {
                //Log
                string infoSuppFichierLog = "";
                if (ImportClasseur) infoSuppFichierLog = feuille.Nom + "_";

                try
                {
                    // Reads with the system default code page, the same encoding the export writer
                    // uses.
                    file = new StreamReader(nomfichier, Encoding.Default);
                }
                catch (IOException ioe) when (!(ioe is FileNotFoundException) && !(ioe is DirectoryNotFoundException))
                {
                    // An IOException other than file-not-found or directory-not-found is reported
                    // as the file being open elsewhere. Not-found errors go to the general catch
                    // and are rethrown.
                    throw new ArcanhInfoException("Veuillez fermer le fichier avant de l'importer.\n Fichier : " + nomfichier, "Fichier en cours d'utilisation");
                }
                catch (Exception exc)
                {
                    throw exc;
                }


                //End Log

                // Boucle de lecture du fichier CSV
                while ((ligneFichier = file.ReadLine()) != null)
                {
                    // skip marks the current line as rejected. Checks placed before the next !skip
                    // test still run, so one line can add several errors (for example CG01 and
                    // CG02).
                    skip = false;
                    nbLignesFichier++;

                    //LOG 
                    if (!ImportClasseur && nbLignesFichier == 1)
                    {
                        // Only in plain-file mode, the first line must already be in Unicode
                        // normalization form KC. Otherwise CG00 is recorded and reading stops.
                        // nbLignesFichier is then 1, so IntegrerImport still runs, on an empty
                        // table.
                        if (!ligneFichier.IsNormalized(NormalizationForm.FormKC))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG00", "Fichier invalide", "", true, nbLignesFichier);
                            skip = true;
                            break;
                        }
                    }
                    //End Log

                    if (ligneFichier.Trim() != string.Empty)
                    {
                        // Blank or whitespace-only lines are ignored without an error, but they
                        // are still counted.
                        string ligneFichierLog = ligneFichier;
                        string posFichier = "";
                        // In workbook mode, error details are prefixed with the sheet name in
                        // brackets and the raw line is labelled.
                        if (ImportClasseur)
                        {
                            posFichier = "[" + feuille.Nom + "] ";
                            ligneFichierLog = " Ligne : " + ligneFichier;
                        }

                        // CG01 rejects the line, but the split and the field-count check below
                        // still run so their error can be added too.
                        if (!controledelimiteur(ligneFichier))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG01", Controle.LIB_CG001, ligneFichierLog, true, nbLignesFichier);
                            skip = true;
                        }

                        // The split has no quoting, so a value that contains ';' is spread over
                        // several fields.
                        var data = ligneFichier.Split(';');

                        // C002 = contrôle du nombre de champ
                        if (!controleNombreChamp(ligneFichier, ColAttenduNbCol))
                        {
                            // In workbook mode a wrong field count is not an error. A formula
                            // amount that was split on its own ';' is rebuilt by appending the
                            // extra fields. Example: LIGNE_MNT "C1;=SI(A1>0;1;2)" splits into 4
                            // fields, and data[1] becomes "=SI(A1>0;1;2)" again. In plain-file
                            // mode the line is rejected with CG02.
                            if (ImportClasseur)
                            {
                                if (data.Length > ColAttenduNbCol && data[ColMontant].StartsWith("="))
                                {
                                    for (int i = ColMontant + 1; i < data.Length; i++)
                                    {
                                        data[ColMontant] += ";" + data[i];
                                    }
                                }
                            }
                            else
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CG02", Controle.LIB_CG002, posFichier + ligneFichierLog, true, nbLignesFichier);
                                skip = true;
                            }
                        }

                        if (!skip)
                        {
                            string colSA = "";
                            decimal montantDecimal = new decimal();
                            string montantTexte = "";
                            string colLigne;


                            // compte
                            if (ligneFichier.Contains("CODE_LIBRE"))
                            {
                                // A line containing CODE_LIBRE skips every check below. The cell
                                // address is field ColSA when the line starts with CODE_LIBRE
                                // ("CODE_LIBRE;address;value"), otherwise field ColCompte
                                // ("address;CODE_LIBRE;value"). The raw trimmed value goes to
                                // TEXTE with IMPORT_OK unset, so IntegrerImport writes it if the
                                // cell is unlocked.
                                DataRow rowcodelibre = null;
                                rowcodelibre = dataFichier.NewRow();
                                string Code = data[ColSA];
                                if (!ligneFichier.StartsWith("CODE_LIBRE"))
                                {
                                    Code = data[ColCompte];
                                }
                                var cinpt = feuille.Sheet.Cells[Code];
                                rowcodelibre["INDEX_LIG"] = cinpt.Row;
                                rowcodelibre["INDEX_COL"] = cinpt.Column;
                                rowcodelibre["TEXTE"] = data[ColMontant].Trim();
                                dataFichier.Rows.Add(rowcodelibre);
                            }
                            else
                            {
                                // Correspondance patch des mots-clés
                                if (_patchService != null && _patchService.DicoCorrespSAPourPatch.Count > 0)
                                {
                                    // A key of the form "sheet|keyword" applies only when its
                                    // prefix equals the lower-cased sheet name; a bare keyword
                                    // applies to every sheet. When the line contains the keyword
                                    // followed by ';' or '_', each field except the last that
                                    // starts with it has it replaced. Example: key "f1|OLD" mapped
                                    // to "NEW" on sheet "F1" turns fields "OLD_A;OLD;12" into
                                    // "NEW_A;NEW;12". ligneFichier itself stays unchanged.
                                    foreach (string key in _patchService.DicoCorrespSAPourPatch.Keys)
                                    {
                                        string filtreCleCorresp = key;

                                        if (key.Contains("|"))
                                        {
                                            if (key.Substring(0, key.IndexOf('|')) != feuille.Nom.ToLower())
                                                continue;

                                            filtreCleCorresp = key.Split('|')[1];
                                        }

                                        if (ligneFichier.Contains(filtreCleCorresp + ";") || ligneFichier.Contains(filtreCleCorresp + "_"))
                                        {
                                            for (int i = 0; i < data.Length - 1; i++)
                                            {
                                                if (data[i].StartsWith(filtreCleCorresp))
                                                    data[i] = data[i].Replace(filtreCleCorresp, _patchService.DicoCorrespSAPourPatch[key]);
                                            }
                                        }
                                    }
                                }

                                // C001 = Contrôle de la vacuité du compte
                                colLigne = data[ColCompte].Trim();
                                // C101 flags an empty code and C102 a code missing from
                                // listeComptes. Lookups upper-case the code, so listeComptes keys
                                // must be upper case to match. Either error drops the line.
                                if (colLigne == string.Empty)
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "C101", "Le code pour la ligne n'est pas renseigné dans votre fichier", posFichier + ligneFichierLog, false, nbLignesFichier);
                                    skip = true;
                                }
                                else if (!listeComptes.ContainsKey(colLigne.ToUpper()))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "C102", "Le code pour la ligne est introuvable dans ARCAnH", posFichier + "Code « " + colLigne + " » -" + ligneFichierLog, false, nbLignesFichier);
                                    skip = true;
                                }

                                // Column codes are checked only outside LIGNE_MNT. In LIGNE_MNT,
                                // colSA stays empty and the column is resolved later from
                                // COL_FIXE.
                                if (typeFic != TYPE_FIC.LIGNE_MNT)
                                {

                                    //C003 = Controle de la Vacuité de la SA
                                    colSA = data[ColSA].Trim();
                                    if (colSA == string.Empty)
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "C103", "Le code pour la colonne n'est pas renseigné dans votre fichier", posFichier + ligneFichierLog, false, nbLignesFichier);
                                        skip = true;
                                    }
                                    else if (!listeSA.ContainsKey(colSA.ToUpper()))
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "C104", "Le code pour la colonne est introuvable dans ARCAnH", posFichier + "Code « " + colSA + " » -" + ligneFichierLog, false, nbLignesFichier);
                                        skip = true;
                                    }
                                }

                                // C004 = Montant Vide
                                if (data[ColMontant].Trim() == string.Empty && !CellVideAuth)
                                {
                                    // When CellVideAuth allows an empty amount, it fails parsing
                                    // below and is staged with MONTANT 0 and an empty TEXTE.
                                    // IntegrerImport then writes "0" into the cell.
                                    AjouterErreurDsControl(ref datasetRapport, "C105", "Le montant ou la valeur n’est pas renseigné dans votre fichier", posFichier + ligneFichierLog, false, nbLignesFichier);
                                    skip = true;
                                }

                                if (!skip)
                                {
                                    montantDecimal = new decimal();
                                    // Commas become points before parsing with the current
                                    // culture. A value that does not parse keeps its trimmed raw
                                    // text in montantTexte, which covers text, formulas and empty
                                    // values.
                                    bool isok = decimal.TryParse(data[ColMontant].Trim().Replace(",", "."), out montantDecimal);
                                    if (!isok) montantTexte = data[ColMontant].Trim();

                                    DataRow row = null;
                                    bool newrow = true;

                                    // Plain-file mode only: when a staged row has the same row
                                    // index and column code and the new amount is numeric, the
                                    // amount is added to it instead of creating a new row.
                                    // Example: "C1;S1;10" then "C1;S1;5" give one row with MONTANT
                                    // 15.
                                    if (!ImportClasseur)
                                    {
                                        DataRow[] cols = dataFichier.Select("INDEX_LIG=" + listeComptes[colLigne.ToUpper()]);
                                        if (cols.Length != 0)
                                        {
                                            // C005 = Contrôle doublon 
                                            cols = dataFichier.Select("INDEX_LIG=" + listeComptes[colLigne.ToUpper()] + " AND SA='" + colSA + "'");
                                            if (cols.Length != 0 & isok)
                                            {
                                                row = cols[0];
                                                row["MONTANT"] = decimal.Parse(cols[0]["MONTANT"].ToString()) + montantDecimal;
                                                newrow = false;
                                            }
                                        }
                                    }

                                    if (newrow)
                                    {
                                        // INDEX_COL is set only for a known column code. In
                                        // LIGNE_MNT it stays empty and IntegrerImport falls back
                                        // to COL_FIXE.
                                        row = dataFichier.NewRow();
                                        row["COMPTE"] = colLigne;
                                        if (listeSA.ContainsKey(colSA.ToUpper()))
                                            row["INDEX_COL"] = listeSA[colSA.ToUpper()];
                                        row["SA"] = colSA;
                                    }

                                    row["INDEX_LIG"] = listeComptes[colLigne.ToUpper()];

                                    if (newrow)
                                    {
                                        // The default of 0 means the decimal.Parse calls on
                                        // MONTANT (merge and percent) always receive a number.
                                        // TEXTE is filled only for non-numeric values.
                                        row["MONTANT"] = 0;

                                        if (isok)
                                        {
                                            row["MONTANT"] = montantDecimal;
                                        }
                                        else
                                        {
                                            row["TEXTE"] = montantTexte;
                                        }

                                        dataFichier.Rows.Add(row);
                                    }

                                    //verification de l'import
                                    int LigneArc = listeComptes[row["COMPTE"].ToString().ToUpper()];
                                    // Resolves the target column the same way IntegrerImport does:
                                    // the column code's index, otherwise COL_FIXE. The cell is
                                    // then checked before anything is written.
                                    var SAArc = -1;
                                    if (listeSA.ContainsKey(row["SA"].ToString().ToUpper()))
                                    {
                                        SAArc = listeSA[row["SA"].ToString().ToUpper()];
                                    }
                                    else if (listeSA.ContainsKey("COL_FIXE"))
                                    {
                                        SAArc = listeSA["COL_FIXE"];
                                    }
                                    var cellule = feuille.Sheet.Cells[LigneArc, SAArc];

                                    //C006 : Controle des cellules verrouillées 

                                    if (cellule.Locked)
                                    {
                                        // A locked cell is never written. C111 is used for the RTC
                                        // software type combined with that fill colour index, C110
                                        // otherwise. IMPORT_OK false keeps the row out of
                                        // IntegrerImport.
                                        if (Etat.TypeLogicel == Etat.EnumTypeLogicel.RTC && cellule.Interior.ColorIndex == 43)
                                        {
                                            AjouterErreurDsControl(ref datasetRapport, "C111", "Valeur non importée car la cellule est remplie automatiquement par ARCAnH", posFichier + "Cellule : " + cellule.Address.Replace("$", "") + " Code ligne : " + row["COMPTE"].ToString() + " / Code colonne : " + row["SA"].ToString(), false, nbLignesFichier);
                                        }
                                        else
                                        {
                                            AjouterErreurDsControl(ref datasetRapport, "C110", "Valeur non importée car la cellule est verrouillée", posFichier + "Cellule : " + cellule.Address.Replace("$", "") + " Code ligne : " + row["COMPTE"].ToString() + " / Code colonne : " + row["SA"].ToString(), false, nbLignesFichier);
                                        }
                                        row["IMPORT_OK"] = false;
                                    }
                                    else
                                    {
                                        // A non-numeric value aimed at a cell not formatted as
                                        // text raises C106 unless empty values are authorised. In
                                        // workbook mode, values starting with "=" are exempt.
                                        // Example: "abc" into a number cell fails, while "=A1+1"
                                        // passes only in workbook mode.
                                        bool erreurFormatTexteToNum = false;
                                        // C007 : chainage de test verif numérique
                                        // chaine 1 : Valeur non numérique 
                                        if (!ImportClasseur && cellule.NumberFormatType != NumberFormatType.Text && !isok && !CellVideAuth)
                                        {
                                            erreurFormatTexteToNum = true;
                                        }
                                        else if (ImportClasseur && !montantTexte.StartsWith("=") && cellule.NumberFormatType != NumberFormatType.Text && !isok && !CellVideAuth)
                                        {
                                            erreurFormatTexteToNum = true;
                                        }

                                        if (erreurFormatTexteToNum)
                                        {
                                            AjouterErreurDsControl(ref datasetRapport, "C106", "Valeur numérique attendue avec un point comme séparateur de décimale", posFichier + ligneFichierLog, false, nbLignesFichier);
                                            row["IMPORT_OK"] = false;
                                        }
                                        // chaine 2 : C008 = Valeur négative non authorisée
                                        else if (cellule.NumberFormatType != NumberFormatType.Text && montantDecimal < 0 && feuille.MontantNegatifInterdit)
                                        {
                                            // The test uses this line's parsed amount, not a
                                            // merged total, and applies only to non-text cells on
                                            // sheets where MontantNegatifInterdit is set.
                                            AjouterErreurDsControl(ref datasetRapport, "C107", "Le montant ne doit pas être négatif pour cette phase", posFichier + ligneFichierLog, false, nbLignesFichier);
                                            row["IMPORT_OK"] = false;
                                        }
                                        // chaine 3 : pourcentage
                                        else if (cellule.NumberFormatType == NumberFormatType.Percent)
                                        {
                                            // The file carries percentages as whole numbers, so
                                            // only this line's contribution is divided by 100.
                                            // Example: "C1;S1;10" stores 0.1; a later "C1;S1;5"
                                            // merges to 5.1, then 5.1 - 5 + 0.05 = 0.15.
                                            row["MONTANT"] = decimal.Parse(row["MONTANT"].ToString()) - montantDecimal + montantDecimal / 100;
                                        }

                                        // validation des cellules numériques
                                        if (cellule.HasValidation && cellule.NumberFormatType != NumberFormatType.Text)
                                        {
                                            // The current value is saved, then the candidate
                                            // (formula, text, or MONTANT with points turned into
                                            // commas) is written to the live cell and
                                            // Validation.Value is read. On failure the saved value
                                            // is restored and C120 excludes the row; on success
                                            // the value stays. Exceptions while reading the
                                            // validation type or the old value are swallowed,
                                            // leaving valeurSave null.
                                            object valeurSave = null;
                                            try
                                            {
                                                var test = cellule.Validation.Type;
                                                valeurSave = cellule.Value;
                                            }
                                            catch
                                            {
                                            }

                                            if (row["TEXTE"].ToString().StartsWith("="))
                                            {
                                                cellule.Formula = row["TEXTE"].ToString();
                                            }
                                            else if (row["TEXTE"].ToString() != string.Empty)
                                            {
                                                cellule.Value = row["TEXTE"].ToString().Replace(".", ",");
                                            }
                                            else
                                            {
                                                cellule.Value = row["MONTANT"].ToString().Replace(".", ",");
                                            }

                                            if (!cellule.Validation.Value)
                                            {
                                                AjouterErreurDsControl(ref datasetRapport, "C120", "Valeur non autorisée pour cette cellule", posFichier + "Cellule : " + cellule.Address.Replace("$", "") + " - Erreur : " + cellule.Validation.ErrorMessage + " Valeur : " + row["MONTANT"].ToString(), false, nbLignesFichier);
                                                cellule.Value = valeurSave;
                                                row["IMPORT_OK"] = false;
                                            }
                                        }

                                        // validation des cellules texte par liste
                                        if (cellule.HasValidation && cellule.NumberFormatType == NumberFormatType.Text && row["TEXTE"].ToString() != string.Empty)
                                        {
                                            // Formula1 is read, or stays empty if reading throws.
                                            // A list starting with "=" is a range on this sheet,
                                            // compared against each cell's displayed text;
                                            // otherwise it is a comma-separated literal list with
                                            // trimmed items. Matching ignores case. Example: the
                                            // list "Oui, Non" accepts "NON".
                                            string liste = "";
                                            try
                                            {
                                                liste = cellule.Validation.Formula1;
                                            }
                                            catch
                                            {
                                            }

                                            if (cellule.HasValidation && liste != "")
                                            {
                                                bool ValeurOk = false;
                                                if (liste.StartsWith("="))
                                                {
                                                    var cells = feuille.Sheet.Cells[liste.Replace("=", "")];
                                                    foreach (IRange cell in cells)
                                                    {
                                                        if (cell.Text.ToUpper() == row["TEXTE"].ToString().ToUpper()) ValeurOk = true;
                                                    }
                                                }
                                                else
                                                {
                                                    foreach (string valeur in liste.Split(','))
                                                    {
                                                        if (valeur.Trim().ToUpper() == row["TEXTE"].ToString().ToUpper()) ValeurOk = true;
                                                    }
                                                }
                                                if (!ValeurOk)
                                                {
                                                    AjouterErreurDsControl(ref datasetRapport, "C121", "La valeur ne fait pas partie de la liste autorisée", posFichier + "Cellule : " + cellule.Address.Replace("$", "") + " Valeur : " + row["TEXTE"].ToString(), false, nbLignesFichier);
                                                    row["IMPORT_OK"] = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //LOG
                if (!ImportClasseur && nbLignesFichier == 0)
                {
                    // Plain-file mode only. ligneFichier is null here because the loop ended at
                    // end of file.
                    AjouterErreurDsControl(ref datasetRapport, "CG000", "Fichier vide.", ligneFichier, false, nbLignesFichier);
                }
                //End Log

                if (nbLignesFichier > 0)
                {
                    // Runs whenever at least one line was read, even if every line was rejected;
                    // in that case nothing is written.
                    IntegrerImport(ref datasetRapport, feuille.Sheet, dataFichier, listeComptes, listeSA);
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                // Saves the report with the line count even when opening or reading failed, then
                // closes the reader if it was opened.
                EnregistrerDsControl(datasetRapport, doublon, nbLignesFichier);

                if (file != null)
                {
                    file.Close();
                }
            }

            // Returns the same report object that was passed by reference.
            return datasetRapport;
        }

        /// <summary>
        /// Intégrer les données du fichier source dans la base ARCANH
        /// </summary>
        private bool IntegrerImport(ref dsControle datasetRapport, IWorksheet feuille, DataTable data, Dictionary<string, int> listeComptes, Dictionary<string, int> listeSA)
        {

            bool retour = false;

            try
            {


                foreach (DataRow row in data.Rows) // boucle de lecture des lignes du fichier d'import
                {
                    // IMPORT_OK is DBNull for rows that passed, which reads as an empty string, so
                    // only rows explicitly marked false are skipped.
                    if (row["IMPORT_OK"].ToString().ToLower() != "false") // on ne traite que les lignes testées OK
                    {

                        int colligne = 0;
                        int colcol = 0;
                        // An empty or unparsable index gives 0. A missing column then falls back
                        // to COL_FIXE. Example: INDEX_LIG 12 with COL_FIXE 4 targets cell [12,4].
                        // Any index still 0 or less skips the row.
                        int.TryParse(row["INDEX_LIG"].ToString(), out colligne);
                        int.TryParse(row["INDEX_COL"].ToString(), out colcol);

                        // gestion des index en colonne fixe
                        if (colcol <= 0 && listeSA.ContainsKey("COL_FIXE")) { colcol = listeSA["COL_FIXE"]; }

                        if (colligne > 0 && colcol > 0)
                        {
                            IRange cbr = feuille.Cells[colligne, colcol];
                            // The lock is checked again here because CODE_LIBRE rows bypassed the
                            // checks in ImporterFichier.
                            if (!cbr.Locked)
                            {
                                if (row["TEXTE"].ToString() == string.Empty)
                                {
                                    // Numeric values are written as text, with points turned into
                                    // commas.
                                    cbr.Value = row["MONTANT"].ToString().Replace(".", ",");
                                }
                                else if (row["TEXTE"].ToString().StartsWith("="))
                                {
                                    if (WorkbookModele != null)
                                    {
                                        // When the template cell is unlocked and holds a formula,
                                        // the imported formula is not written. The template
                                        // formula replaces the current one only when the texts
                                        // differ and the imported text ends with one of the four
                                        // listed endings. When the template cell is locked or has
                                        // no formula, the imported formula is written.
                                        IRange cellModel = ((IWorksheet)(WorkbookModele.Sheets[feuille.Name])).Cells[cbr.Address];

                                        if (!cellModel.Locked && cellModel.Formula.StartsWith("="))
                                        {
                                            //on compare les valeurs pour ne pas écraser les changements enregistré dans la base via la fonction save()
                                            if (row["TEXTE"].ToString() != cellModel.Formula && (row["TEXTE"].ToString().EndsWith("58") || row["TEXTE"].ToString().EndsWith("59") || row["TEXTE"].ToString().EndsWith("60") || row["TEXTE"].ToString().EndsWith("61")))
                                            {
                                                cbr.Formula = cellModel.Formula;
                                            }
                                        }
                                        else
                                        {
                                            cbr.Formula = row["TEXTE"].ToString();
                                        }
                                    }
                                    else
                                    {
                                        cbr.Formula = row["TEXTE"].ToString();
                                    }
                                }
                                else
                                {
                                    // Restores the line breaks that FormaterValeur encoded as
                                    // __n__ on export.
                                    cbr.Value = row["TEXTE"].ToString().Replace(COD_RETOUR_CHARIOT_IMPORT, "\n");
                                }
                            }
                        }
                    }
                }
                // True only when the loop completes. Exceptions are rethrown, and ImporterFichier
                // does not read the result.
                retour = true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return retour;
        }

        /// <summary>
        /// Export dans un fichier ASIP pour l'ARC
        /// </summary>
        public void ExporterSaisiesFichier(IWorksheet feuille, FeuilleARC feuilleARC, string repExport, TYPE_FIC typeFic, Dictionary<string, int> listeComptes, Dictionary<string, int> listeSA, bool ExportCellVide)
        {
            // Creates or overwrites "Onglet_<sheet name>.txt" in repExport, using the default code
            // page that the import reader expects.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(Path.Combine(repExport.TrimEnd('\\'), "Onglet_" + feuille.Name + ".txt"), false, System.Text.Encoding.Default);

            try
            {
                int nbLignesModele = 0;

                // parcours de la feuille de l'ARC avec déduction des valeurs des cellules
                // il faut parcourir les colonnes (index) et les lignes (Comptes)
                foreach (string compte in listeComptes.Keys)
                {
                    string strLigne = "";
                    // CODE_LIBRE keys are handled after this loop.
                    if (!compte.StartsWith("CODE_LIBRE"))
                    {
                        if (typeFic == TYPE_FIC.LIGNE_MNT)
                        {

                            // LIGNE_MNT writes "code;value" from the COL_FIXE column, so listeSA
                            // must contain COL_FIXE in this mode. Empty cells are written as
                            // "code;" only when ExportCellVide is set.
                            IRange currentCell = feuille.Cells[listeComptes[compte], listeSA["COL_FIXE"]];
                            if (!currentCell.Locked)

                                if ((currentCell.Value != null && currentCell.Value.ToString() != "") | ExportCellVide)
                                {
                                    strLigne = compte + ";" + FormaterValeur(currentCell);
                                    sw.WriteLine(strLigne);
                                }
                        }
                        //fichier Ligne Col Mont
                        else
                        {
                            // Every other type writes one "code;columnCode;value" line per
                            // non-CODE_LIBRE column key, matching the LIGNE_COL_MNT import layout.
                            foreach (string SA in listeSA.Keys)
                            {
                                if (!SA.StartsWith("CODE_LIBRE"))
                                {
                                    IRange currentCell = feuille.Cells[listeComptes[compte], listeSA[SA]];

                                    bool isCurrentCellLocked = currentCell.Locked;
                                    bool isCellDefinedByFormula = false;

                                    // vérif des cellules verouillées du bordereau, sinon la formule équivalente ne peut pas être récupérée
                                    if (WorkbookModele != null)
                                    {
                                        // With a template, the lock state comes from the template
                                        // cell at the same address rather than from the live
                                        // sheet, and a template formula marks the cell as
                                        // formula-driven.
                                        IRange Celluleequiv = ((IWorksheet)(WorkbookModele.Sheets[feuille.Name])).Cells[currentCell.Address];
                                        isCurrentCellLocked = Celluleequiv.Locked;
                                        if (Celluleequiv.Formula.StartsWith("="))
                                        {
                                            isCellDefinedByFormula = true;
                                        }
                                    }

                                    // Cells in hidden rows or columns count as locked and are
                                    // never exported.
                                    if (currentCell.EntireRow.Hidden || currentCell.EntireColumn.Hidden)
                                    {
                                        isCurrentCellLocked = true;
                                    }

                                    if (!isCurrentCellLocked)
                                    {
                                        if (isCellDefinedByFormula)
                                        {
                                            // Writes 0 into an empty formula-driven cell on the
                                            // live worksheet, so the cell is exported even when
                                            // ExportCellVide is false.
                                            if (currentCell.Value == null || currentCell.Value.ToString() == "")
                                                currentCell.Value = 0;

                                        }

                                        if ((currentCell.Value != null && currentCell.Value.ToString() != "") | ExportCellVide)
                                        {
                                            strLigne = compte + ";" + SA + ";" + FormaterValeur(currentCell);
                                            sw.WriteLine(strLigne);
                                        }
                                    }
                                }
                            }
                        }
                        nbLignesModele++;
                    }
                }

                if (listeComptes.ContainsKey("CODE_LIBRE"))
                {
                    // Scans the CODE_LIBRE row from column ColCodeImport+1 up to TabColFin+4.
                    // Example: ColCodeImport 2 and TabColFin 10 scan columns 3 to 14. Each
                    // non-empty unlocked cell gives "CODE_LIBRE;address;value", which the import
                    // resolves through the address.
                    for (int i = feuilleARC.ColCodeImport + 1; i < feuilleARC.TabColFin + 5; i++)
                    {
                        IRange currentCell = feuille.Cells[listeComptes["CODE_LIBRE"], i];
                        if (!currentCell.Locked && currentCell.Value != null && currentCell.Value.ToString() != "")
                        {
                            sw.WriteLine("CODE_LIBRE;" + currentCell.Address + ";" + FormaterValeur(currentCell));
                        }
                    }
                }

                if (listeSA.ContainsKey("CODE_LIBRE"))
                {
                    // Scans the CODE_LIBRE column from row LigneCodeSA to TabLigneFin+9 and writes
                    // "address;CODE_LIBRE;value". Unlike the main loop, empty cells are never
                    // exported here, whatever ExportCellVide says.
                    for (int i = feuilleARC.LigneCodeSA; i < feuilleARC.TabLigneFin + 10; i++)
                    {
                        IRange currentCell = feuille.Cells[i, listeSA["CODE_LIBRE"]];
                        if (!currentCell.Locked && currentCell.Value != null && currentCell.Value.ToString() != "")
                        {
                            sw.WriteLine(currentCell.Address + ";CODE_LIBRE;" + FormaterValeur(currentCell));
                        }
                    }
                }


            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                if (sw != null)
                {
                    // The writer is closed even when an exception propagates.
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Formatage de la valeur en fonction du type (formule en priorité)
        /// </summary>
        private string FormaterValeur(IRange cell)
        {
            string Valeur = "";

            // In workbook mode any formula is exported as its formula text, unless it refers to a
            // bracketed .xlsx, .xls, .xlsb or .xlsm file name (case-insensitive); the value is
            // used then.
            if (ImportClasseur && cell.Formula.StartsWith("=") && cell.Formula.ToLower().IndexOf(".xlsx]") < 0 && cell.Formula.ToLower().IndexOf(".xls]") < 0 && cell.Formula.ToLower().IndexOf(".xlsb]") < 0 && cell.Formula.ToLower().IndexOf(".xlsm]") < 0) Valeur = cell.Formula;
            else if (cell.Value != null)
            {
                if (cell.NumberFormatType == NumberFormatType.Percent)
                {
                    // Percent cells are exported multiplied by 100, matching the division on
                    // import: 0.15 becomes "15". A value that does not parse as a double gives an
                    // empty string.
                    double test = 0;

                    if (double.TryParse(cell.Value.ToString(), out test))
                    {
                        Valeur = (test * 100).ToString();
                    }
                }
                else if (cell.NumberFormatType == NumberFormatType.Text) Valeur = cell.Value.ToString().Replace("\n", COD_RETOUR_CHARIOT_IMPORT);
                else if (cell.Formula.StartsWith("=") && cell.Formula.ToLower().IndexOf(".xlsx]") < 0 && cell.Formula.ToLower().IndexOf(".xls]") < 0 && cell.Formula.ToLower().IndexOf(".xlsb]") < 0 && cell.Formula.ToLower().IndexOf(".xlsm]") < 0) Valeur = cell.Formula;
                else
                {
                    // Doubles whose string form uses an exponent are rewritten in fixed notation
                    // with up to 339 decimals and the current culture's separator. Example: 1E-05
                    // becomes 0.00001.
                    Valeur = cell.Value.ToString();
                    if (cell.NumberFormatType != NumberFormatType.Text)
                        if (cell.Value is double && Valeur.Contains("E"))
                            Valeur = ((double)cell.Value).ToString("0." + new string('#', 339));
                }
            }
            // Empty when the value is null and no formula was exported.
            return Valeur;
        }

    }
}
