/*
 * Typed DataSet holding the SA lists printed from the entry screens, with seven tables whose
 * columns are all strings. Each table class builds its columns through AjouterColonnes and
 * overrides GetRowType and NewRowFromBuilder, so that NewRow hands back its own row class. The row
 * classes expose each column as a property that reads and writes by column name through
 * LigneExport.Lire and the row indexer. The four tables with the RacineSA, SuffixeSA, Libelle
 * layout share LigneSimple, while SAC_MCO, SAMT and SA_INTERV declare their own rows with
 * LibelleSA and extra columns.
 */
using System;
using System.Data;

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// DataSet typé des listes de SA imprimées par les écrans de saisie (transformé par les XSLT de rapport).
    /// Toutes les colonnes sont des chaînes.
    /// </summary>
    public class dsExport : DataSet
    {
        /// <summary>
        /// Set once in the constructor; each is the same instance as the matching entry of Tables.
        /// </summary>
        public SAC_MCODataTable SAC_MCO { get; private set; }
        public SAC_SSRDataTable SAC_SSR { get; private set; }
        public SAMTDataTable SAMT { get; private set; }
        public SAMTPDataTable SAMTP { get; private set; }
        public SAMTMDataTable SAMTM { get; private set; }
        public ACTSPE_SSRDataTable ACTSPE_SSR { get; private set; }
        public SA_INTERVDataTable SA_INTERV { get; private set; }

        public dsExport()
        {
            // Name of the DataSet, used as the root element when it is written as XML.
            DataSetName = "dsExport";
            // Each table is assigned to its property and added to Tables in one expression, so
            // both refer to the same object.
            Tables.Add(SAC_MCO = new SAC_MCODataTable());
            Tables.Add(SAC_SSR = new SAC_SSRDataTable());
            Tables.Add(SAMT = new SAMTDataTable());
            Tables.Add(SAMTP = new SAMTPDataTable());
            Tables.Add(SAMTM = new SAMTMDataTable());
            Tables.Add(ACTSPE_SSR = new ACTSPE_SSRDataTable());
            Tables.Add(SA_INTERV = new SA_INTERVDataTable());
        }

        /// <summary>
        /// Every column is typed string, so numbers or dates must be converted to text before they
        /// are set.
        /// </summary>
        private static void AjouterColonnes(DataTable table, params string[] colonnes)
        {
            foreach (string colonne in colonnes)
                table.Columns.Add(colonne, typeof(string));
        }

        /// <summary>
        /// Ligne de base : accès aux colonnes chaîne par leur nom
        /// </summary>
        public class LigneExport : DataRow
        {
            /// <summary>
            /// Rows are built only by their table's NewRowFromBuilder, which passes the builder
            /// through.
            /// </summary>
            internal LigneExport(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// The as cast returns null for a DBNull value, so reading a column that was never set
            /// gives null instead of throwing.
            /// </summary>
            protected string Lire(string colonne) { return this[colonne] as string; }
        }

        public class SAC_MCODataTable : DataTable
        {
            public SAC_MCODataTable() : base("SAC_MCO") { AjouterColonnes(this, "RacineSA", "SuffixeSA", "LibelleSA", "ModePriseEnCharge"); }
            /// <summary>
            /// The cast holds because NewRowFromBuilder below creates a SAC_MCORow.
            /// </summary>
            public SAC_MCORow NewSAC_MCORow() { return (SAC_MCORow)NewRow(); }
            /// <summary>
            /// Tells DataTable which row class its rows use.
            /// </summary>
            protected override Type GetRowType() { return typeof(SAC_MCORow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new SAC_MCORow(rb); }
        }
        public class SAC_MCORow : LigneExport
        {
            internal SAC_MCORow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// Properties access columns by name; these names must match those given to
            /// AjouterColonnes, or the indexer throws ArgumentException.
            /// </summary>
            public string RacineSA { get { return Lire("RacineSA"); } set { this["RacineSA"] = value; } }
            public string SuffixeSA { get { return Lire("SuffixeSA"); } set { this["SuffixeSA"] = value; } }
            public string LibelleSA { get { return Lire("LibelleSA"); } set { this["LibelleSA"] = value; } }
            public string ModePriseEnCharge { get { return Lire("ModePriseEnCharge"); } set { this["ModePriseEnCharge"] = value; } }
        }

        public class SAMTDataTable : DataTable
        {
            /// <summary>
            /// Six columns: NatureUO, TypeSAMT and ModeSAMT are added to the root, suffix and
            /// label.
            /// </summary>
            public SAMTDataTable() : base("SAMT") { AjouterColonnes(this, "RacineSA", "SuffixeSA", "LibelleSA", "NatureUO", "TypeSAMT", "ModeSAMT"); }
            public SAMTRow NewSAMTRow() { return (SAMTRow)NewRow(); }
            protected override Type GetRowType() { return typeof(SAMTRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new SAMTRow(rb); }
        }
        public class SAMTRow : LigneExport
        {
            internal SAMTRow(DataRowBuilder rb) : base(rb) { }
            public string RacineSA { get { return Lire("RacineSA"); } set { this["RacineSA"] = value; } }
            public string SuffixeSA { get { return Lire("SuffixeSA"); } set { this["SuffixeSA"] = value; } }
            public string LibelleSA { get { return Lire("LibelleSA"); } set { this["LibelleSA"] = value; } }
            public string NatureUO { get { return Lire("NatureUO"); } set { this["NatureUO"] = value; } }
            public string TypeSAMT { get { return Lire("TypeSAMT"); } set { this["TypeSAMT"] = value; } }
            public string ModeSAMT { get { return Lire("ModeSAMT"); } set { this["ModeSAMT"] = value; } }
        }

        public class SA_INTERVDataTable : DataTable
        {
            /// <summary>
            /// Five columns: TypeIntervenant and SuiviSejour are added to the root, suffix and
            /// label read by SA_INTERVRow.
            /// </summary>
            public SA_INTERVDataTable() : base("SA_INTERV") { AjouterColonnes(this, "RacineSA", "SuffixeSA", "LibelleSA", "TypeIntervenant", "SuiviSejour"); }
            public SA_INTERVRow NewSA_INTERVRow() { return (SA_INTERVRow)NewRow(); }
            protected override Type GetRowType() { return typeof(SA_INTERVRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new SA_INTERVRow(rb); }
        }
        public class SA_INTERVRow : LigneExport
        {
            internal SA_INTERVRow(DataRowBuilder rb) : base(rb) { }
            public string RacineSA { get { return Lire("RacineSA"); } set { this["RacineSA"] = value; } }
            public string SuffixeSA { get { return Lire("SuffixeSA"); } set { this["SuffixeSA"] = value; } }
            public string LibelleSA { get { return Lire("LibelleSA"); } set { this["LibelleSA"] = value; } }
            public string TypeIntervenant { get { return Lire("TypeIntervenant"); } set { this["TypeIntervenant"] = value; } }
            public string SuiviSejour { get { return Lire("SuiviSejour"); } set { this["SuiviSejour"] = value; } }
        }

        /// <summary>
        /// Ligne commune aux listes (RacineSA, SuffixeSA, Libelle) : SAC SSR, SAMT plateaux, SAMT métiers, activités spécifiques SSR
        /// </summary>
        public class LigneSimple : LigneExport
        {
            internal LigneSimple(DataRowBuilder rb) : base(rb) { }
            public string RacineSA { get { return Lire("RacineSA"); } set { this["RacineSA"] = value; } }
            public string SuffixeSA { get { return Lire("SuffixeSA"); } set { this["SuffixeSA"] = value; } }
            /// <summary>
            /// The column is Libelle here, whereas the SAC_MCO, SAMT and SA_INTERV rows use
            /// LibelleSA.
            /// </summary>
            public string Libelle { get { return Lire("Libelle"); } set { this["Libelle"] = value; } }
        }

        public class SAC_SSRDataTable : DataTable
        {
            /// <summary>
            /// Declares exactly the three column names LigneSimple reads; any table whose rows
            /// derive from it must do the same.
            /// </summary>
            public SAC_SSRDataTable() : base("SAC_SSR") { AjouterColonnes(this, "RacineSA", "SuffixeSA", "Libelle"); }
            public SAC_SSRRow NewSAC_SSRRow() { return (SAC_SSRRow)NewRow(); }
            protected override Type GetRowType() { return typeof(SAC_SSRRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new SAC_SSRRow(rb); }
        }
        public class SAC_SSRRow : LigneSimple { internal SAC_SSRRow(DataRowBuilder rb) : base(rb) { } }

        public class SAMTPDataTable : DataTable
        {
            public SAMTPDataTable() : base("SAMTP") { AjouterColonnes(this, "RacineSA", "SuffixeSA", "Libelle"); }
            public SAMTPRow NewSAMTPRow() { return (SAMTPRow)NewRow(); }
            protected override Type GetRowType() { return typeof(SAMTPRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new SAMTPRow(rb); }
        }
        public class SAMTPRow : LigneSimple { internal SAMTPRow(DataRowBuilder rb) : base(rb) { } }

        public class SAMTMDataTable : DataTable
        {
            /// <summary>
            /// Filled by SAMTMetierSrv.TransformerEnDataSet through NewSAMTMRow.
            /// </summary>
            public SAMTMDataTable() : base("SAMTM") { AjouterColonnes(this, "RacineSA", "SuffixeSA", "Libelle"); }
            public SAMTMRow NewSAMTMRow() { return (SAMTMRow)NewRow(); }
            protected override Type GetRowType() { return typeof(SAMTMRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new SAMTMRow(rb); }
        }
        /// <summary>
        /// Declares no members of its own; all its properties come from LigneSimple.
        /// </summary>
        public class SAMTMRow : LigneSimple { internal SAMTMRow(DataRowBuilder rb) : base(rb) { } }

        public class ACTSPE_SSRDataTable : DataTable
        {
            public ACTSPE_SSRDataTable() : base("ACTSPE_SSR") { AjouterColonnes(this, "RacineSA", "SuffixeSA", "Libelle"); }
            public ACTSPE_SSRRow NewACTSPE_SSRRow() { return (ACTSPE_SSRRow)NewRow(); }
            protected override Type GetRowType() { return typeof(ACTSPE_SSRRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new ACTSPE_SSRRow(rb); }
        }
        public class ACTSPE_SSRRow : LigneSimple { internal ACTSPE_SSRRow(DataRowBuilder rb) : base(rb) { } }
    }
}
