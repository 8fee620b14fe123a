// Remplacement de SpreadsheetGear au-dessus d'EPPlus 4.5 : jeu de classeurs, classeur, feuille et fenêtre de feuille.
// Le calcul « automatique » est paresseux : une cellule formule lue après une écriture est recalculée (avec ses
// antécédents) ; passer en calcul manuel, Calculate() et SaveAs() recalculent tout le classeur.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using OfficeOpenXml;
using OfficeOpenXml.FormulaParsing;

namespace SpreadsheetGear
{
    /// <summary>
    /// Wraps EPPlus packages in SpreadsheetGear-shaped workbook set, workbook, worksheet and window
    /// objects. The set owns the open workbooks and the calculation mode. Each workbook keeps one
    /// worksheet wrapper per EPPlus sheet and raises Changement events to its listeners. Each
    /// worksheet keeps a window state in memory, which SaveAs writes back into the sheet before the
    /// package is saved.
    /// </summary>
    internal enum Changement { FeuilleActive, Selection, Activation, Contenu, Fermeture }

    internal class WorkbookSet : IWorkbookSet, IWorkbooks
    {
        private readonly List<Workbook> _classeurs = new List<Workbook>();
        private int _verrous;
        private Calculation _calcul = Calculation.Automatic;

        internal WorkbookSet(CultureInfo culture) { Culture = culture; }

        internal CultureInfo Culture { get; private set; }

        /// <summary>Saisie de la vue en attente : appliquée au plus tard au prochain calcul.</summary>
        internal Action SaisieEnAttente;

        internal void AppliquerSaisieEnAttente()
        {
            Action saisie = SaisieEnAttente;
            SaisieEnAttente = null;
            if (saisie != null) saisie();
        }

        public bool HasLock { get { return _verrous > 0; } }
        /// <summary>
        /// In this stub, GetLock and ReleaseLock only count nesting and block no other thread,
        /// unlike SpreadsheetGear, whose workbook-set lock makes other threads wait until it is
        /// released.
        /// </summary>
        public void GetLock() { _verrous++; }
        public void ReleaseLock() { if (_verrous > 0) _verrous--; }

        public Calculation Calculation
        {
            get { return _calcul; }
            set
            {
                if (value == Calculation.Manual && _calcul == Calculation.Automatic)
                    foreach (Workbook classeur in _classeurs.Where(c => c.Modifie)) classeur.Calculer();
                _calcul = value;
            }
        }

        public void Calculate()
        {
            AppliquerSaisieEnAttente();
            foreach (Workbook classeur in _classeurs) classeur.Calculer();
        }

        public IWorkbooks Workbooks { get { return this; } }

        public IWorkbook Open(string chemin)
        {
            byte[] contenu = File.ReadAllBytes(chemin);
            // In this stub, content whose first bytes match this check is refused as an Excel
            // 97-2003 file, whereas SpreadsheetGear opens .xls workbooks.
            if (contenu.Length > 4 && contenu[0] == 0xD0 && contenu[1] == 0xCF && contenu[2] == 0x11 && contenu[3] == 0xE0)
                throw new NotSupportedException("Le format Excel 97-2003 (.xls) n'est pas pris en charge : enregistrez le classeur au format .xlsx.");
            Workbook classeur = new Workbook(this, new ExcelPackage(new MemoryStream(contenu)), chemin);
            _classeurs.Add(classeur);
            return classeur;
        }

        public IWorkbook this[int index] { get { return _classeurs[index]; } }

        public IEnumerator GetEnumerator() { return _classeurs.GetEnumerator(); }

        internal void Retirer(Workbook classeur) { _classeurs.Remove(classeur); }

        public void Dispose()
        {
            foreach (Workbook classeur in _classeurs.ToList()) classeur.Close();
        }
    }

    internal class Workbook : IWorkbook, ISheets, IWorksheets
    {
        private readonly Dictionary<ExcelWorksheet, Worksheet> _feuilles = new Dictionary<ExcelWorksheet, Worksheet>();
        private Worksheet _active;
        private bool _ferme;
        private readonly HashSet<long> _calculees = new HashSet<long>();

