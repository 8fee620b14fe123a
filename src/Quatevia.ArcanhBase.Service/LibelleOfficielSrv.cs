/*
 * Maps an SA type to a label table in the local database and to a text resource file, fills the
 * table from that file when it is empty, and serves its rows as LibelleOfficiel objects. The
 * constructor fixes both names from the type. ObtenirLibellesOfficiels first runs
 * InitialiserListeOfficiel, then selects the rows and converts each one through
 * TransformationListObjetMetier and TransformationEnObjetMetier. The result is stored in
 * _listLibOfficiel and reused while it is non-empty. Both lookup overloads go through that same
 * method, so the first lookup triggers the seeding and the query. All database work goes through
 * the shared Etat.BaseArcanh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quatevia.ArcanhBase.Domaine;
using System.IO;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using System.Data;

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// One instance serves one SA type, and its list in memory is tied to that type's table.
    /// </summary>
    public class LibelleOfficielSrv
    {
        #region Membre

        private Domaine.SABase.enumTypeSA _typeSA;

        /// <summary>
        /// The file name and the table name can differ: the table uses the raw enum name, while the
        /// file uses the mapped, upper-cased name from CalculerNomFichierLibelleOff.
        /// </summary>
        private string _nomFichierLibOfficiel = "";
        private string _nomTableLibOfficiel = "";
        /// <summary>
        /// Stays null until the first load. When it holds an empty list, the next call loads again
        /// instead of reusing it.
        /// </summary>
        private List<LibelleOfficiel> _listLibOfficiel;

        public string NomTableLibOff { get { return _nomTableLibOfficiel; } }

        #endregion

        /// <summary>
        /// For example, SAMT_PRR gives the table LISTE_SAMT_PRR and the file LISTE_SA_PLTRR.TXT. A
        /// type that CalculerNomFichierLibelleOff does not handle makes this constructor throw.
        /// </summary>
        public LibelleOfficielSrv(Domaine.SABase.enumTypeSA typeSA)
        {
            _typeSA = typeSA;
            _nomTableLibOfficiel = "LISTE_" + typeSA.ToString();

            _nomFichierLibOfficiel = "LISTE_" + CalculerNomFichierLibelleOff(typeSA) + ".TXT";
        }

        #region Methodes Statiques

        /// <summary>
        /// Several types keep their own enum name and others get a fixed stem. The result is
        /// upper-cased, so SAMT_MET becomes SA_METRR and SAC_MCO stays SAC_MCO.
        /// </summary>
        public string CalculerNomFichierLibelleOff(Domaine.SABase.enumTypeSA typeSA)
        {
            string nomFichierLibOfficiel = "";
            switch (typeSA)
            {
                case SABase.enumTypeSA.SAC_MCO:
                case SABase.enumTypeSA.SAC_SSR:
                case SABase.enumTypeSA.SAC_PSY:
                case SABase.enumTypeSA.SAMT:
                case SABase.enumTypeSA.MIG_SSR:
                    nomFichierLibOfficiel = typeSA.ToString();
                    break;
                case SABase.enumTypeSA.SAMT_PRR:
                    nomFichierLibOfficiel ="SA_pltRR";
                    break;
                case SABase.enumTypeSA.SAMT_MET:
                    nomFichierLibOfficiel="SA_metRR";
                    break;
                case SABase.enumTypeSA.INTERVENANT:
                    nomFichierLibOfficiel = "SA_Intervenants";
                    break;
                case SABase.enumTypeSA.ACTSPE_MCO:
                    nomFichierLibOfficiel = "ActSpecMCO";
                    break;
                case SABase.enumTypeSA.ACTSPE_SSR:
                    nomFichierLibOfficiel = "ActSpecSSR";
                    break;
                case SABase.enumTypeSA.ACTSPE_PSY:
                    nomFichierLibOfficiel = "ActSpecPSY";
                    break;
                case SABase.enumTypeSA.PLATEAU_PSY:
                    nomFichierLibOfficiel = "PlateauxPsy";
                    break;
                case SABase.enumTypeSA.Consult:
                    nomFichierLibOfficiel = "ConsultSoinsExt";
                    break;
                case SABase.enumTypeSA.BudgetsAnnexes:
                case SABase.enumTypeSA.LM:
                case SABase.enumTypeSA.LGG:
                case SABase.enumTypeSA.ActSubs:
                case SABase.enumTypeSA.Structure:
                    nomFichierLibOfficiel = typeSA.ToString();
                    break;
                // Any enum value not listed above ends here, so a new SA type must be added to
                // this switch before it can be used.
                default:
                    throw new Exception("Impossible de détecter le nom de la table des libellés");
            }

            return nomFichierLibOfficiel.ToUpper();
        }

        #endregion

        #region Methodes publiques

        /// <summary>
        /// Returns the cached list when it holds rows. Otherwise it makes sure the table exists and
        /// is filled, then reads the rows back. Any failure is wrapped in an ArcanhException.
        /// </summary>
        public List<LibelleOfficiel> ObtenirLibellesOfficiels()
        {
            try
            {
                if (_listLibOfficiel != null && _listLibOfficiel.Count > 0)
                {
                    return _listLibOfficiel;
                }

                // Runs before the establishment check, so the table gets created and seeded even
                // when the method then returns an empty list.
                InitialiserListeOfficiel(Etat.CheminRessources + _nomFichierLibOfficiel);

                // Without a current establishment, a fresh empty list is returned and the cache is
                // not set, so a later call loads again.
                if (Etat.Etablissement != null)//Pour pallier le cas où on change d'établissement
                {
                    // The table name is placed into the SELECT_LIBELLE_ENC resource query with
                    // string.Format.
                    List<List<object>> lsDonnees = Etat.BaseArcanh.Selection(string.Format(Requetes.SELECT_LIBELLE_ENC, _nomTableLibOfficiel));
                    _listLibOfficiel = TransformationListObjetMetier(lsDonnees);
                }
                else
                    return new List<LibelleOfficiel>();
                
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "ObtenirLibellesOfficiels");
            }
            return _listLibOfficiel;
        }

        /// <summary>
        /// Compares the code exactly, including case, against the trimmed Code of each row. The
        /// first match wins, and null means no row matched.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            _listLibOfficiel = ObtenirLibellesOfficiels();
            foreach (LibelleOfficiel lib in _listLibOfficiel)
            {
                if (code == lib.Code)
                {
                    return lib;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the code overload, a missing id gives a new, empty LibelleOfficiel instead of
        /// null, so callers cannot test for null here.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(long idLib)
        {
            _listLibOfficiel = ObtenirLibellesOfficiels();
            foreach (LibelleOfficiel lib in _listLibOfficiel)
            {
                if (idLib == lib.Id)
                {
                    return lib;
                }
            }
            return new LibelleOfficiel();
        }

        #endregion

        #region Méthodes Privees

        /// <summary>
        /// Creates the table if it does not exist. If it holds no rows, it loads the file given as
        /// nomFichier. A table that already has at least one row is left as it is, and the file is
        /// not read again.
        /// </summary>
        protected void InitialiserListeOfficiel(string nomFichier)
        {
            try
            {
                FormatFichier formatFichier = new FormatFichier();
                StreamReader st = null;
                if (!Etat.BaseArcanh.VerificationTableExist(_nomTableLibOfficiel))
                {
                    // Creation failure is turned into an exception that carries the
                    // ERR_CREATION_TABLE message, which is then wrapped again by the catch below.
                    if (!Etat.BaseArcanh.CreationNouvelleTable(string.Format(Requetes.CREATE_TABLE_LIBELLE, _nomTableLibOfficiel)))
                    {
                        throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, _nomTableLibOfficiel));
                    }
                }

                // ATTENTION refait toujours l'inserion s'il n'y a pas de valeur dans la table.
                object res = Etat.BaseArcanh.SelectionScalar("select count(*) from '" + _nomTableLibOfficiel + "';");
                // The count is compared through its text form, so any scalar type whose ToString
                // gives "0" counts as an empty table.
                if (res.ToString() == "0")
                {
                    formatFichier = new FormatFichier();
                    // The eight file fields are mapped in order, from position 0 to 7, all as
                    // strings. In the table row read back later, they land at indexes 1 to 8,
                    // after the Id.
                    formatFichier.ChampsFormat.Add(new ChampFormat("Code", 0, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("Libelle", 1, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("NatureUoENC", 2, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("NatureUoRTC", 3, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("PresentENC", 4, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("PresentRTC", 5, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("InfoENC", 6, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("InfoRTC", 7, 0, DbType.String));

                    // The file is read with code page 1252.
                    st = new StreamReader(nomFichier, Encoding.GetEncoding(1252));
                    if (!Etat.BaseArcanh.InsertionParFichierParFormat(string.Format(Requetes.INSERT_LIBELLE, _nomTableLibOfficiel), st, formatFichier, true))
                    {
                        throw new Exception(string.Format(Requetes.INSERT_LIBELLE, _nomTableLibOfficiel));
                    }
                }
            }
            catch (Exception exp)
            {
                throw new ArcanhException(exp, "InitialiserListeOfficiel");
            }
        }

        /// <summary>
        /// Returns false as soon as the table has rows. It returns true only when it had to create
        /// the table. An empty table that already exists also gives false.
        /// </summary>
        private bool CreationTable()
        {
            bool res = false;
            try
            {
                object cpt = Etat.BaseArcanh.SelectionScalar("select count(*) from '" + _nomTableLibOfficiel + "';");
                if (cpt != null && cpt.ToString() != "0") //table non vide on considere que c'est gagne
                {
                    return false;
                }
                else//Verifie que table non vide pour forcer son initialisation
                {
                    if (!Etat.BaseArcanh.VerificationTableExist(_nomTableLibOfficiel))
                    {
                        if (!Etat.BaseArcanh.CreationNouvelleTable(string.Format(Requetes.CREATE_TABLE_LIBELLE, _nomTableLibOfficiel)))
                        {
                            throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, _nomTableLibOfficiel));
                        }
                        res = true;
                    }
                }
            }
            catch (Exception exp)
            {
                throw new ArcanhException(exp, "CreationTable");
            }
            return res;
        }

        /// <summary>
        /// Converts rows in order. If one row fails, the whole call fails, and no partial list is
        /// returned.
        /// </summary>
        private List<LibelleOfficiel> TransformationListObjetMetier(List<List<Object>> list)
        {
            List<LibelleOfficiel> res = new List<LibelleOfficiel>();
            try
            {
                foreach (List<Object> l in list)
                {
                    res.Add(TransformationEnObjetMetier(l));
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransformationListObjetMetier");
            }
            return res;
        }

        /// <summary>
        /// Expects at least nine columns, with the Id at index 0. A shorter row raises an error
        /// that is wrapped with this method's name.
        /// </summary>
        private LibelleOfficiel TransformationEnObjetMetier(List<Object> donnees)
        {
            LibelleOfficiel libelle = new LibelleOfficiel();
            try
            {
                libelle.Id = Convert.ToInt64(donnees[0]);
                // Text fields are trimmed, so codes compared in ObtenirLibelleOfficiel match
                // without padding.
                libelle.Code = Convert.ToString(donnees[1]).Trim();
                libelle.Libelle = Convert.ToString(donnees[2]).Trim();
                libelle.NatureUoENC = Convert.ToString(donnees[3]).Trim();
                libelle.NatureUoRTC = Convert.ToString(donnees[4]).Trim();
                // A database NULL becomes a null bool?. Any other value goes through
                // Convert.ToBoolean, so a non-boolean text such as "O" would throw.
                libelle.PresentENC = donnees[5].Equals(DBNull.Value) ? null : (bool?)(Convert.ToBoolean(donnees[5]));
                libelle.PresentRTC = donnees[6].Equals(DBNull.Value) ? null : (bool?)(Convert.ToBoolean(donnees[6]));
                libelle.InfoENC = Convert.ToString(donnees[7]).Trim();
                libelle.InfoRTC = Convert.ToString(donnees[8]).Trim();
            }
            catch (Exception exp)
            {
                throw new ArcanhException(exp, "TransformationEnObjetMetier");
            }
            return libelle;
        }

        #endregion
    }
}
