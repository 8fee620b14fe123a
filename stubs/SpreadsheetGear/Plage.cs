// Remplacement de SpreadsheetGear au-dessus d'EPPlus 4.5 : plage de cellules (IRange) et validation (IValidation).
// Indices 0-based ; Formula/FormulaR1C1 rendent « =… » pour une formule et le texte de la constante sinon ;
// un texte écrit qui se lit comme un nombre dans la culture du jeu de classeurs devient un nombre.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using OfficeOpenXml;
using OfficeOpenXml.DataValidation;
using OfficeOpenXml.DataValidation.Contracts;
using OfficeOpenXml.DataValidation.Formulas.Contracts;

namespace SpreadsheetGear
{
    /// <summary>
    /// Maps SpreadsheetGear ranges onto EPPlus cells, keeping 0-based bounds and converting them to
    /// EPPlus's 1-based indices at each cell access. Reads go through Workbook.CalculerSiBesoin, so
    /// a formula cell read after a write can be recalculated first. Writes of contents end with
    /// MarquerModifie, which lets later reads recalculate. Validations are looked up cell by cell
    /// and checked against the cell's current value.
    /// </summary>
    internal enum GenrePlage { Cellules, Lignes, Colonnes }

    internal class Plage : IRange
    {
        private const int LIGNE_MAXI = ExcelPackage.MaxRows - 1;
        private const int COLONNE_MAXI = ExcelPackage.MaxColumns - 1;

        internal readonly Worksheet Feuille;
        internal readonly int L1, C1, L2, C2;
        private readonly GenrePlage _genre;

        internal Plage(Worksheet feuille, int l1, int c1, int l2, int c2) : this(feuille, l1, c1, l2, c2, GenrePlage.Cellules) { }

        internal Plage(Worksheet feuille, int l1, int c1, int l2, int c2, GenrePlage genre)
        {
            // Une plage donnée à l'envers (fin avant début) désigne les mêmes cellules, comme dans Excel.
            L1 = Math.Min(l1, l2); C1 = Math.Min(c1, c2); L2 = Math.Max(l1, l2); C2 = Math.Max(c1, c2);
            if (L1 < 0 || C1 < 0 || L2 > LIGNE_MAXI || C2 > COLONNE_MAXI)
                throw new ArgumentOutOfRangeException("plage", "Plage invalide : " + l1 + "," + c1 + "," + l2 + "," + c2);
            Feuille = feuille;
            _genre = genre;
        }

        private ExcelWorksheet F { get { return Feuille.Feuille; } }
        private CultureInfo Culture { get { return Feuille.Classeur.Jeu.Culture; } }
        private ExcelRange Cellule(int l, int c) { return F.Cells[l + 1, c + 1]; }
        private bool Unique { get { return L1 == L2 && C1 == C2; } }
        private bool LignesEntieres { get { return C1 == 0 && C2 == COLONNE_MAXI; } }
        private bool ColonnesEntieres { get { return L1 == 0 && L2 == LIGNE_MAXI; } }
        internal int NbColonnes { get { return C2 - C1 + 1; } }
        internal bool Contient(int l, int c) { return l >= L1 && l <= L2 && c >= C1 && c <= C2; }

        #region Navigation

        public IRange this[int ligne, int colonne] { get { return new Plage(Feuille, L1 + ligne, C1 + colonne, L1 + ligne, C1 + colonne); } }
        public IRange this[int ligne1, int colonne1, int ligne2, int colonne2]
        {
            get { return new Plage(Feuille, L1 + ligne1, C1 + colonne1, L1 + ligne2, C1 + colonne2); }
        }
        public IRange this[string adresse] { get { return Resoudre(Feuille, adresse); } }
        public IRange Cells { get { return this; } }
        public IRange Columns { get { return new Plage(Feuille, L1, C1, L2, C2, GenrePlage.Colonnes); } }
        public IRange EntireRow { get { return new Plage(Feuille, L1, 0, L2, COLONNE_MAXI, GenrePlage.Lignes); } }
        public IRange EntireColumn { get { return new Plage(Feuille, 0, C1, LIGNE_MAXI, C2, GenrePlage.Colonnes); } }
        public IWorksheet Worksheet { get { return Feuille; } }
        public int Row { get { return L1; } }
        public int Column { get { return C1; } }
        public int RowCount { get { return L2 - L1 + 1; } }

