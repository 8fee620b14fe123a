/*
 * Stores application settings as key/value pairs in a parameter table through Etat.BaseArcanh,
 * creating the table first whenever it is missing. Each getter reloads the whole table into the
 * static dictionary and looks up one key, returning "" when it is absent, or null for the version.
 * Each setter passes its key and value to the insertion query. Only the PMSI environment setter
 * restricts values, and the version setter writes only when the stored value differs. Every
 * failure surfaces as ArcanhException naming the method.
 */
using System;
using System.Collections.Generic;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Service;

namespace Quatevia.ArcanhBase.Service
{
    public class ParamSrv
    {
        /// <summary>
        /// Static and rebuilt by every ChargerListeParam call, so all instances share it and it
        /// reflects the table only as of the last read.
        /// </summary>
        static Dictionary<string, string> _ListeParam = new Dictionary<string, string>();

        /// <summary>
        /// Keys under which each setting is stored in the table.
        /// </summary>
        private const string PARAM_UTIL_EN_COURS = "UTIL_EN_COURS";
        private const string PARAM_ENVIRONNEMENT_PMSI = "ENVIRONNEMENT_PMSI";
        private const string PARAM_FINESS_ETAB_COURANT = "FINESS_ETAB_COURANT";
        private const string PARAM_AFFICHER_ACCUEIL = "AFFICHER_ACCUEIL";
        private const string PARAM_VERSION = "VERSION";

        #region USER EN COURS

        public string ObtenirUtilEnCours()
        {
            string UtilEnCours = "";
            try
            {
                ChargerListeParam();

                if (_ListeParam.ContainsKey(PARAM_UTIL_EN_COURS))
                    UtilEnCours = _ListeParam[PARAM_UTIL_EN_COURS];
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirUtilEnCours");
            }
            return UtilEnCours;
        }
        public void EnregistrerUtilEnCours(string valeur)
        {
            try
            {
                EnregistrerParam(PARAM_UTIL_EN_COURS, valeur);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerUtilEnCours");
            }
        }
        #endregion

        #region ENVIRONNEMENT_PMSI (PROD, DEVEL, VALID)
        public string ObtenirEnvironnementPMSI()
        {
            string Env = "";
            try
            {
                ChargerListeParam();

                if (_ListeParam.ContainsKey(PARAM_ENVIRONNEMENT_PMSI))
                    Env = _ListeParam[PARAM_ENVIRONNEMENT_PMSI];
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirEnvironnementPMSI");
            }
            return Env;
        }
        public void EnregistrerEnvironnementPMSI(string valeur)
        {
            try
            {
                // Only "", DEVEL and VALID are stored, with empty standing for production as the
                // error text states. Any other value, "PROD" included, throws.
                if (valeur == "" || valeur == "DEVEL" || valeur == "VALID")
                {
                    EnregistrerParam(PARAM_ENVIRONNEMENT_PMSI, valeur);
                }
                else
                {
                    throw new Exception("Valeur EnvironnementPMSI non valide : Vide (pour PROD), DEVEL ou VALID");
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerEnvironnementPMSI");
            }
        }

        #endregion // ENVIRONNEMENT_PMSI (PROD, DEVEL, VALID)

        #region FINESS_ETAB_COURANT

        public string Obtenir_FinessEtabCourant()
        {
            string Valeur = "";
            try
            {
                ChargerListeParam();

                if (_ListeParam.ContainsKey(PARAM_FINESS_ETAB_COURANT))
                    Valeur = _ListeParam[PARAM_FINESS_ETAB_COURANT];
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Obtenir_FinessEtabCourant");
            }
            return Valeur;
        }

        public void EnregistrerFinessEtabCourant(string valeur)
        {
            try
            {
                EnregistrerParam(PARAM_FINESS_ETAB_COURANT, valeur);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerFinessEtabCourant");
            }
        }
        #endregion

        #region AFFICHER_ACCUEIL
        public string Obtenir_AfficherAccueil()
        {
            string Valeur = "";
            try
            {
                ChargerListeParam();

                if (_ListeParam.ContainsKey(PARAM_AFFICHER_ACCUEIL))
                    Valeur = _ListeParam[PARAM_AFFICHER_ACCUEIL];
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Obtenir_AfficherAccueil");
            }
            return Valeur;
        }

        public void EnregistrerAfficherAccueil(string valeur)
        {
            try
            {
                EnregistrerParam(PARAM_AFFICHER_ACCUEIL, valeur);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerAfficherAccueil");
            }
        }
        #endregion

        #region VERSION
        public string ObtenirVersionLogiciel()
        {
            // Starts as null rather than "", so a missing VERSION key returns null, which the
            // comparison in EnregistrerVersionLogiciel treats as different from any non-null
            // version.
            string Valeur = null;
            try
            {
                ChargerListeParam();

                if (_ListeParam.ContainsKey(PARAM_VERSION))
                    Valeur = _ListeParam[PARAM_VERSION];
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirVersionLogiciel");
            }
            return Valeur;
        }

        public void EnregistrerVersionLogiciel(string valeur)
        {
            try
            {
                // Reading first costs a full table reload but skips the insertion when the stored
                // version already matches; a null valeur matches a missing key and writes nothing.
                if (ObtenirVersionLogiciel() != valeur)
                {
                    EnregistrerParam(PARAM_VERSION, valeur);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerVersionLogiciel");
            }
        }
        #endregion

        /// <summary>
        /// Passes key and value to the insertion query as two string fields of a FormatFichier, and
        /// treats a false result from ExecuterRequete as failure.
        /// </summary>
        private void EnregistrerParam(string cle, string valeur)
        {
            try
            {
                CreationTableParam();

                FormatFichier format = new FormatFichier();

                format.ChampsFormat.Add(new ChampFormat("Cle", 0, 0, System.Data.DbType.String, cle, null));
                format.ChampsFormat.Add(new ChampFormat("Valeur", 0, 0, System.Data.DbType.String, valeur, null));

                if (!Etat.BaseArcanh.ExecuterRequete(Requetes.INSERTION_PARAM, format))
                    throw new Exception(string.Format(Message.ERREUR_INSERTION_TABLE, Requetes.CREATION_TABLE_PARAM));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerParam");
            }
        }

        private void ChargerListeParam()
        {
            // The dictionary is replaced before the read, so a query or row that fails midway
            // leaves it empty or partial. A duplicate key in the table makes Add throw, which is
            // wrapped in ArcanhException.
            _ListeParam = new Dictionary<string, string>();
            try
            {
                CreationTableParam();

                FormatFichier format = new FormatFichier();
                // Rows are read by position, column 0 as the key and column 1 as the value, both
                // through Convert.ToString, so a null value becomes an empty string.
                foreach (List<object> ligne in Etat.BaseArcanh.Selection(Requetes.SELECT_PARAM, format))
                {
                    _ListeParam.Add(Convert.ToString(ligne[0]), Convert.ToString(ligne[1]));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ChargerListeParam");
            }
        }

        /// <summary>
        /// Checks for the table by name and creates it only when absent; a failed creation throws
        /// with ERREUR_CREATION_TABLE. It runs before every read and write, so callers never set
        /// the table up themselves.
        /// </summary>
        private void CreationTableParam()
        {
            try
            {
                if (!Etat.BaseArcanh.VerificationTableExist(Requetes.TABLE_PARAM))
                    if (!Etat.BaseArcanh.CreationNouvelleTable(Requetes.CREATION_TABLE_PARAM))
                        throw new Exception(string.Format(Message.ERREUR_CREATION_TABLE, Requetes.CREATION_TABLE_PARAM));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTableParam");
            }
        }
    }
}