        internal Workbook(WorkbookSet jeu, ExcelPackage paquet, string chemin)
        {
            Jeu = jeu;
            Paquet = paquet;
            FullName = chemin;
        }

        internal WorkbookSet Jeu { get; private set; }
        internal ExcelPackage Paquet { get; private set; }
        /// <summary>Vrai si une cellule a été écrite depuis le dernier calcul complet.</summary>
        internal bool Modifie { get; private set; }
        internal event Action<Changement> Change;

        internal void Signaler(Changement changement)
        {
            if (Change != null) Change(changement);
        }

        internal void MarquerModifie()
        {
            Modifie = true;
            _calculees.Clear();
            Signaler(Changement.Contenu);
        }

        internal void Calculer()
        {
            try { Paquet.Workbook.Calculate(new ExcelCalculationOption { AllowCirculareReferences = true }); }
            catch (Exception) { } // formule que le moteur ne sait pas calculer : les valeurs en cache restent
            Modifie = false;
            _calculees.Clear();
        }

        /// <summary>Calcul automatique : recalcule une cellule formule (et ses antécédents) lue après une écriture.</summary>
        internal void CalculerSiBesoin(Worksheet feuille, int ligne, int colonne)
        {
            if (!Modifie || Jeu.Calculation != Calculation.Automatic) return;
            long cle = ((long)feuille.GetHashCode() << 40) ^ ((long)ligne << 16) ^ colonne;
            if (_calculees.Contains(cle)) return;
            ExcelRange cellule = feuille.Feuille.Cells[ligne + 1, colonne + 1];
            if (cellule.Formula.Length > 0)
            {
                try { cellule.Calculate(new ExcelCalculationOption { AllowCirculareReferences = true }); }
                catch (Exception) { }
            }
            _calculees.Add(cle);
        }

        internal Worksheet Enveloppe(ExcelWorksheet feuille)
        {
            Worksheet enveloppe;
            if (!_feuilles.TryGetValue(feuille, out enveloppe))
            {
                enveloppe = new Worksheet(this, feuille);
                _feuilles.Add(feuille, enveloppe);
            }
            return enveloppe;
        }

        internal IEnumerable<Worksheet> Feuilles
        {
            get { return Paquet.Workbook.Worksheets.Select(Enveloppe).ToList(); }
        }

        private Worksheet Chercher(string nom)
        {
            ExcelWorksheet feuille = Paquet.Workbook.Worksheets.FirstOrDefault(f => string.Equals(f.Name, nom, StringComparison.OrdinalIgnoreCase));
            return feuille == null ? null : Enveloppe(feuille);
        }

        public ISheets Sheets { get { return _ferme ? null : this; } }
        public IWorksheets Worksheets { get { return _ferme ? null : this; } }
        ISheet ISheets.this[string nom] { get { return Chercher(nom); } }
        IWorksheet IWorksheets.this[string nom] { get { return Chercher(nom); } }
        public IEnumerator GetEnumerator() { return Feuilles.GetEnumerator(); }

        public ISheet ActiveSheet { get { return FeuilleActive; } }
        public IWorksheet ActiveWorksheet { get { return FeuilleActive; } }

        internal Worksheet FeuilleActive
        {
            get
            {
                if (_active == null || !Paquet.Workbook.Worksheets.Contains(_active.Feuille))
                {
                    List<Worksheet> feuilles = Feuilles.ToList();
                    int onglet = Paquet.Workbook.View.ActiveTab;
                    _active = feuilles.Count == 0 ? null : feuilles[onglet >= 0 && onglet < feuilles.Count ? onglet : 0];
                }
                return _active;
            }
            set
            {
                if (_active == value) return;
                _active = value;
                Signaler(Changement.FeuilleActive);
            }
        }

