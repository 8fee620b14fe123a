/*
 * Defines a typed DataSet that carries the result of checking an imported file: per-line errors, a
 * per-check summary, and free report tables whose data rows point to their report through
 * CodeRapport. The constructor builds one instance of each of the four tables and registers them,
 * so the typed properties and the Tables collection reach the same objects. Each nested table
 * declares its columns in its constructor and overrides the row factory, so NewRow yields the
 * matching typed row class. TranscodageSrv creates one set per correspondence import, passes it to
 * inherited helpers and returns it to its caller.
 */
using System;
using System.Data;

namespace Quatevia.ArcanhBase.Service.ImportFichier
{
    /// <summary>
    /// Rapport de contrôle d'un import : erreurs ligne à ligne (ERREUR), synthèse par contrôle (ERREUR_SYNTHESE)
    /// et rapports libres (RAPPORT, avec leurs lignes DATA_RAPPORT reliées par CodeRapport = NumRapport).
    /// </summary>
    public class dsControle : DataSet
    {
        /// <summary>
        /// Starts at -1 until a caller sets it; TranscodageSrv sets 1 for a correspondence import.
        /// </summary>
        private int _idFichier = -1;
        /// <summary>
        /// Starts at zero and changes only through the property; nothing in this class recomputes
        /// it from the ERREUR rows, so whoever adds blocking errors must keep it in step.
        /// </summary>
        private int _nombreErreurBloquante = 0;

        /// <summary>
        /// The tables are created with the set and never replaced, so the typed accessors below
        /// always return the instances the constructor adds to Tables.
        /// </summary>
        private ERREURDataTable _tableERREUR = new ERREURDataTable();
        private ERREUR_SYNTHESEDataTable _tableERREUR_SYNTHESE = new ERREUR_SYNTHESEDataTable();
        private RAPPORTDataTable _tableRAPPORT = new RAPPORTDataTable();
        private DATA_RAPPORTDataTable _tableDATA_RAPPORT = new DATA_RAPPORTDataTable();

        public dsControle()
        {
            DataSetName = "dsControle";
            // Registration order fixes the indexes: ERREUR is Tables[0], ERREUR_SYNTHESE
            // Tables[1], RAPPORT Tables[2] and DATA_RAPPORT Tables[3].
            Tables.Add(_tableERREUR);
            Tables.Add(_tableERREUR_SYNTHESE);
            Tables.Add(_tableRAPPORT);
            Tables.Add(_tableDATA_RAPPORT);
        }

        /// <summary>
        /// Identifiant du fichier contrôlé (-1 : non renseigné).
        /// </summary>
        public int IdFichier
        {
            get { return _idFichier; }
            set { _idFichier = value; }
        }

        public int NombreErreurBloquante
        {
            get { return _nombreErreurBloquante; }
            set { _nombreErreurBloquante = value; }
        }

        public ERREURDataTable ERREUR { get { return _tableERREUR; } }
        public ERREUR_SYNTHESEDataTable ERREUR_SYNTHESE { get { return _tableERREUR_SYNTHESE; } }
        public RAPPORTDataTable RAPPORT { get { return _tableRAPPORT; } }
        public DATA_RAPPORTDataTable DATA_RAPPORT { get { return _tableDATA_RAPPORT; } }

        /// <summary>
        /// Convert.ToString turns a DBNull cell into an empty string, so the string getters of the
        /// typed rows return "" for an unset column instead of throwing.
        /// </summary>
        private static string Texte(DataRow ligne, string colonne)
        {
            return Convert.ToString(ligne[colonne]);
        }

        #region ERREUR

        /// <summary>
        /// One row per failed check on one line of the imported file, with the check code and name,
        /// the offending text, a blocking flag and the line number in the file.
        /// </summary>
        public class ERREURDataTable : DataTable
        {
            public ERREURDataTable() : base("ERREUR")
            {
                Columns.Add("CodeControle", typeof(string));
                Columns.Add("NomControle", typeof(string));
                Columns.Add("Erreur", typeof(string));
                Columns.Add("Bloquant", typeof(bool));
                Columns.Add("NumeroLigne", typeof(int));
            }

            public DataColumn CodeControleColumn { get { return Columns["CodeControle"]; } }
            public DataColumn NomControleColumn { get { return Columns["NomControle"]; } }
            public DataColumn BloquantColumn { get { return Columns["Bloquant"]; } }
            /// <summary>
            /// Mirrors Rows.Count so callers can test for errors without going through Rows.
            /// </summary>
            public int Count { get { return Rows.Count; } }

            /// <summary>
            /// The cast holds because NewRow goes through NewRowFromBuilder below, which builds an
            /// ERREURRow; the row stays detached until added to Rows.
            /// </summary>
            public ERREURRow NewERREURRow() { return (ERREURRow)NewRow(); }
            /// <summary>
            /// GetRowType and NewRowFromBuilder must name the same row class, otherwise the cast in
            /// NewERREURRow fails.
            /// </summary>
            protected override Type GetRowType() { return typeof(ERREURRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ERREURRow(builder); }
        }

        public class ERREURRow : DataRow
        {
            /// <summary>
            /// Only the table's row builder creates rows, so code outside the assembly gets them
            /// through NewERREURRow.
            /// </summary>
            internal ERREURRow(DataRowBuilder builder) : base(builder) { }

