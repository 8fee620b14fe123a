/*
 * Manages the HAD intervening sections of an establishment: listing, saving and deleting rows of
 * their table, looking up official labels, importing a five-field semicolon file and exporting the
 * settings. Listing, saving and importing first call CreationTable so that the table exists, while
 * deletes do nothing when it is missing. ControlerFichierSAIntervenant checks each line, reports
 * errors and copies accepted lines to a temporary file. ImporterSAIntervenant then loads that file
 * inside a transaction and deletes it. Besides code, suffix and label, each section carries an
 * intervener type and a stay follow-up mode whose allowed pairs are checked at import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Type d'intervenant d'une SA intervenant HAD (SAIntervenant.TypeIntervenant)
    /// </summary>
    public enum enumTypeSAInterv
    {
        /// <summary>
        /// Stored as the integer TypeIntervenant; value 1 is salaried staff.
        /// </summary>
        PersonnelSalarie = 1,
        /// <summary>
        /// Value 2 is external staff. The import also accepts type 3, which has no member here.
        /// </summary>
        PersonnelExt = 2
    }

    /// <summary>
    /// Classe de service pour les SA intervenants (HAD)
    /// </summary>
    public class SAIntervenantSrv : ControlerSrv
    {
        #region Constantes
        /// <summary>
        /// Nombre maximum de SA intervenants
        /// </summary>
        public const int NB_MAX_SA = 40;

        /// <summary>
        /// SA réservée à l'activité libérale des médecins intervenants, non autorisée
        /// </summary>
        public const string CODE_SA_INTERDIT = "935310204";
        #endregion

        #region Variables
        /// <summary>
        /// Label service bound to the intervening-section type; it supplies the list cached in
        /// _listeSAOfficiel.
        /// </summary>
        private LibelleOfficielSrv _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.INTERVENANT);
        /// <summary>
        /// Per-instance cache of official labels, filled on the first call to ObtenirLibellesSA.
        /// </summary>
        private List<LibelleOfficiel> _listeSAOfficiel;
        #endregion

        /// <summary>
        /// permet de contrôler un suffixe de SA intervenant
        /// </summary>
        /// <returns>le message d'erreur, vide sinon</returns>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            // A null or empty suffix is valid and returns no message.
            if (!string.IsNullOrEmpty(suffixeAControler))
            {
                // Only the length is capped here: any string of 1 to 5 characters that passes
                // controlInteger is accepted, so "7" and "00000" pass while "123456" fails.
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > 5)
                {
                    return "Suffixe SA invalide : entier attendu, 5 caractères maxi.";
                }
            }
            return "";
        }

        #region Obtenir, Enregistrer, Supprimer

        /// <summary>
        /// Renvoie la liste des SA intervenants de l'établissement courant
        /// </summary>
        public QuateviaList<SAIntervenant> ObtenirLesSAIntervenants()
        {
            // Uses the establishment held in Etat, which must be set before calling.
            return ObtenirLesSAIntervenants(Etat.Etablissement.Id);
        }

        /// <summary>
        /// Renvoie la liste des SA intervenants d'un établissement
        /// </summary>
        public QuateviaList<SAIntervenant> ObtenirLesSAIntervenants(long idEtab)
        {
            QuateviaList<SAIntervenant> res = null;
            try
            {
                // Creates the table if it is missing, so a first read on a new base returns an
                // empty list.
                CreationTable();

                FormatFichier ff = new FormatFichier();
                ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab, null));
                // Rows are mapped by TransformationListObjetMetier, which turns null type and
                // follow-up columns into null and resolves each official label.
                res = TransformationListObjetMetier(Etat.BaseArcanh.Selection(RequetesArcanh.INTERVENANT_SELECT, ff));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesSAIntervenants");
            }
            return res;
        }

        /// <summary>
        /// Enregistre une SA intervenant (insertion si Id = -1, mise à jour sinon)
        /// </summary>
        public void Enregistrer(SAIntervenant sa)
        {
            try
            {
                CreationTable();

                FormatFichier ff = new FormatFichier();
                string requete = "";
                // An Id of -1 means insert; any other value updates that row, binding ID first.
                if (sa.Id == -1)
                {
                    requete = RequetesArcanh.INTERVENANT_INSERT;
                }
                else
                {
                    requete = RequetesArcanh.INTERVENANT_UPDATE;
                    ff.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, sa.Id, null));
                }
                ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, sa.IdEtab, null));
                // String fields carry maximum lengths: 20 for the code, 5 for the suffix (the same
                // cap as ControlerSuffixeErreur) and 255 for the label.
                ff.ChampsFormat.Add(new ChampFormat("Code", 0, 20, DbType.String, sa.RacineSA, null));
                ff.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 5, DbType.String, sa.SuffixeSaisi, null));
                ff.ChampsFormat.Add(new ChampFormat("Libelle_saisi", 0, 255, DbType.String, sa.LibelleSaisi, null));
                // TypeIntervenant and SuiviSejour are nullable ints bound as Int32.
                ff.ChampsFormat.Add(new ChampFormat("TypeIntervenant", 0, 0, DbType.Int32, sa.TypeIntervenant, null));
                ff.ChampsFormat.Add(new ChampFormat("SuiviSejour", 0, 0, DbType.Int32, sa.SuiviSejour, null));

                // A false result throws with the query text in the message; the catch wraps it in
                // ArcanhException.
                if (!Etat.BaseArcanh.Insertion(requete, ff))
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer.SAIntervenant");
            }
        }

        /// <summary>
        /// Supprime une SA intervenant par son id
        /// </summary>
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist there is nothing to delete, and the call returns
                // without error.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.INTERVENANT_TABLE))
                {
                    FormatFichier ff = new FormatFichier();
                    ff.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, id, null));
                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.INTERVENANT_DELETE, ff))
                        throw new Exception(RequetesArcanh.INTERVENANT_DELETE);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }

        /// <summary>
        /// Supprime toutes les SA intervenants d'un établissement
        /// </summary>
        public void SupprimerIntervenantsParIdEtablissement(long idEtab)
        {
            try
            {
                // The delete runs only when the table exists, and a false result throws. The
                // establishment id is written straight into the query text.
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.INTERVENANT_TABLE) &&
                    !Etat.BaseArcanh.ExecuterRequete("delete from " + RequetesArcanh.INTERVENANT_TABLE + " where IdEtab=" + idEtab))
                    throw new Exception(string.Format(MessageErreur.ERR_DROP_TABLE, RequetesArcanh.INTERVENANT_TABLE));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerIntervenantsParIdEtablissement");
            }
        }

        /// <summary>
        /// Renvoie la dernière séquence de la table des SA intervenants
        /// </summary>
        public long DerniereSequence()
        {
            // The scalar must come back as a boxed Int64 for this unboxing cast to succeed.
            return (long)Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.INTERVENANT_TABLE));
        }

        #endregion

        #region Libellés officiels

        /// <summary>
        /// Renvoie les SA intervenants officielles
        /// </summary>
        public LibelleOfficiel[] ObtenirLibellesSA()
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
            // A new array is returned on each call, so callers cannot change the cache through it.
            // ObtenirLibelleOfficiel builds one array per prefix it tries.
            return _listeSAOfficiel.ToArray();
        }

        /// <summary>
        /// Renvoie le libellé officiel d'un code SA (ou de sa racine la plus longue), vide sinon
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            // code must not be null since its Length is read. The code is shortened until an exact
            // match is found: "12345" tries "12345", "1234" and "123", and stops before two
            // characters.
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
        /// Importe un fichier de SA intervenants (Code;Suffixe;Libelle;TypeIntervenant;SuiviSejour)
        /// </summary>
        /// <param name="nomfichier">Le nom de fichier</param>
        /// <param name="ecraserDonnees">=true pour supprimer les SA intervenants de l'établissement avant import</param>
        /// <param name="importNmoins1">=true pour importer les lignes valides malgré les erreurs (paramétrage N-1)</param>
        public dsControle ImporterSAIntervenant(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            dsControle dsRapport = new dsControle();
            // importNmoins1 is passed through: when true, valid lines are imported even if other
            // lines failed; otherwise any error gives null and nothing is written.
            FileInfo fInfo = ControlerFichierSAIntervenant(ref dsRapport, nomfichier, ecraserDonnees, importNmoins1);
            if (fInfo != null)
            {
                FormatFichier ff = new FormatFichier(); int cpt = 0;
                // IdEtab is added first with position -1 and the establishment id as a fixed
                // value. File fields 0 to 4 map to code, suffix, label, type and follow-up.
                ff.ChampsFormat.Add(new ChampFormat("IdEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id, null));
                ff.ChampsFormat.Add(new ChampFormat("Code", cpt++, 0, DbType.String, null, null));
                ff.ChampsFormat.Add(new ChampFormat("Suffixe", cpt++, 0, DbType.String, null, null));
                ff.ChampsFormat.Add(new ChampFormat("Libelle_saisi", cpt++, 0, DbType.String, null, null));
                ff.ChampsFormat.Add(new ChampFormat("TypeIntervenant", cpt++, 0, DbType.Int32, null, null));
                ff.ChampsFormat.Add(new ChampFormat("SuiviSejour", cpt++, 0, DbType.Int32, null, null));

                StreamReader sr = null; bool transExterne = false;
                try
                {
                    // transExterne is true when no transaction existed and this method opened one;
                    // only then does it commit or roll back.
                    transExterne = !Etat.BaseArcanh.TransactionExiste();
                    if (transExterne)
                        Etat.BaseArcanh.DemarrerTransaction();

                    CreationTable();
                    // Deleting and inserting in one transaction means that, when this method owns
                    // it, a failed insert rolls back the deletion too.
                    if (ecraserDonnees)
                        SupprimerIntervenantsParIdEtablissement(Etat.Etablissement.Id);

                    sr = new StreamReader(fInfo.FullName, Encoding.Default);
                    if (!Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.INTERVENANT_INSERT, sr, ff))
                        throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.INTERVENANT_TABLE));

                    if (transExterne)
                        Etat.BaseArcanh.ValiderTransaction();
                }
                catch (Exception)
                {
                    if (transExterne)
                        Etat.BaseArcanh.AnnulerTransaction();
                    throw;
                }
                finally
                {
                    if (sr != null)
                        sr.Close();
                    // The temporary file is deleted whether the insert succeeded or failed.
                    if (fInfo.Exists)
                        fInfo.Delete();
                }
            }
            return dsRapport;
        }

        /// <summary>
        /// Contrôle le fichier d'import et écrit les lignes valides dans un fichier temporaire
        /// </summary>
        /// <returns>Le fichier temporaire des lignes valides, null en cas d'erreur</returns>
        private FileInfo ControlerFichierSAIntervenant(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            // The caller's report object is replaced by a new one, so anything it held before is
            // dropped.
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;
            bool fichierError = false;
            int nbLigne = 0;
            StreamReader sr = null;

            // The temporary file has a fixed name in the establishment working folder, and the
            // writer overwrites any previous copy.
            string nomFichierTemp = Etat.CheminTravailEtab + "SA_INTERV_IMPORT_TEMP.txt";
            if (!Directory.Exists(Etat.CheminTravailEtab))
                Directory.CreateDirectory(Etat.CheminTravailEtab);
            StreamWriter content = new StreamWriter(nomFichierTemp, false, Encoding.Default);

            // Column indexes 0 to 4 follow the i++ sequence in declaration order.
            int i = 0;
            int CODE_SA = i++;
            int SUFFIXE = i++;
            int LIB_SA = i++;
            int TYPE_INTERV = i++;
            int SUIVI_SEJOUR = i++;
            try
            {
                sr = new StreamReader(nomfichier, Encoding.Default);
                string ligne = null;
                ArrayList codesSA = new ArrayList();
                // Existing codes count towards duplicates and the 40-section limit, unless the
                // import will delete them first.
                if (!ecraserAvantImport)
                {
                    foreach (SAIntervenant sa in ObtenirLesSAIntervenants())
                        codesSA.Add(sa.CodeSASaisi);
                }

                // Empty lines are not skipped here; they go through the delimiter and field-count
                // checks like any other line.
                while ((ligne = sr.ReadLine()) != null)
                {
                    bool isError = false;
                    nbLigne++;

                    if (!controledelimiteur(ligne))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001, ligne, true, nbLigne);
                        isError = true;
                    }
                    // Five fields are expected: code, suffix, label, type and follow-up.
                    if (!controleNombreChamp(ligne, 5))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002, ligne, true, nbLigne);
                        isError = true;
                    }

                    // The line is split even after a structure error, but the column checks run
                    // only when the structure is correct.
                    string[] ligneChaine = TransformationParametre(ref ligne);
                    if (!isError)
                    {
                        // codesSA holds existing plus accepted codes. With 39 existing, the first
                        // valid line reaches 40 and the next one is refused with C005.
                        if (codesSA.Count >= NB_MAX_SA)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "C005", "Nombre maximal de sections intervenants atteint (" + NB_MAX_SA + " max).", ligne, true, nbLigne);
                            isError = true;
                        }
                        if (!controlChampNonNull(ligneChaine[CODE_SA]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, nbLigne);
                            isError = true;
                        }
                        // Only the exact code is searched, in a fresh copy of the official list;
                        // an empty code is reported here as well as under CC01.
                        if (Array.Find(ObtenirLibellesSA(), o => o.Code == ligneChaine[CODE_SA]) == null)
                        {
                            if (importNmoins1)
                                AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne, true, nbLigne);
                            else
                                AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne, true, nbLigne);
                            isError = true;
                        }
                        string msgErrSuffixe = ControlerSuffixeErreur(ligneChaine[SUFFIXE]);
                        if (msgErrSuffixe != string.Empty)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC03", msgErrSuffixe, ligne, true, nbLigne);
                            isError = true;
                        }
                        if (!isError)
                        {
                            // The forbidden code is tested on code plus suffix before the
                            // duplicate check, and a refused line is not added to codesSA.
                            string codeSA = ligneChaine[CODE_SA] + ligneChaine[SUFFIXE];
                            if (codeSA == CODE_SA_INTERDIT)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC04b", "La SA " + codeSA + " n'est pas autorisée car elle est spécifique à l’activité libérale des médecins intervenants en HAD hors comptabilité d’exploitation.", ligne, true, nbLigne);
                                isError = true;
                            }
                            else if (codesSA.Contains(codeSA))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existante", ligne, true, nbLigne);
                                isError = true;
                            }
                            else
                            {
                                // The code is recorded before the label, type and follow-up
                                // checks, so a line refused later still counts for duplicates and
                                // for the limit.
                                codesSA.Add(codeSA);
                            }
                        }
                        if (!controlChampNonNull(ligneChaine[LIB_SA]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC05", "Libellé SA obligatoire", ligne, true, nbLigne);
                            isError = true;
                        }
                        string typeInterv = ligneChaine[TYPE_INTERV];
                        string suivi = ligneChaine[SUIVI_SEJOUR];
                        // The type must be the text "1", "2" or "3"; the follow-up is checked only
                        // when the type is valid.
                        if (typeInterv != "1" && typeInterv != "2" && typeInterv != "3")
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC06", "Type d'intervenant invalide : valeurs possibles 1 (salarié), 2 (extérieur) et 3 (intérim)", ligne, true, nbLigne);
                            isError = true;
                        }
                        else if ((suivi != "1" && suivi != "2") || (typeInterv == "1" && suivi != "1") || (typeInterv == "2" && suivi != "2"))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC07", "Suivi au séjour invalide : 1 (minutes) pour le personnel salarié, 2 (montants) pour le personnel extérieur, 1 ou 2 pour l'intérim", ligne, true, nbLigne);
                            isError = true;
                        }

                        if (!isError)
                            content.WriteLine(ligne);
                    }
                    fichierError = (fichierError || isError);
                }

                // The report is recorded only when the loop finishes. If reading throws, finally
                // closes the streams without recording it.
                EnregistrerDsControl(datasetRapport, fichierError, nbLigne);
                // finally closes the writer before the caller opens the temporary file for
                // loading.
                if (fichierError && !importNmoins1)
                    return null;
                return new FileInfo(nomFichierTemp);
            }
            finally
            {
                if (sr != null)
                    sr.Close();
                content.Close();
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Transforme une liste de SA intervenants en dataset pour l'impression
        /// </summary>
        public dsExport TransformerEnDataSet(QuateviaList<SAIntervenant> _listeIntervenants)
        {
            dsExport ds = new dsExport();
            try
            {
                foreach (SAIntervenant item in _listeIntervenants)
                {
                    dsExport.SA_INTERVRow r = ds.SA_INTERV.NewSA_INTERVRow();
                    r.RacineSA = item.RacineSA;
                    r.SuffixeSA = item.SuffixeSaisi;
                    r.LibelleSA = item.LibelleSaisi;
                    // Convert.ToString turns a null type or follow-up into an empty string.
                    r.TypeIntervenant = Convert.ToString(item.TypeIntervenant);
                    r.SuiviSejour = Convert.ToString(item.SuiviSejour);
                    ds.SA_INTERV.Rows.Add(r);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformerEnDataSet");
            }
            return ds;
        }

        /// <summary>
        /// Génère le fichier d'export du paramétrage des SA intervenants
        /// (Code;Suffixe;Libelle;TypeIntervenant;SuiviSejour)
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport, StreamWriter swAll)
        {
            // Any existing export file is overwritten.
            StreamWriter sw = new StreamWriter(nomFicExport, false, Encoding.Default);
            try
            {
                foreach (SAIntervenant sa in ObtenirLesSAIntervenants())
                {
                    // Uses the five-field layout that the import reads; a null type or follow-up
                    // is written as an empty field.
                    sw.WriteLine(sa.RacineSA + ";" + sa.SuffixeSaisi + ";" + sa.LibelleSaisi + ";" + sa.TypeIntervenant + ";" + sa.SuiviSejour);
                    // swAll is optional and is written here but not closed, so the caller owns it.
                    if (swAll != null)
                        swAll.WriteLine(Etat.Etablissement.Finess + ";" + sa.CodeSASaisi + ";" + sa.LibelleSaisi + ";" + SABase.enumTypeSA.INTERVENANT.ToString());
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
            if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.INTERVENANT_TABLE) &&
                !Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.INTERVENANT_CREATE_TABLE))
                throw new ArcanhException(new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.INTERVENANT_TABLE)), "CreationTable");
        }

        private QuateviaList<SAIntervenant> TransformationListObjetMetier(List<List<object>> list)
        {
            QuateviaList<SAIntervenant> liste = new QuateviaList<SAIntervenant>();
            foreach (List<object> donnees in list)
            {
                int cpt = 0;
                SAIntervenant sa = new SAIntervenant();
                // Column order must match the selection query: Id, IdEtab, code, suffix, label,
                // type, follow-up.
                sa.Id = Convert.ToInt64(donnees[cpt++]);
                sa.IdEtab = Convert.ToInt64(donnees[cpt++]);
                sa.RacineSA = Convert.ToString(donnees[cpt++]);
                sa.SuffixeSaisi = Convert.ToString(donnees[cpt++]);
                sa.LibelleSaisi = Convert.ToString(donnees[cpt++]);
                // DBNull becomes null. cpt is advanced on its own statement because the
                // conditional reads donnees[cpt] twice.
                sa.TypeIntervenant = donnees[cpt].Equals(DBNull.Value) ? (int?)null : Convert.ToInt32(donnees[cpt]); cpt++;
                sa.SuiviSejour = donnees[cpt].Equals(DBNull.Value) ? (int?)null : Convert.ToInt32(donnees[cpt]); cpt++;
                // Resolves the label through the longest matching prefix of the code.
                sa.LibOfficiel = ObtenirLibelleOfficiel(sa.RacineSA);
                liste.Add(sa);
            }
            return liste;
        }

        #endregion
    }
}
