/*
 * Models one SA entry: database ids, a root code, an entered suffix and label, its type, and a
 * linked official label. The entered code is the root followed by the suffix. The shown label
 * falls back from the entered text to the official label, cut to 150 characters, and then to an
 * empty string. CodeSA_Type_Affichage and ToString build display texts from these pieces.
 */
namespace Quatevia.ArcanhBase.Domaine
{
    public class SABase : ISABase
    {
        #region enum enumTypeSA
        public enum enumTypeSA
        {
            NULL,
            SAC_MCO,
            SAC_SSR,
            SAC_PSY,
            SAMT,
            SAMT_MET,
            SAMT_PRR,
            INTERVENANT,
            ACTSPE_MCO,
            MIG_SSR,
            ACTSPE_SSR,
            ACTSPE_PSY,
            PLATEAU_PSY,
            Consult,
            BudgetsAnnexes,
            LM,
            LGG,
            ActSubs,
            Structure
        }
        #endregion

        #region Variables privees
        /// <summary>
        /// NULL is the first enum member, so a new instance reports TypeSA NULL until it is set.
        /// </summary>
        private enumTypeSA _TypeSA;
        /// <summary>
        /// The three ids start at -1 until values are assigned.
        /// </summary>
        private long _id = -1;
        private long _idEtab = -1;
        private long _idLibelle = -1;
        private string _racine = string.Empty;
        private string _libLong = string.Empty;
        private string _suffixeSA = string.Empty;
        private string _libelleSaisi = string.Empty;
        private LibelleOfficiel _libOfficiel;

        #endregion

        #region Constructeurs

        public SABase(string racine, string suffixe, string libelle)
        {
            _racine = racine;
            _suffixeSA = suffixe;
            this.LibelleSaisi = libelle;
        }

        public SABase()
        { }

        #endregion

        #region champs recuperes de la base
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public long IdEtab
        {
            get { return _idEtab; }
            set { _idEtab = value; }
        }

        public long IdLibelle
        {
            get { return _idLibelle; }
            set { _idLibelle = value; }
        }

        public string RacineSA
        {
            get { return _racine; }
            set { _racine = value; }
        }

        public string LibelleLong // Non utilisé
        {
            get { return _libOfficiel.Libelle;  }
        }

        public LibelleOfficiel LibOfficiel
        {
            get { return _libOfficiel; }
            set { _libOfficiel = value; }
        }

        #endregion

        #region champs recuperes depuis la saisie

        public string CodeSASaisi
        {
            // Plain concatenation with no separator: root ABC and suffix 01 give ABC01.
            get { return _racine + _suffixeSA; }
        }

        public string SuffixeSaisi
        {
            get { return _suffixeSA; }
            set { _suffixeSA = value; }
        }
        
        public string LibelleSaisi
        {
            get 
            {
                // Only the empty string triggers the fallback, so assigning null makes the getter
                // return null rather than the official label, while assigning an empty string
                // restores the fallback.
                if (_libelleSaisi != string.Empty)
                {
                    return _libelleSaisi;
                }
                else if (_libOfficiel != null)
                {
                    // Official labels longer than 150 characters are cut to their first 150;
                    // shorter ones are returned whole.
                    if (_libOfficiel.Libelle.Length > 150)
                    {
                        return _libOfficiel.Libelle.Substring(0, 150); 
                    }
                    else
                    {
                        return _libOfficiel.Libelle;
                    }
                }
                else
                {
                    return "";
                }
            }
            set { _libelleSaisi = value; }
        }

        public string CodeSA_Type_Affichage
        {
            get
            {
                string Affich = this.CodeSASaisi;
                // The type is shown only when it is not NULL, and the label only when it is
                // non-empty. Example: ABC01 with SAC_MCO and label X gives ABC01 (SAC_MCO) - X,
                // and with a NULL type and no label gives just ABC01.
                if (this.TypeSA != enumTypeSA.NULL)
                    Affich += " (" + this.TypeSA.ToString() + ")";
                if (!string.IsNullOrEmpty(this.LibelleSaisi))
                    Affich += " - " + this.LibelleSaisi;
                return Affich;
            }
        }

        public override string ToString()
        {
            // Unlike CodeSA_Type_Affichage, this always includes the type, so an untyped entry
            // prints as ABC01 (NULL).
            return CodeSASaisi + " (" + this.TypeSA + ")";
        }

        #endregion

        #region Constructeur

        public SABase.enumTypeSA TypeSA
        {
            get { return _TypeSA; }
            set { _TypeSA = value; }
        }

        string _codeSACorrespNA = string.Empty;
        public string CodeSACorrespNA
        {
            get { return _codeSACorrespNA; }
            set { _codeSACorrespNA = value; }
        }
        #endregion
    }
}
