/*
 * Checks the lines and fields of an imported file and gathers the failures into a dsControle
 * dataset. The control methods each test one rule, return false on failure and may keep the
 * offending text in _erreur. Callers turn failures into ERREUR rows through
 * AjouterErreurDsControl, which can stop the import with AnnulationImportException once 65000
 * errors are reached. Report tables are copied in with AjouterRapportDsControl.
 * EnregistrerDsControl then groups the errors by control code into ERREUR_SYNTHESE rows, unless
 * the static ImportClasseur flag is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.ISERVICE;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.ArcanhBase.Service;

namespace Quatevia.ArcanhBase.Service
{
    public class ControlerSrv:IControlerSrv
    {
        /// <summary>
        /// Thrown by AjouterErreurDsControl when the user stops the import; that method's catch
        /// rethrows it as is rather than wrapping it in ArcanhException.
        /// </summary>
        public class AnnulationImportException : Exception
        {
            public AnnulationImportException(string message)
                : base(message)
            { }
        }

        /// <summary>
        /// Holds the value or line that most recently failed a control that records it; a passing
        /// check leaves it unchanged.
        /// </summary>
        private string _erreur;

        /// <summary>
        /// Static, so one value is shared by all instances in the process; when true,
        /// EnregistrerDsControl skips building the error summary.
        /// </summary>
        static bool _ImportClasseur = false;
        public static bool ImportClasseur
        {
            get { return ControlerSrv._ImportClasseur; }
            set { ControlerSrv._ImportClasseur = value; }
        }

        int _nbligne = 0;
        public int Nbligne
        {
            get { return _nbligne; }
            set { _nbligne = value; }
        }

        /// <summary>
        /// Splits on ';', trims each field, then strips every double quote, tab and backslash, and
        /// writes the fields rejoined with ';' back into ligne. For the input x;"b\c" the fields
        /// become x and bc, and ligne becomes x;bc. Trimming comes before stripping, so a space
        /// just inside quotes survives. An empty line gives one empty field and an empty ligne; a
        /// null line fails in Split and surfaces as ArcanhException.
        /// </summary>
        public static string[] TransformationParametre(ref string ligne)
        {
            string[] ligneTransforme;
            try
            {
                ligneTransforme = ligne.Split(';');
                for (int ind = 0; ind < ligneTransforme.Length; ind++)
                {
                    ligneTransforme[ind] = ligneTransforme[ind].Trim();

                    int indice = 0;
                    do
                    {
                        indice = ligneTransforme[ind].IndexOf('\"');
                        if (indice >= 0)
                        {
                            ligneTransforme[ind] = ligneTransforme[ind].Remove(indice, 1);
                        }
                    } while (indice >= 0);

                    do
                    {
                        indice = ligneTransforme[ind].IndexOf('\t');
                        if (indice >= 0)
                        {
                            ligneTransforme[ind] = ligneTransforme[ind].Remove(indice, 1);
                        }
                    } while (indice >= 0);

                    do
                    {
                        indice = ligneTransforme[ind].IndexOf(@"\");
                        if (indice >= 0)
                        {
                            ligneTransforme[ind] = ligneTransforme[ind].Remove(indice, 1);
                        }
                    } while (indice >= 0);

                }

                // Rebuilt from null: concatenating null with a string gives the string, so the
                // loop yields "field;field;" and the Remove drops the trailing ';'.
                ligne = null;
                foreach (string ctrl in ligneTransforme)
                {
                    ligne = ligne + ctrl + ";";
                }
                ligne = ligne.Remove(ligne.Length - 1, 1);

                return ligneTransforme;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationParametre");
            }
        }

        public bool controleformat(string ligne, int longueur)
        {
            bool resultat = true;
            try
            {
                if (ligne.Length != longueur)
                {
                    _erreur = ligne;
                    resultat = false;
                }
                return resultat;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "controleformat");
            }
        }

        /// <summary>
        /// Only tests that at least one ';' is present; the number of fields is checked by
        /// controleNombreChamp.
        /// </summary>
        public bool controledelimiteur(string ligne)
        {
            bool resultat = true;
            try
            {
                if (ligne.IndexOf(";") < 0)
                {
                    _erreur = ligne;
                    resultat = false;
                }
                return resultat;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "controledelimiteur");
            }
        }

        /// <summary>
        /// Split yields one more element than there are separators, so a line with 3 semicolons
        /// passes for nombrechamp 4, and an empty line counts as one field.
        /// </summary>
        public bool controleNombreChamp(string ligne, int nombrechamp)
        {
            bool resultat = true;
            try
            {
                string[] ligneTest = ligne.Split(';');
                if (ligneTest.Length != nombrechamp)
                {
                    _erreur = ligne;
                    resultat = false;
                }
                return resultat;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "controleNombreChamp");
            }
        }

        /// <summary>
        /// Regex.IsMatch succeeds if the pattern matches anywhere in the text, so a Controle
        /// without ^ and $ anchors accepts values that merely contain a matching part. A null
        /// Valeur throws on ToString and is wrapped.
        /// </summary>
        public bool controlechamp(Quatevia.ArcanhBase.Domaine.ChampFormat champ)
        {
            bool resultat = true;
            try
            {
                if (!Regex.IsMatch(champ.Valeur.ToString(), champ.Controle))
                {
                    _erreur = champ.Valeur.ToString();
                    resultat = false;
                }
                return resultat;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "controlechamp");
            }
        }

        /// <summary>
        /// Slices each field out of a fixed-width line by Position and Longueur and tests it
        /// against that field's pattern. It keeps going after a failure, so every field is tested,
        /// but only the whole line is recorded. A line too short for a field makes Substring throw,
        /// which surfaces as ArcanhException rather than false.
        /// </summary>
        public bool controletousChamps(Quatevia.ArcanhBase.Domaine.FormatFichier format, string ligne)
        {
            bool resultat = true;
            try
            {
                foreach (ChampFormat champ in format.ChampsFormat)
                {
                    if (!Regex.IsMatch(ligne.Substring(champ.Position, champ.Longueur), champ.Controle))
                    {
                        _erreur = ligne;
                        resultat = false;
                    }
                }
                return resultat;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "controletousChamps");
            }
        }

        /// <summary>
        /// Joins characters 1-2, 3-4 and 5-8 with '/' and hands the result to DateTime.Parse under
        /// the current culture, which decides which of the first two parts is the day. Blank or
        /// whitespace-only text counts as valid, and characters past the eighth are ignored. Null,
        /// text under 8 characters or an impossible date throws inside the inner try and comes back
        /// as false, not as an exception.
        /// </summary>
        public bool controlDate(string date)
        {
            bool resultat = true;
            try
            {
                try
                {
                    if (date.Trim() != string.Empty)
                    {
                        DateTime.Parse(date.Substring(0, 2) + "/" + date.Substring(2, 2) + "/" + date.Substring(4, 4));
                    }
                }
                catch
                {
                    _erreur = date;
                    resultat = false;
                }
                return resultat;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "controlDate");
            }
        }

        /// <summary>
        /// Parses under the current culture and copies the value to resultRetour only on success;
        /// on false, resultRetour keeps its prior value. Blank text passes as 0 only when
        /// videAccepte is set, and otherwise fails TryParse. With ctrlValPositif, "0" passes when
        /// zeroAccepte is true and fails when it is false, while "-1" fails either way. Without
        /// ctrlValPositif, any parsable value passes, negatives included.
        /// </summary>
        public bool ControlerDecimal(string valeur, ref decimal resultRetour, bool ctrlValPositif, bool zeroAccepte, bool videAccepte)
        {
            try
            {
                decimal valCtrl = 0;

                //Si le champ est vide
                if (videAccepte && valeur.Trim() == string.Empty)
                {
                    resultRetour = 0;
                    return true;
                }

                else if (!decimal.TryParse(valeur, out valCtrl))
                    return false;

                else
                {
                    //Si on doit controler que la valeur soit positive
                    if (ctrlValPositif)
                    {
                        //Zéro accepté
                        if (zeroAccepte && valCtrl < 0)
                            return false;

                        //Zéro pas accepté
                        if (!zeroAccepte && valCtrl <= 0)
                            return false;

                        resultRetour = valCtrl;
                    }

                    //Si on accepte les valeurs négatives
                    else
                        resultRetour = valCtrl;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ControlerDecimal");
            }
        }

        /// <summary>
        /// Any comma fails before parsing, whatever the culture's separators. Other text goes to
        /// decimal.TryParse under the current culture. Of the false results, only the comma case
        /// records _erreur.
        /// </summary>
        public bool controlDecimal(string champ)
        {
            bool resultat = false;
            try
            {
                if (champ.Contains(","))
                {
                    _erreur = champ;
                    return false;
                }
                decimal verif;
                resultat = decimal.TryParse(champ, out verif);
                return resultat;
            }
            catch (Exception ex)
            {
                _erreur = champ;
                throw new ArcanhException(ex, "controlDecimal");
            }
        }

        /// <summary>
        /// Any '+' or '-' anywhere fails, so only unsigned values pass. int.TryParse then rejects
        /// non-digits and values above int.MaxValue: "42" passes, while "+42" and "3000000000"
        /// fail.
        /// </summary>
        public bool controlInteger(string champ)
        {
            bool resultat = false;
            try
            {
                if (champ.Contains("-") || champ.Contains("+"))
                {
                    return false;
                }
                int verif = int.MinValue;
                if (int.TryParse(champ, out verif))
                {
                    resultat = true;
                }
                else
                {
                    _erreur = champ;
                    resultat = false;
                }
                return resultat;
            }
            catch (Exception ex)
            {
                _erreur = champ;
                throw new ArcanhException(ex, "controlInteger");
            }
        }

        /// <summary>
        /// Follows the same rules as ControlerDecimal, with suppZero in the role of ctrlValPositif
        /// and no allowance for blank text, so "" always fails.
        /// </summary>
        public bool ControlerInteger(string valCtrl, ref int resultRetour, bool suppZero, bool zeroAccepte)
        {
            try
            {
                int integer = 0;
                if (!int.TryParse(valCtrl, out integer))
                {
                    return false;
                }
                else
                {
                    //Si on doit supprimer les valeurs négatives
                    if (suppZero)
                    {
                        //Zéro accepté
                        if (zeroAccepte && integer < 0)
                            return false;

                        //Zéro pas accepté
                        if (!zeroAccepte && integer <= 0)
                            return false;

                        resultRetour = integer;
                    }

                    //Si on accepte les valeurs négatives
                    else
                        resultRetour = integer;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ControlerInteger");
            }
        }

        /// <summary>
        /// Only null and the empty string fail; whitespace-only text passes.
        /// </summary>
        public bool controlChampNonNull(string Champ)
        {
            bool resultat = true;
            try
            {
                if (string.IsNullOrEmpty(Champ))
                {
                    _erreur = Champ;
                    resultat = false;
                }
                return resultat;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "controlChampNonNull");
            }
        }

        /// <summary>
        /// Returns 0 when the dates are equal, 1 when dt1 is earlier and 2 when dt1 is later. A dt2
        /// left at default(DateTime) is tested before the "later" branch, so it gives 1, as if dt2
        /// came after dt1.
        /// </summary>
        public int controleDeuxDates(DateTime dt1, DateTime dt2)
        {
            int resultat = -1;
            try
            {
                if (dt1 == dt2) { resultat = 0; }
                else if (dt1 < dt2) { resultat = 1; }
                else if (new DateTime() == dt2) { resultat = 1; }
                else if (dt1 > dt2) { resultat = 2; }
                return resultat;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Accepts 9 characters, two digits or 2A/2B followed by seven digits, whose last digit
        /// equals the key CalcCleFiness computes from the first eight. b marks the value invalid,
        /// and the method returns its negation.
        /// </summary>
        public bool VerifFiness(string Finess)
        {
            bool b = false;
            int CleFinessCalc = 0;

            if (Finess.Length != 9 || !System.Text.RegularExpressions.Regex.IsMatch(Finess, @"^(\d{2}|[2][AB])\d{7}$"))
                b = true;
            else if (!int.TryParse(Finess.Substring(8, 1), out CleFinessCalc) || CalcCleFiness(Finess.Substring(0, 8)) != CleFinessCalc)
                b = true;

            // An invalid 9-character value is still accepted when the current Windows account
            // name, uppercased, starts with the fixed prefix and the user answers Yes. Values of
            // any other length never reach the prompt.
            if (b
                && Finess.Length == 9
                && System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToUpper().StartsWith("QUATEVIA")
                && System.Windows.Forms.MessageBox.Show(" **  MESSAGE SPECIAL QUE SI POSTE QUATEVIA :\n\n Le finess saisie n'est pas valide, voulez vous continuez pour vos test", "Finess invalide", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                b = false;

            return !b;
        }

        /// <summary>
        /// Computes a Luhn-style key after mapping A to 1 and B to 2. Digits in positions 2, 4, 6
        /// and 8 are doubled with their digits summed, odd positions add as they are, and the key
        /// is 10 minus the total's last digit, with 10 becoming 0. For 12345678 the terms are 1, 4,
        /// 3, 8, 5, 3, 7, 7, totalling 38, so the key is 2 and 123456782 passes.
        /// </summary>
        private int CalcCleFiness(string NFiness)
        {
            int CalcCle = 0, UnChiffreFiness = 0;

            NFiness = NFiness.Replace("A", "1").Replace("B", "2");
            for (int i = 1; i < 9; i++)
            {
                if (i % 2 == 0)
                {
                    UnChiffreFiness = Convert.ToInt32(NFiness[i - 1].ToString()) * 2;
                    CalcCle += UnChiffreFiness / 10 + UnChiffreFiness % 10;
                }
                else
                    CalcCle += Convert.ToInt32(NFiness[i - 1].ToString());
            }
            CalcCle = (10 - (CalcCle % 10));
            if (CalcCle == 10)
                CalcCle = 0;
            return CalcCle;
        }

        /// <summary>
        /// Adds one ERREUR row with the label and line wrapped in double quotes, and counts
        /// blocking rows in NombreErreurBloquante. Rows go in only while the table holds 65000 or
        /// fewer before the call. Beyond that, further errors are dropped without being counted,
        /// blocking ones included.
        /// </summary>
        public void AjouterErreurDsControl(ref dsControle dsctrl,string CodeControle, string LibControle, string LigneEnErreur
            , bool Bloquant,int nbligne)
        {
            try
            {
                if (dsctrl.ERREUR.Rows.Count <= 65000)
                {
                    dsControle.ERREURRow er = dsctrl.ERREUR.NewERREURRow();
                    er.CodeControle = CodeControle;
                    er.NomControle = "\"" + LibControle + "\"";
                    try
                    {
                        // VerifyXmlChars throws on characters XML cannot carry, so such a line is
                        // stored as a fixed message instead.
                        LigneEnErreur = System.Xml.XmlConvert.VerifyXmlChars(LigneEnErreur);
                    }
                    catch { LigneEnErreur = "La ligne en erreur contient des caractères invalides"; }
                    er.Erreur = "\"" + LigneEnErreur + "\"";
                    er.Bloquant = Bloquant;
                    er.NumeroLigne = nbligne;
                    dsctrl.ERREUR.Rows.Add(er);

                    if (Bloquant)
                        dsctrl.NombreErreurBloquante++;

                    // Fires when this call brings the table to exactly 65000 rows. A refusal at
                    // the prompt adds a final blocking row with NumeroLigne -1 and throws
                    // AnnulationImportException out to the caller.
                    if (dsctrl.ERREUR.Rows.Count == 65000)
                    {
                        if (!MessageEnc.MessageAsk("Import", "Le fichier contient plus de 65000 erreurs.\n\nVoulez vous poursuivre l'import ?\n\nNb : Les erreurs supplémentaires ne seront pas affichées dans le rapport des erreurs."))
                        {
                            er = dsctrl.ERREUR.NewERREURRow();
                            er.CodeControle = "";
                            er.NomControle = "Import interrompu";
                            er.Erreur = "Import interrompu par l'utilisateur";
                            er.Bloquant = true;
                            er.NumeroLigne = -1;
                            dsctrl.ERREUR.Rows.Add(er);
                            throw new AnnulationImportException("Import annulé.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds one RAPPORT row and one DATA_RAPPORT row per data row, linked by NumRapport in
        /// CodeRapport. Only the first four columns are carried: captions for the headers, ToString
        /// for the values. A table without columns throws on Columns[0] and is wrapped.
        /// </summary>
        public void AjouterRapportDsControl(ref dsControle dsctrl, Rapport rapport)
        {
            try
            {
                dsControle.RAPPORTRow r = dsctrl.RAPPORT.NewRAPPORTRow();
                r.NumRapport = rapport.NumRapport;
                r.Description = rapport.Description;
                r.PiedDePage = rapport.PiedDePage;
                r.Col1Nom = rapport.DonneesRapport.Columns[0].Caption;
                if (rapport.DonneesRapport.Columns.Count > 1)
                    r.Col2Nom = rapport.DonneesRapport.Columns[1].Caption;
                if (rapport.DonneesRapport.Columns.Count > 2)
                    r.Col3Nom = rapport.DonneesRapport.Columns[2].Caption;
                if (rapport.DonneesRapport.Columns.Count > 3)
                    r.Col4Nom = rapport.DonneesRapport.Columns[3].Caption;

                dsctrl.RAPPORT.Rows.Add(r);

                foreach (System.Data.DataRow ligne in rapport.DonneesRapport.Rows)
                {
                    dsControle.DATA_RAPPORTRow data = dsctrl.DATA_RAPPORT.NewDATA_RAPPORTRow();
                    data.CodeRapport = rapport.NumRapport;
                    data.Col1Valeur = ligne[0].ToString();
                    if (rapport.DonneesRapport.Columns.Count > 1)
                        data.Col2Valeur = ligne[1].ToString();
                    if (rapport.DonneesRapport.Columns.Count > 2)
                        data.Col3Valeur = ligne[2].ToString();
                    if (rapport.DonneesRapport.Columns.Count > 3)
                        data.Col4Valeur = ligne[3].ToString();

                    dsctrl.DATA_RAPPORT.Rows.Add(data);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "AjouterRapportDsControl");
            }
        }

        /// <summary>
        /// Requires IdFichier to be 0 or more. It builds one ERREUR_SYNTHESE row per distinct
        /// CodeControle, taking the label and blocking flag from the first row met for that code.
        /// </summary>
        public void EnregistrerDsControl(dsControle dsctrl, bool erreursBloquantes, int nbLigneFichier)
        {
            try
            {
                if (dsctrl.IdFichier < 0)
                {
                    throw new Exception("Id de fichier non renseigné");
                }

                if (!ControlerSrv.ImportClasseur)
                {
                    // An empty filter selects every row, and sorting puts equal codes next to each
                    // other. The grouping relies on this, since the count restarts whenever the
                    // code changes.
                    DataRow[] resultats = dsctrl.ERREUR.Select("", "CodeControle");

                    string ctrlEncours = "";
                    dsControle.ERREUR_SYNTHESERow er = dsctrl.ERREUR_SYNTHESE.NewERREUR_SYNTHESERow();
                    int nb = 0;
                    foreach (DataRow ctrl in resultats)
                    {
                        //synthese du code controle
                        if (ctrlEncours != Convert.ToString(ctrl[dsctrl.ERREUR.CodeControleColumn]))
                        {
                            ctrlEncours = Convert.ToString(ctrl[dsctrl.ERREUR.CodeControleColumn]);
                            nb = 1;
                            er = dsctrl.ERREUR_SYNTHESE.NewERREUR_SYNTHESERow();
                            er.Code = ctrlEncours;
                            er.Libelle = Convert.ToString(ctrl[dsctrl.ERREUR.NomControleColumn]);
                            er.NbErreur = Convert.ToInt32(nb);
                            // The rate is the count over nbLigneFichier, times 100, with two
                            // decimals: 3 errors in a 200-line file give 0.015, shown as "1.50 %".
                            // A zero line count leaves "0.00 %" instead of dividing.
                            decimal taux = 0;
                            if (nbLigneFichier != 0)
                            { taux = (Convert.ToDecimal(er.NbErreur) / nbLigneFichier); }
                            er.Taux = (taux * 100).ToString("0.00") + " %";
                            er.Bloquant = Convert.ToBoolean(ctrl[dsctrl.ERREUR.BloquantColumn]);
                            dsctrl.ERREUR_SYNTHESE.Rows.Add(er);
                        }
                        //Build du résuté de la synthèse
                        else
                        {
                            // For a repeated code, the summary row already in the table is updated
                            // in place, so it ends with the whole group's count and rate.
                            nb = nb + 1;
                            er.NbErreur = Convert.ToInt32(nb);
                            decimal taux = 0;
                            if (nbLigneFichier != 0)
                            { taux = (Convert.ToDecimal(er.NbErreur) / nbLigneFichier); }
                            er.Taux = (taux * 100).ToString("0.00") + " %";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerDsControl");
            }
        }

    }
}
