/*
 * Holds the settings of one establishment record: identifiers, year, public status, structure
 * type, analytic tree, the per-activity Sanitaire and Enc flags, and a few survey flags. The year
 * is taken from the shared Etat state when the object is built, and TypeLogiciel is read from Etat
 * on each access, so both values depend on Etat being set up first. ListeChampEnc turns the three
 * Enc flags into a list of labels, rebuilt on each read.
 */
using System;
using System.Collections.Generic;

namespace Quatevia.ArcanhBase.Domaine
{
    public class EtablissementBase
    {
        #region Constantes

        public enum EnumArbreAnal
        {
            AA,
            NA
        }

        /// <summary>
        /// The values start at 1, so an unset EnumTypeStructure field holds 0, which matches
        /// neither Autonome nor Rattache.
        /// </summary>
        public enum EnumTypeStructure
        {
            //Structure Autonome
            Autonome = 1,
            //Structure rattaché à Structure Mère
            Rattache = 2
        }

        #endregion

        #region Variables privees
        /// <summary>
        /// Stays -1 until an Id is assigned; the constructor does not change it.
        /// </summary>
        private long _id = -1;
        private string _finess = string.Empty;
        private string _raisonSociale = string.Empty;
        private int _annee;
        /// <summary>
        /// Defaults to true, so a new record counts as public until it is set otherwise.
        /// </summary>
        private bool _etablissementPublic = true;
        private EnumTypeStructure _typeStructure;
        private string _versionClasseur;
        private EnumArbreAnal _arbreAnalytique;
        /// <summary>
        /// The nullable flags start null, which is distinct from false; ListeChampEnc compares them
        /// with == true and so treats null like false.
        /// </summary>
        private Nullable<bool> _sanitaireMCO;
        private Nullable<bool> _sanitaireSSR;
        private Nullable<bool> _sanitaireHAD;
        private Nullable<bool> _sanitairePSY;
        private Nullable<bool> _encMCO;
        private Nullable<bool> _encSSR;
        private Nullable<bool> _encHAD;
        private Etat.EnumTypeLogicel _typeLogiciel;
        private Nullable<bool> _participationEnc = null;
        private Nullable<bool> _enquetePsy = null;

        #endregion

        #region Constructeur
        public EtablissementBase()
        {
            // Copies Etat.Annee into the int field at construction, so later changes to Etat.Annee
            // do not reach this instance.
            _annee = Etat.Annee;
        }
        #endregion

        public Etat.EnumTypeLogicel TypeLogiciel
        {
            // Reads the shared Etat.TypeLogicel on every access, so every instance reports the
            // current Etat value.
            get { return Etat.TypeLogicel;  }
            set { _typeLogiciel = Etat.TypeLogicel; }
        }
        
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Finess
        {
            get { return _finess; }
            set { _finess = value; }
        }

        public string RaisonSociale
        {
            get { return _raisonSociale; }
            set { _raisonSociale = value; }
        }

        public int Annee
        {
            get { return _annee; }
            set { _annee = value; }
        }

        public bool EtablissementPublic
        {
            get { return _etablissementPublic; }
            set { _etablissementPublic = value; }
        }

        public EnumTypeStructure TypeStructure
        {
            get { return _typeStructure; }
            set { _typeStructure = value; }
        }

        public string VersionClasseur
        {
            get { return _versionClasseur; }
            set { _versionClasseur = value; }
        }

        public EnumArbreAnal ArbreAnalytique
        {
            get { return _arbreAnalytique; }
            set { _arbreAnalytique = value; }
        }

        public Nullable<bool> SanitaireMCO
        {
            get { return _sanitaireMCO; }
            set { _sanitaireMCO = value; }
        }

        public Nullable<bool> SanitaireSSR
        {
            get { return _sanitaireSSR; }
            set { _sanitaireSSR = value; }
        }

        public Nullable<bool> SanitaireHAD
        {
            get { return _sanitaireHAD; }
            set { _sanitaireHAD = value; }
        }
		
		public Nullable<bool> SanitairePSY
        {
            get { return _sanitairePSY; }
            set { _sanitairePSY = value; }
        }

        public Nullable<bool> EncMCO
        {
            get { return _encMCO; }
            set { _encMCO = value; }
        }

        public Nullable<bool> EncSSR
        {
            get { return _encSSR; }
            set { _encSSR = value; }
        }

        public Nullable<bool> EncHAD
        {
            get { return _encHAD; }
            set { _encHAD = value; }
        }

        public List<string> ListeChampEnc
        {
            get
            {
                // Builds a new list on each read, in the fixed order MCO, SSR, HAD, adding only
                // the flags equal to true, so null and false are both skipped. Example: EncMCO
                // true, EncSSR null and EncHAD true give MCO, HAD. Changes made to the returned
                // list are not written back.
                List<string> result = new List<string>();
                if (EncMCO == true) result.Add("MCO"); ;
                if (EncSSR == true) result.Add("SSR"); ;
                if (EncHAD == true) result.Add("HAD"); ;
                return result;
            }
        }

        public Nullable<bool> ParticipationEnc
        {
            get { return _participationEnc; }
            set { _participationEnc = value; }
        }

        public Nullable<bool> EnquetePsy
        {
            get { return _enquetePsy; }
            set { _enquetePsy = value; }
        }
    }
}