            public string CodeControle { get { return Texte(this, "CodeControle"); } set { this["CodeControle"] = value; } }
            public string NomControle { get { return Texte(this, "NomControle"); } set { this["NomControle"] = value; } }
            public string Erreur { get { return Texte(this, "Erreur"); } set { this["Erreur"] = value; } }
            /// <summary>
            /// Bloquant and NumeroLigne cast the cell directly, so reading them on a row where they
            /// were never set throws InvalidCastException, since the cell holds DBNull.
            /// </summary>
            public bool Bloquant { get { return (bool)this["Bloquant"]; } set { this["Bloquant"] = value; } }
            public int NumeroLigne { get { return (int)this["NumeroLigne"]; } set { this["NumeroLigne"] = value; } }
        }

        #endregion

        #region ERREUR_SYNTHESE

        /// <summary>
        /// One row per check code with its error count; Taux is kept as text, so any formatting of
        /// the rate is done by whoever fills the row.
        /// </summary>
        public class ERREUR_SYNTHESEDataTable : DataTable
        {
            public ERREUR_SYNTHESEDataTable() : base("ERREUR_SYNTHESE")
            {
                Columns.Add("Code", typeof(string));
                Columns.Add("Libelle", typeof(string));
                Columns.Add("NbErreur", typeof(int));
                Columns.Add("Taux", typeof(string));
                Columns.Add("Bloquant", typeof(bool));
            }

            public ERREUR_SYNTHESERow NewERREUR_SYNTHESERow() { return (ERREUR_SYNTHESERow)NewRow(); }
            protected override Type GetRowType() { return typeof(ERREUR_SYNTHESERow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ERREUR_SYNTHESERow(builder); }
        }

        public class ERREUR_SYNTHESERow : DataRow
        {
            internal ERREUR_SYNTHESERow(DataRowBuilder builder) : base(builder) { }

            public string Code { get { return Texte(this, "Code"); } set { this["Code"] = value; } }
            public string Libelle { get { return Texte(this, "Libelle"); } set { this["Libelle"] = value; } }
            /// <summary>
            /// Like the other int and bool getters, NbErreur throws when the cell was never set.
            /// </summary>
            public int NbErreur { get { return (int)this["NbErreur"]; } set { this["NbErreur"] = value; } }
            public string Taux { get { return Texte(this, "Taux"); } set { this["Taux"] = value; } }
            public bool Bloquant { get { return (bool)this["Bloquant"]; } set { this["Bloquant"] = value; } }
        }

        #endregion

        #region RAPPORT

        /// <summary>
        /// Describes a free report: its number, a description, a footer and the headers of up to
        /// four columns, all stored as strings.
        /// </summary>
        public class RAPPORTDataTable : DataTable
        {
            public RAPPORTDataTable() : base("RAPPORT")
            {
                // Every column is string typed, so NumRapport is compared as text with
                // DATA_RAPPORT.CodeRapport; no DataRelation is declared, so the link between the
                // two tables is kept by convention only.
                foreach (string colonne in new string[] { "NumRapport", "Description", "PiedDePage", "Col1Nom", "Col2Nom", "Col3Nom", "Col4Nom" })
                    Columns.Add(colonne, typeof(string));
            }

            public RAPPORTRow NewRAPPORTRow() { return (RAPPORTRow)NewRow(); }
            protected override Type GetRowType() { return typeof(RAPPORTRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RAPPORTRow(builder); }
        }

        public class RAPPORTRow : DataRow
        {
            internal RAPPORTRow(DataRowBuilder builder) : base(builder) { }

            public string NumRapport { get { return Texte(this, "NumRapport"); } set { this["NumRapport"] = value; } }
            public string Description { get { return Texte(this, "Description"); } set { this["Description"] = value; } }
            public string PiedDePage { get { return Texte(this, "PiedDePage"); } set { this["PiedDePage"] = value; } }
            public string Col1Nom { get { return Texte(this, "Col1Nom"); } set { this["Col1Nom"] = value; } }
            public string Col2Nom { get { return Texte(this, "Col2Nom"); } set { this["Col2Nom"] = value; } }
            public string Col3Nom { get { return Texte(this, "Col3Nom"); } set { this["Col3Nom"] = value; } }
            public string Col4Nom { get { return Texte(this, "Col4Nom"); } set { this["Col4Nom"] = value; } }
        }

        #endregion

        #region DATA_RAPPORT

        /// <summary>
        /// Each row holds up to four values shown under the Col1Nom to Col4Nom headers of the
        /// report whose NumRapport equals CodeRapport.
        /// </summary>
        public class DATA_RAPPORTDataTable : DataTable
        {
            public DATA_RAPPORTDataTable() : base("DATA_RAPPORT")
            {
                foreach (string colonne in new string[] { "CodeRapport", "Col1Valeur", "Col2Valeur", "Col3Valeur", "Col4Valeur" })
                    Columns.Add(colonne, typeof(string));
            }

            public DATA_RAPPORTRow NewDATA_RAPPORTRow() { return (DATA_RAPPORTRow)NewRow(); }
            protected override Type GetRowType() { return typeof(DATA_RAPPORTRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DATA_RAPPORTRow(builder); }
        }

        public class DATA_RAPPORTRow : DataRow
        {
            internal DATA_RAPPORTRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Unset cells read back as "", so a report using fewer than four columns returns empty
            /// values rather than failing.
            /// </summary>
            public string CodeRapport { get { return Texte(this, "CodeRapport"); } set { this["CodeRapport"] = value; } }
            public string Col1Valeur { get { return Texte(this, "Col1Valeur"); } set { this["Col1Valeur"] = value; } }
            public string Col2Valeur { get { return Texte(this, "Col2Valeur"); } set { this["Col2Valeur"] = value; } }
            public string Col3Valeur { get { return Texte(this, "Col3Valeur"); } set { this["Col3Valeur"] = value; } }
            public string Col4Valeur { get { return Texte(this, "Col4Valeur"); } set { this["Col4Valeur"] = value; } }
        }

        #endregion
    }
}
