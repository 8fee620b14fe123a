/*
 * Manages the SAMT métier rows of an establishment. It reads them through a parameterised select,
 * saves or deletes single rows or a whole establishment, imports them from a semicolon-separated
 * file and exports them again. Loading, saving and importing first make sure the table exists
 * through CreationTable, and data access errors are rewrapped in ArcanhException with the method
 * name. Import runs in two passes: ControlerFichierSA checks each line, records errors in a
 * dsControle report and copies the good lines to a temporary file, which ImporterSAMT then
 * bulk-inserts inside a transaction and deletes. Official labels are loaded once per instance,
 * cached, and matched by longest prefix when rows are read.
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
    /// Classe de service pour les SAMT métiers de rééducation-réadaptation
    /// </summary>
    public class SAMTMetierSrv : ControlerSrv
    {
        #region Constantes
        /// <summary>
        /// Nombre maximum de SAMT métiers
        /// </summary>
        public const int NB_MAX_SA = 40;
        #endregion

        #region Variables
        /// <summary>
        /// Label service bound to the SAMT métier type; it supplies the official list cached in
        /// _listeSAOfficiel.
        /// </summary>
        private LibelleOfficielSrv _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.SAMT_MET);
        /// <summary>
        /// Per-instance cache of official labels, filled lazily by ObtenirLibellesSA; a null or
        /// empty list is fetched again on the next call.
        /// </summary>
        private List<LibelleOfficiel> _listeSAOfficiel;
        #endregion

        /// <summary>
        /// permet de contrôler un suffixe de SAMT métier
        /// </summary>
        /// <param name="suffixeAControler"></param>
        /// <returns>le message d'erreur, vide sinon</returns>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            // A null or empty suffix is allowed and yields an empty message, so a SAMT may have no
            // suffix at all.
            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                // The value must pass controlInteger and be exactly two characters, other than 00:
                // 05 and 99 pass, 5 fails on length, and 00 fails on the explicit check.
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length != 2 || suffixeAControler == "00")
                {
                    return "Suffixe invalide : valeur possible entre 01 et 99 si non vide";
                }
            }
            // Callers compare the result against string.Empty, so success must stay an empty
            // string, not null.
            return "";
        }

        #region Obtenir, Enregistrer, Supprimer

        /// <summary>
        /// Renvoie la liste des SAMT métiers de l'établissement courant
        /// </summary>
        public QuateviaList<SAMTMetier> ObtenirLesSAMTMetiers()
        {
            // Uses the establishment held in the shared Etat, which must therefore be set before
            // calling.
            return ObtenirLesSAMTMetiers(Etat.Etablissement.Id);
        }

        /// <summary>
        /// Renvoie la liste des SAMT métiers d'un établissement
        /// </summary>
        /// <param name="idEtab">Son ID</param>
        public QuateviaList<SAMTMetier> ObtenirLesSAMTMetiers(long idEtab)
        {
            QuateviaList<SAMTMetier> liste = null;
            try
            {
                // Creates the table on first use so the select never runs against a missing table.
                CreationTable();

                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab, null));
                // Raw rows come back as lists of column values and are mapped by position in
                // TransformationListObjetMetier.
                liste = TransformationListObjetMetier(Etat.BaseArcanh.Selection(RequetesArcanh.SELECTION_SAMTM, format));
            }
            catch (Exception ex)
            {
                // Any failure, including table creation, is rethrown as ArcanhException tagged
                // with this method name.
                throw new ArcanhException(ex, "ObtenirLesSAMTMetiers");
            }
            return liste;
        }

        /// <summary>
        /// Enregistre une SAMT métier (insertion si Id = -1, mise à jour sinon)
        /// </summary>
        public void Enregistrer(SAMTMetier sa)
        {
            try
            {
                CreationTable();

                FormatFichier format = new FormatFichier();
                string requete = "";
                // An Id of -1 marks a row never stored: a new SAMT with Id -1 goes through
                // INSERTION_SAMTM, while one read back with Id 12 goes through UPDATE_SAMTM bound
                // on ID 12.
                if (sa.Id == -1)
                {
                    requete = RequetesArcanh.INSERTION_SAMTM;
                }
                else
                {
                    requete = RequetesArcanh.UPDATE_SAMTM;
                    // The ID parameter is added first and only for updates, so the insert query
                    // does not receive it.
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, sa.Id, null));
                }
                // The owning establishment comes from the object's IdEtab, not from Etat.
                format.ChampsFormat.Add(new ChampFormat("Code", 0, 0, DbType.String, sa.RacineSA, null));
                format.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 0, DbType.String, sa.SuffixeSaisi, null));
                format.ChampsFormat.Add(new ChampFormat("Libelle", 0, 0, DbType.String, sa.LibelleSaisi, null));
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, sa.IdEtab, null));

                // Insertion runs both the insert and the update query; a false return becomes an
                // exception naming the table.
                if (!Etat.BaseArcanh.Insertion(requete, format))
                {
                    throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.TABLE_SAMTM));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer.SAMTMetier");
            }
        }

        /// <summary>
        /// Supprime une SAMT métier par son id
        /// </summary>
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table was never created there is nothing to delete, so the call does
                // nothing instead of creating it.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAMTM))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, id, null));
                    // DELETE_SA_PAR_ID is a template shared across tables; the SAMT métier table
                    // name is filled in here.
                    if (!Etat.BaseArcanh.ExecuterRequete(string.Format(Requetes.DELETE_SA_PAR_ID, RequetesArcanh.TABLE_SAMTM), format))
                    {
                        throw new Exception(string.Format(Requetes.DELETE_SA_PAR_ID, RequetesArcanh.TABLE_SAMTM));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }

        /// <summary>
        /// Supprime toutes les SAMT métiers d'un établissement
        /// </summary>
        public void SupprimerParIdEtablissement(long idEtab)
        {
            try
            {
                // Same guard as SupprimerParId; the import also calls this before inserting when
                // data is to be overwritten.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAMTM))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab, null));
                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.SUPPRIMER_SAMTM, format))
                    {
                        throw new Exception(string.Format("Erreur sur suppression dans la table {0}", RequetesArcanh.TABLE_SAMTM));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParIdEtablissement");
            }
        }

        /// <summary>
        /// Renvoie la dernière séquence de la table des SAMT métiers
        /// </summary>
        public long DerniereSequence()
        {
            // No try block and no CreationTable here; the unboxing cast requires the scalar to
            // come back as a boxed Int64, and any other type throws InvalidCastException.
            return (long)Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.TABLE_SAMTM));
        }

        #endregion

        #region Libellés officiels

        /// <summary>
        /// Renvoie la liste des SAMT métiers officielles
        /// </summary>
        public List<LibelleOfficiel> ObtenirLibellesSA()
        {
            try
            {
                // The service is queried only when the cache is empty, so one instance reads the
                // official list once; an empty answer is not kept and is requested again on each
                // call.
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
            // A null code throws NullReferenceException on Length.
            string codeRecherche = code;
            // Longest-prefix search: the code loses one trailing character per pass until a label
            // matches or only two characters remain. For 93112 it tries 93112, 9311, then 931 and
            // stops; codes of two characters or fewer are never looked up.
            while (codeRecherche.Length > 2)
            {
                // The whole cached list is scanned once for each length tried.
                foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                {
                    if (lib.Code == codeRecherche)
                        return lib;
                }
                codeRecherche = codeRecherche.Substring(0, codeRecherche.Length - 1);
            }
            // No match gives a new empty LibelleOfficiel rather than null, so callers can read it
            // without a null check.
            return new LibelleOfficiel();
        }

        #endregion

        #region Import

        /// <summary>
        /// Importe un fichier de SAMT métiers (Code;Suffixe;Libelle)
        /// </summary>
        /// <param name="nomfichier">Le nom de fichier</param>
        /// <param name="ecraserDonnees">=true pour supprimer les SAMT métiers de l'établissement avant import</param>
        public dsControle ImporterSAMT(string nomfichier, bool ecraserDonnees)
        {
            // Public entry point: a regular import, in which any invalid line blocks the whole
            // file.
            return ImporterSAMT(nomfichier, ecraserDonnees, false);
        }

        /// <summary>
        /// importNmoins1 changes the message for unknown codes, and it lets the valid lines be
        /// imported even when other lines failed.
        /// </summary>
        private dsControle ImporterSAMT(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            dsControle datasetRapport = new dsControle();
            // Builds the report and the temporary file of valid lines; a null result means
            // blocking errors, so nothing is inserted and only the report is returned.
            FileInfo fichier = ControlerFichierSA(ref datasetRapport, nomfichier, ecraserDonnees, importNmoins1);
            if (fichier != null)
            {
                FormatFichier formatImport = new FormatFichier();
                int i = 0;
                // File columns 0, 1 and 2 map to Code, Suffixe and Libelle, the layout
                // ControlerFichierSA writes to the temporary file.
                formatImport.ChampsFormat.Add(new ChampFormat("Code", i++, 0, DbType.String, null, null));
                formatImport.ChampsFormat.Add(new ChampFormat("Suffixe", i++, 0, DbType.String, null, null));
                formatImport.ChampsFormat.Add(new ChampFormat("Libelle", i++, 0, DbType.String, null, null));
                // IdEtab has no file column index (-1) and carries the current establishment id as
                // its value for every inserted row.
                formatImport.ChampsFormat.Add(new ChampFormat("IdEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id, null));

                StreamReader sr = null;
                bool transactionLocale = false;
                try
                {
                    // A transaction is opened only if the caller has none, and only such a local
                    // one is committed or rolled back here; otherwise the caller's transaction
                    // decides.
                    transactionLocale = !Etat.BaseArcanh.TransactionExiste();
                    if (transactionLocale)
                        Etat.BaseArcanh.DemarrerTransaction();

                    CreationTable();
                    // The deletion runs inside the same transaction, so when the transaction is
                    // local a failed insertion also undoes the deletion.
                    if (ecraserDonnees)
                        SupprimerParIdEtablissement(Etat.Etablissement.Id);

                    // Reads the temporary file of validated lines, not the user's file.
                    sr = new StreamReader(fichier.FullName, Encoding.Default);
                    if (!Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.INSERTION_SAMTM, sr, formatImport))
                        throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.TABLE_SAMTM));

                    if (transactionLocale)
                        Etat.BaseArcanh.ValiderTransaction();
                }
                catch (Exception)
                {
                    if (transactionLocale)
                        Etat.BaseArcanh.AnnulerTransaction();
                    // Rethrows the original exception unchanged, without ArcanhException wrapping,
                    // after the rollback.
                    throw;
                }
                finally
                {
                    if (sr != null)
                        sr.Close();
                    // The temporary file is removed on both success and failure, so a later import
                    // cannot pick up stale lines.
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
            // The caller's report is replaced by a fresh one, so the ref parameter serves to hand
            // this new instance back.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;

            bool erreur = false;
            int numLigne = 0;
            StreamReader sr = null;

            // Fixed name in the establishment working folder; each check overwrites it, since the
            // writer opens with append set to false.
            string pathFichierTemp = Etat.CheminTravailEtab + "SAMTM_IMPORT_TEMP.txt";
            if (!Directory.Exists(Etat.CheminTravailEtab))
                Directory.CreateDirectory(Etat.CheminTravailEtab);
            // Opened before the try, so the finally block can close it even when the source file
            // cannot be opened.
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
                // Without overwrite, existing codes are preloaded so the maximum count and the
                // duplicate check include rows already in the base; with overwrite those rows will
                // be deleted, so the list starts empty.
                if (!ecraserAvantImport)
                {
                    foreach (SAMTMetier sa in ObtenirLesSAMTMetiers(Etat.Etablissement.Id))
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

                    // A structural error (CG001 for the delimiter, CG002 for the field count)
                    // skips every content check on that line.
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

                    // The line is split even when it has a structural error, though the fields are
                    // then not used; ligne is passed by ref.
                    string[] strCol = TransformationParametre(ref ligne);
                    if (!erreurCourante)
                    {
                        // Checked on every line before the other checks: with 38 codes stored, the
                        // first two valid lines bring the list to 40 and every later line gets
                        // CC08.
                        if (lstSA.Count >= NB_MAX_SA)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC08", "Nombre maximal de SAMT Métiers atteint (" + NB_MAX_SA + " max).", ligne, true, numLigne);
                            erreurCourante = true;
                        }
                        if (!controlChampNonNull(strCol[CODE]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, numLigne);
                            erreurCourante = true;
                        }
                        // Exact match on the official list, unlike the prefix search used when
                        // reading rows.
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
                            // Duplicate check on code plus suffix, run only when the line has no
                            // earlier error: code 931 with suffix 01 becomes 93101, so the same
                            // code with another suffix is accepted.
                            if (lstSA.Contains(strCol[CODE] + strCol[SUFFIXE]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existant", ligne, true, numLigne);
                                erreurCourante = true;
                            }
                            else
                            {
                                // Added before the label check, so a line later rejected for CC05
                                // still counts toward the maximum and toward duplicates.
                                lstSA.Add(strCol[CODE] + strCol[SUFFIXE]);
                            }
                        }
                        if (!controlChampNonNull(strCol[LIBELLE]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", ligne, true, numLigne);
                            erreurCourante = true;
                        }

                        // Only error-free lines reach the temporary file, rewritten as
                        // Code;Suffixe;Libelle.
                        if (!erreurCourante)
                            swTemp.WriteLine(strCol[CODE] + ";" + strCol[SUFFIXE] + ";" + strCol[LIBELLE]);
                    }
                    // One bad line marks the whole file in error, but the remaining lines are
                    // still checked so the report lists every error.
                    erreur = erreur || erreurCourante;
                }
            }
            finally
            {
                // The report is saved with the error flag and the line count even when reading
                // throws.
                EnregistrerDsControl(datasetRapport, erreur, numLigne);
                if (sr != null)
                    sr.Close();
                swTemp.Close();
            }

            // A regular import with any error gives null and nothing is imported; for
            // importNmoins1 the file of valid lines is returned regardless.
            if (erreur && !importNmoins1)
                return null;
            return new FileInfo(pathFichierTemp);
        }

        #endregion

        #region Export

        /// <summary>
        /// Transforme une liste de SAMT métiers en dataset pour l'impression
        /// </summary>
        public dsExport TransformerEnDataSet(QuateviaList<SAMTMetier> _listeSAMTM)
        {
            dsExport ds = new dsExport();
            try
            {
                // A null list throws inside the loop and is rewrapped as ArcanhException.
                foreach (SAMTMetier samt in _listeSAMTM)
                {
                    // Each SAMT becomes one SAMTM row with its root, typed suffix and typed label;
                    // the official label is not exported.
                    dsExport.SAMTMRow r = ds.SAMTM.NewSAMTMRow();
                    r.RacineSA = samt.RacineSA;
                    r.SuffixeSA = samt.SuffixeSaisi;
                    r.Libelle = samt.LibelleSaisi;
                    ds.SAMTM.Rows.Add(r);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformerEnDataSet");
            }
            return ds;
        }

        /// <summary>
        /// Génère le fichier d'export du paramétrage des SAMT métiers (Code;Suffixe;Libelle)
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport, StreamWriter swAll)
        {
            // Overwrites the export file; its Code;Suffixe;Libelle layout is the one ImporterSAMT
            // reads back.
            StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default);
            try
            {
                foreach (SAMTMetier samt in ObtenirLesSAMTMetiers(Etat.Etablissement.Id))
                {
                    sw.WriteLine(samt.RacineSA + ";" + samt.SuffixeSaisi + ";" + samt.LibelleSaisi);
                    // swAll is optional and stays open for the caller to close; it receives one
                    // line per row with the establishment Finess, the full code, the label and the
                    // SA type name.
                    if (swAll != null)
                        swAll.WriteLine(Etat.Etablissement.Finess + ";" + samt.CodeSASaisi + ";" + samt.LibelleSaisi + ";" + SABase.enumTypeSA.SAMT_MET.ToString());
                }
            }
            finally
            {
                // Flush and close run even if reading the rows fails, which can leave a partial
                // file.
                sw.Flush();
                sw.Close();
            }
        }

        #endregion

        #region Privé

        private void CreationTable()
        {
            // Short-circuit: creation is attempted only when the table is missing, and a failed
            // creation throws.
            if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.TABLE_SAMTM) &&
                !Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.CREATION_TABLE_SAMTMetiers))
                throw new ArcanhException(new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.TABLE_SAMTM)), "CreationTable SAMTMetier");
        }

        /// <summary>
        /// Column order Id, IdEtab, RacineSA, Suffixe, Libelle must match the SELECTION_SAMTM
        /// result; a shift would put values in the wrong fields or fail the Int64 conversion.
        /// </summary>
        private QuateviaList<SAMTMetier> TransformationListObjetMetier(List<List<object>> list)
        {
            QuateviaList<SAMTMetier> liste = new QuateviaList<SAMTMetier>();
            foreach (List<object> donnees in list)
            {
                int i = 0;
                SAMTMetier sa = new SAMTMetier();
                sa.Id = Convert.ToInt64(donnees[i++]);
                sa.IdEtab = Convert.ToInt64(donnees[i++]);
                sa.RacineSA = Convert.ToString(donnees[i++]);
                sa.SuffixeSaisi = Convert.ToString(donnees[i++]);
                sa.LibelleSaisi = Convert.ToString(donnees[i++]);
                // Resolved from the root alone, by longest prefix against the cached official
                // list.
                sa.LibOfficiel = ObtenirLibelleOfficiel(sa.RacineSA);
                liste.Add(sa);
            }
            return liste;
        }

        #endregion
    }
}