        public IRange MergeArea
        {
            get
            {
                string fusion = F.MergedCells[L1 + 1, C1 + 1];
                if (fusion == null) return new Plage(Feuille, L1, C1, L1, C1);
                ExcelAddressBase a = new ExcelAddressBase(fusion);
                return new Plage(Feuille, a.Start.Row - 1, a.Start.Column - 1, a.End.Row - 1, a.End.Column - 1);
            }
        }

        public bool MergeCells { get { return F.MergedCells[L1 + 1, C1 + 1] != null; } }

        public string Address
        {
            get
            {
                if (_genre == GenrePlage.Lignes && LignesEntieres) return "$" + (L1 + 1) + ":$" + (L2 + 1);
                if (_genre == GenrePlage.Colonnes && ColonnesEntieres) return "$" + NomColonne(C1) + ":$" + NomColonne(C2);
                string adresse = "$" + NomColonne(C1) + "$" + (L1 + 1);
                return Unique ? adresse : adresse + ":$" + NomColonne(C2) + "$" + (L2 + 1);
            }
        }

        /// <summary>Adresse sans « $ » (pour la vue de la feuille dans le fichier).</summary>
        internal string AdresseRelative { get { return Address.Replace("$", ""); } }

        internal static string NomColonne(int colonne)
        {
            string nom = "";
            for (int n = colonne + 1; n > 0; n = (n - 1) / 26) nom = (char)('A' + (n - 1) % 26) + nom;
            return nom;
        }

        /// <summary>Lit une adresse de cellule « A1 » / « $A$1 » en indices 0-based.</summary>
        internal static bool LireAdresse(string adresse, out int ligne, out int colonne)
        {
            ligne = colonne = 0;
            if (string.IsNullOrEmpty(adresse) || !ExcelCellBase.IsValidCellAddress(adresse.Replace("$", ""))) return false;
            ExcelCellAddress a = new ExcelCellAddress(adresse.Replace("$", ""));
            ligne = a.Row - 1;
            colonne = a.Column - 1;
            return true;
        }

        /// <summary>Adresse absolue sur la feuille : « O6 », « $A$1:$C$9 », « Feuille!A1:A5 » ou nom défini.</summary>
        internal static Plage Resoudre(Worksheet feuille, string adresse)
        {
            adresse = adresse.Trim();
            ExcelWorkbook classeur = feuille.Classeur.Paquet.Workbook;
            ExcelNamedRange nom = feuille.Feuille.Names.ContainsKey(adresse) ? feuille.Feuille.Names[adresse]
                                : classeur.Names.ContainsKey(adresse) ? classeur.Names[adresse] : null;
            if (nom != null)
            {
                Worksheet cible = nom.Worksheet != null ? feuille.Classeur.Enveloppe(nom.Worksheet) : feuille;
                return new Plage(cible, nom.Start.Row - 1, nom.Start.Column - 1, nom.End.Row - 1, nom.End.Column - 1);
            }
            int separateur = adresse.LastIndexOf('!');
            if (separateur > 0)
            {
                string nomFeuille = adresse.Substring(0, separateur).Trim('\'');
                feuille = (Worksheet)((IWorksheets)feuille.Classeur)[nomFeuille];
                if (feuille == null) throw new ArgumentException("Feuille introuvable : " + nomFeuille);
                adresse = adresse.Substring(separateur + 1);
            }
            if (!ExcelCellBase.IsValidAddress(adresse)) throw new ArgumentException("Adresse invalide : " + adresse);
            ExcelAddressBase a = new ExcelAddressBase(adresse);
            return new Plage(feuille, a.Start.Row - 1, a.Start.Column - 1, a.End.Row - 1, a.End.Column - 1);
        }

        public IEnumerator GetEnumerator()
        {
            for (int l = L1; l <= L2; l++)
                for (int c = C1; c <= C2; c++)
                    yield return new Plage(Feuille, l, c, l, c);
        }

