/*
 * Stores, per SA type, the rows that link an establishment to an official label, in a table named
 * after the type, and offers reading, filtering, saving, deleting, import and export of those
 * rows. Official label lists are narrowed according to the establishment's ENC and sanitaire
 * flags. An import reads one code per line, checks each line and records errors in a report
 * dataset. It then hands the valid rows to Enregistrer(list, true), which inside a transaction
 * deletes the current establishment's rows before inserting each new one. Most methods depend on
 * the shared Etat for the database, the current establishment and the year.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.ArcanhBase.Service
{
    public class SABAseSrv : ControlerSrv
    {
        /// <summary>
        /// Set to the enum value's name, so each SA type gets its own table; every query string is
        /// formatted with it.
        /// </summary>
        private String _nomTableSA = "";
        private SABase.enumTypeSA _typeSA;
        private LibelleOfficielSrv _libelleSrv;
        /// <summary>
        /// Cache for ObtenirLibellesSAOfficiel; it is filled on the first call and nothing shown
        /// here clears it.
        /// </summary>
        private List<LibelleOfficiel> _listeSAOfficiel;

        #region constructeur
        public SABAseSrv(SABase.enumTypeSA typeSA)
        {
            _typeSA = typeSA;
            _libelleSrv = new LibelleOfficielSrv(typeSA);
            _nomTableSA = typeSA.ToString();
        }

        #endregion

        #region méthode

        public List<SABase> ObtenirLesSA()
        {
            return ObtenirLesSA(Etat.Etablissement);
        }

        /// <summary>
        /// The table is created if missing, but unlike CreationTable a failed creation is not
        /// checked here. The labels call's result is discarded; it runs before the select that
        /// joins this table with _libelleSrv.NomTableLibOff, filtered on the establishment id.
        /// </summary>
        public List<SABase> ObtenirLesSA(EtablissementBase etab)
        {
            List<SABase> listeSA = null;
            try
            {
                if (!Etat.BaseArcanh.VerificationTableExist(_nomTableSA))
                    Etat.BaseArcanh.CreationNouvelleTable(string.Format(Requetes.CREATE_TABLE_SA, _nomTableSA));
                _libelleSrv.ObtenirLibellesOfficiels();
                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, System.Data.DbType.Int32, etab.Id));
                listeSA = TransformationListObjetMetier(Etat.BaseArcanh.Selection(string.Format(Requetes.SELECT_SA_AVEC_LIBELLE, _nomTableSA, _libelleSrv.NomTableLibOff), format));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesSA");
            }
            return listeSA;
        }

        /// <summary>
        /// The filter uses Etat.Etablissement as it is on the first call; because the result is
        /// cached, a later change of establishment does not change what is returned.
        /// </summary>
        public List<LibelleOfficiel> ObtenirLibellesSAOfficiel()
        {
            try
            {
                if (_listeSAOfficiel == null)
                {
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
                    // Only ACTSPE_MCO and MIG_SSR are filtered; every other type gets the full
                    // official list.
                    if (_typeSA == SABase.enumTypeSA.ACTSPE_MCO)
                        _listeSAOfficiel = ListeActSpeMCOFiltre_ENC(_listeSAOfficiel, Etat.Etablissement);
                    else if (_typeSA == SABase.enumTypeSA.MIG_SSR)
                        _listeSAOfficiel = ListeMIG_SSRFiltre_ENC(_listeSAOfficiel, Etat.Etablissement);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirListeSAOfficiel");
            }
            return _listeSAOfficiel;
        }


        #region ListeActSpeMCOMCO99_ENC()
        /// <summary>
        /// Cette méthode retourne, pour un établissement uniquement dans le champ ENC SSR et sanitaire MCO ou HAD,
        /// la liste des activités spécifiques MCO de code "HORSSSR".
        /// Pour un établissement uniquement dans le champ ENC SSR sans secteur sanitaire MCO ni HAD, on retourne la liste vide.
        /// Sinon on retourne la liste totale des activités spécifiques MCO.
        /// </summary>
        /// <returns></returns>
        public static List<LibelleOfficiel> ListeActSpeMCOFiltre_ENC(List<LibelleOfficiel> lstLibelleOff, EtablissementBase etab)
        {
            try
            {
                List<LibelleOfficiel> lstActHSSR = new List<LibelleOfficiel>();
                // Example: EncSSR true, EncHAD false, EncMCO false with SanitaireMCO true gives
                // only the labels whose code is exactly HORSSSR; with neither SanitaireMCO nor
                // SanitaireHAD it gives an empty list. Every other flag combination returns the
                // input list instance itself, not a copy.
                if (etab.EncSSR == true && etab.EncHAD == false && etab.EncMCO == false)
                {
                    if (etab.SanitaireMCO == true || etab.SanitaireHAD == true)
                    {
                        foreach (LibelleOfficiel libOff in lstLibelleOff)
                        {
                            if (libOff.Code == "HORSSSR")
                            {
                                lstActHSSR.Add(libOff);
                            }
                        }
                    }

                    return lstActHSSR;
                }

                return lstLibelleOff;
            }
            catch (Exception ex)
            {

                throw new ArcanhException(ex, "ListeActSpeMCOFiltre_ENC");
            }
        }
        #endregion

        #region ListeMIG_SSRFiltre_ENC()
        /// <summary>
        /// Cette méthode retourne la liste des libellés officiels de la liste en paramètre (-Type SSR) commençant par "HORSMCO" si 
        /// l'établissement est MCO avec secteur SSR mais en dehors du champ d'application ENC_SSR
        /// ou retourner la liste complete dans le cas d'un établissement MCO avec secteur SSR dans champ d'application ENC_SSR,
        /// ou retournr une liste vide si l'établissement n'est pas SSR.
        /// </summary>
        /// <returns></returns>
        public static List<LibelleOfficiel> ListeMIG_SSRFiltre_ENC(List<LibelleOfficiel> lstLibelleOff, EtablissementBase etab)
        {
            try
            {
                // The checks run in order. SanitaireSSR true with EncSSR not true gives a new list
                // of codes starting with HORSMCO; otherwise EncSSR true returns the input instance
                // unchanged; anything else, for example both flags false, gives an empty list.
                if (etab.SanitaireSSR == true && etab.EncSSR != true )
                {
                    return lstLibelleOff.FindAll(delegate(LibelleOfficiel o) { return o.Code.StartsWith("HORSMCO"); });
                }
                if (etab.EncSSR == true)
                {
                    return lstLibelleOff;
                }
                
                return new List<LibelleOfficiel>();
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ListeMIG_SSRFiltre_ENC");
            }
        }

        #endregion


        /// <summary>
        /// Both lookups delegate to the label service for this SA type, one by code and one by id.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(code);
        }

        public LibelleOfficiel ObtenirLibelleOfficiel(long idLib)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(idLib);
        }

        public long DerniereSequence()
        {
            // Null maps to -1. Otherwise the result is unboxed to long, which requires the
            // provider to return a boxed Int64; any other numeric type would throw
            // InvalidCastException.
            Object obj = Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, _nomTableSA));
            if (obj == null) return -1;
            else return (long)obj;
        }

        /// <summary>
        /// An Id of -1 selects the insert query. Any other Id selects the update query, with the ID
        /// parameter added first, ahead of IdLibelle and IdEtab.
        /// </summary>
        public void Enregistrer(SABase sa)
        {
            try
            {
                CreationTable();
                FormatFichier SAFormat = new FormatFichier();
                string requete = "";
                if (sa.Id == -1)
                {
                    requete = string.Format(Requetes.INSERT_SA, _nomTableSA);
                }
                else
                {
                    requete = string.Format(Requetes.UPDATE_SA, _nomTableSA);
                    SAFormat.ChampsFormat.Add(new ChampFormat("ID", 0, 0, System.Data.DbType.Int32, sa.Id));
                }
                SAFormat.ChampsFormat.Add(new ChampFormat("IdLibelle", 0, 0, System.Data.DbType.Int32, sa.IdLibelle));
                SAFormat.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, System.Data.DbType.Int32, sa.IdEtab));
                if (!Etat.BaseArcanh.Insertion(requete, SAFormat))
                {
                    throw new Exception(string.Format(Quatevia.ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE, requete));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer");
            }
        }
        /// <summary>
        /// A transaction already open is joined rather than nested: commit and rollback happen only
        /// when this call started the transaction, so an outer caller keeps control of its own.
        /// With supprimerTous, rows of Etat.Etablissement are deleted, whatever IdEtab the items
        /// carry.
        /// </summary>
        public void Enregistrer(List<SABase> listeSA, Boolean supprimerTous)
        {
            bool creationTransaction = false;
            try
            {
                creationTransaction = !Etat.BaseArcanh.TransactionExiste();
                if (creationTransaction)
                    Etat.BaseArcanh.DemarrerTransaction();
                if (supprimerTous)
                {
                    SupprimerParIdEtablissement(Etat.Etablissement.Id);
                }
                foreach (SABase sa in listeSA)
                {
                    Enregistrer(sa);
                }
                if (creationTransaction)
                    Etat.BaseArcanh.ValiderTransaction();
            }
            catch (Exception ex)
            {
                if (creationTransaction)
                    Etat.BaseArcanh.AnnulerTransaction();
                throw new ArcanhException(ex, "Enregistrer.SABaseSrv");
            }

        }
        /// <summary>
        /// Does nothing when the table does not exist; a false result from ExecuterRequete becomes
        /// an exception whose message is the query text.
        /// </summary>
        public void SupprimerParId(long id)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(_nomTableSA))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, System.Data.DbType.Int32, id));
                    if (!Etat.BaseArcanh.ExecuterRequete(string.Format(Requetes.DELETE_SA_PAR_ID, _nomTableSA), format))
                    {
                        throw new Exception(string.Format(Requetes.DELETE_SA_PAR_ID, _nomTableSA));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }
        /// <summary>
        /// Same pattern as SupprimerParId, but it removes every row whose IdEtab matches.
        /// </summary>
        public void SupprimerParIdEtablissement(long idEtab)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(_nomTableSA))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, System.Data.DbType.Int32, idEtab));
                    if (!Etat.BaseArcanh.ExecuterRequete(string.Format(Requetes.DELETE_SA_PAR_ID_ETAB, _nomTableSA), format))
                    {
                        throw new Exception(string.Format(Requetes.DELETE_SA_PAR_ID_ETAB, _nomTableSA));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParIdEtablissement");
            }
        }
        /// <summary>
        /// Drops the whole table, removing rows for all establishments; the next CreationTable or
        /// ObtenirLesSA creates it again.
        /// </summary>
        public void SupprimerTous()
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(_nomTableSA))
                {
                    if (!Etat.BaseArcanh.DropTable(string.Format(Requetes.DROP_TABLE, _nomTableSA)))
                    {
                        throw new Exception(string.Format(Quatevia.ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, _nomTableSA));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Supprimer");
            }
        }
        /// <summary>
        /// The report is returned in every case that does not throw; data is replaced only when the
        /// check returns a list.
        /// </summary>
        public dsControle ImporterSABaseListCheckBox(string nomfichier, bool importNmoins1)
        {
            dsControle datasetRapport = new dsControle();

            try
            {
                List<SABase> listeSA = ControlerFichierImportSAListCheckBox(ref datasetRapport, nomfichier, importNmoins1);
                if (listeSA != null)
                {
                    Enregistrer(listeSA, true);
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            return datasetRapport;
        }

        private List<SABase> ControlerFichierImportSAListCheckBox(ref dsControle datasetRapport, string nomfichier, bool importNmoins1)
        {
            // Because the dataset is passed by ref, this new instance replaces the caller's report
            // object.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;
            bool existeErreurLigne = false;
            bool existeErreurFichier = false;
            int ligne = 0;
            StreamReader myFile = null;
            List<SABase> listeSA = new List<SABase>();
            try
            {
                // The file is read with the system's default encoding, not with a detected
                // encoding.
                myFile = new StreamReader(nomfichier, Encoding.Default);
                String donnees;
                while ((donnees = myFile.ReadLine()) != null)
                {
                    existeErreurLigne = false;
                    // The counter advances before blank lines are skipped, so reported line
                    // numbers match the physical lines of the file.
                    ligne++;
                    if (string.IsNullOrEmpty(donnees))
                        continue;
                    if (!controleNombreChamp(donnees, 1))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG002", Quatevia.ArcanhBase.Service.ImportFichier.Controle.LIB_CG002, donnees, true, ligne);
                        existeErreurLigne = true;
                    }
                   
                    SABase sa = new SABase();
                    sa.IdEtab = Etat.Etablissement.Id;
                    // Trimming and upper-casing both sides makes the match against official codes
                    // ignore case and surrounding spaces.
                    String codeString = donnees.Trim().ToUpper();
                    bool racine = false;
                    foreach (LibelleOfficiel libOff in _libelleSrv.ObtenirLibellesOfficiels())
                    {
                        if (libOff.Code.ToUpper() == codeString)
                        {
                            sa.IdLibelle = libOff.Id;
                            sa.RacineSA = codeString;
                            racine = true;
                            break;
                        }
                    }
                    if (!racine)
                    {
                        if (importNmoins1)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, donnees, true, ligne);
                            existeErreurLigne = true;
                        }
                        else
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG003", Quatevia.ArcanhBase.Service.ImportFichier.Controle.LIB_CG003, donnees, true, ligne);
                            existeErreurLigne = true;
                        }
                    }
                   
                    //supprimer la redondance de clés
                    foreach (SABase item in listeSA)
                    {
                        if (codeString == item.CodeSASaisi)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG004", Quatevia.ArcanhBase.Service.ImportFichier.Controle.LIB_CG004, donnees, true, ligne);
                            existeErreurLigne = true;
                        }
                        
                    }
                    
                  
                    if (!existeErreurLigne)
                    {
                        listeSA.Add(sa);
                    }
                    // Accumulates across lines so that a single bad line marks the whole file as
                    // in error.
                    existeErreurFichier |= existeErreurLigne;
                }
                if( existeErreurFichier && !importNmoins1)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even on the null return or an exception, so the report is always recorded
                // with the final error flag and line count before the file is closed.
                EnregistrerDsControl( datasetRapport, existeErreurFichier, ligne);
                if (myFile != null)
                {
                    myFile.Close();
                }
            }
            return listeSA;
        }

        /// <summary>
        /// Overwrites the target file with one code per line. When swAll is given, each SA also
        /// adds a Finess;code;label;type line to it; swAll is neither flushed nor closed here, so
        /// its owner must do that. The method's own writer is flushed and closed even on failure.
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport, StreamWriter swAll)
        {
            StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default);
            try
            {
                foreach (SABase sa in ObtenirLesSA())
                {
                    sw.WriteLine(sa.CodeSASaisi);
                    if (swAll != null)
                        swAll.WriteLine(Etat.Etablissement.Finess + ";" + sa.CodeSASaisi + ";" + sa.LibelleSaisi + ";" + _typeSA.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }

        }


        #endregion

        #region méthode privée

        private void CreationTable()
        {
            try
            {
                if (!Etat.BaseArcanh.VerificationTableExist(_nomTableSA))
                {
                    if (!Etat.BaseArcanh.CreationNouvelleTable(string.Format(Requetes.CREATE_TABLE_SA, _nomTableSA)))
                    {
                        throw new Exception(string.Format(Quatevia.ArcanhBase.DAL.MessageErreur.ERR_CREATION_TABLE, _nomTableSA));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTable");
            }
        }


        /// <summary>
        /// Columns: 0 Id, 1 IdEtab, 2 IdLibelle, and an optional 3 holding the root code. When
        /// column 3 is present, the label is looked up by that code and attached only if found, so
        /// LibOfficiel can stay unset.
        /// </summary>
        private SABase TransformationEnObjetMetier(List<Object> donnees)
        {
            SABase sa = new SABase();
            try
            {
                sa.Id = Convert.ToInt32(donnees[0]);
                sa.IdEtab = Convert.ToInt32(donnees[1]);
                sa.IdLibelle = Convert.ToInt32(donnees[2]);
                sa.TypeSA = _typeSA;
                if (donnees.Count > 3)
                {
                    sa.RacineSA = Convert.ToString(donnees[3]);
                    LibelleOfficiel libOff = ObtenirLibelleOfficiel(sa.RacineSA);
                    if (libOff != null)
                    {
                        sa.LibOfficiel = libOff;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationEnObjetMetier");
            }
            return sa;
        }

        private List<SABase> TransformationListObjetMetier(List<List<Object>> list)
        {
            List<SABase> listeSA = new List<SABase>();
            try
            {
                foreach (List<Object> objl in list)
                {
                    listeSA.Add(TransformationEnObjetMetier(objl));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationListObjetMetier");
            }
            return listeSA;
        }

        #endregion

        /// <summary>
        /// Returns the same instance it receives; no conversion takes place.
        /// </summary>
        public static SABase ConvertirEnSABase(SABase sa)
        {
            return sa;
        }
    }
}
