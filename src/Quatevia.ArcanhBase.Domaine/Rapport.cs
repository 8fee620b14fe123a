/*
 * Holds one report: its number, an IdFichier, a description, a footer text and the report data as
 * a DataTable. Each property stores and returns exactly the reference it was given, with no
 * copying or validation.
 */
using System.Data;

namespace Quatevia.ArcanhBase.Domaine
{
    public class Rapport
    {
        public Rapport()
        {
        }

        private string _NumRapport;
        public string NumRapport
        {
            get { return _NumRapport; }
            set { _NumRapport = value; }
        }

        private int _idFichier;
        public int IdFichier
        {
            get { return _idFichier; }
            set { _idFichier = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _piedDePage;
        public string PiedDePage
        {
            get { return _piedDePage; }
            set { _piedDePage = value; }
        }

        private DataTable _data;
        public DataTable DonneesRapport
        {
            get { return _data; }
            set { _data = value; }
        }

    }
}
