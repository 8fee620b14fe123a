using System;

using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.Arcanh.Domaine
{
    public class EtablissementENC: EtablissementBase
    {
        public const string STATUT_EXDG_PUBLIC = "Public ex-DG / DAF";
        public const string STATUT_EXDG_PRIVE_NON_LUCRATIF = "Privé non lucratif ex-DG / DAF";
        public const string STATUT_OQN_LUCRATIF = "Privé lucratif ex-OQN / OQN";
        public const string STATUT_OQN_PRIVE_NON_LUCRATIF = "Privé non lucratif ex-OQN / OQN";

        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no member. A new instance keeps
        /// _statut at 0 until StatutEtab is assigned, and EtablissementPublic is not derived until
        /// then.
        /// </summary>
        public enum EnumStatutEtab
        {
            EXDG_PUBLIC = 1,
            EXDG_PRIVE_NON_LUCRATIF,
            OQN_LUCRATIF,
            OQN_PRIVE_NON_LUCRATIF,

        }
        private EnumStatutEtab _statut;
        private bool _etabCourant;

        public EnumStatutEtab StatutEtab
        {
            get {
                return _statut;
            }
            set {
                _statut = value;
                // The two ex-DG statuses, including private non-profit ex-DG, set
                // EtablissementPublic to true, and both OQN statuses set it to false. Each
                // assignment overwrites EtablissementPublic, so any value set on it directly
                // before StatutEtab is lost.
                this.EtablissementPublic = (_statut == EnumStatutEtab.EXDG_PUBLIC || _statut == EnumStatutEtab.EXDG_PRIVE_NON_LUCRATIF);
            }
        }

        public EtablissementENC()
        {
            // The year is copied from Etat when the object is built. A later change to Etat.Annee
            // does not reach existing instances.
            this.Annee = Quatevia.ArcanhBase.Domaine.Etat.Annee;
        }

        public bool EtabCourant
        {
            // Computed from Etat on every read: true only when an establishment is selected and
            // its Id equals this Id. A value passed to the setter does not change the result.
            get { return (Quatevia.ArcanhBase.Domaine.Etat.Etablissement != null && Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id == this.Id); }
            set { _etabCourant = value; }
        }
    } 

    /// <summary>
    /// N'a pas d'ID (pas de correspondance avec la table a ce sujet)
    /// </summary>
    public class SAC_MCO : SABase
    {
        public const String Hospit_Complet = "Hospitalisation complète";
        public const String Hospit_Semaine = "Hospitalisation complète de semaine";
        public const String Hospit_Jour = "Hospitalisation de Jour-Nuit (Bilan compris)";
        public const String Hospit_Séances = "Séances";

        /// <summary>
        /// The values are explicit and not consecutive: SEMAINE is 2, JOUR is 4 and SEANCE is 5. No
        /// member uses 3.
        /// </summary>
        public enum EnumTypeHospit:int
        {
            NULL=0, COMPLET=1, JOUR = 4, SEANCE=5, SEMAINE = 2
        }
        private EnumTypeHospit _typehospit;

        public SAC_MCO():base("","","")
        {
            this.TypeSA = SABase.enumTypeSA.SAC_MCO;
        }

        public EnumTypeHospit TypeHospit
        {
            get { return _typehospit; }
            set { _typehospit = value; }
        }

        
        /// <summary>
        /// Returns String.Empty for NULL and for any value with no member, such as a cast 3, and
        /// never returns null.
        /// </summary>
        protected static String CalcTypeHospitLibelle(EnumTypeHospit typehospit)
        {
            switch (typehospit)
            {
                case EnumTypeHospit.NULL:
                    return String.Empty;
                case EnumTypeHospit.COMPLET:
                    return SAC_MCO.Hospit_Complet;
                case EnumTypeHospit.JOUR:
                    return SAC_MCO.Hospit_Jour;
                case EnumTypeHospit.SEANCE:
                    return SAC_MCO.Hospit_Séances;
                case EnumTypeHospit.SEMAINE:
                    return SAC_MCO.Hospit_Semaine;
                default:
                    return String.Empty;
               
            }
        }
        public String TypeHospitLibelle
        {
            get { return CalcTypeHospitLibelle(_typehospit); }
        }

    }

    public class SAC_PSY : SABase
    {
        public SAC_PSY() : base("","","") 
        {
           this.TypeSA = SABase.enumTypeSA.SAC_PSY;
        }
    }
    public class SAC_SSR : SABase
    {
        public SAC_SSR() :base("","","") 
        {
           this.TypeSA = SABase.enumTypeSA.SAC_SSR;
        }
    }

    public class SAIntervenant : SABase
    {
        private Nullable<Int64> _nbMinutes;
        private Nullable<Int64> _nbPassages;
        private Nullable<decimal> _nbETPDomicile;
        private Nullable<decimal> _nbETPTotal;
        private Nullable<int> _typeIntervenant;
        private Nullable<int> _suiviSejour;
       

        /// <summary>
        /// Counts and ETP values start at 0 rather than null. TypeIntervenant and SuiviSejour start
        /// as null.
        /// </summary>
        public SAIntervenant():base()
        {
            _nbMinutes = 0;
            _nbPassages = 0;
            _nbETPDomicile = 0;
            _nbETPTotal = 0;
            this.TypeSA = SABase.enumTypeSA.INTERVENANT;
        }

        public Nullable<Int64> NbMinutes
        {
           get { return _nbMinutes; }
           set { _nbMinutes = value; }
        }

        public Nullable<Int64> NbPassages
        {
            get { return _nbPassages; }
            set { _nbPassages = value; }
        }

        public Nullable<decimal> NbETPDomicile
        {
            get { return _nbETPDomicile; }
            set { _nbETPDomicile = value; }
        }

        public Nullable<decimal> NbETPTotal
        {
            get { return _nbETPTotal; }
            set { _nbETPTotal = value; }
        }

        public Nullable<int> TypeIntervenant
        {
            get { return _typeIntervenant; }
            set { _typeIntervenant = value; }
        }

        public Nullable<int> SuiviSejour
        {
            get {return _suiviSejour;}
            set {_suiviSejour = value;}
        }
    }

    /// <summary>
    /// N'a pas d'ID (pas de correspondance avec la table a ce sujet)
    /// </summary>
    public class SAMT : SABase
    {
        /// <summary>
        /// Indique le type d'unité de SAMT
        /// </summary>
        public enum EnumTypeSAMT
        {
            NonConcerne = 0, Ambulatoire = 1, NonAmbulatoire = 2
        }


        private String _natureUO;
        private Nullable<decimal> _nbETPInternes;
        private Nullable<decimal> _nbETPEtudiants;
        private EnumTypeSAMT _typeSAMT;

        /// <summary>
        /// Cette class représente les SA Médico-Techniques que sont la Radiothérapie,
        /// la Dialyse, et les autres SA Médico-Techniques (CECOS, Scan, ...)
        /// </summary>
        public SAMT():base()
        {
            // _typeSAMT keeps its default, NonConcerne (0). _modeSAMT keeps 0, which matches no
            // EnumModeSAMT member because Interne starts at 1.
            _natureUO = String.Empty;
            _nbETPInternes = 0;
            _nbETPEtudiants = 0;  
            this.TypeSA = SABase.enumTypeSA.SAMT;
        }

        /// <summary>
        /// Permet de connaitre facilement si la SA Médico-technique en cours
        /// est une SA Médico-Technique de type Dialyse
        /// </summary>
        public Boolean EstSAMT_Dialyse
        {
            get { return SAMT_Type_Dialyse(this.RacineSA); }
        }

        /// <summary>
        /// Permet de connaitre facilement si la SA Médico-technique en cours
        /// est une SA Médico-Technique de type Radiothérapie
        /// </summary>
        public Boolean EstSAMT_RadioT
        {
            get { return SAMT_Type_RadioT(this.RacineSA); }
        }

        /// <summary>
        /// Permet de connaitre facilement si la SA Médico-technique en cours
        /// est une SA Médico-Technique de type SMUR
        /// </summary>
        public Boolean EstSAMT_SMUR
        {
            get { return SAMT_Type_SMUR(this.RacineSA); }
        }

        /// <summary>
        /// Permet de connaître si un code SA est une SA Médico-Technique de type RadioTh.
        /// </summary>
        /// <param name="codeSA">Le code de la SA</param>
        /// <returns>True si le code est une SA Médico-...Type RadioTh</returns>
        public static Boolean SAMT_Type_RadioT(String codeSA)
        {
            // This is a prefix test, so any longer code that starts with the root also counts. A
            // null codeSA throws NullReferenceException.
            if (codeSA.StartsWith(SAMT.RACINE_RADIOTHERAPIE))
                return true;
            return false;
        }
        /// <summary>
        /// Permet de connaître si un code SA est une SA Médico-Technique de type Dialyse.
        /// </summary>
        /// <param name="codeSA">Le code de la SA</param>
        /// <returns>True si le code est une SA Médico-...Type Dialyse</returns>
        public static Boolean SAMT_Type_Dialyse(String codeSA)
        {
            if (codeSA.StartsWith(SAMT.RACINE_DIALYSE))
                return true;
            return false;
        }

        /// <summary>
        /// Permet de connaître si un code SA est une SA Médico-Technique de type SMUR.
        /// </summary>
        /// <param name="codeSA">Le code de la SA</param>
        /// <returns>True si le code est une SA Médico-...Type SMUR</returns>
        public static Boolean SAMT_Type_SMUR(String codeSA)
        {
            // True as soon as the code starts with any entry. For example, "9322115" matches
            // "932211".
            foreach (String racine in SAMT.RACINE_SMUR)
            {
                if (codeSA.StartsWith(racine))
                    return true;
            }
            return false;
        }

        public String NatureUO
        {
            get { return _natureUO; }
            set { _natureUO = value; }
        }

        public Nullable<decimal> NbETPInternes
        {
            get { return _nbETPInternes; }
            set { _nbETPInternes = value; }
        }


        public Nullable<decimal> NbETPEtudiants
        {
            get { return _nbETPEtudiants; }
            set { _nbETPEtudiants = value; }
        }

        public EnumTypeSAMT TypeSAMT
        {
            get { return _typeSAMT;  }
            set { _typeSAMT = value; }
        }

      
        public const string RACINE_RADIOTHERAPIE = "9332";
        public const string RACINE_DIALYSE = "9331";
        public const string RACINE_AUTRES_SAMT = "93299";
        public const string RACINE_REEDUC_MCO = "93273";

        public static String[] RACINE_SMUR = new String[] { "932211", "932212" };
        /// <summary>
        /// Indique le mode ressource du structure part pour les 'services facilté 
        /// SAMT' (AC, CECOS, ...)
        /// </summary>
        public enum EnumModeSAMT:int
        {
            /// <summary>
            /// Interne is 1, SousTraitance 2 and Groupements 3.
            /// </summary>
            Interne=1, SousTraitance, Groupements
        }

        private EnumModeSAMT _modeSAMT;
        public EnumModeSAMT ModeSAMT
        {
            get { return _modeSAMT; }
            set { _modeSAMT = value; }
        }
    }

    public class ActSpe_SSR : SABase
    {
        public ActSpe_SSR() : base()
        {
            this.TypeSA = SABase.enumTypeSA.ACTSPE_SSR;
        }


    }
    public class SAMTMetier : SABase
    {
        public SAMTMetier():base()
        {
            this.TypeSA = SABase.enumTypeSA.SAMT_MET;
        }
    }

    public class SAMTPlateaux : SABase
    {
        public SAMTPlateaux() : base()
        {
            this.TypeSA = SABase.enumTypeSA.SAMT_PRR;
        }
        public const string RACINE_SA_BALNEO_NA = "9327176";
        
        public Boolean EstSABalneo
        {
            get
            {
                // This is an exact match, not a prefix test. A RacineSA longer than the constant,
                // even one that starts with it, gives false.
                if (this.RacineSA == SAMTPlateaux.RACINE_SA_BALNEO_NA) return true;
                return false;
            }
        }

    }

}
