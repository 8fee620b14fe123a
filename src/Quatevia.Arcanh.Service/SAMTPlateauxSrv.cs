/*
 * Manages the SAMTPlateaux records of one establishment in the Arcanh database: it saves one
 * record or a whole replacement list, reads records back with their official label attached,
 * deletes by id or by establishment, imports a delimited file, and exports to a dataset or to text
 * files. Both Enregistrer overloads and ImporterSAMT call CreationTableSAMTPlateauxRR first so
 * that the table exists. Reads and deletes only check that the table exists, and treat a missing
 * table as empty. Import runs in two stages: ControlerFichierSAMT checks each line into a
 * dsControle report and copies the accepted lines to a work file, then ImporterSAMT bulk-inserts
 * that file and deletes it.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// The helpers called without a receiver, such as controlInteger, controledelimiteur,
    /// controleNombreChamp, TransformationParametre, AjouterErreurDsControl and
    /// EnregistrerDsControl, are not declared here, so they come from the ControlerSrv base chain.
    /// </summary>
    public class SAMTPlateauxSrv : ControlerSrv
    {
        #region Variables
        /// <summary>
        /// Label service bound to SABase.enumTypeSA.SAMT_PRR; it supplies the full list of official
        /// labels and single lookups by code or by id.
        /// </summary>
        LibelleOfficielSrv _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.SAMT_PRR);
        #endregion
        #region Variables de classe
        /// <summary>
        /// Overwritten by ObtenirLesSAMTPlateaux and ObtenirLibellesSA; ObtenirLibellesSA returns
        /// this same list reference to its caller.
        /// </summary>
        List<LibelleOfficiel> _listeSAOfficiel;
        /// <summary>
        /// Caps enforced in ControlerFichierSAMT. A line is rejected once its category count goes
        /// above the cap, so at most 80 non-balneo and 10 balneo records are accepted, existing
        /// records included when not overwriting.
        /// </summary>
        public const int NB_MAX_SA_HORS_BALNEO = 80;
        public const int NB_MAX_SA_BALNEO = 10;
        #endregion

        /// <summary>
        /// Returns an empty string when the suffix is null, empty or valid, otherwise an error
        /// message; callers test the result against String.Empty. Valid means exactly two
        /// characters that pass controlInteger and are not "00": "07" passes, while "7", "123" and
        /// "00" fail.
        /// </summary>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            if (!String.IsNullOrEmpty(suffixeAControler))
            {
                // The two length tests together require exactly two characters, so single digits
                // must carry a leading zero.
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > 2 ||
                    suffixeAControler.Length < 2 || suffixeAControler == "00")
                {
                    return "Suffixe invalide : valeur possible entre 01 et 99 si non vide";
                }
            }
            return "";
        }

        #region Enregistrer, ObtenirLesSAMTPlateaux, SupprimerParId
        /// <summary>
        /// Enregistre un objet SAMTPlateaux
        /// </summary>
        /// <param name="sa"></param>
        public void Enregistrer(SAMTPlateaux sa)
        {
            // Any failure, including a false return from Insertion, reaches the caller wrapped in
            // an ArcanhException tagged "Enregistrer.SAMTPlateaux".
            try
            {
                CreationTableSAMTPlateauxRR();
                FormatFichier formatFichier = new FormatFichier();
                string sql = "";
                // An Id of -1 marks a new record and selects the insert statement; any other value
                // rewrites the existing row, which is identified by the ID parameter added only on
                // this path.
                if (sa.Id == -1)
                {
                    sql = RequetesArcanh.INSERTION_SAMTPRR;
                }
                else
                {
                    sql = RequetesArcanh.UPDATE_SAMTPRR;
                    formatFichier.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, sa.Id));
                }

                // The Code column receives RacineSA, and the suffix goes to its own column, so a
                // record's identity is root plus suffix.
                formatFichier.ChampsFormat.Add(new ChampFormat("Code", 0, 0, DbType.String, sa.RacineSA));
                formatFichier.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 0, DbType.String, sa.SuffixeSaisi));
                formatFichier.ChampsFormat.Add(new ChampFormat("Libelle", 0, 0, DbType.String, sa.LibelleSaisi));
                formatFichier.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int32, sa.IdEtab));

                // A false result becomes an exception that carries the SQL text, and the catch
                // below wraps it.
                if (!Etat.BaseArcanh.Insertion(sql, formatFichier))
                {
                    throw new Exception(sql);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer.SAMTPlateaux");
            }
        }
        /// <summary>
        /// Enregisre une liste de SAMTPlateaux
        /// </summary>
        /// <param name="lstSAMTPlateauxRR"></param>
        public void Enregistrer(QuateviaList<SAMTPlateaux> lstSAMTPlateauxRR)
        {
            try
            {
                // The transaction makes the list a full replacement: the establishment's rows are
                // deleted and reinserted, and any failure rolls back to the previous rows.
                Etat.BaseArcanh.DemarrerTransaction();
                CreationTableSAMTPlateauxRR();
                SupprimerParIdEtablissement(Etat.Etablissement.Id);
                foreach (SAMTPlateaux sa in lstSAMTPlateauxRR)
                {
                    // Resetting Id to -1 forces the insert path in Enregistrer(sa), and IdEtab is
                    // overwritten so every item lands under the current establishment whatever it
                    // carried before.
                    sa.Id = -1;
                    sa.IdEtab = Etat.Etablissement.Id;
                    Enregistrer(sa);
                    // Reads the ID sequence right after the insert, so the caller's objects hold
                    // their new database ids when the method returns.
                    sa.Id = DerniereSequence();
                }
                Etat.BaseArcanh.ValiderTransaction();
            }
            catch (Exception ex)
            {
                Etat.BaseArcanh.AnnulerTransaction();
                throw new ArcanhException(ex, "Enregistrer.lstSAMTPlateauxRR");
            }
        }
        /// <summary>
        /// Renvoi la liste des SAMTPlateaux pour l'établissement courant
        /// </summary>
        /// <returns></returns>
        public QuateviaList<SAMTPlateaux> ObtenirLesSAMTPlateaux()
        {
            return ObtenirLesSAMTPlateaux(Etat.Etablissement.Id);
        }
        /// <summary>
        /// Renvoi la liste des SAMTPlateaux pour l'établissement IdEtab
        /// </summary>
        /// <param name="IdEtab"></param>
        /// <returns></returns>
        public QuateviaList<SAMTPlateaux> ObtenirLesSAMTPlateaux(long IdEtab)
        {
            QuateviaList<SAMTPlateaux> lstSAPlateauxRR = null;
            try
            {
                // Refreshes the cached official list, although each row below gets its label
                // through a separate ObtenirLibelleOfficiel lookup.
                _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
                // When the table is missing this returns an empty list and creates nothing; only
                // the write paths create the table.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAMTRR))
                {
                    FormatFichier formatF = new FormatFichier();
                    formatF.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int32, IdEtab));
                    // Selection yields rows as lists of objects, which TransformEnListSAMTPRR maps
                    // by column position.
                    lstSAPlateauxRR = TransformEnListSAMTPRR(Etat.BaseArcanh.Selection(RequetesArcanh.SELECTION_SAMTPRR, formatF));
                }
                else
                {
                    lstSAPlateauxRR = new QuateviaList<SAMTPlateaux>();
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "RecupererListeSAMTRR");
            }
            return lstSAPlateauxRR;
        }
        /// <summary>
        /// Suppression d'un enregistrement de SAMTP par son id
        /// </summary>
        /// <param name="id"></param>
        public void SupprimerParId(long id)
        {
            try
            {
                // Does nothing when the table does not exist, so deleting before any save is not
                // an error.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAMTRR))
                {
                    FormatFichier formatF = new FormatFichier();
                    formatF.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int32, id));
                    // DELETE_SA_PAR_ID is a shared template; the table name is formatted into it,
                    // and the same text is placed in the exception on failure.
                    if (!Etat.BaseArcanh.ExecuterRequete(String.Format(Quatevia.ArcanhBase.Service.Requetes.DELETE_SA_PAR_ID, RequetesArcanh.TABLE_SAMTRR), formatF))
                    {
                        throw new Exception(String.Format(Quatevia.ArcanhBase.Service.Requetes.DELETE_SA_PAR_ID, RequetesArcanh.TABLE_SAMTRR));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }
        /// <summary>
        /// Suppression d'un enregistrement de SAMTP par l'identifiant de l'établissement
        /// </summary>
        /// <param name="idEtab"></param>
        public void SupprimerParIdEtablissement(long idEtab)
        {
            try
            {
                // Same existence guard as SupprimerParId; without the table there is nothing to
                // delete.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAMTRR))
                {
                    FormatFichier formatF = new FormatFichier();
                    formatF.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int32, idEtab));
                    // Removes every row of the establishment. Both the list Enregistrer and an
                    // overwriting import rely on this before they reinsert.
                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.SUPPRIMER_SAMTPRR, formatF))
                    {
                        throw new Exception("Erreur sur suppression dans la table " + RequetesArcanh.TABLE_SAMTRR);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParIdEtablissement");
            }
        }
        #endregion

        #region ObtenirLesLibelles, DerniereSequence
        /// <summary>
        /// Renvoi la liste des libellés officiels pour les Plateaux SAM
        /// </summary>
        /// <returns></returns>
        public List<LibelleOfficiel> ObtenirLibellesSA()
        {
            try
            {
                // Fetches a fresh list on every call; ControlerFichierSAMT calls this once per
                // checked line.
                _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirListeSAOfficiel");
            }
            return _listeSAOfficiel;
        }

        /// <summary>
        /// Lookup by code, passed straight to the label service; TransformEnListSAMTPRR uses it
        /// with RacineSA.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(code);
        }

        /// <summary>
        /// Lookup by label id, passed straight to the label service.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(long idLib)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(idLib);
        }

        /// <summary>
        /// Renvoi la dernière séquence de la colonne ID de la table des SAMT Plateaux
        /// </summary>
        /// <returns></returns>
        public long DerniereSequence()
        {
            // The unboxing cast requires SelectionScalar to return a boxed long, otherwise it
            // throws InvalidCastException.
            return (long)Etat.BaseArcanh.SelectionScalar(String.Format(Requetes.SELECT_SEQUENCE_TABLE,
                                                                       RequetesArcanh.TABLE_SAMTRR));
        }

        #endregion

        #region Import de fichier

        /// <summary>
        /// Importe un fichier d'import de SA
        /// </summary>
        /// <param name="nomfichier"></param>
        /// <param name="ecraserDonnees"></param>
        /// <param name="importNmoins1"></param>
        /// <returns></returns>
        public dsControle ImporterSAMT(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            // Starts as an empty report; ControlerFichierSAMT replaces it through its ref
            // parameter, and the replacement is what gets returned.
            dsControle datasetRapport = new dsControle();
            try
            {

                // A null file means the check rejected the import, so nothing is inserted and only
                // the error report is returned.
                FileInfo fichier = ControlerFichierSAMT(ref datasetRapport, nomfichier, ecraserDonnees, importNmoins1);
                if (fichier != null)
                {
                    FormatFichier formatFichier = new FormatFichier();
                    // Code, Suffixe and Libelle take positions 0, 1 and 2, the same indices the
                    // check used; IdEtab takes position -1 and is given the current establishment
                    // id as its value.
                    formatFichier.ChampsFormat.Add(new ChampFormat("IdEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id));
                    formatFichier.ChampsFormat.Add(new ChampFormat("Code", 0, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("Suffixe", 1, 0, DbType.String));
                    formatFichier.ChampsFormat.Add(new ChampFormat("Libelle", 2, 0, DbType.String));

                    StreamReader s = null;
                    bool demarrerTransaction = false;
                    try
                    {
                        // Opens, commits and rolls back a transaction only when none is already
                        // active, so a caller's open transaction keeps control of commit and
                        // rollback.
                        demarrerTransaction = !Etat.BaseArcanh.TransactionExiste();
                        if (demarrerTransaction)
                        {
                            Etat.BaseArcanh.DemarrerTransaction();
                        }
                        CreationTableSAMTPlateauxRR();
                        // Overwriting deletes inside the same transaction as the insert, so a
                        // failed insert that is rolled back here keeps the old rows.
                        if (ecraserDonnees)
                        {
                            SupprimerParIdEtablissement(Etat.Etablissement.Id);
                        }
                        // Reads the filtered work file rather than the user's file, with the same
                        // Encoding.Default used to write it.
                        s = new StreamReader(fichier.FullName, Encoding.Default);
                        if (!Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.INSERTION_SAMTPRR, s, formatFichier))
                        {
                            throw new
                                Exception(String.Format(Quatevia.ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE,
                                                        RequetesArcanh.TABLE_SAMTRR));
                        }
                        if (demarrerTransaction)
                        {
                            Etat.BaseArcanh.ValiderTransaction();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (demarrerTransaction)
                        {
                            Etat.BaseArcanh.AnnulerTransaction();
                        }
                        // Rethrown after the rollback; the finally below still runs.
                        throw ex;
                    }
                    finally
                    {
                        // The work file is closed and then deleted on success and on failure, so
                        // every import starts from a newly written file.
                        if (s != null) s.Close();
                        if (fichier.Exists)
                            fichier.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return datasetRapport;
        }

        /// <summary>
        /// Checks every non-empty line for format, code, suffix, duplicates, label and count caps.
        /// Each problem becomes a report row, and only lines without errors are copied to
        /// SAMTP_IMPORT_TEMP.txt. It returns null when any line failed, except when importNmoins1
        /// is set; in that case the file of good lines is returned and the bad lines are skipped.
        /// </summary>
        private FileInfo ControlerFichierSAMT(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            // Replaces the caller's report through ref, so whatever the caller passed in is
            // discarded.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;
            bool erreurLigne, erreurFichier = false;
            int ligneNummero = 0;
            StreamReader rd = null;
            // The file name is appended directly to Etat.CheminTravailEtab with no separator
            // added.
            string ficExport = Etat.CheminTravailEtab + "SAMTP_IMPORT_TEMP.txt";
            if (!Directory.Exists(Etat.CheminTravailEtab)) Directory.CreateDirectory(Etat.CheminTravailEtab);
            // Opened with append false, so content from an earlier run is overwritten.
            StreamWriter swExport = new StreamWriter(ficExport, false, Encoding.Default);
            // Each i++ hands out the next index, giving 0, 1 and 2 in field order.
            int i = 0;
            // Indices sur la position dans la ligne
            int IdxCodeSA = i++; //0
            int IdxSuffixeSA = i++; //1
            int IdxLibelle = i++;//2
            try
            {
                rd = new StreamReader(nomfichier, Encoding.Default);
                string ligne = null;
                ArrayList listeSA = new ArrayList();
                int nbSABalneo = 0;
                int nbSAHorsBalneo = 0;
                // When keeping existing data, the stored records seed both the duplicate list,
                // through CodeSASaisi, and the balneo and non-balneo counters, so the caps cover
                // old and new records together.
                if (!ecraserAvantImport)
                {
                    QuateviaList<SAMTPlateaux> existingList = ObtenirLesSAMTPlateaux(Etat.Etablissement.Id);
                    foreach (SAMTPlateaux sa in existingList)
                    {
                        listeSA.Add(sa.CodeSASaisi);
                        if (sa.EstSABalneo)
                            nbSABalneo++;
                        else
                            nbSAHorsBalneo++;
                    }
                }
                while ((ligne = rd.ReadLine()) != null)
                {
                    erreurLigne = false;
                    ligneNummero++;
                    // Blank lines are skipped but still counted, so reported line numbers match
                    // the source file.
                    if (!String.IsNullOrEmpty(ligne))
                    {
                        //Vérifier délimiteurs de longueur 3
                        if (!controledelimiteur(ligne))
                        {
                            // The delimiter and field-count checks both run, so one line can
                            // produce both CG001 and CG002.
                            AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001,
                                ligne, true, ligneNummero);
                            erreurLigne = true;
                        }

                        //Vérifier le nombre de délimiteur
                        if (!controleNombreChamp(ligne, 3))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002,
                                ligne, true, ligneNummero);
                            erreurLigne = true;
                        }
                        //On découpe la ligne et on la met en format Majuscule
                        string[] data = TransformationParametre(ref ligne);

                        // Content checks run only on well-formed lines, so data is indexed only
                        // after the three-field count check has passed.
                        if (!erreurLigne)
                        {
                            // listeSA holds existing codes plus every accepted line. With 91
                            // entries collected, each further line gets CC08, and the checks below
                            // still add their own errors.
                            if (listeSA.Count > 90)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC08", "Nombre maximal de SAMT Plateaux atteint (" + 90 + " max.)",
                                                        ligne, true, ligneNummero);
                                erreurLigne = true;
                            }
                            #region Contrôle code racine SA
                            if (!controlChampNonNull(data[IdxCodeSA]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne,
                                    true, ligneNummero);
                                erreurLigne = true;
                            }
                            bool codeValide = false;
                            bool codeBalneo = false;
                            // An exact string match against the official codes. A match on
                            // SAMTPlateaux.RACINE_SA_BALNEO_NA marks the line as balneo, which
                            // chooses the counter and cap used below.
                            foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                            {
                                if (data[IdxCodeSA] == lib.Code)
                                {
                                    codeValide = true;
                                    if (lib.Code == SAMTPlateaux.RACINE_SA_BALNEO_NA) codeBalneo = true;
                                    break;
                                }
                            }
                            if (!codeValide)
                            {
                                // Same code CC02 in both modes; the import-from-previous-year mode
                                // names Etat.Annee in its message.
                                if (importNmoins1)
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne,
                                    true, ligneNummero);
                                }
                                else
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne,
                                    true, ligneNummero);
                                }
                                erreurLigne = true;
                            }
                            #endregion
                            #region Contrôle suffixe SA
                            // An empty suffix is allowed, and the duplicate key is then the bare
                            // code.
                            if (!String.IsNullOrEmpty(data[IdxSuffixeSA]))
                            {
                                String resultat = ControlerSuffixeErreur(data[IdxSuffixeSA]);
                                if (resultat != String.Empty)
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC03", resultat, ligne,
                                        true, ligneNummero);
                                    erreurLigne = true;
                                }
                            }
                            #endregion
                            #region Contrôle doublon SA
                            // Counting happens only for lines without errors so far that have a
                            // non-empty label. The line being checked is already counted when the
                            // caps are tested: with 10 balneo present, the 11th makes nbSABalneo
                            // 11 and triggers CC06.
                            if (!erreurLigne)
                            {
                                if (listeSA.Contains(data[IdxCodeSA] + data[IdxSuffixeSA]))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existante", ligne,
                                        true, ligneNummero);
                                    erreurLigne = true;
                                }
                                else if (controlChampNonNull(data[IdxLibelle]))
                                {
                                    if (codeBalneo)
                                        nbSABalneo++;
                                    else
                                        nbSAHorsBalneo++;
                                }
                            }
                            #endregion
                            #region Contrôle Nom
                            // Checked even after earlier errors, so a missing label is reported
                            // alongside other problems.
                            if (!controlChampNonNull(data[IdxLibelle]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", ligne,
                                    true, ligneNummero);
                                erreurLigne = true;
                            }
                            #endregion
                            #region Control maxSAMT
                            // Counters are not decreased when a line is rejected, so once a cap is
                            // passed every later line of that category is rejected as well.
                            if (codeBalneo && nbSABalneo > SAMTPlateauxSrv.NB_MAX_SA_BALNEO)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC06", "Nombre maximal de SAMT plateaux « Balnéothérapie » atteint (" + SAMTPlateauxSrv.NB_MAX_SA_BALNEO + " max).",
                                                        ligne, true, ligneNummero);
                                erreurLigne = true;
                            }
                            if (!codeBalneo && nbSAHorsBalneo > SAMTPlateauxSrv.NB_MAX_SA_HORS_BALNEO)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC07", "Nombre maximal de SAMT plateaux hors « Balnéothérapie » atteint (" + SAMTPlateauxSrv.NB_MAX_SA_HORS_BALNEO + " max).",
                                                        ligne, true, ligneNummero);
                                erreurLigne = true;
                            }
                            #endregion
                            // Recording the accepted key catches repeats of the same code and
                            // suffix later in the file.
                            if (!erreurLigne)
                            {
                                listeSA.Add((data[IdxCodeSA] + data[IdxSuffixeSA]));
                            }
                            if (!erreurLigne)
                            {
                                swExport.WriteLine(ligne);
                            }
                        }
                        // One bad line marks the whole file as failed.
                        erreurFichier |= erreurLigne;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The report is saved even if an exception escapes, along with the failure flag
                // and the number of lines read.
                EnregistrerDsControl(datasetRapport, erreurFichier, ligneNummero);
                if (rd != null) rd.Close();
                if (swExport != null) swExport.Close();
            }
            // With importNmoins1, errors do not stop the import; the file holding only the good
            // lines is still returned.
            if (erreurFichier && !importNmoins1)
            {
                return null;
            }
            return new FileInfo(ficExport);
        }
        #endregion
        /// <summary>
        /// Création de la table SAMTPlateaux dans la base Résultat sélectionné
        /// </summary>
        private void CreationTableSAMTPlateauxRR()
        {
            try
            {
                // Creates the table only when it is missing, so repeated calls are harmless.
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAMTRR))
                {
                    if (!Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.CREATION_TABLE_SAMTPRR))
                    {
                        throw new Exception(String.Format(Quatevia.ArcanhBase.DAL.MessageErreur.ERR_CREATION_TABLE,
                                                          RequetesArcanh.TABLE_SAMTRR));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTableSAMTPlateauxRR");
            }
        }
        /// <summary>
        /// Transforme une liste de liste d'objet (retour d'une requête) en une liste de SAMTPlateaux
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private QuateviaList<SAMTPlateaux> TransformEnListSAMTPRR(List<List<object>> list)
        {
            // Maps each result row by position: 0 id, 1 root code, 2 suffix, 3 label, so
            // SELECTION_SAMTPRR must return its columns in that order. When no official label
            // matches the root, LibOfficiel is left unset and the record is still added.
            QuateviaList<SAMTPlateaux> listeSAMTPRR = new QuateviaList<SAMTPlateaux>();
            try
            {
                foreach (List<object> data in list)
                {
                    SAMTPlateaux samtpRR = new SAMTPlateaux();
                    samtpRR.Id = Convert.ToInt32(data[0]);
                    samtpRR.RacineSA = data[1].ToString();
                    samtpRR.SuffixeSaisi = data[2].ToString();
                    samtpRR.LibelleSaisi = data[3].ToString();
                    LibelleOfficiel libOff = ObtenirLibelleOfficiel(samtpRR.RacineSA);
                    if (libOff != null)
                    {
                        samtpRR.LibOfficiel = libOff;
                    }
                    listeSAMTPRR.Add(samtpRR);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformEnListSAMTPRR");
            }
            return listeSAMTPRR;
        }

        /// <summary>
        /// Builds one SAMTP row per record with root, suffix and label only; ids and the
        /// establishment are not copied.
        /// </summary>
        public dsExport TransformerEnDataSet(QuateviaList<SAMTPlateaux> _listeSAMTP)
        {
            dsExport _dsexp = new dsExport();
            try
            {
                foreach (SAMTPlateaux sampRR in _listeSAMTP)
                {
                    dsExport.SAMTPRow r = _dsexp.SAMTP.NewSAMTPRow();
                    r.RacineSA = sampRR.RacineSA;
                    r.SuffixeSA = sampRR.SuffixeSaisi;
                    r.Libelle = sampRR.LibelleSaisi;
                    _dsexp.SAMTP.Rows.Add(r);
                }
                return _dsexp;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformerEnDataSet");
            }
        }

        /// <summary>
        /// Writes "root;suffix;label" lines for the current establishment to nomFicExport. When
        /// swAll is given, it also writes Finess;CodeSASaisi;label;type lines to it; swAll is not
        /// closed here. Records are loaded through a new SAMTPlateauxSrv instance rather than this
        /// one.
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport, StreamWriter swAll)
        {
            StreamWriter swExportParam = new StreamWriter(nomFicExport, false, Encoding.Default);
            try
            {
                SAMTPlateauxSrv _samtPlateauxRRSrv = new SAMTPlateauxSrv();
                QuateviaList<SAMTPlateaux> _listeSAMT = _samtPlateauxRRSrv.ObtenirLesSAMTPlateaux(Etat.Etablissement.Id);
                // Guards against a null list so that the loop below always has something to
                // iterate.
                if (_listeSAMT == null)
                    _listeSAMT = new QuateviaList<SAMTPlateaux>();
                foreach (SAMTPlateaux sampRR in _listeSAMT)
                {
                    swExportParam.WriteLine(sampRR.RacineSA + ";" + sampRR.SuffixeSaisi + ";" + sampRR.LibelleSaisi);
                    if (swAll != null)
                    {
                        swAll.WriteLine(Etat.Etablissement.Finess + ";" + sampRR.CodeSASaisi + ";" +
                                        sampRR.LibelleSaisi + ";" + SABase.enumTypeSA.SAMT_PRR);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Flush and close run even when an exception is rethrown, so the export file is
                // always released.
                swExportParam.Flush();
                swExportParam.Close();
            }
        }
    }
}
