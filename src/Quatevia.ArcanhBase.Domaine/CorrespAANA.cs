/*
 * Pairs an SA code, label and type from the AA side with an SA code, suffix and label from the NA
 * side, tagged with IdEtab. It also carries a three-state flag for automatic correspondence. The
 * code and label strings start empty rather than null, and TypeSA_AA starts at the first enum
 * member, NULL, until it is set.
 */
using System;

namespace Quatevia.ArcanhBase.Domaine
{
    public class CorrespAANA
    {
        string _codeSA_AA = "";
        string _LibelleSA_AA = "";
        SABase.enumTypeSA _typeSA_AA ;

        string _codeSA_NA = "";
        string _suffixeSA_NA = "";
        string _LibelleSA_NA = "";

        /// <summary>
        /// Null means no automatic-correspondence answer has been recorded, which is kept distinct
        /// from true and from false.
        /// </summary>
        Nullable<bool> _correspAuto;

        private long _idEtab;

        public long IdEtab
        {
            get { return _idEtab; }
            set { _idEtab = value; }
        }

        public string CodeSA_AA
        {
            get { return _codeSA_AA; }
            set { _codeSA_AA = value; }
        }

        public string LibelleSA_AA
        {
            get { return _LibelleSA_AA; }
            set { _LibelleSA_AA = value; }
        }

        public SABase.enumTypeSA TypeSA_AA
        {
            get { return _typeSA_AA; }
            set { _typeSA_AA = value; }
        }

        public string CodeSA_NA
        {
            get { return _codeSA_NA; }
            set { _codeSA_NA = value; }
        }

        public string SuffixeSA_NA
        {
            get { return _suffixeSA_NA; }
            set { _suffixeSA_NA = value; }
        }

        public string LibelleSA_NA
        {
            get { return _LibelleSA_NA; }
            set { _LibelleSA_NA = value; }
        }

        public Nullable<bool> CorrespAuto
        {
            get { return _correspAuto; }
            set { _correspAuto = value; }
        }
        
    }
}
