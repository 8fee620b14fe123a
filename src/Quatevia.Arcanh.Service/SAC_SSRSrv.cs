/*
 * Manages the SAC SSR sections of an establishment: listing, saving and deleting rows of their
 * table, looking up official labels, importing a semicolon file and exporting the settings.
 * Listing, saving and importing first call CreationTable so that the table exists, while deletes
 * do nothing when it is missing. Import runs in two passes. ControlerFichierSA checks each line,
 * fills the report and copies accepted lines to a temporary file. ImporterSAC_SSR then loads that
 * file into the table inside a transaction and deletes it. The official label list is fetched once
 * per instance and shared by label lookups and import checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Classe de service pour les sections d'hospitalisation SSR (SAC SSR)
    /// </summary>
    public class SAC_SSRSrv : ControlerSrv
    {
        #region Constantes
        /// <summary>
        /// Nombre maximum de SAC SSR
        /// </summary>
        public const int NB_MAX_SA = 40;
        #endregion

        #region Variables
        /// <summary>
        /// Label service bound to the SAC SSR type; it supplies the official list kept in
        /// _listeSAOfficiel.
        /// </summary>
        private LibelleOfficielSrv _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.SAC_SSR);
        /// <summary>
        /// Per-instance cache of official labels, filled on the first call to ObtenirLibellesSA and
        /// null until then.
        /// </summary>
        private List<LibelleOfficiel> _listeSAOfficiel;
        #endregion

        /// <summary>
        /// permet de contrôler un suffixe de SAC SSR
        /// </summary>
        /// <param name="suffixeAControler"></param>
        /// <returns>le message d'erreur, vide sinon</returns>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            // A null or empty suffix is accepted and returns no message, so a section may have no
            // suffix.
            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                // The suffix must pass controlInteger, have exactly two characters and not be
                // "00": "07" passes, "7" and "100" fail on length, and "00" fails.
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length != 2 || suffixeAControler == "00")
                {
                    return "Suffixe invalide : valeur possible entre 01 et 99 si non vide";
                }
            }
            return "";
        }

        #region Obtenir, Enregistrer, Supprimer

        /// <summary>
        /// Renvoie la liste des SAC SSR de l'établissement courant
        /// </summary>
        public QuateviaList<SAC_SSR> ObtenirLesSAC_SSR()
        {
            // Uses the establishment held in Etat, so Etat.Etablissement must be set before
            // calling.
            return ObtenirLesSAC_SSR(Etat.Etablissement.Id);
        }

        /// <summary>
        /// Renvoie la liste des SAC SSR d'un établissement
        /// </summary>
        /// <param name="idEtab">Son ID</param>
        public QuateviaList<SAC_SSR> ObtenirLesSAC_SSR(long idEtab)
        {
            QuateviaList<SAC_SSR> liste = null;
            try
            {
                // Creates the table if it is missing, so a first read on a new base returns an
                // empty list instead of failing.
                CreationTable();

                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab, null));
                // Rows are mapped by TransformationListObjetMetier, which also resolves each row's
                // official label; any failure here is wrapped in ArcanhException.
                liste = TransformationListObjetMetier(Etat.BaseArcanh.Selection(RequetesArcanh.SELECTION_SAC_SSR, format));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesSAC_SSR");
            }
            return liste;
        }

        /// <summary>
        /// Enregistre une SAC SSR (insertion si Id = -1, mise à jour sinon)
        /// </summary>
        public void Enregistrer(SAC_SSR sa)
        {
            try
            {
                CreationTable();

                FormatFichier format = new FormatFichier();
                string requete = "";
                // An Id of -1 marks a section not yet stored; any other value updates the row with
                // that Id.
                if (sa.Id == -1)
                {
                    requete = RequetesArcanh.INSERTION_SAC_SSR;
                }
                else
                {
                    requete = RequetesArcanh.UPDATE_SAC_SSR;
                    // Only updates bind ID, and it is added before the other fields.
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, sa.Id, null));
                }
                format.ChampsFormat.Add(new ChampFormat("Code", 0, 0, DbType.String, sa.RacineSA, null));
                format.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 0, DbType.String, sa.SuffixeSaisi, null));
                format.ChampsFormat.Add(new ChampFormat("Libelle", 0, 0, DbType.String, sa.LibelleSaisi, null));
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, sa.IdEtab, null));

                // Insertion runs both the insert and the update query; a false result becomes an
                // exception that the catch below wraps.
                if (!Etat.BaseArcanh.Insertion(requete, format))
                {
                    throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.TABLE_SAC_SSR));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer.SAC_SSR");
            }
        }

        /// <summary>
        /// Supprime une SAC SSR par son id
        /// </summary>
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist there is nothing to delete, and the call returns
                // without error.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAC_SSR))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, id, null));
                    // The delete query is a shared template filled with this table's name; the
                    // same text serves as the error message when execution fails.
                    if (!Etat.BaseArcanh.ExecuterRequete(string.Format(Requetes.DELETE_SA_PAR_ID, RequetesArcanh.TABLE_SAC_SSR), format))
                    {
                        throw new Exception(string.Format(Requetes.DELETE_SA_PAR_ID, RequetesArcanh.TABLE_SAC_SSR));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }

        /// <summary>
        /// Supprime toutes les SAC SSR d'un établissement
        /// </summary>
        public void SupprimerParIdEtablissement(long idEtab)
        {
            try
            {
                // The import also calls this when data is to be overwritten, so it then runs
                // inside the import's transaction.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAC_SSR))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab, null));
                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.SUPPRIMER_SAC_SSR, format))
                    {
                        throw new Exception(string.Format("Erreur sur suppression dans la table {0}", RequetesArcanh.TABLE_SAC_SSR));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParIdEtablissement");
            }
        }

        /// <summary>
        /// Renvoie la dernière séquence de la table des SAC SSR
        /// </summary>
        public long DerniereSequence()
        {
            // The scalar must come back as a boxed Int64 for this unboxing cast to succeed; there
            // is no table creation or exception wrapping here.
            return (long)Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.TABLE_SAC_SSR));
        }

        #endregion

        #region Libellés officiels

        /// <summary>
        /// Renvoie la liste des SAC SSR officielles
        /// </summary>
        public List<LibelleOfficiel> ObtenirLibellesSA()
        {
            try
            {
                // Reloads when the cache is empty as well as when it is null, so an empty official
                // list is fetched again on every call.
                if (_listeSAOfficiel == null || _listeSAOfficiel.Count == 0)
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirListeSAOfficiel");
            }
            return _listeSAOfficiel;
        }

        /// <summary>
        /// Renvoie le libellé officiel d'un code SA (ou de sa racine la plus longue), vide sinon
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            // code must not be null since its Length is read. The code is shortened one character
            // at a time until an exact match is found: "935101" tries "935101", "93510", "9351"
            // and "935", and stops before two characters.
            string codeRecherche = code;
            while (codeRecherche.Length > 2)
            {
                foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                {
                    if (lib.Code == codeRecherche)
                        return lib;
                }
                codeRecherche = codeRecherche.Substring(0, codeRecherche.Length - 1);
            }
            // When no prefix of three or more characters matches, an empty label is returned
            // rather than null.
            return new LibelleOfficiel();
        }

        #endregion

        #region Import

        /// <summary>
        /// Importe un fichier de SAC SSR (Code;Suffixe;Libelle)
        /// </summary>
        /// <param name="nomfichier">Le nom de fichier</param>
        /// <param name="ecraserDonnees">=true pour supprimer les SAC SSR de l'établissement avant import</param>
        public dsControle ImporterSAC_SSR(string nomfichier, bool ecraserDonnees)
        {
            // This public entry always passes importNmoins1 = false, so any error in the file
            // blocks the whole import.
            return ImporterSAC_SSR(nomfichier, ecraserDonnees, false);
        }

        private dsControle ImporterSAC_SSR(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            dsControle datasetRapport = new dsControle();
            // A null result means the file had errors; nothing is then written to the base and
            // only the report is returned.
            FileInfo fichier = ControlerFichierSA(ref datasetRapport, nomfichier, ecraserDonnees, importNmoins1);
            if (fichier != null)
            {
                FormatFichier formatImport = new FormatFichier();
                int i = 0;
                // Fields 0, 1 and 2 of each temporary-file line map to Code, Suffixe and Libelle.
                // IdEtab has position -1 and carries the current establishment id as a fixed
                // value.
                formatImport.ChampsFormat.Add(new ChampFormat("Code", i++, 0, DbType.String, null, null));
                formatImport.ChampsFormat.Add(new ChampFormat("Suffixe", i++, 0, DbType.String, null, null));
                formatImport.ChampsFormat.Add(new ChampFormat("Libelle", i++, 0, DbType.String, null, null));
                formatImport.ChampsFormat.Add(new ChampFormat("IdEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id, null));

                StreamReader sr = null;
                bool transactionLocale = false;
                try
                {
                    // A transaction is opened, committed and rolled back here only when none was
                    // already running; otherwise the caller's transaction covers the delete and
                    // the insert.
                    transactionLocale = !Etat.BaseArcanh.TransactionExiste();
                    if (transactionLocale)
                        Etat.BaseArcanh.DemarrerTransaction();

                    CreationTable();
                    // Deleting and inserting in one transaction means that, when this method owns
                    // it, a failed insert rolls back the deletion too.
                    if (ecraserDonnees)
                        SupprimerParIdEtablissement(Etat.Etablissement.Id);

                    sr = new StreamReader(fichier.FullName, Encoding.Default);
                    if (!Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.INSERTION_SAC_SSR, sr, formatImport))
                        throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.TABLE_SAC_SSR));

                    if (transactionLocale)
                        Etat.BaseArcanh.ValiderTransaction();
                }
                catch (Exception)
                {
                    if (transactionLocale)
                        Etat.BaseArcanh.AnnulerTransaction();
                    throw;
                }
                finally
                {
                    if (sr != null)
                        sr.Close();
                    // The temporary file is deleted whether the insert succeeded or failed.
                    if (fichier.Exists)
                        fichier.Delete();
                }
            }
            return datasetRapport;
        }

        /// <summary>
        /// Contrôle le fichier d'import et écrit les lignes valides dans un fichier temporaire
        /// </summary>
        /// <returns>Le fichier temporaire des lignes valides, null en cas d'erreur bloquante</returns>
        private FileInfo ControlerFichierSA(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            // The caller's report object is replaced by a new one, so anything it held before is
            // dropped.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;

            bool erreur = false;
            int numLigne = 0;
            StreamReader sr = null;

            // The temporary file has a fixed name in the establishment working folder, which is
            // created if needed; the writer overwrites any previous copy.
            string pathFichierTemp = Etat.CheminTravailEtab + "SAC_SSR_IMPORT_TEMP.txt";
            if (!Directory.Exists(Etat.CheminTravailEtab))
                Directory.CreateDirectory(Etat.CheminTravailEtab);
            StreamWriter swTemp = new StreamWriter(pathFichierTemp, false, Encoding.Default);

            const int CODE = 0;
            const int SUFFIXE = 1;
            const int LIBELLE = 2;
            const int NBCHAMPS = 3;
            try
            {
                sr = new StreamReader(nomfichier, Encoding.Default);
                string ligne = null;
                ArrayList lstSA = new ArrayList();
                // Existing codes count towards duplicates and the 40-section limit, unless the
                // import is about to delete them.
                if (!ecraserAvantImport)
                {
                    foreach (SAC_SSR sa in ObtenirLesSAC_SSR(Etat.Etablissement.Id))
                        lstSA.Add(sa.CodeSASaisi);
                }

                while ((ligne = sr.ReadLine()) != null)
                {
                    bool erreurCourante = false;
                    numLigne++;
                    // Empty lines are skipped but still counted, so reported line numbers match
                    // the file.
                    if (string.IsNullOrEmpty(ligne))
                        continue;

                    if (!controledelimiteur(ligne))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, numLigne);
                        erreurCourante = true;
                    }
                    if (!controleNombreChamp(ligne, NBCHAMPS))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, numLigne);
                        erreurCourante = true;
                    }

                    // The line is split even after a structure error, but the column checks below
                    // run only when the delimiter and field count are correct.
                    string[] strCol = TransformationParametre(ref ligne);
                    if (!erreurCourante)
                    {
                        // lstSA holds existing plus accepted codes. With 38 existing sections, the
                        // first two valid lines bring it to 40 and the third is refused with CC11.
                        if (lstSA.Count >= NB_MAX_SA)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC11", "Nombre maximal de sections d'hospitalisation SSR atteint (" + NB_MAX_SA + " max).", ligne, true, numLigne);
                            erreurCourante = true;
                        }
                        if (!controlChampNonNull(strCol[CODE]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, numLigne);
                            erreurCourante = true;
                        }
                        // Only the exact code is compared here, not its prefixes; an empty code is
                        // reported here as well as under CC01.
                        if (ObtenirLibellesSA().Find(o => o.Code == strCol[CODE]) == null)
                        {
                            if (importNmoins1)
                                AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne, true, numLigne);
                            else
                                AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne, true, numLigne);
                            erreurCourante = true;
                        }
                        string erreurSuffixe = ControlerSuffixeErreur(strCol[SUFFIXE]);
                        if (erreurSuffixe != string.Empty)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC03", erreurSuffixe, ligne, true, numLigne);
                            erreurCourante = true;
                        }
                        if (!erreurCourante)
                        {
                            // Duplicates are detected on code plus suffix: code "9351" with suffix
                            // "01" gives "935101", and an empty suffix leaves the code unchanged.
                            if (lstSA.Contains(strCol[CODE] + strCol[SUFFIXE]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existant", ligne, true, numLigne);
                                erreurCourante = true;
                            }
                            else
                            {
                                // The key is recorded before the label check, so a line later
                                // refused with CC05 still counts for duplicates and for the limit.
                                lstSA.Add(strCol[CODE] + strCol[SUFFIXE]);
                            }
                        }
                        if (!controlChampNonNull(strCol[LIBELLE]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", ligne, true, numLigne);
                            erreurCourante = true;
                        }

                        if (!erreurCourante)
                            swTemp.WriteLine(strCol[CODE] + ";" + strCol[SUFFIXE] + ";" + strCol[LIBELLE]);
                    }
                    // erreur stays true once any line has failed.
                    erreur = erreur || erreurCourante;
                }
            }
            finally
            {
                // Runs in finally, so the report is recorded with the lines read so far even if
                // reading throws.
                EnregistrerDsControl(datasetRapport, erreur, numLigne);
                if (sr != null)
                    sr.Close();
                swTemp.Close();
            }

            // With importNmoins1 the valid lines are kept despite errors; otherwise any error
            // returns null.
            if (erreur && !importNmoins1)
                return null;
            return new FileInfo(pathFichierTemp);
        }

        #endregion

        #region Export

        /// <summary>
        /// Transforme une liste de SAC SSR en dataset pour l'impression
        /// </summary>
        public dsExport TransformerEnDataSet(QuateviaList<SAC_SSR> _listeSAC)
        {
            dsExport ds = new dsExport();
            try
            {
                // One dataset row is added per section, in list order.
                foreach (SAC_SSR sac in _listeSAC)
                {
                    dsExport.SAC_SSRRow r = ds.SAC_SSR.NewSAC_SSRRow();
                    r.RacineSA = sac.RacineSA;
                    r.SuffixeSA = sac.SuffixeSaisi;
                    r.Libelle = sac.LibelleSaisi;
                    ds.SAC_SSR.Rows.Add(r);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformerEnDataSet");
            }
            return ds;
        }

        /// <summary>
        /// Génère le fichier d'export du paramétrage des SAC SSR (Code;Suffixe;Libelle)
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport, StreamWriter swAll)
        {
            // Any existing export file is overwritten.
            StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default);
            try
            {
                foreach (SAC_SSR sac in ObtenirLesSAC_SSR(Etat.Etablissement.Id))
                {
                    // Uses the same Code;Suffixe;Libelle layout that the import reads.
                    sw.WriteLine(sac.RacineSA + ";" + sac.SuffixeSaisi + ";" + sac.LibelleSaisi);
                    // swAll is optional and is written here but not closed, so the caller owns it.
                    if (swAll != null)
                        swAll.WriteLine(Etat.Etablissement.Finess + ";" + sac.CodeSASaisi + ";" + sac.LibelleSaisi + ";" + SABase.enumTypeSA.SAC_SSR.ToString());
                }
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
        }

        #endregion

        #region Privé

        private void CreationTable()
        {
            // Creation is attempted only when the table is missing, and a failed creation throws.
            if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAC_SSR) &&
                !Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.CREATION_TABLE_SAC_SSR))
                throw new ArcanhException(new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.TABLE_SAC_SSR)), "CreationTable SAC_SSR");
        }

        private QuateviaList<SAC_SSR> TransformationListObjetMetier(List<List<object>> list)
        {
            QuateviaList<SAC_SSR> liste = new QuateviaList<SAC_SSR>();
            foreach (List<object> donnees in list)
            {
                int i = 0;
                SAC_SSR sa = new SAC_SSR();
                // Column order must match the selection query: Id, IdEtab, code, suffix, label.
                sa.Id = Convert.ToInt64(donnees[i++]);
                sa.IdEtab = Convert.ToInt64(donnees[i++]);
                sa.RacineSA = Convert.ToString(donnees[i++]);
                sa.SuffixeSaisi = Convert.ToString(donnees[i++]);
                sa.LibelleSaisi = Convert.ToString(donnees[i++]);
                // Resolves the label through the longest matching prefix of the code.
                sa.LibOfficiel = ObtenirLibelleOfficiel(sa.RacineSA);
                liste.Add(sa);
            }
            return liste;
        }

        #endregion
    }
}
