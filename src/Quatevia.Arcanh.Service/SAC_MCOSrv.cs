/*
 * Manages the SAC_MCO sections of the current establishment: it reads and writes their table
 * through Etat.BaseArcanh, checks import files line by line and exports the stored sections. An
 * import has two stages. ControlerFichierSAC checks each line, fills a control report and copies
 * only the valid lines to a temporary file. ImporterSAC then bulk-inserts that file inside a
 * transaction and deletes it. Reads turn each database row into a SAC_MCO and attach its official
 * label, found by prefix in a list that is loaded once and cached in _listeSAOfficiel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Data;

using System.Text;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.ArcanhBase.Common;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Domaine;


namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Classe de service pour les SAC_MCOs
    /// </summary>
    public class SAC_MCOSrv : ControlerSrv
    {
        #region Constantes
        /// <summary>
        /// Nombre maximum de SAC
        /// </summary>
        public const int NB_MAX_SA = 200;

        #endregion

        #region Variables

        /// <summary>
        /// attribut privé liste des SA officielles MCO.
        /// </summary>
        private List<LibelleOfficiel> _listeSAOfficiel;

        #endregion

        #region Constructeur
        /// <summary>
        /// Builds the service with a label service tied to the SAC_MCO section type.
        /// </summary>
        public SAC_MCOSrv()
        {
            // Every lazy load of _listeSAOfficiel goes through this instance, so it must be set
            // before any read, import or label lookup.
            _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.SAC_MCO);
        }
        #endregion

        #region Méthode publiques
        #region SpecificMethods - Methodes spécifiques du service

        /// <summary>
        /// permet de contrôler un suffixe de SA MCO
        /// </summary>
        /// <param name="suffixeAControler"></param>
        /// <returns>le message d'erreur, vide sinon</returns>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            // A null or empty suffix is valid and returns "", because the suffix is optional.
            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                // Both failures share one message. For example, "1234567" fails on length and a
                // value rejected by controlInteger fails on type.
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > 6)
                {
                    return "Suffixe SA invalide : entier attendu, 6 caractères maxi.";
                }
            }
            // Callers test for an empty string, so "" is the only value that means valid.
            return "";
        }

        /// <summary>
        /// Methode qui retourne la liste des SAC
        /// </summary>
        /// <returns>la liste des SAC</returns>
        public QuateviaList<SAC_MCO> ObtenirLesSAC()
        {
            // Uses the establishment held in Etat, so that state must be set before calling this.
            return ObtenirLesSAC(Etat.Etablissement.Id);
        }

        /// <summary>
        /// Methode qui retourne la liste des SAC d'un établissement
        /// </summary>
        /// <param name="idEtab">Son ID</param>
        /// <returns>Une liste de SAC</returns>
        public QuateviaList<SAC_MCO> ObtenirLesSAC(long idEtab)
        {
            QuateviaList<SAC_MCO> res = null;

            try
            {
                // Creates the table on first use, so the select below always has a table to run
                // against, even on a fresh database.
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_TABLE))
                    Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.SAC_CREATE_TABLE);

                // Lazy cache, loaded once per service instance and reused by the label lookup done
                // for every row converted below.
                if (_listeSAOfficiel == null)
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();

                FormatFichier ff = new FormatFichier();
                // The select's only parameter is the establishment id, bound under the name
                // IdEtab.
                ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, System.Data.DbType.Int64, idEtab));

                // Each inner list is one row with its columns in select order.
                // TransformationEnObjetMetier relies on that order.
                List<List<object>> listesac = Etat.BaseArcanh.Selection(RequetesArcanh.SAC_SELECT, ff);
                res = TransformationListObjetMetier(listesac);
            }
            catch (Exception ex)
            {
                // Any failure, including one from the row conversion, is wrapped with this
                // method's name.
                throw new ArcanhException(ex, "ObtenirLesSAC");
            }

            return res;
        }

        /// <summary>
        /// Methode qui retourne la liste des SAC officiels
        /// </summary>
        /// <returns>Ue liste de SAC officiels</returns>
        public List<LibelleOfficiel> ObtenirLibellesSA()
        {
            try
            {
                // Uses the same cache as ObtenirLesSAC. The cached list itself is returned, so any
                // change a caller makes to it affects the whole service.
                if (_listeSAOfficiel == null)
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirListeSAOfficiel");
            }

            return _listeSAOfficiel;
        }

        /// <summary>
        /// Methode qui retourne le LibelleOfficiel de la liste des SAC officiels en fonction d'un code SA MCO (code SA + suffixe)
        /// </summary>
        /// <param name="code">Un code SA</param>
        /// <returns>Un libellé officiel vide sinon</returns>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            // Searches by longest prefix: first the full code, then the code shortened by one
            // character on each pass. A null code throws at the next line.
            string codeRecherche = code;
            int longueurCode = code.Length;
            // Stops once only two characters remain, so a code of two characters or fewer never
            // matches. For example, with "93211" official, "9321123" tries 9321123, then 932112,
            // then 93211, which matches.
            while (longueurCode > 2)
            {
                // Each pass rescans the whole cached list, which is loaded on first need.
                foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                {
                    if (lib.Code == codeRecherche)
                        return lib;
                }

                codeRecherche = codeRecherche.Substring(0, codeRecherche.Length - 1);
                longueurCode--;
            }

            // Returns an empty label rather than null, so callers always get an object.
            return new LibelleOfficiel();
        }

        /// <summary>
        /// Méthode qui retourne la dernière séquence prise en compte dans la table des SAC
        /// </summary>
        /// <returns>le dernier numéro incrementé</returns>
        public long DerniereSequence()
        {
            // Runs the shared sequence query on the SAC table name. The scalar must come back
            // boxed as a long for this unboxing cast to succeed.
            return (long)Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.SAC_TABLE));
        }
        #endregion

        #region ObjetSpecificMethods - Methodes spécifiques de manipulation de l'objet métier

        /// <summary>
        /// Methode qui importe un fichier contenant les SAC
        /// </summary>
        /// <param name="nomfichier">Le nom de fichier</param>
        /// <param name="ecraserDonnees">=true pour écraser et recréer la table SAC avant import</param>
        /// <param name="importNmoins1">=true pour les suffixes obsolétes, import autorisé</param>
        /// <returns>Un dataset de contrôles</returns>
        public dsControle ImporterSAC(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            // A placeholder only. ControlerFichierSAC replaces it through the ref parameter.
            dsControle dsRapport = new dsControle();

            try
            {
                // A null result means the file had errors and N-1 import was not allowed. Nothing
                // is imported, but the report is still returned.
                FileInfo fInfo = ControlerFichierSAC(ref dsRapport, nomfichier, ecraserDonnees, importNmoins1);
                if (fInfo != null)
                {
                    // idEtab takes position -1 and a fixed value, the current establishment,
                    // instead of a column index like the file fields.
                    FormatFichier ff = new FormatFichier(); int cpt = 0;
                    ff.ChampsFormat.Add(new ChampFormat("idEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id));
                    // cpt++ gives positions 0, 1, 2 and 3, the same column order that
                    // ControlerFichierSAC checks.
                    ff.ChampsFormat.Add(new ChampFormat("Code", cpt++, 0, DbType.String));
                    ff.ChampsFormat.Add(new ChampFormat("Suffixe", cpt++, 0, DbType.String));
                    ff.ChampsFormat.Add(new ChampFormat("Libelle_Saisi", cpt++, 0, DbType.String));
                    ff.ChampsFormat.Add(new ChampFormat("Type_hospit", cpt++, 0, DbType.Int32));

              
                    StreamReader sr = null; bool transExterne = false;
                    try
                    {
                        // Starts, commits and rolls back a transaction only when none is open.
                        // Otherwise the caller's transaction decides the outcome.
                        transExterne = !Etat.BaseArcanh.TransactionExiste();
                        if (transExterne)
                            Etat.BaseArcanh.DemarrerTransaction();

                        // The delete and the insert run in the same transaction, so an overwrite
                        // that fails part way rolls back together with the insert.
                        CreationTable();
                        if (ecraserDonnees && Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_TABLE))
                            SupprimerSACParIdEtablissement(Etat.Etablissement.Id);

                        // Reads the temporary file of valid lines, not the user's file, so
                        // rejected lines are never inserted.
                        sr = new StreamReader(fInfo.FullName, Encoding.Default);
                        // A false result becomes an exception, which leads to the rollback below.
                        if (!Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.SAC_INSERT, sr, ff))
                            throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.SAC_TABLE));

                        if (transExterne)
                            Etat.BaseArcanh.ValiderTransaction();
                    }
                    catch (Exception e)
                    {
                        if (transExterne)
                            Etat.BaseArcanh.AnnulerTransaction();
                        // Rethrows after rolling back its own transaction.
                        throw e;
                    }
                    finally
                    {
                        // The reader is closed before the delete, since the open file could not be
                        // removed otherwise.
                        if (sr != null)
                        {
                            sr.Close();
                        }

                        // The temporary file is removed whether the insert succeeded or failed.
                        if (fInfo.Exists)
                        {
                            fInfo.Delete();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows unchanged. The report is returned only on success.
                throw ex;
            }
            return dsRapport;
        }

        /// <summary>
        /// Methode qui controle l'integrité des données d'un fichier 
        /// </summary>
        /// <param name="datasetRapport">Le dataSet de rapport généré par le controle</param>
        /// <param name="nomfichier">Le nom du fichier</param>
        /// <param name="ecraserAvantImport">True pour écraser les données avant l'import, false sinon</param>
        /// <param name="importNmoins1">true pour autoriser l'import des suffixes SAC obsolètes</param>
        /// <returns>Le fichier temporaire des lignes valides, null en cas d'erreur</returns>
        private FileInfo ControlerFichierSAC(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            // Replaces the caller's dataset with a fresh report, so errors from an earlier run are
            // not kept.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;
            bool isError;
            bool fichierError = false;
            int nbLigne = 0;
            StreamReader sr = null;

            //Pour eviter les erreurs, fichier d'écriture temporaire
            string nomFichierTemp = Etat.CheminTravailEtab + "SAC_IMPORT_TEMP.txt";
            StreamWriter content;
            // The folder is created first because the StreamWriter cannot create missing folders.
            if (!System.IO.Directory.Exists(Etat.CheminTravailEtab))
                System.IO.Directory.CreateDirectory(Etat.CheminTravailEtab);
            content = new StreamWriter(nomFichierTemp, false, Encoding.Default);

            //Pour les possitions des champs dans la ligne
            int i = 0;
            // Column indices 0 to 3: code, suffix, label and care mode. They match the field order
            // used by ImporterSAC.
            int CODE_SA = i++;
            int SUFFIXE = i++;
            int LIB_SA = i++;
            int MODEPRISECHARGE = i++;
            try
            {
                sr = new StreamReader(nomfichier, Encoding.Default);
                string ligne = null;
                // Holds the code+suffix keys already taken. It is used both for duplicate
                // detection and for the NB_MAX_SA count.
                ArrayList codesSACs = new ArrayList();

                // Existing rows count only when they are kept. When overwriting, they are about to
                // be deleted, so the list starts empty.
                if (!ecraserAvantImport)
                {
                    foreach (SAC_MCO sac in ObtenirLesSAC())
                    {
                        codesSACs.Add(sac.CodeSASaisi);
                    }
                }

                // nbLigne counts every line, valid or not, and gives the 1-based line number shown
                // in the report.
                while ((ligne = sr.ReadLine()) != null)
                {
                    isError = false;
                    nbLigne++;

                    //On contrôle d'abord la structure de la ligne
                    if (!controledelimiteur(ligne))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, nbLigne);
                        isError = true;
                    }
                    if (!controleNombreChamp(ligne, 4))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, nbLigne);
                        isError = true;
                    }

                    //On découpe la ligne en paramètre
                    string[] ligneChaine = TransformationParametre(ref ligne);

                    if (!isError)
                    {
                        //On contrôle les types, le contenu
                        //Contrôle limitatif du nombre total de SAC
                        if (codesSACs.Count >= NB_MAX_SA)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "C005", "Nombre maximal de sections d'hospitalisation MCO atteint (" + NB_MAX_SA + " max).", ligne, true, nbLigne);
                            isError = true;
                        }

                        if (!controlChampNonNull(ligneChaine[CODE_SA]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, nbLigne);
                            isError = true;
                        }

                        //La SA doit exister dans la liste de référence
                        bool saTrouv = false;
                        // Exact match only here, unlike the prefix search in
                        // ObtenirLibelleOfficiel. The loop goes through the whole list even after
                        // a match.
                        foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                        {
                            if (ligneChaine[CODE_SA] == lib.Code)
                            {
                                saTrouv = true;
                            }
                        }
                        if (!saTrouv)
                        {
                            // N-1 mode only changes the message, which names Etat.Annee. The line
                            // is still an error and is not written.
                            if (importNmoins1)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne, true, nbLigne);
                                isError = true;
                            }
                            else
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne, true, nbLigne);
                                isError = true;
                            }
                        }

                        string msgErrSuffixe = ControlerSuffixeErreur(ligneChaine[SUFFIXE]);
                        // A non-empty message from ControlerSuffixeErreur means the suffix is
                        // invalid.
                        if (msgErrSuffixe != string.Empty)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC03", msgErrSuffixe, ligne, true, nbLigne);
                            isError = true;
                        }

                        // Duplicate checks run only if every earlier check on this line passed.
                        if (!isError)
                        {
                            // The key is the code joined to the suffix. For example, "93211" +
                            // "12" gives "9321112".
                            string codeRecherche = ligneChaine[CODE_SA] + ligneChaine[SUFFIXE];
                            // A suffix must not turn the code into another official code. For
                            // example, if "932111" is official, code "93211" with suffix "1" is
                            // rejected.
                            if (ligneChaine[SUFFIXE] != "")
                            {
                                if (ObtenirLibellesSA().Find(delegate(LibelleOfficiel o) { return o.Code == codeRecherche; }) != null)
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC04b", "Le n° de SA+suffixe correspond à un n° de SA officiel. Ce suffixe n’est pas autorisé.", ligne, true, nbLigne);
                                    isError = true;
                                }
                            }
                                // Also applies when the suffix is empty, in which case the key is
                                // the bare code.
                                if (codesSACs.Contains(ligneChaine[CODE_SA] + ligneChaine[SUFFIXE]))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existante", ligne, true, nbLigne);
                                    isError = true;
                                }
                                else
                                {
                                    // Recorded at once, so a later identical line in the same file
                                    // gets CC04.
                                    codesSACs.Add(ligneChaine[CODE_SA] + ligneChaine[SUFFIXE]);
                                }

                        }

                        if (!controlChampNonNull(ligneChaine[LIB_SA]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA  obligatoire", ligne, true, nbLigne);
                            isError = true;
                        }

                        // An empty mode records CC06 here and also CC07 below.
                        if (!controlChampNonNull(ligneChaine[MODEPRISECHARGE]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC06", "Mode de prise en charge obligatoire", ligne, true, nbLigne);
                            isError = true;
                        }

                        // Exact string comparison, so "1" or " 01" is rejected. The allowed codes
                        // are the two-digit values that the export writes.
                        if (ligneChaine[MODEPRISECHARGE] != "01" && ligneChaine[MODEPRISECHARGE] != "02"
                            && ligneChaine[MODEPRISECHARGE] != "04" && ligneChaine[MODEPRISECHARGE] != "05")
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC07", "Mode de prise en charge invalide : valeurs possibles, 01, 02, 04 et 05", ligne, true, nbLigne);
                            isError = true;
                        }

                        //En écriture on ignore les lignes erronnées
                        if (!isError)
                        {
                            // Writes the line as left by TransformationParametre, which received
                            // it by ref.
                            content.WriteLine(ligne);
                        }

                    }

                    // A single bad line marks the whole file as erroneous.
                    fichierError = (fichierError || isError);
                }

                // Saves the report with the error flag and the number of lines read.
                EnregistrerDsControl(datasetRapport, fichierError, nbLigne);
                // Without N-1 mode, any error cancels the whole import. With it, the valid lines
                // are still imported and the bad ones are skipped.
                if (fichierError && !importNmoins1)
                {
                    return null;
                }
                else
                {
                    return new FileInfo(nomFichierTemp);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Both streams must be closed here, so the temporary file is complete before
                // ImporterSAC opens it.
                if (sr != null)
                {
                    sr.Close();
                }

                if (content != null)
                {
                    content.Close();
                }
            }
        }

        /// <summary>
        /// Transforme une liste de SAC en dataset en vue de l'export dans fiche session
        /// </summary>
        /// <param name="_listeSAC">la liste des sac</param>
        /// <returns>un objet de type dsExport</returns>
        public dsExport TransformerEnDataSet(QuateviaList<SAC_MCO> _listeSAC)
        {
            dsExport dsExportSAS = new dsExport();
            try
            {
                // One export row per section. An empty list gives an empty dataset.
                foreach (SAC_MCO item in _listeSAC)
                {
                    dsExport.SAC_MCORow rowSAS = dsExportSAS.SAC_MCO.NewSAC_MCORow();
                    rowSAS.RacineSA = item.RacineSA;
                    rowSAS.SuffixeSA = item.SuffixeSaisi;
                    rowSAS.LibelleSA = item.LibelleSaisi;
                    // For an enum backed by int, GetHashCode returns its value, and "00" pads it
                    // to two digits. For example, 1 becomes "01", the same form the import checks.
                    rowSAS.ModePriseEnCharge = item.TypeHospit.GetHashCode().ToString("00");
                    dsExportSAS.SAC_MCO.Rows.Add(rowSAS);
                }

                return dsExportSAS;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformerEnDataSet");
            }
        }

        /// <summary>
        /// Methode qui génère le fichier d'exportation des paramètres du client
        /// </summary>
        /// <param name="nomFicExport">Le nom du fichier d'exportation</param>
        public void GenererFichierExportParam(string nomFicExport, StreamWriter swAll)
        {
            // Opened before the try so the finally block can always flush and close it. swAll
            // belongs to the caller and is written to but not closed.
            StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default);

            try
            {
                QuateviaList<SAC_MCO> listSAC = ObtenirLesSAC();
                if (listSAC != null)
                {
                    foreach (SAC_MCO sac in listSAC)
                    {
                        // Same column order as the import file (root;suffix;label;mode), so an
                        // exported file can be imported again.
                        sw.WriteLine(sac.RacineSA + ";" + sac.SuffixeSaisi + ";" + sac.LibelleSaisi + ";" + sac.TypeHospit.GetHashCode().ToString("00"));

                        // The optional combined export gets one line per section with the FINESS,
                        // the full code, the label and the section type name.
                        if (swAll != null)
                        {
                            swAll.WriteLine(Etat.Etablissement.Finess + ";" + sac.CodeSASaisi + ";" + sac.LibelleSaisi + ";" + SABase.enumTypeSA.SAC_MCO.ToString());
                        }
                    }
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

        #region ObjectMethods - Methodes d'objet

        #region Methodes d'accès aux données

        /// <summary>
		/// Methode qui enregistre un objet typé SA
		/// </summary>
        /// <param name="sa">L'objet typé SA</param>
        public void Enregistrer(SAC_MCO sa)
        {
            try
            {
                // Makes sure the table exists before either the insert or the update.
                CreationTable();

                FormatFichier ff = new FormatFichier();
                string requete = "";

                // An Id of -1 marks a new section and leads to an insert. Any other Id leads to an
                // update that also binds ID.
                if (sa.Id == -1)
                {
                    requete = RequetesArcanh.SAC_INSERT;
                }
                else
                {
                    requete = RequetesArcanh.SAC_UPDATE;
                    ff.ChampsFormat.Add(new ChampFormat("ID", 0, 0, System.Data.DbType.Int64, sa.Id));
                }

                ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, System.Data.DbType.Int64, sa.IdEtab));
                ff.ChampsFormat.Add(new ChampFormat("Code", 0, 20, System.Data.DbType.String, sa.RacineSA));
                ff.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 5, System.Data.DbType.String, sa.SuffixeSaisi));
                ff.ChampsFormat.Add(new ChampFormat("Libelle_saisi", 0, 255, System.Data.DbType.String, sa.LibelleSaisi));
                // Stores the enum as its integer, which TransformationEnObjetMetier turns back
                // into the enum.
                ff.ChampsFormat.Add(new ChampFormat("Type_hospit", 0, 0, System.Data.DbType.Int32, (int)sa.TypeHospit));

                // The same Insertion call runs both the insert and the update query. A false
                // result becomes an exception.
                if (!Etat.BaseArcanh.Insertion(requete, ff))
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer.SA");
            }
        }

        /// <summary>
        /// Methode qui supprime un objet typé SA par son id
        /// </summary>
        /// <param name="id">L'id de l'objet typé SA</param>
        public void SupprimerParId(long id)
        {
            try
            {
                // If the table is missing there is nothing to delete, and the method returns
                // without error.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_TABLE))
                {
                    FormatFichier ff = new FormatFichier();
                    ff.ChampsFormat.Add(new ChampFormat("ID", 0, 0, System.Data.DbType.Int32, id));

                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.SAC_DELETE, ff))
                        throw new Exception(RequetesArcanh.SAC_DELETE);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }

        /// <summary>
        /// Methode qui supprime tous les objet typé SAC par l'Id de l'établissement
        /// </summary>
        /// <param name="idEtab">L'id de l'établissement associé aux SAC</param>
        public void SupprimerSACParIdEtablissement(long idEtab)
        {
            try
            {
                // Deletes every section of the establishment. A missing table is a no-op, and a
                // failed delete throws with the drop-table message.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_TABLE) &&
                    !Etat.BaseArcanh.ExecuterRequete("delete from " + RequetesArcanh.SAC_TABLE + " where IdEtab=" + idEtab))
                    throw new Exception(string.Format(MessageErreur.ERR_DROP_TABLE, RequetesArcanh.SAC_TABLE));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerSACParIdEtablissement");
            }
        }

        /// <summary>
        /// Methode qui cree la table SAC
        /// </summary>
        private void CreationTable()
        {
            try
            {
                // Creates the table only if it is missing. A failed creation throws, and both
                // throw sites wrap it with this method's name.
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAC_TABLE) &&
                    !Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.SAC_CREATE_TABLE))
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.SAC_TABLE));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTable");
            }
        }

        #endregion

        #region Privé

        /// <summary>
        /// Methode qui transforme une liste de données brut en un objet SA type
        /// </summary>
        /// <param name="donnees">La liste de données brute</param>
        /// <returns>Un objet Type SA</returns>
        private SAC_MCO TransformationEnObjetMetier(List<object> donnees)
        {
            SAC_MCO sa = new SAC_MCO();

            try
            {
                // Reads by position, so SAC_SELECT must return Id, IdEtab, Code, Suffixe, Libelle
                // and Type in that order.
                int cpt = 0;
                sa.Id = Convert.ToInt64(donnees[cpt++]);
                sa.IdEtab = Convert.ToInt64(donnees[cpt++]);
                sa.RacineSA = Convert.ToString(donnees[cpt++]);
                sa.SuffixeSaisi = Convert.ToString(donnees[cpt++]);
                sa.LibelleSaisi = Convert.ToString(donnees[cpt++]);

                // Enum.ToObject does not check that the value is defined, so an unknown integer
                // gives an undefined enum value rather than an error.
                object os = Enum.ToObject(typeof(SAC_MCO.EnumTypeHospit), Convert.ToInt32(donnees[cpt++]));
                sa.TypeHospit = (SAC_MCO.EnumTypeHospit)os;

                //Obtention du nom officiel
                LibelleOfficiel lib = this.ObtenirLibelleOfficiel(sa.RacineSA);
                // ObtenirLibelleOfficiel never returns null, so the label is always set, possibly
                // to an empty one.
                if(lib != null)
                    sa.LibOfficiel = lib;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationEnObjetMetier");
            }

            return sa;
        }

        /// <summary>
        /// Methode de transformation d'une liste de données en liste d'objet métier
        /// </summary>
        /// <param name="list">La liste de données</param>
        /// <returns>Une liste d'objet métier</returns>
        private QuateviaList<SAC_MCO> TransformationListObjetMetier(List<List<object>> list)
        {
            QuateviaList<SAC_MCO> _listeSAC = new QuateviaList<SAC_MCO>();

            try
            {
                // A failure on any row aborts the whole list, wrapped a second time on top of the
                // row-level exception.
                foreach (List<object> donnees in list)
                {
                    _listeSAC.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationListObjetMetier");
            }

            return _listeSAC;
        }

        #endregion

        #endregion

        #endregion

        #region Variables
        //Service des SA official
        private LibelleOfficielSrv _libelleSrv;

        #endregion



    }
}