        internal void Supprimer(Worksheet feuille)
        {
            bool etaitActive = _active == feuille;
            Paquet.Workbook.Worksheets.Delete(feuille.Feuille);
            _feuilles.Remove(feuille.Feuille);
            if (etaitActive)
            {
                _active = null;
                Signaler(Changement.FeuilleActive);
            }
        }

        public IWorkbookSet WorkbookSet { get { return Jeu; } }

        public string FullName { get; set; }

        public bool ProtectStructure
        {
            get { return Paquet.Workbook.Protection.LockStructure; }
            set { Paquet.Workbook.Protection.LockStructure = value; }
        }

        /// <summary>
        /// The format argument is ignored in this stub, so the package is written as Open XML
        /// whatever format is asked for, unlike SpreadsheetGear, which writes the file format it is
        /// given, Excel 97-2003 included.
        /// </summary>
        public void SaveAs(string chemin, FileFormat format)
        {
            if (Modifie && Jeu.Calculation == Calculation.Automatic) Calculer();
            List<Worksheet> feuilles = Feuilles.ToList();
            Worksheet active = FeuilleActive;
            foreach (Worksheet feuille in feuilles)
            {
                feuille.Fenetre.Appliquer();
                feuille.Feuille.View.TabSelected = feuille == active;
            }
            Paquet.Workbook.View.ActiveTab = Math.Max(0, feuilles.IndexOf(active));
            // Écrit par un flux : le nom peut porter une autre extension (modèle « .xlsx_QUATEVIA »).
            using (MemoryStream flux = new MemoryStream())
            {
                Paquet.SaveAs(flux);
                File.WriteAllBytes(chemin, flux.ToArray());
            }
            FullName = chemin;
        }

        public void Close()
        {
            if (_ferme) return;
            _ferme = true;
            Signaler(Changement.Fermeture);
            Jeu.Retirer(this);
            Paquet.Dispose();
        }
    }

    internal class Worksheet : IWorksheet
    {
        internal Worksheet(Workbook classeur, ExcelWorksheet feuille)
        {
            Classeur = classeur;
            Feuille = feuille;
            Fenetre = new FenetreFeuille(this);
        }

        internal Workbook Classeur { get; private set; }
        internal ExcelWorksheet Feuille { get; private set; }
        internal FenetreFeuille Fenetre { get; private set; }

        public string Name
        {
            get { return Feuille.Name; }
            set { Feuille.Name = value; }
        }

        public SheetVisibility Visible
        {
            get
            {
                if (Feuille.Hidden == eWorkSheetHidden.Hidden) return SheetVisibility.Hidden;
                return Feuille.Hidden == eWorkSheetHidden.VeryHidden ? SheetVisibility.VeryHidden : SheetVisibility.Visible;
            }
        }

        public IWorkbook Workbook { get { return Classeur; } }

        public IRange Cells { get { return new Plage(this, 0, 0, ExcelPackage.MaxRows - 1, ExcelPackage.MaxColumns - 1); } }
        public IRange Range { get { return Cells; } }
        public IWorksheetWindowInfo WindowInfo { get { return Fenetre; } }

        public void Select() { Classeur.FeuilleActive = this; }
        public void Delete() { Classeur.Supprimer(this); }

        public bool AutoFilterMode
        {
            get { return Feuille.AutoFilterAddress != null; }
            set
            {
                if (!value && Feuille.AutoFilterAddress != null)
                    Feuille.Cells[Feuille.AutoFilterAddress.Address].AutoFilter = false;
            }
        }

        public bool ProtectContents { get { return Feuille.Protection.IsProtected; } }

        public void Protect(string motDePasse)
        {
            Feuille.Protection.IsProtected = true;
            Feuille.Protection.SetPassword(motDePasse);
        }

        public void Unprotect(string motDePasse)
        {
            Feuille.Protection.IsProtected = false;
        }

        /// <summary>Dernière ligne / colonne utilisées (0-based), -1 si la feuille est vide.</summary>
        internal int DerniereLigne { get { return Feuille.Dimension == null ? -1 : Feuille.Dimension.End.Row - 1; } }
        internal int DerniereColonne { get { return Feuille.Dimension == null ? -1 : Feuille.Dimension.End.Column - 1; } }
    }