        /// <summary>Cellules de la plage limitées à la zone utilisée, plus un représentant de la partie au-delà.</summary>
        private IEnumerable<Plage> CellulesUtilisees()
        {
            int l2 = Math.Min(L2, Feuille.DerniereLigne), c2 = Math.Min(C2, Feuille.DerniereColonne);
            for (int l = L1; l <= l2; l++)
                for (int c = C1; c <= c2; c++)
                    yield return new Plage(Feuille, l, c, l, c);
            if (l2 < L2 || c2 < C2) yield return new Plage(Feuille, L2, C2, L2, C2);
        }

        #endregion

        #region Valeurs et formules

        internal static object Normaliser(object valeur)
        {
            if (valeur == null) return null;
            string texte = valeur as string;
            if (texte != null) return texte.Length == 0 ? null : texte;
            if (valeur is DateTime) return ((DateTime)valeur).ToOADate();
            if (valeur is bool || valeur is double || !(valeur.GetType().IsPrimitive || valeur is decimal)) return valeur;
            return Convert.ToDouble(valeur, CultureInfo.InvariantCulture);
        }

        /// <summary>Valeur d'une cellule (recalculée en calcul automatique si besoin).</summary>
        internal object Valeur(int l, int c)
        {
            Feuille.Classeur.CalculerSiBesoin(Feuille, l, c);
            return Normaliser(F.GetValue(l + 1, c + 1));
        }

        /// <summary>Texte affiché de la cellule, mis en forme dans la culture du jeu de classeurs.</summary>
        internal string Texte(int l, int c)
        {
            object valeur = Valeur(l, c);
            if (valeur == null) return "";
            if (valeur is string) return (string)valeur;
            CultureInfo avant = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = Culture;
            try { return Cellule(l, c).Text; }
            finally { Thread.CurrentThread.CurrentCulture = avant; }
        }

        /// <summary>Formule (« =… ») ou texte de la constante ; en saisie : séparateurs de la culture et pourcentages.</summary>
        internal string TexteFormule(int l, int c, bool saisie, bool r1c1)
        {
            ExcelRange cellule = Cellule(l, c);
            string formule = r1c1 ? cellule.FormulaR1C1 : cellule.Formula;
            if (!string.IsNullOrEmpty(formule)) return "=" + (saisie ? Convertir(formule, true) : formule);
            object valeur = Normaliser(F.GetValue(l + 1, c + 1));
            if (valeur is double)
            {
                double nombre = (double)valeur;
                NumberFormatType type = saisie ? TypeFormat(cellule.Style.Numberformat.Format) : NumberFormatType.General;
                if (type == NumberFormatType.Percent) return (nombre * 100).ToString(Culture) + "%";
                if (type == NumberFormatType.Date) return DateTime.FromOADate(nombre).ToString("d", Culture);
                if (type == NumberFormatType.DateTime) return DateTime.FromOADate(nombre).ToString("g", Culture);
                return nombre.ToString(Culture);
            }
            if (valeur is bool) return (bool)valeur ? "TRUE" : "FALSE";
            return valeur == null ? "" : valeur.ToString();
        }

        /// <summary>Écrit une entrée comme au clavier : « =… » formule, nombre (ou pourcentage) de la culture, sinon texte.</summary>
        internal void Saisir(int l, int c, string texte, bool saisie, bool r1c1)
        {
            ExcelRange cellule = Cellule(l, c);
            if (string.IsNullOrEmpty(texte))
            {
                cellule.Value = null;
            }
            else if (texte.Length > 1 && texte[0] == '=')
            {
                string formule = saisie ? Convertir(texte.Substring(1), false) : texte.Substring(1);
                if (r1c1) cellule.FormulaR1C1 = formule;
                else cellule.Formula = formule;
            }
            else
            {
                string format = cellule.Style.Numberformat.Format;
                NumberFormatType type = TypeFormat(format);
                string t = texte.Trim();
                bool pourcent = t.EndsWith("%");
                if (pourcent) t = t.TrimEnd('%');
                // séparateur de milliers de la culture : une espace (fr-FR), tapée comme espace ordinaire ou insécable
                if (Culture.NumberFormat.NumberGroupSeparator.Trim().Length == 0) t = new string(t.Where(ch => !char.IsWhiteSpace(ch)).ToArray());
                double nombre;
                DateTime date;
                if (format != "@" && double.TryParse(t, NumberStyles.Float, Culture, out nombre))
                    cellule.Value = pourcent || (saisie && type == NumberFormatType.Percent) ? nombre / 100 : nombre;
                else if ((type == NumberFormatType.Date || type == NumberFormatType.DateTime) && DateTime.TryParse(texte, Culture, DateTimeStyles.None, out date))
                    cellule.Value = date.ToOADate();
                else
                    cellule.Value = texte;
            }
        }

