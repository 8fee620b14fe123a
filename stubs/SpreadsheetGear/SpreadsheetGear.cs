// Remplacement de SpreadsheetGear (moteur de classeur commercial introuvable) au-dessus d'EPPlus 4.5 :
// énumérations, interfaces et fabrique, limitées aux membres qu'appelle le code d'ARCAnH.
// Lignes et colonnes sont numérotées à partir de 0 partout (EPPlus compte à partir de 1).
using System;
using System.Collections;
using System.Globalization;

namespace SpreadsheetGear
{
    public enum FileFormat { OpenXMLWorkbook }
    public enum SheetVisibility { Visible, Hidden, VeryHidden }
    public enum NumberFormatType { None, General, Number, Currency, Date, Time, DateTime, Percent, Fraction, Scientific, Text }
    public enum PasteType { All, Formulas, Values, Formats }
    public enum PasteOperation { None }
    public enum Calculation { Automatic, Manual }
    public enum ValidationType { Any, WholeNumber, Decimal, List, Date, Time, TextLength, Custom }

    /// <summary>
    /// Fabrique : chaque classeur ouvert vit dans un jeu de classeurs qui porte la culture de saisie.
    /// </summary>
    public static class Factory
    {
        public static IWorkbookSet GetWorkbookSet(CultureInfo culture)
        {
            return new WorkbookSet(culture);
        }

        /// <summary>Charge tout le fichier en mémoire : l'appelant peut le supprimer aussitôt.</summary>
        public static IWorkbook GetWorkbook(string chemin, CultureInfo culture)
        {
            return GetWorkbookSet(culture).Workbooks.Open(chemin);
        }
    }

    public interface IWorkbookSet : IDisposable
    {
        bool HasLock { get; }
        void GetLock();
        void ReleaseLock();
        Calculation Calculation { get; set; }
        void Calculate();
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks : IEnumerable
    {
        IWorkbook Open(string chemin);
        IWorkbook this[int index] { get; }
    }

    public interface IWorkbook
    {
        ISheets Sheets { get; }
        IWorksheets Worksheets { get; }
        ISheet ActiveSheet { get; }
        IWorksheet ActiveWorksheet { get; }
        IWorkbookSet WorkbookSet { get; }
        string FullName { get; set; }
        bool ProtectStructure { get; set; }
        void SaveAs(string chemin, FileFormat format);
        void Close();
    }

    public interface ISheets : IEnumerable
    {
        /// <summary>null si la feuille n'existe pas.</summary>
        ISheet this[string nom] { get; }
    }

    public interface IWorksheets : IEnumerable
    {
        /// <summary>null si la feuille n'existe pas.</summary>
        IWorksheet this[string nom] { get; }
    }

    public interface ISheet
    {
        string Name { get; set; }
        SheetVisibility Visible { get; }
        IWorkbook Workbook { get; }
        /// <summary>Rend la feuille active dans son classeur (sans vue).</summary>
        void Select();
        void Delete();
    }

    public interface IWorksheet : ISheet
    {
        IRange Cells { get; }
        IRange Range { get; }
        IWorksheetWindowInfo WindowInfo { get; }
        bool AutoFilterMode { get; set; }
        bool ProtectContents { get; }
        void Protect(string motDePasse);
        void Unprotect(string motDePasse);
    }

    public interface IRange : IEnumerable
    {
        IRange this[int ligne, int colonne] { get; }
        IRange this[int ligne1, int colonne1, int ligne2, int colonne2] { get; }
        IRange this[string adresse] { get; }
        IRange Cells { get; }
        IRange Columns { get; }
        IRange EntireRow { get; }
        IRange EntireColumn { get; }
        IRange MergeArea { get; }
        IWorksheet Worksheet { get; }
        int Row { get; }
        int Column { get; }
        int RowCount { get; }
        string Address { get; }
        string Text { get; }
        object Value { get; set; }
        string Formula { get; set; }
        string FormulaR1C1 { get; set; }
        string Entry { get; }
        string NumberFormat { get; }
        NumberFormatType NumberFormatType { get; }
        bool Locked { get; set; }
        bool LockedDefined { get; }
        bool Hidden { get; set; }
        bool MergeCells { get; }
        bool HasValidation { get; }
        bool ValidationDefined { get; }
        IValidation Validation { get; }
        IInterior Interior { get; }
        void ClearContents();
        void Copy(IRange destination, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose);
        void Select();
        void Activate();
    }

    public interface IValidation
    {
        ValidationType Type { get; }
        /// <summary>Vrai si la valeur actuelle de la cellule respecte la validation.</summary>
        bool Value { get; }
        string ErrorMessage { get; }
        string Formula1 { get; }
    }

    public interface IInterior
    {
        /// <summary>Index de la couleur de fond dans la palette Excel de 56 couleurs (-4142 : aucune).</summary>
        int ColorIndex { get; }
    }

    public interface IWorksheetWindowInfo
    {
        int SplitColumns { get; set; }
        int SplitRows { get; set; }
        double SplitHorizontal { get; set; }
        double SplitVertical { get; set; }
        int ScrollColumn { get; set; }
        int ScrollRow { get; set; }
        int Zoom { get; set; }
        bool FreezePanes { get; set; }
        IRange ActiveCell { get; }
    }
}

namespace SpreadsheetGear.Drawing
{
    // Espace de noms importé par TransmissionBaseSrv sans qu'aucun de ses types ne soit utilisé.
    internal static class Espace { }
}
