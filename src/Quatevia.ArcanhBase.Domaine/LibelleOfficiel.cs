/*
 * Holds one official label entry: an Id, a code, the label text, and for each of ENC and RTC a
 * nature, an info text and a presence flag. Strings start empty rather than null and Id starts at
 * -1. The presence flags start null, so an unknown answer stays distinct from false.
 */
using System;

namespace Quatevia.ArcanhBase.Domaine
{
    public class LibelleOfficiel
    {
        private long _id=-1;
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _code = string.Empty;
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _libL = string.Empty;
        public string Libelle
        {
            get { return _libL; }
            set { _libL = value; }
        }
        public string LibelleCourt
        {
            get { return _libL; }
        }

        private string _libC = string.Empty;

        // Champs "NatureUO"
        private string _natureUoENC = string.Empty;
        public string NatureUoENC
        {
            get { return _natureUoENC; }
            set { _natureUoENC = value; }
        }

        private string _natureUoRTC = string.Empty;
        public string NatureUoRTC
        {
            get { return _natureUoRTC; }
            set { _natureUoRTC = value; }
        }

        private string _infoENC = string.Empty;
        public string InfoENC
        {
            get { return _infoENC; }
            set { _infoENC = value; }
        }

        private string _infoRTC = string.Empty;
        public string InfoRTC
        {
            get { return _infoRTC; }
            set { _infoRTC = value; }
        }

        private Nullable<bool> _presentRTC;
        public Nullable<bool> PresentRTC
        {
            get { return _presentRTC; }
            set { _presentRTC = value; }
        }

        private Nullable<bool> _presentENC;
        public Nullable<bool> PresentENC
        {
            get { return _presentENC; }
            set { _presentENC = value; }
        }

        #region ToString
        /// <summary>
        /// Returns the label text, so controls that display items through ToString show the label.
        /// </summary>
        public override string ToString()
        {
            return _libL;
        }
        #endregion
    }
}