        /// <summary>Passe une formule de la forme EPPlus (« , » et « . ») à celle de la culture (« ; » et « , ») ou l'inverse.</summary>
        private string Convertir(string formule, bool versCulture)
        {
            if (Culture.NumberFormat.NumberDecimalSeparator != ",") return formule;
            StringBuilder resultat = new StringBuilder(formule.Length);
            char guillemet = '\0';
            foreach (char ch in formule)
            {
                if (guillemet != '\0') { if (ch == guillemet) guillemet = '\0'; resultat.Append(ch); }
                else if (ch == '"' || ch == '\'') { guillemet = ch; resultat.Append(ch); }
                else if (versCulture) resultat.Append(ch == ',' ? ';' : ch == '.' ? ',' : ch);
                else resultat.Append(ch == ',' ? '.' : ch == ';' ? ',' : ch);
            }
            return resultat.ToString();
        }

        public string Text { get { return Texte(L1, C1); } }
        public string Entry { get { return TexteFormule(L1, C1, true, false); } }

        public object Value
        {
            get
            {
                if (Unique) return Valeur(L1, C1);
                object[,] valeurs = new object[RowCount, NbColonnes];
                for (int l = L1; l <= L2; l++)
                    for (int c = C1; c <= C2; c++)
                        valeurs[l - L1, c - C1] = Valeur(l, c);
                return valeurs;
            }
            set
            {
                object[,] valeurs = value as object[,];
                for (int l = L1; l <= L2; l++)
                    for (int c = C1; c <= C2; c++)
                        Ecrire(l, c, valeurs != null ? valeurs[l - L1, c - C1] : value);
                Feuille.Classeur.MarquerModifie();
            }
        }

        private void Ecrire(int l, int c, object valeur)
        {
            string texte = valeur as string;
            if (texte != null && !texte.StartsWith("=")) Saisir(l, c, texte, false, false);
            else Cellule(l, c).Value = Normaliser(valeur);
        }

        public string Formula
        {
            get { return TexteFormule(L1, C1, false, false); }
            set { PourChaqueCellule((l, c) => Saisir(l, c, value, false, false)); }
        }

        public string FormulaR1C1
        {
            get { return TexteFormule(L1, C1, false, true); }
            set { PourChaqueCellule((l, c) => Saisir(l, c, value, false, true)); }
        }

        private void PourChaqueCellule(Action<int, int> action)
        {
            for (int l = L1; l <= L2; l++)
                for (int c = C1; c <= C2; c++)
                    action(l, c);
            Feuille.Classeur.MarquerModifie();
        }

        public void ClearContents()
        {
            int l2 = Math.Min(L2, Feuille.DerniereLigne), c2 = Math.Min(C2, Feuille.DerniereColonne);
            for (int l = L1; l <= l2; l++)
                for (int c = C1; c <= c2; c++)
                    if (F.GetValue(l + 1, c + 1) != null || Cellule(l, c).Formula.Length > 0)
                        Cellule(l, c).Value = null;
            Feuille.Classeur.MarquerModifie();
        }

        #endregion

        #region Format, verrouillage, masquage

        public string NumberFormat { get { return Cellule(L1, C1).Style.Numberformat.Format; } }
        public NumberFormatType NumberFormatType { get { return TypeFormat(NumberFormat); } }

