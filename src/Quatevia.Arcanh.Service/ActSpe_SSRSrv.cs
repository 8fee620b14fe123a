/*
 * Manages the specific SSR activity sections (ActSpe_SSR) of the current establishment in the
 * local base: it checks root codes and suffixes, saves, deletes, imports them from a
 * semicolon-separated text file and exports them to a file or a dataset. Import runs in two steps:
 * ControlerFichierSA reads the source file, checks each line against the official list and the
 * count limits, writes the valid lines to a temporary file and records errors in a dsControle
 * report. ImporterACTSPE_SSR then bulk-inserts that temporary file inside a transaction and
 * deletes it. The constructor loads the official labels into _listeSATous and _listeSAEnc, and
 * ObtenirLibellesSA chooses between them. Most database methods first make sure the ACTSPE_SSR
 * table exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.Arcanh.Domaine;
using System.Collections;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;
using System.IO;
using System.Data;
namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Service for the ACTSPE_SSR table; its state is the label lists loaded per instance, while
    /// the database and current establishment come from Etat.
    /// </summary>
    public class ActSpe_SSRSrv : ControlerSrv
    {
        #region Constantes
        /// <summary>
        /// Every official label, filled by the constructor only when Etat.Etablissement is set;
        /// otherwise it stays null.
        /// </summary>
        private List<LibelleOfficiel> _listeSATous;
        /// <summary>
        /// Subset of _listeSATous whose PresentENC is true, used when the establishment has EncSSR
        /// set.
        /// </summary>
        private List<LibelleOfficiel> _listeSAEnc;
        /// <summary>
        /// Official labels loaded lazily on the first call to ObtenirLesACTSPE_SSR(long).
        /// </summary>
        private List<LibelleOfficiel> _listeSAOfficiel;
        
        /// <summary>
        /// Count limits checked only during file import: at most 5 of type Parc, 5 of type Atelier
        /// and 11 in all, counting rows already stored when the import does not overwrite.
        /// </summary>
        public const int NB_MAX_SA_PARC = 5;
        public const int NB_MAX_SA_ATEL = 5;
        public const int NB_MAX_TOTAL = 11;
        /// <summary>
        /// Root prefixes, matched with StartsWith against the SA code to decide its type.
        /// </summary>
        public const string RACINE_ATEL = "936611";
        public const string RACINE_PARC = "936612";
        public const string RACINE_PREPOST = "936613";
        #endregion

        /// <summary>
        /// Returns an empty string when the suffix is empty or valid, otherwise the error message;
        /// for example "07" passes, while "7" and "100" fail on length and "00" is refused
        /// explicitly.
        /// </summary>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                // The suffix must pass controlInteger and be exactly two characters, so valid
                // values run from 01 to 99.
                if (!this.controlInteger(suffixeAControler) || suffixeAControler.Length > 2 || suffixeAControler.Length < 2 || suffixeAControler == "00")
                {
                    return "Suffixe invalide : valeur possible entre 01 et 99 si non vide";
                }
            }
            return "";
        }

        /// <summary>
        /// A suffix may only be entered for Parc or Atelier codes; a code starting with
        /// RACINE_PREPOST or any other prefix returns false.
        /// </summary>
        public bool SaisieSuffixeAutorisee(string codeSaAutorisee)
        {
            return (EstActSpe_Type_Parc(codeSaAutorisee) || EstActSpe_Type_Atelier(codeSaAutorisee));
        }
        public bool EstActSpe_Type_Parc(string codeSa)
        {
            return (codeSa.StartsWith(RACINE_PARC));
        }
        public bool EstActSpe_Type_Atelier(string codeSa)
        {
            return (codeSa.StartsWith(RACINE_ATEL));
        }
        // gestion de l'export Excel et du code officiel
        LibelleOfficielSrv _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.ACTSPE_SSR);

        /// <summary>
        /// Loads the official labels once per instance and builds the PresentENC subset; without a
        /// current establishment both lists stay null.
        /// </summary>
        public ActSpe_SSRSrv()
        {
            if(Etat.Etablissement!=null)
            {
                this._listeSATous= this._libelleSrv.ObtenirLibellesOfficiels();
                this._listeSAEnc = new List<LibelleOfficiel>();
                foreach(LibelleOfficiel libelleSA in this._listeSATous)
                {
                    // PresentENC is compared with true, so the comparison is also valid if the
                    // property is a nullable bool, where a null value counts as false.
                    if(libelleSA.PresentENC==true)
                    {
                        this._listeSAEnc.Add(libelleSA);
                    }
                }
            }
        }

        /// <summary>
        /// Enregistrement dans la table ACTSPE_SSR
        /// </summary>
        /// <param name="sa"></param>
        public void Enregistrer(ActSpe_SSR sa)
        {
            try
            {
                // The table is created on demand so the insert or update below never targets a
                // missing table.
                CreationTable();

                FormatFichier format = new FormatFichier();
                string requete = string.Empty;

                // An Id of -1 means the row is new and is inserted; any other value updates the
                // row with that ID.
                if (sa.Id == -1)//valeur par défaut renvoyer par la selection de la table
                {
                    requete = RequetesArcanh.INSERTION_ACTSPE_SSR;//insertion
                }
                else
                {
                    requete = RequetesArcanh.UPDATE_ACTSPE_SSR;//update
                    // The ID parameter is added first and only for the update, so the parameter
                    // list differs between the two queries.
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, sa.Id, null));
                }
                // The Code column stores the root code alone; the suffix is kept in its own
                // column.
                format.ChampsFormat.Add(new ChampFormat("Code", 0, 0, DbType.String, sa.RacineSA, null));
                format.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 0, DbType.String, sa.SuffixeSaisi, null));
                format.ChampsFormat.Add(new ChampFormat("Libelle", 0, 0, DbType.String, sa.LibelleSaisi, null));
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Double, sa.IdEtab, null));
               
                // A false return from Insertion is turned into an exception, which the catch wraps
                // in an ArcanhException.
                if (!Etat.BaseArcanh.Insertion(requete, format))
                {
                    throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.TABLE_ACTSPE_SSR));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer.ACTSPE_SSR");
            }
        }

        /// <summary>
        /// fonction permettant d'enregistrer la liste des ACTSPE_SSR de l'établissement en base locale
        /// </summary>
        /// <param name="lstSAC"></param>
        public void Enregistrer(List<ActSpe_SSR> lstSAC)
        {
            // Replaces every stored row of the current establishment with the given list inside
            // one transaction, so any failure rolls back and leaves the previous rows in place.
            try
            {
                Etat.BaseArcanh.DemarrerTransaction();
                CreationTable();
                // Deletion uses the current establishment id, not the IdEtab carried by the items.
                SupprimerParIdEtablissement(Etat.Etablissement.Id);
                foreach (ActSpe_SSR sa in lstSAC)
                {
                    // Forces the insert branch of Enregistrer(ActSpe_SSR), even for items that
                    // already had an id.
                    sa.Id = -1;
                    Enregistrer(sa);
                    // Gives the item the id read from DerniereSequence right after its own insert,
                    // inside the same transaction.
                    sa.Id = DerniereSequence();
                }
                Etat.BaseArcanh.ValiderTransaction();
            }
            catch (Exception ex)
            {
                Etat.BaseArcanh.AnnulerTransaction();
                throw new ArcanhException(ex, "Enregistrer");
            }
        }

        /// <summary>
        /// Deletes one row by id; it does nothing when the table does not exist, and a failed query
        /// raises an exception wrapped as ArcanhException.
        /// </summary>
        public void SupprimerParId(long id)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_ACTSPE_SSR))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int32, id, null));
                    if (!Etat.BaseArcanh.ExecuterRequete(String.Format(ArcanhBase.Service.Requetes.DELETE_SA_PAR_ID, RequetesArcanh.TABLE_ACTSPE_SSR), format))
                    {
                        throw new Exception(String.Format(ArcanhBase.Service.Requetes.DELETE_SA_PAR_ID, RequetesArcanh.TABLE_ACTSPE_SSR));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }

        /// <summary>
        /// Deletes all rows of one establishment; a missing table is treated as nothing to delete.
        /// </summary>
        public void SupprimerParIdEtablissement(long idEtab)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_ACTSPE_SSR))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int32, idEtab, null));

                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.SUPPRIMER_ACTSPE_SSR, format))
                    {
                        throw new Exception(String.Format("Erreur sur suppression dans la table {0}", RequetesArcanh.TABLE_ACTSPE_SSR));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParIdEtablissement");
            }
        }
        

        /// <summary>
        /// fonction d'importation d'un fichier ACTSPE_SSR :
        ///       1 : contrôle du fichier
        ///       2 : insertion en base du fichier
        /// Pour le paramètre ecraserDonnees => si il est à true, il faut effacer tous les fichiers avant l'importation
        /// </summary>
        /// <param name="nomfichier"></param>
        /// <returns></returns>
        public dsControle ImporterACTSPE_SSR(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            // Report returned to the caller; ControlerFichierSA replaces it through its ref
            // parameter.
            dsControle datasetRapport = new dsControle();//fichier contenant tous les erreurs rencontrées lors du parcours du fichier txt
            //si ecraserDonnees = vrai , il faut ecraser les données actuelles du fichier import éuxiste par le nouveau fichier sinon ne pas ecraser les données actuelles
            //puis j'importe les données après contrôle éventuel

            try
            {
                // Returns null when any blocking error was found and this is not an N-1 import, in
                // which case nothing is inserted but the report is still returned.
                FileInfo fichier = ControlerFichierSA(ref datasetRapport, nomfichier, ecraserDonnees, importNmoins1);//Contrôle du fichier

                if (fichier != null)
                {//contrôle du fichier c'est ok et pas d'erreurs graves rencontrées pendant le contrôle
                 //importation du fichier actuel
                    FormatFichier formatImport = new FormatFichier();
                    // Column positions 0, 1 and 2 match the Code;Suffixe;Libelle order that
                    // ControlerFichierSA writes to the temporary file.
                    int i = 0;
                    formatImport.ChampsFormat.Add(new ChampFormat("Code", i++, 0, DbType.String, null,null));
                    formatImport.ChampsFormat.Add(new ChampFormat("Suffixe", i++, 0, DbType.String, null,null));
                    formatImport.ChampsFormat.Add(new ChampFormat("Libelle", i++, 0, DbType.String, null,null));
                    // idEtab has position -1 and carries the current establishment id as its value
                    // instead of reading it from a column.
                    formatImport.ChampsFormat.Add(new ChampFormat("idEtab", -1, 0,  DbType.Int64,  Etat.Etablissement.Id,null));

                    StreamReader sr = null;
                    bool isLocalTransaction = false;
                    try
                    {
                        // on verrouille la base pour que les autres processus s'arrêtent
                        isLocalTransaction = !Etat.BaseArcanh.TransactionExiste();
                        // A transaction is opened only when none is running, so a caller's
                        // transaction is left for that caller to commit or roll back.
                        if (isLocalTransaction)
                        {
                            Etat.BaseArcanh.DemarrerTransaction();
                        }

                        this.CreationTable();
                        // Deleting before inserting in the same transaction means a failed insert
                        // also restores the old rows when the transaction is local.
                        if (ecraserDonnees)
                        {
                            this.SupprimerParIdEtablissement(Etat.Etablissement.Id);
                        }
                        // The temporary file is read with Encoding.Default, the same encoding it
                        // was written with.
                        sr = new StreamReader(fichier.FullName, Encoding.Default);

                        //traitement d'insertion des données
                        if (!Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.INSERTION_ACTSPE_SSR, sr, formatImport))
                        {

                            throw new Exception(String.Format(ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.TABLE_ACTSPE_SSR));
                        }

                        if (isLocalTransaction)
                        {
                            Etat.BaseArcanh.ValiderTransaction();
                        }
                    }
                    catch (Exception exception)
                    {
                        if (isLocalTransaction)
                        {
                            Etat.BaseArcanh.AnnulerTransaction();
                        }
                        throw exception;
                    }
                    finally
                    {
                        // The reader is closed before the temporary file is deleted; the deletion
                        // runs after both success and failure.
                        if (sr != null)
                        {
                            sr.Close();
                        }
                        // suppression du fichier temporaire après l'importation
                        if (fichier.Exists)
                        {
                            fichier.Delete();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }

            // The report comes back even when the file was rejected, so the caller can show the
            // errors.
            return datasetRapport;

        }//fin fonction importer

        /// <summary>
        /// fonction de contrôle du fichier d'import des ACTSPE_SSR
        /// </summary>
        /// <param name="datasetRapport"></param>
        /// <param name="nomfichier"></param>
        /// <returns></returns>
        private FileInfo ControlerFichierSA(ref dsControle datasetRapport, String nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            // Starts a fresh report with IdFichier 1, whatever the caller passed in.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;

            bool erreurCourante;
            bool erreur = false;
            int numLigne = 0;

            StreamReader sr = null; //fichier à importer

            // The path is built by plain concatenation, so CheminTravailEtab is expected to end
            // with a path separator.
            String pathFichierSAC= Etat.CheminTravailEtab + @"SAActSpeSSR_IMPORT_TEMP.txt";
            if (!System.IO.Directory.Exists(Etat.CheminTravailEtab))
            {
                System.IO.Directory.CreateDirectory(Etat.CheminTravailEtab);
            }

            // The false argument overwrites any temporary file left by an earlier import.
            StreamWriter swsaActSpeSSR = new StreamWriter(pathFichierSAC, false, Encoding.Default);//Fichier temporaire à l'import du fichier des ACTSPE_SSR

            // Column indexes into the split line; each valid line must have exactly three fields.
            const int CODE = 0;
            const int SUFFIXE = 1;
            const int LIBELLE = 2;
            const int NBCHAMPS = 3;

            // Type counters, seeded from stored rows when the import keeps existing data.
            int nbActSpePArc = 0;
            int nbActSpeAtel = 0;
            try
            {
                sr = new StreamReader(nomfichier, Encoding.Default);
                string ligne = null;

                //on vérifie l'intégrité de l'enregistrement na 
                ArrayList lstSAC= new ArrayList();
                
                // on cherche s'il est necessaire de déjà charger les anciennes SA présente en base de donnée.
                // il s'agit d'avoir des erreurs si on refait un import sur des code deja existant en base alors que l'on n'ecrase pas.
                if (!ecraserAvantImport)
                {
                    foreach(ActSpe_SSR actSpeCourant in this.ObtenirLesACTSPE_SSR(Etat.Etablissement.Id))
                    {
                        lstSAC.Add(actSpeCourant.CodeSASaisi.Trim());
                        if (EstActSpe_Type_Parc(actSpeCourant.RacineSA))
                        {
                            nbActSpePArc++;
                        }
                        else if (EstActSpe_Type_Atelier(actSpeCourant.RacineSA))
                        {
                            nbActSpeAtel++;
                        }
                    }
                }
                

                // Empty lines are skipped but still counted in numLigne, so reported line numbers
                // match the source file.
                while ((ligne = sr.ReadLine()) != null)
                {
                    erreurCourante = false;
                    numLigne++;
                    if (!string.IsNullOrEmpty(ligne))
                    {
                        //contrôle des délimiteurs
                        if (!controledelimiteur(ligne))
                        {
                            //erreur de délimiteur
                            AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, numLigne);
                            // Format errors set erreurCourante, which skips every content check
                            // for this line.
                            erreurCourante = true;
                        }
                        //contrôle du nombre de colonnes
                        if (!controleNombreChamp(ligne, NBCHAMPS))
                        {
                            //erreur de nombre de champs
                            AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, numLigne);
                            erreurCourante = true;
                        }

                        // The line is split even after a format error, but the columns are only
                        // used when no error was found.
                        String[] strCol = TransformationParametre(ref ligne);//transformation de la ligne contenant les espaces entre crochets " "
                        if (!erreurCourante)
                        {
                            // The total is checked before the line is added; 11 codes already
                            // accepted, stored or from earlier lines, reject any further line.
                            if (lstSAC.Count >= NB_MAX_TOTAL)
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CC11", "Nombre maximal de SA atteint (" + NB_MAX_TOTAL + " max).", ligne, true, numLigne);
                                erreurCourante = true;
                            }
                            //contrôle Code SA obligatoire
                            if (!this.controlChampNonNull(strCol[CODE]))
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, numLigne);
                                erreurCourante = true;
                            }
                            //VRG-0030-001 (liste fixe)
                            //contrôle du code SA saisi si appartient à la liste d'origine
                            bool code = false;
                            bool estParc = false;
                            bool estAtelier = false;
                            // The code must match a label exactly; when the establishment has
                            // EncSSR set, only labels with PresentENC count.
                            foreach (LibelleOfficiel libelleSa in this.ObtenirLibellesSA())
                            {
                                if (strCol[CODE] == libelleSa.Code)
                                {
                                    code = true;
                                    if (EstActSpe_Type_Parc(libelleSa.Code))
                                    {//cas où racine commence par 936612
                                        estParc = true;
                                    }
                                    else if (EstActSpe_Type_Atelier(libelleSa.Code))
                                    {//cas où racine commence par 936611
                                        estAtelier = true;
                                    }
                                }
                            }
                            if (!code)
                            {
                                // An N-1 import only changes the message here; the line is still
                                // rejected and not written.
                                if (importNmoins1)
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne, true, numLigne);
                                }
                                else
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne, true, numLigne);
                                }
                                erreurCourante = true;
                            }
                            //VRG-0030-001 (liste fixe)
                            //controle que le suffixe autorisé
                            if (strCol[SUFFIXE] != "")
                            {
                                // A suffix on a code that does not allow one is reported without
                                // setting erreurCourante; the suffix is cleared and the line can
                                // still be imported.
                                if (!this.SaisieSuffixeAutorisee(strCol[CODE]))
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC03bis", "Ce code SA n'autorise pas la saisie de suffixe", ligne, false, numLigne);
                                    strCol[SUFFIXE] = "";
                                } else {
                                    string erreurSuffixe = ControlerSuffixeErreur(strCol[SUFFIXE]);
                                    if (erreurSuffixe != string.Empty)
                                    {
                                        this.AjouterErreurDsControl(ref datasetRapport, "CC03", erreurSuffixe, ligne, true, numLigne);
                                        erreurCourante = true;
                                    }
                                }
                            }

                            if (!erreurCourante)
                            {
                                // Duplicates are keyed on code plus suffix, so one code can appear
                                // once per distinct suffix, for example code C with suffix "01"
                                // gives the key C + "01".
                                if (lstSAC.Contains(strCol[CODE] + strCol[SUFFIXE]))
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existant", ligne, true, numLigne);
                                    erreurCourante = true;
                                }
                                else
                                {
                                    // Only lines that passed every earlier check are added to the
                                    // list and counted by type.
                                    lstSAC.Add(strCol[CODE] + strCol[SUFFIXE]);
                                    if (estParc)
                                    {
                                        nbActSpePArc++;
                                    }
                                    else if (estAtelier)
                                    {
                                        nbActSpeAtel++;
                                    }
                                }
                            }

                            if (estParc)
                            {
                                // The counter already includes this line, so the sixth accepted
                                // Parc line gives 6 > 5 and is rejected, although its code stays
                                // in lstSAC and in the count.
                                if (nbActSpePArc > NB_MAX_SA_PARC)
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC05", "Le nombre maximal d'Activités spécifiques SSR de type \x00ab Parc \x00bb (" + NB_MAX_SA_PARC + " max).", ligne, true, numLigne);
                                    erreurCourante = true;
                                }
                            }
                            else if (estAtelier)
                            {
                                if (nbActSpeAtel > NB_MAX_SA_ATEL)
                                {
                                    this.AjouterErreurDsControl(ref datasetRapport, "CC05", "Le nombre maximal d'Activités spécifiques SSR de type \x00ab Atelier \x00bb (" + NB_MAX_SA_ATEL + " max).", ligne, true, numLigne);
                                    erreurCourante = true;
                                }
                            } else if((lstSAC.Count- NB_MAX_TOTAL)>=1)
                            {
                                this.AjouterErreurDsControl(ref datasetRapport, "CC06", "Le nombre maximal d'Activités spécifiques SSR est atteint (" + NB_MAX_TOTAL + " max).", ligne, true, numLigne);
                                erreurCourante = true;
                            }
                            //Contrôle Libellé obligatoire
                            if (!controlChampNonNull(strCol[LIBELLE]))
                            {
                                // The label is required; this check runs even when earlier checks
                                // have already failed.
                                AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", ligne, true, numLigne);
                                erreurCourante = true;
                            }

                            // fichier formaté pour l'importation
                            // traitement de l'écriture dans un fichier temporaire
                            // le fichier sera supprimé en fin de fonction
                            if (!erreurCourante)
                            {
                                // Only lines with no blocking error are written, in the
                                // Code;Suffixe;Libelle order that ImporterACTSPE_SSR reads.
                                swsaActSpeSSR.WriteLine(strCol[CODE] + ";" + strCol[SUFFIXE] + ";" + strCol[LIBELLE]);
                            }
                        }

                        // erreur stays true once any line has a blocking error.
                        erreur = erreur || erreurCourante;
                    }
                }//fin while
            }
            catch (Exception except)
            {
                throw except;
            }
            finally
            {
                // The report is saved with the error flag and line count even when reading throws,
                // before both streams are closed.
                this.EnregistrerDsControl(datasetRapport, erreur, numLigne);
                if (sr != null)
                {
                    sr.Close();
                }

                if (swsaActSpeSSR != null)
                {
                    swsaActSpeSSR.Close();
                }
            }

            // With errors in a normal import the temporary file is not returned and nothing is
            // inserted; in an N-1 import the valid lines are still imported.
            if (erreur && !importNmoins1)
            {
                return null;
            }
            else
            {
                return new FileInfo(pathFichierSAC);
            }
        }//fin fonction ControlerFichierSA



        /// <summary>
        /// Obtient la Liste des activites specifique ssr
        /// </summary>
        /// <returns></returns>
        public QuateviaList<ActSpe_SSR> ObtenirLesACTSPE_SSR()
        {
            // Uses the current establishment; throws if Etat.Etablissement is null.
            return this.ObtenirLesACTSPE_SSR(Etat.Etablissement.Id);
        }
        /// <summary>
        /// Obtient la Liste des activites specifique ssr
        /// </summary>
        /// <returns></returns>
        public QuateviaList<ActSpe_SSR> ObtenirLesACTSPE_SSR(long idEtab)
        {
            QuateviaList<ActSpe_SSR> ds = null;
            try
            {
                // Creates the table when it is missing, so a first read returns an empty list
                // instead of failing.
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_ACTSPE_SSR))
                {
                    Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.CREATION_TABLE_ACTSPE_SSR);//creation si n'existe plus
                }

                if (this._listeSAOfficiel == null)
                {
                    this._listeSAOfficiel = this._libelleSrv.ObtenirLibellesOfficiels();
                }
                
                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab, null));

                // Each selected row is mapped by TransformationListObjetMetier, which also
                // attaches the matching official label.
                ds = TransformationListObjetMetier(Etat.BaseArcanh.Selection(RequetesArcanh.SELECTION_ACTSPE_SSR, format));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesACTSPE_SSR");
            }

            return ds;

        }

        public List<LibelleOfficiel> ObtenirLibellesSA()
        {
            try
            {
                // Picks the PresentENC subset for establishments with EncSSR set, otherwise every
                // label; both lists are null if the constructor ran without an establishment.
                if (Etat.Etablissement.EncSSR == true)
                {
                    return this._listeSAEnc;
                }
                else
                {
                    return this._listeSATous;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirListeSAOfficiel");
            }
        }

        /// <summary>
        /// Looks up one official label by code through the shared LibelleOfficielSrv.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(code);
        }

        /// <summary>
        /// Looks up one official label by id through the shared LibelleOfficielSrv.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(long idLib)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(idLib);
        }

        #region fonctions privées
        /// <summary>
        /// Fonction qui Crée la table ACTSPE_SSR si elle n'existe pas
        /// </summary>
        private void CreationTable()
        {
            try
            {
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_ACTSPE_SSR))
                {
                    // A false return from CreationNouvelleTable becomes an exception with the
                    // table name.
                    if (!Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.CREATION_TABLE_ACTSPE_SSR))
                    {
                        throw new Exception(String.Format(ArcanhBase.DAL.MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.TABLE_ACTSPE_SSR));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTable ACTSPE_SSR");
            }
        }

        /// <summary>
        /// fonction de transformation en objet métier ACTSPE_SSR
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        private ActSpe_SSR TransformationEnObjetMetier(List<Object> donnees)
        {
            ActSpe_SSR dsc = new ActSpe_SSR();
            try
            {
                int i = 0;
                // Reads the row by position, so the select must return Id, IdEtab, root code,
                // suffix and label in that order.
                dsc.Id = Convert.ToInt64(donnees[i++]);
                dsc.IdEtab = Convert.ToInt64(donnees[i++]);
                dsc.RacineSA = Convert.ToString(donnees[i++]);
                dsc.SuffixeSaisi = Convert.ToString(donnees[i++]);
                dsc.LibelleSaisi = Convert.ToString(donnees[i++]);

                // recherche du code officiel correspondant
                LibelleOfficiel libOfficiel = this.ObtenirLibelleOfficiel(dsc.RacineSA);
                // When no official label matches the root code, LibOfficiel keeps its default
                // value.
                if (libOfficiel != null)
                {
                    dsc.LibOfficiel = libOfficiel;
                }

                
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationEnObjetMetier");
            }

            return dsc;
        }//fin fonction TransformationEnObjetMetier


        /// <summary>
        /// fonction de transformation d'une liste complète issue de la base locale en liste d'objets métier ActSpe_SSR
        /// </summary>
        /// <param name="list"></param>
        private QuateviaList<ActSpe_SSR> TransformationListObjetMetier(List<List<Object>> list)
        {
            QuateviaList<ActSpe_SSR> ds = new QuateviaList<ActSpe_SSR>();
            try
            {

                // An empty selection gives an empty list; a failure on any row aborts the whole
                // conversion.
                foreach (List<Object> retourSelect in list)
                {
                    ds.Add(this.TransformationEnObjetMetier(retourSelect));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationListObjetMetier");
            }
            return ds;

        }//fin fonction TransformationListObjetMetier
        #endregion

        /// <summary>
        /// Writes each stored row as Code;Suffixe;Libelle, the same layout the import reads. When
        /// swAll is given, it also adds a line with the FINESS, the full code, the label and the
        /// name of the SA type.
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport, StreamWriter swAll)
        {
            StreamWriter swsaActSpeSSR = new StreamWriter(nomFicExport, false, Encoding.Default);
            try
            {
                // A new instance is created, which reloads the official labels through the
                // constructor.
                ActSpe_SSRSrv actSpeSSRSrv = new ActSpe_SSRSrv();
                QuateviaList<ActSpe_SSR> lstSA = actSpeSSRSrv.ObtenirLesACTSPE_SSR(Etat.Etablissement.Id);
                // A null result is treated as an empty list so the export file is still produced.
                if (lstSA == null)
                {
                    lstSA = new QuateviaList<ActSpe_SSR>();
                }

                foreach (ActSpe_SSR sa in lstSA)
                {
                    swsaActSpeSSR.WriteLine( sa.RacineSA + ";" + sa.SuffixeSaisi + ";" + sa.LibelleSaisi);
                    
                    if(swAll !=null)
                    {
                        // The enum value is written through string concatenation, so its name
                        // appears in the line.
                        swAll.WriteLine(Etat.Etablissement.Finess + ";" + sa.CodeSASaisi + ";" + sa.LibelleSaisi + ";" + Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.ACTSPE_SSR);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Only the export file is flushed and closed; swAll stays open for the caller.
                swsaActSpeSSR.Flush();
                swsaActSpeSSR.Close();
            }

        }

        /// <summary>
        /// Copies each item's root code, suffix and label into a new row of the ACTSPE_SSR table of
        /// a dsExport; an empty list gives an empty table.
        /// </summary>
        public dsExport TransformerEnDataSet(QuateviaList<ActSpe_SSR> _listeSAC)
        {
            dsExport ds = new dsExport();
            try{
                foreach(ActSpe_SSR dsc in _listeSAC)
                {
                    dsExport.ACTSPE_SSRRow drSAC=        ds.ACTSPE_SSR.NewACTSPE_SSRRow();
                    drSAC.RacineSA=dsc.RacineSA;
                    drSAC.SuffixeSA=dsc.SuffixeSaisi;
                    drSAC.Libelle=dsc.LibelleSaisi;
                    ds.ACTSPE_SSR.Rows.Add(drSAC);
                }
                
            }
            catch(Exception e){
                throw new ArcanhException(e, "TransformerEnDataSet");
            }
                return ds;
        }

        public long DerniereSequence()
        {
            // The scalar is unboxed straight to long, so the query must return a boxed Int64 or
            // the cast throws InvalidCastException.
            return (long)Etat.BaseArcanh.SelectionScalar(string.Format(ArcanhBase.Service.Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.TABLE_ACTSPE_SSR));
        }
    }
}
