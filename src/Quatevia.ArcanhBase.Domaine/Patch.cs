/*
 * Records one patch entry: its Id, version, name, date, a done flag and a description. The date is
 * exposed both as a DateTime and as a short display string.
 */
using System;

namespace Quatevia.ArcanhBase.Domaine
{
    public class Patch
    {
        private long _iD =-1;
        private string _version;
        private string _nomPatch;
        private DateTime _date;
        private bool _fait;
        private string _description;

        public long ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string NomPatch
        {
            get { return _nomPatch; }
            set { _nomPatch = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public string DateAffich
        {
            // Formatted with the current culture's short date pattern; an unset date shows
            // DateTime.MinValue in that format.
            get { return _date.ToShortDateString(); }
        }
        public bool Fait
        {
            get { return _fait; }
            set { _fait = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