        internal static NumberFormatType TypeFormat(string format)
        {
            if (string.IsNullOrEmpty(format) || format.Equals("General", StringComparison.OrdinalIgnoreCase)) return NumberFormatType.General;
            if (format == "@") return NumberFormatType.Text;
            string f = Regex.Replace(format, "\"[^\"]*\"|\\\\.|\\[[^\\]]*\\]|_.|\\*.", "").Split(';')[0].ToLowerInvariant();
            if (f.Contains("%")) return NumberFormatType.Percent;
            if (f.Contains("e+") || f.Contains("e-")) return NumberFormatType.Scientific;
            bool date = f.IndexOfAny(new[] { 'y', 'd' }) >= 0, heure = f.IndexOfAny(new[] { 'h', 's' }) >= 0;
            if (date || heure || f.Contains("m"))
                return date && heure ? NumberFormatType.DateTime : heure ? NumberFormatType.Time : NumberFormatType.Date;
            if (f.Contains("?/")) return NumberFormatType.Fraction;
            if (format.IndexOfAny(new[] { '$', '€', '£' }) >= 0) return NumberFormatType.Currency;
            return f.IndexOfAny(new[] { '0', '#' }) >= 0 ? NumberFormatType.Number : NumberFormatType.General;
        }

        /// <summary>Plage de plusieurs cellules : vrai si toutes sont verrouillées.</summary>
        public bool Locked
        {
            get { return Unique ? Cellule(L1, C1).Style.Locked : CellulesUtilisees().All(p => p.Locked); }
            set
            {
                if (LignesEntieres)
                {
                    F.Cells[L1 + 1, 1, L2 + 1, ExcelPackage.MaxColumns].Style.Locked = value;
                }
                else if (ColonnesEntieres)
                {
                    for (int c = C1; c <= C2; c++) F.Column(c + 1).Style.Locked = value;
                    if (Feuille.DerniereLigne >= 0) F.Cells[1, C1 + 1, Feuille.DerniereLigne + 1, C2 + 1].Style.Locked = value;
                }
                else
                {
                    F.Cells[L1 + 1, C1 + 1, L2 + 1, C2 + 1].Style.Locked = value;
                }
            }
        }

        /// <summary>Vrai si toutes les cellules ont le même état de verrouillage.</summary>
        public bool LockedDefined
        {
            get { return CellulesUtilisees().Select(p => p.Locked).Distinct().Count() == 1; }
        }

        /// <summary>Lignes (ou colonnes pour EntireColumn/Columns) toutes masquées.</summary>
        public bool Hidden
        {
            get
            {
                if (_genre == GenrePlage.Colonnes)
                {
                    for (int c = C1; c <= C2; c++) if (!F.Column(c + 1).Hidden) return false;
                    return true;
                }
                for (int l = L1; l <= L2; l++) if (!F.Row(l + 1).Hidden) return false;
                return true;
            }
            set
            {
                if (_genre == GenrePlage.Colonnes)
                    for (int c = C1; c <= C2; c++) F.Column(c + 1).Hidden = value;
                else
                    for (int l = L1; l <= L2; l++) F.Row(l + 1).Hidden = value;
                Feuille.Classeur.Signaler(Changement.Contenu);
            }
        }

        public IInterior Interior { get { return new Interieur(Cellule(L1, C1).Style.Fill); } }

        #endregion

        #region Copie, sélection

        /// <summary>
        /// Copie vers la destination ; une destination multiple de la source est pavée par la source,
        /// sinon la source est collée à partir du coin de la destination. Source et destination peuvent se chevaucher
        /// et appartenir à deux classeurs.
        /// </summary>
        public void Copy(IRange destination, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose)
        {
            // In this stub, pasteOperation, skipBlanks and transpose are ignored. SpreadsheetGear,
            // by contrast, combines values by the paste operation, skips blank source cells when
            // asked and transposes rows and columns when asked.
            Plage cible = (Plage)destination;
            int nbLignes = RowCount, nbColonnes = NbColonnes;
            int fois1 = cible.RowCount % nbLignes == 0 ? cible.RowCount / nbLignes : 1;
            int fois2 = cible.NbColonnes % nbColonnes == 0 ? cible.NbColonnes / nbColonnes : 1;
            for (int i = 0; i < fois1; i++)
                for (int j = 0; j < fois2; j++)
                    CopierBloc(cible.Feuille, cible.L1 + i * nbLignes, cible.C1 + j * nbColonnes, pasteType);
            cible.Feuille.Classeur.MarquerModifie();
        }

