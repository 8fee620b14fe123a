/*
 * Builds a typed DataSet with two tables: SA, one row per code and label, and PARAM, holding a
 * single TitreTypeSA string column. Each table overrides GetRowType and NewRowFromBuilder so that
 * NewRow creates its own typed row class, and the typed row properties read and write columns by
 * name.
 */
using System;
using System.Data;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// DataSet typé de l'impression d'une liste de SA cochées (transformé par IHM\SA.xslt)
    /// </summary>
    public class dsSA : DataSet
    {
        public SADataTable SA { get; private set; }
        public PARAMDataTable PARAM { get; private set; }

        public dsSA()
        {
            DataSetName = "dsSA";
            // Each table is stored in its property and added to Tables in the same statement, so
            // the property and the collection refer to the same instance.
            Tables.Add(SA = new SADataTable());
            Tables.Add(PARAM = new PARAMDataTable());
        }

        public class SADataTable : DataTable
        {
            public SADataTable() : base("SA")
            {
                Columns.Add("Code", typeof(string));
                Columns.Add("Libelle", typeof(string));
            }
            public SARow NewSARow() { return (SARow)NewRow(); }
            protected override Type GetRowType() { return typeof(SARow); }
            /// <summary>
            /// DataTable.NewRow goes through this override; returning SARow here is what lets the
            /// cast in NewSARow succeed.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new SARow(rb); }
        }

        public class SARow : DataRow
        {
            internal SARow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// The as cast turns a DBNull cell, such as an unset column in a new row, into null
            /// instead of throwing.
            /// </summary>
            public string Code { get { return this["Code"] as string; } set { this["Code"] = value; } }
            public string Libelle { get { return this["Libelle"] as string; } set { this["Libelle"] = value; } }
        }

        public class PARAMDataTable : DataTable
        {
            public PARAMDataTable() : base("PARAM") { Columns.Add("TitreTypeSA", typeof(string)); }
            public PARAMRow NewPARAMRow() { return (PARAMRow)NewRow(); }
            protected override Type GetRowType() { return typeof(PARAMRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new PARAMRow(rb); }
        }

        public class PARAMRow : DataRow
        {
            internal PARAMRow(DataRowBuilder rb) : base(rb) { }
            public string TitreTypeSA { get { return this["TitreTypeSA"] as string; } set { this["TitreTypeSA"] = value; } }
        }
    }
}