    /// <summary>
    /// Fenêtre d'une feuille (volets, défilement, zoom, cellule active, sélection) : gardée en mémoire,
    /// lue du fichier au chargement et réécrite dans le fichier à l'enregistrement.
    /// </summary>
    internal class FenetreFeuille : IWorksheetWindowInfo
    {
        private readonly Worksheet _feuille;
        private int _zoom = 100;
        private bool _figer;
        private int _colonnesFigees, _lignesFigees, _colonneDefilement, _ligneDefilement;

        internal FenetreFeuille(Worksheet feuille)
        {
            _feuille = feuille;
            ExcelWorksheet f = feuille.Feuille;
            if (f.View.ZoomScale >= 10 && f.View.ZoomScale <= 400) _zoom = f.View.ZoomScale;
            XmlElement vue = f.WorksheetXml.GetElementsByTagName("sheetView").Cast<XmlElement>().FirstOrDefault();
            if (vue != null)
            {
                int ligne, colonne;
                if (Plage.LireAdresse(vue.GetAttribute("topLeftCell"), out ligne, out colonne))
                {
                    _ligneDefilement = ligne;
                    _colonneDefilement = colonne;
                }
                XmlElement volet = vue.GetElementsByTagName("pane").Cast<XmlElement>().FirstOrDefault();
                if (volet != null)
                {
                    double x, y;
                    double.TryParse(volet.GetAttribute("xSplit"), NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                    double.TryParse(volet.GetAttribute("ySplit"), NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                    if (volet.GetAttribute("state").StartsWith("frozen"))
                    {
                        _figer = true;
                        _colonnesFigees = (int)x;
                        _lignesFigees = (int)y;
                    }
                    else
                    {
                        SplitHorizontal = x / 20;
                        SplitVertical = y / 20;
                    }
                }
            }
            int l, c;
            if (!Plage.LireAdresse(f.View.ActiveCell, out l, out c)) { l = 0; c = 0; }
            CelluleActive = new Plage(feuille, l, c, l, c);
            Selection = CelluleActive;
        }

        internal Plage CelluleActive;
        internal Plage Selection;

        private void Signaler() { _feuille.Classeur.Signaler(Changement.Contenu); }

        public int SplitColumns { get { return _colonnesFigees; } set { _colonnesFigees = value; Signaler(); } }
        public int SplitRows { get { return _lignesFigees; } set { _lignesFigees = value; Signaler(); } }
        public double SplitHorizontal { get; set; }
        public double SplitVertical { get; set; }
        public int ScrollColumn { get { return _colonneDefilement; } set { _colonneDefilement = value; Signaler(); } }
        public int ScrollRow { get { return _ligneDefilement; } set { _ligneDefilement = value; Signaler(); } }
        public int Zoom { get { return _zoom; } set { _zoom = value; Signaler(); } }
        public bool FreezePanes { get { return _figer; } set { _figer = value; Signaler(); } }
        public IRange ActiveCell { get { return CelluleActive; } }

        /// <summary>Réécrit l'état de la fenêtre dans la feuille EPPlus (avant enregistrement).</summary>
        internal void Appliquer()
        {
            ExcelWorksheet f = _feuille.Feuille;
            f.View.ZoomScale = Math.Max(10, Math.Min(400, _zoom));
            bool avaitVolet = f.WorksheetXml.GetElementsByTagName("pane").Count > 0;
            if (_figer && (_lignesFigees > 0 || _colonnesFigees > 0))
                f.View.FreezePanes(_ligneDefilement + _lignesFigees + 1, _colonneDefilement + _colonnesFigees + 1);
            else if (avaitVolet)
                f.View.UnFreezePanes();
            f.View.SelectedRange = Selection.AdresseRelative;
            f.View.ActiveCell = CelluleActive.AdresseRelative;
        }
    }
}