        private void CopierBloc(Worksheet cible, int ligne, int colonne, PasteType type)
        {
            ExcelWorksheet f = cible.Feuille;
            if (type == PasteType.All)
            {
                F.Cells[L1 + 1, C1 + 1, L2 + 1, C2 + 1].Copy(f.Cells[ligne + 1, colonne + 1]);
            }
            else if (type == PasteType.Formats)
            {
                // EPPlus copie tout : on garde le contenu de la destination et on le remet après la copie.
                List<object[]> contenu = new List<object[]>();
                for (int l = 0; l < RowCount; l++)
                    for (int c = 0; c < NbColonnes; c++)
                        contenu.Add(new object[] { l, c, f.Cells[ligne + l + 1, colonne + c + 1].Formula, f.GetValue(ligne + l + 1, colonne + c + 1) });
                F.Cells[L1 + 1, C1 + 1, L2 + 1, C2 + 1].Copy(f.Cells[ligne + 1, colonne + 1]);
                foreach (object[] cellule in contenu)
                {
                    ExcelRange x = f.Cells[ligne + (int)cellule[0] + 1, colonne + (int)cellule[1] + 1];
                    if (((string)cellule[2]).Length > 0) x.Formula = (string)cellule[2];
                    else x.Value = cellule[3];
                }
            }
            else
            {
                for (int l = 0; l < RowCount; l++)
                    for (int c = 0; c < NbColonnes; c++)
                    {
                        ExcelRange x = f.Cells[ligne + l + 1, colonne + c + 1];
                        string formule = type == PasteType.Formulas ? Cellule(L1 + l, C1 + c).FormulaR1C1 : "";
                        if (formule.Length > 0) x.FormulaR1C1 = formule;
                        else x.Value = Valeur(L1 + l, C1 + c);
                    }
            }
        }

        public void Select()
        {
            Feuille.Fenetre.Selection = new Plage(Feuille, L1, C1, L2, C2);
            Feuille.Fenetre.CelluleActive = new Plage(Feuille, L1, C1, L1, C1);
            Feuille.Classeur.Signaler(Changement.Selection);
        }

        /// <summary>Rend la cellule active (la vue valide d'abord la saisie en cours).</summary>
        public void Activate()
        {
            Feuille.Classeur.Signaler(Changement.Activation);
            FenetreFeuille fenetre = Feuille.Fenetre;
            fenetre.CelluleActive = new Plage(Feuille, L1, C1, L1, C1);
            if (!fenetre.Selection.Contient(L1, C1)) fenetre.Selection = fenetre.CelluleActive;
        }

        #endregion

        #region Validation

        private IExcelDataValidation ChercherValidation(int l, int c)
        {
            foreach (IExcelDataValidation validation in F.DataValidations)
                foreach (string partie in validation.Address.Address.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    ExcelAddressBase a = new ExcelAddressBase(partie);
                    if (l + 1 >= a.Start.Row && l + 1 <= a.End.Row && c + 1 >= a.Start.Column && c + 1 <= a.End.Column) return validation;
                }
            return null;
        }

        public bool HasValidation { get { return ChercherValidation(L1, C1) != null; } }

        /// <summary>Vrai si toutes les cellules portent la même validation.</summary>
        public bool ValidationDefined
        {
            get
            {
                IExcelDataValidation validation = ChercherValidation(L1, C1);
                return validation != null && CellulesUtilisees().All(p => ChercherValidation(p.L1, p.C1) == validation);
            }
        }

        public IValidation Validation
        {
            get
            {
                IExcelDataValidation validation = ChercherValidation(L1, C1);
                return validation == null ? null : new Validation(new Plage(Feuille, L1, C1, L1, C1), validation);
            }
        }

        #endregion
    }

    /// <summary>Fond d'une cellule, ramené à la palette Excel par défaut.</summary>
    internal class Interieur : IInterior
    {
        private static readonly int[] PALETTE =
        {
            0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF, 0x800000, 0x008000, 0x000080, 0x808000,
            0x800080, 0x008080, 0xC0C0C0, 0x808080, 0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF,
            0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF, 0x800080, 0x800000, 0x008080, 0x0000FF, 0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99,
            0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99, 0x3366FF, 0x33CCCC, 0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696,
            0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333
        };
        private readonly OfficeOpenXml.Style.ExcelFill _fond;

        internal Interieur(OfficeOpenXml.Style.ExcelFill fond) { _fond = fond; }

        public int ColorIndex
        {
            get
            {
                if (_fond.PatternType == OfficeOpenXml.Style.ExcelFillStyle.None) return -4142;
                // In this stub, colours are matched against a fixed default palette, whereas
                // SpreadsheetGear resolves ColorIndex against the workbook's own colour palette,
                // which can be changed.
                if (_fond.BackgroundColor.Indexed >= 8 && _fond.BackgroundColor.Indexed < 64) return _fond.BackgroundColor.Indexed - 7;
                int rgb;
                string argb = _fond.BackgroundColor.Rgb;
                if (string.IsNullOrEmpty(argb) || !int.TryParse(argb.Substring(argb.Length - 6), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb)) return -4142;
                int meilleur = 0, ecart = int.MaxValue;
                for (int i = 0; i < PALETTE.Length; i++)
                {
                    int r = ((rgb >> 16) & 255) - ((PALETTE[i] >> 16) & 255), v = ((rgb >> 8) & 255) - ((PALETTE[i] >> 8) & 255), b = (rgb & 255) - (PALETTE[i] & 255);
                    if (r * r + v * v + b * b < ecart) { ecart = r * r + v * v + b * b; meilleur = i; }
                }
                return meilleur + 1;
            }
        }
    }

    /// <summary>Validation d'une cellule, évaluée sur sa valeur actuelle.</summary>
    internal class Validation : IValidation
    {
        private readonly Plage _cellule;
        private readonly IExcelDataValidation _validation;

        internal Validation(Plage cellule, IExcelDataValidation validation)
        {
            _cellule = cellule;
            _validation = validation;
        }

        public ValidationType Type
        {
            get
            {
                switch (_validation.ValidationType.Type)
                {
                    case eDataValidationType.Whole: return ValidationType.WholeNumber;
                    case eDataValidationType.Decimal: return ValidationType.Decimal;
                    case eDataValidationType.List: return ValidationType.List;
                    case eDataValidationType.DateTime: return ValidationType.Date;
                    case eDataValidationType.Time: return ValidationType.Time;
                    case eDataValidationType.TextLength: return ValidationType.TextLength;
                    case eDataValidationType.Custom: return ValidationType.Custom;
                    default: return ValidationType.Any;
                }
            }
        }

        public string ErrorMessage { get { return _validation.Error; } }

        private IExcelDataValidationFormula Formule(int numero)
        {
            if (_validation is IExcelDataValidationInt)
                return numero == 1 ? ((IExcelDataValidationInt)_validation).Formula : ((IExcelDataValidationInt)_validation).Formula2;
            if (_validation is IExcelDataValidationDecimal)
                return numero == 1 ? ((IExcelDataValidationDecimal)_validation).Formula : ((IExcelDataValidationDecimal)_validation).Formula2;
            if (_validation is IExcelDataValidationDateTime)
                return numero == 1 ? ((IExcelDataValidationDateTime)_validation).Formula : ((IExcelDataValidationDateTime)_validation).Formula2;
            if (numero != 1) return null;
            if (_validation is IExcelDataValidationList) return ((IExcelDataValidationList)_validation).Formula;
            if (_validation is IExcelDataValidationCustom) return ((IExcelDataValidationCustom)_validation).Formula;
            return null;
        }

        /// <summary>« =formule », ou la constante (liste : valeurs séparées par des virgules).</summary>
        public string Formula1
        {
            get
            {
                IExcelDataValidationFormula formule = Formule(1);
                if (formule == null) return "";
                if (!string.IsNullOrEmpty(formule.ExcelFormula)) return "=" + formule.ExcelFormula;
                if (formule is IExcelDataValidationFormulaList) return string.Join(",", ((IExcelDataValidationFormulaList)formule).Values);
                double? nombre = Nombre(formule);
                return nombre.HasValue ? nombre.Value.ToString(CultureInfo.InvariantCulture) : "";
            }
        }

        private double? Nombre(IExcelDataValidationFormula formule)
        {
            if (formule == null) return null;
            if (!string.IsNullOrEmpty(formule.ExcelFormula))
            {
                object resultat;
                try { resultat = Plage.Normaliser(_cellule.Feuille.Feuille.Calculate(formule.ExcelFormula)); }
                catch (Exception) { return null; } // borne que le moteur ne sait pas évaluer : non contrôlée
                return resultat is double ? (double?)resultat : null;
            }
            if (formule is IExcelDataValidationFormulaDecimal) return ((IExcelDataValidationFormulaDecimal)formule).Value;
            if (formule is IExcelDataValidationFormulaInt) return ((IExcelDataValidationFormulaInt)formule).Value;
            if (formule is IExcelDataValidationFormulaDateTime)
            {
                DateTime? date = ((IExcelDataValidationFormulaDateTime)formule).Value;
                return date.HasValue ? date.Value.ToOADate() : (double?)null;
            }
            return null;
        }

        private bool Comparer(double x)
        {
            double? a = Nombre(Formule(1)), b = Nombre(Formule(2));
            if (!a.HasValue) return true;
            IExcelDataValidationWithOperator avecOperateur = _validation as IExcelDataValidationWithOperator;
            switch (avecOperateur == null ? ExcelDataValidationOperator.between : avecOperateur.Operator)
            {
                case ExcelDataValidationOperator.equal: return x == a;
                case ExcelDataValidationOperator.notEqual: return x != a;
                case ExcelDataValidationOperator.greaterThan: return x > a;
                case ExcelDataValidationOperator.greaterThanOrEqual: return x >= a;
                case ExcelDataValidationOperator.lessThan: return x < a;
                case ExcelDataValidationOperator.lessThanOrEqual: return x <= a;
                case ExcelDataValidationOperator.notBetween: return x < a || (b.HasValue && x > b);
                default: return x >= a && (!b.HasValue || x <= b);
            }
        }

        private IEnumerable<string> ElementsListe()
        {
            IExcelDataValidationFormulaList liste = ((IExcelDataValidationList)_validation).Formula;
            if (string.IsNullOrEmpty(liste.ExcelFormula)) return liste.Values;
            return Plage.Resoudre(_cellule.Feuille, liste.ExcelFormula).Cast<Plage>().Select(p => p.Text);
        }

        /// <summary>Vrai si la valeur actuelle de la cellule satisfait la validation.</summary>
        public bool Value
        {
            get
            {
                object valeur = _cellule.Valeur(_cellule.L1, _cellule.C1);
                if (valeur == null) return _validation.AllowBlank ?? true;
                switch (Type)
                {
                    case ValidationType.Any:
                    // In this stub, a time validation always passes, unlike SpreadsheetGear, which
                    // checks the cell's time value against the validation's bounds and operator.
                    case ValidationType.Time:
                        return true;
                    case ValidationType.List:
                        return ElementsListe().Any(e => string.Equals(e.Trim(), _cellule.Text.Trim(), StringComparison.OrdinalIgnoreCase));
                    case ValidationType.TextLength:
                        return Comparer(_cellule.Text.Length);
                    case ValidationType.Custom:
                        object resultat = _cellule.Feuille.Feuille.Calculate(Formule(1).ExcelFormula);
                        return resultat is bool && (bool)resultat;
                    default:
                        if (!(valeur is double)) return false;
                        double nombre = (double)valeur;
                        if (Type == ValidationType.WholeNumber && nombre != Math.Floor(nombre)) return false;
                        return Comparer(nombre);
                }
            }
        }
    }
}
