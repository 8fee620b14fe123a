/*
 * Maps an establishment's previous-year SA codes to this year's codes. Previous-year codes are
 * read from a table that InitialiserAncienCodeSA fills from a resource text file the first time it
 * finds the table empty. ImporterCorrespANAA reads a two-field correspondence file, records line
 * errors in a dsControle through inherited helpers, and only when no line failed adds automatic
 * matches for unchanged codes and replaces the stored correspondences within a transaction. The
 * stored rows then feed the HTML summary, the HTML report and the semicolon file written by
 * Fichier_ADND. Database access goes through the shared Etat.BaseArcanh connection and the current
 * establishment in Etat.Etablissement.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Service de correspondance des codes SA de l'année précédente (N-1, "AA") avec ceux de l'année (N, "NA").
    /// Les codes SA N-1 des établissements (table ANCIEN_CODE_SA) sont livrés dans le fichier ANCIEN_CODE_SA.TXT des ressources
    /// (Finess;CodeSA;Libelle;TypeSA, la disposition du fichier param_sa.txt transmis l'année précédente) ;
    /// les correspondances saisies sont dans la table CORRESP_AA_NA.
    /// </summary>
    public class TranscodageSrv : ControlerSrv
    {
        #region Constantes
        /// <summary>Code des correspondances « Non concerné »</summary>
        public const string CODE_NC = "NC";

        /// <summary>
        /// Appended directly to Etat.CheminRessources, so that path must already end with a
        /// separator.
        /// </summary>
        private const string FICHIER_ANCIEN_CODE_SA = "ANCIEN_CODE_SA.TXT";
        #endregion

        #region Codes SA N-1

        /// <summary>
        /// Indique si l'établissement a un découpage en SA l'année précédente
        /// </summary>
        public bool EtablissementAvecAncienCodeSA(EtablissementBase etab)
        {
            // Goes through ListeAncienCodeSA, so the first call may also create and load the
            // table.
            return ListeAncienCodeSA(etab).Count > 0;
        }

        /// <summary>
        /// Renvoie les SA N-1 de l'établissement (code, libellé et type)
        /// </summary>
        public List<SABase> ListeAncienCodeSA(EtablissementBase etab)
        {
            List<SABase> liste = new List<SABase>();
            try
            {
                // Makes sure the table exists and has been loaded from the resource file before
                // querying it.
                InitialiserAncienCodeSA();
                FormatFichier ff = new FormatFichier();
                ff.ChampsFormat.Add(new ChampFormat("Finess", 0, 0, DbType.String, etab.Finess, null));
                foreach (List<object> donnees in Etat.BaseArcanh.Selection(Requetes.SELECT_ANCIEN_CODE_SA, ff))
                {
                    // Columns 0 to 2 of each row are read as code, label and type, in the order
                    // SELECT_ANCIEN_CODE_SA returns them.
                    SABase sa = new SABase(Convert.ToString(donnees[0]), "", Convert.ToString(donnees[1]));
                    // Type text that is not an exact member name becomes enumTypeSA.NULL instead
                    // of failing.
                    sa.TypeSA = ConvertirTypeSA(Convert.ToString(donnees[2]));
                    liste.Add(sa);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ListeAncienCodeSA");
            }
            return liste;
        }

        /// <summary>
        /// Charge une fois la table ANCIEN_CODE_SA depuis le fichier des ressources (s'il existe)
        /// </summary>
        private void InitialiserAncienCodeSA()
        {
            if (!Etat.BaseArcanh.VerificationTableExist(Requetes.TABLE_ANCIEN_CODE_SA) &&
                !Etat.BaseArcanh.CreationNouvelleTable(Requetes.CREATE_TABLE_ANCIEN_CODE_SA))
                throw new Exception(string.Format(DAL.MessageErreur.ERR_CREATION_TABLE, Requetes.TABLE_ANCIEN_CODE_SA));

            string fichier = Etat.CheminRessources + FICHIER_ANCIEN_CODE_SA;
            // The file is loaded only when the table is empty and the file exists; a single row
            // for any establishment skips loading, so the file is read successfully at most once
            // per database.
            if (Convert.ToInt64(Etat.BaseArcanh.SelectionScalar("select count(*) from " + Requetes.TABLE_ANCIEN_CODE_SA)) > 0 || !File.Exists(fichier))
                return;

            // A transaction is opened only if none is running; inside a caller's transaction the
            // inserts join it and commit or rollback is left to that caller.
            bool transactionLocale = !Etat.BaseArcanh.TransactionExiste();
            if (transactionLocale)
                Etat.BaseArcanh.DemarrerTransaction();
            // The file is read as Windows-1252 text whatever the system code page.
            StreamReader sr = new StreamReader(fichier, Encoding.GetEncoding(1252));
            try
            {
                string ligne;
                while ((ligne = sr.ReadLine()) != null)
                {
                    string[] champs = ligne.Split(';');
                    // Lines with fewer than four fields are skipped silently and extra fields are
                    // ignored: a;b;c is skipped, a;b;c;d;e loads a, b, c and d.
                    if (champs.Length < 4)
                        continue;
                    FormatFichier ff = new FormatFichier();
                    ff.ChampsFormat.Add(new ChampFormat("Finess", 0, 0, DbType.String, champs[0].Trim(), null));
                    ff.ChampsFormat.Add(new ChampFormat("Code", 0, 0, DbType.String, champs[1].Trim(), null));
                    ff.ChampsFormat.Add(new ChampFormat("Libelle", 0, 0, DbType.String, champs[2].Trim(), null));
                    ff.ChampsFormat.Add(new ChampFormat("TypeSA", 0, 0, DbType.String, champs[3].Trim(), null));
                    // A failed insert aborts the whole load; the catch rolls back the local
                    // transaction, so the table stays empty and the next call tries again.
                    if (!Etat.BaseArcanh.Insertion(Requetes.INSERT_ANCIEN_CODE_SA, ff))
                        throw new Exception(string.Format(DAL.MessageErreur.ERR_INSERTION_TABLE, Requetes.TABLE_ANCIEN_CODE_SA));
                }
                if (transactionLocale)
                    Etat.BaseArcanh.ValiderTransaction();
            }
            catch (Exception)
            {
                if (transactionLocale)
                    Etat.BaseArcanh.AnnulerTransaction();
                // The bare throw keeps the original stack; ListeAncienCodeSA wraps it in
                // ArcanhException.
                throw;
            }
            finally
            {
                // Runs after the commit or rollback, whichever happened.
                sr.Close();
            }
        }

        #endregion

        #region Correspondances

        /// <summary>
        /// Renvoie les correspondances SA N-1 / N enregistrées pour l'établissement
        /// </summary>
        public List<CorrespAANA> ObtenirCorrespAANA(EtablissementBase etab)
        {
            List<CorrespAANA> liste = new List<CorrespAANA>();
            try
            {
                // Creating a missing table first means a first read returns an empty list rather
                // than a query error.
                CreationTableCorresp();
                FormatFichier ff = new FormatFichier();
                ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, etab.Id, null));
                foreach (List<object> donnees in Etat.BaseArcanh.Selection(Requetes.SELECT_CORRESP, ff))
                {
                    CorrespAANA corresp = new CorrespAANA();
                    // Columns 0 to 7 must come back as IdEtab, then code, label and type of the
                    // previous-year SA, then code, suffix and label of this year's SA, then the
                    // automatic flag.
                    corresp.IdEtab = Convert.ToInt64(donnees[0]);
                    corresp.CodeSA_AA = Convert.ToString(donnees[1]);
                    corresp.LibelleSA_AA = Convert.ToString(donnees[2]);
                    corresp.TypeSA_AA = ConvertirTypeSA(Convert.ToString(donnees[3]));
                    corresp.CodeSA_NA = Convert.ToString(donnees[4]);
                    corresp.SuffixeSA_NA = Convert.ToString(donnees[5]);
                    corresp.LibelleSA_NA = Convert.ToString(donnees[6]);
                    // A NULL flag stays null, apart from false and true; the writers below compare
                    // with == true, so null prints as not automatic.
                    corresp.CorrespAuto = donnees[7].Equals(DBNull.Value) ? (bool?)null : Convert.ToBoolean(donnees[7]);
                    liste.Add(corresp);
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirCorrespAANA");
            }
            return liste;
        }

        /// <summary>
        /// Remplace les correspondances de l'établissement courant
        /// </summary>
        public void EnregistrerCorrespAANA(List<CorrespAANA> lstCorresp)
        {
            // Decided before the try so the catch knows whether this call owns the transaction.
            bool transactionLocale = !Etat.BaseArcanh.TransactionExiste();
            try
            {
                if (transactionLocale)
                    Etat.BaseArcanh.DemarrerTransaction();
                // Delete and inserts share one transaction, so when this call opened it a failed
                // insert also undoes the delete; under a caller's transaction the rollback is left
                // to the caller.
                CreationTableCorresp();
                // Always clears the current establishment's rows, and every inserted row also
                // takes Etat.Etablissement.Id, whatever IdEtab the list items carry.
                SupprimerCorrespAANA(Etat.Etablissement);
                foreach (CorrespAANA corresp in lstCorresp)
                {
                    FormatFichier ff = new FormatFichier();
                    ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, Etat.Etablissement.Id, null));
                    ff.ChampsFormat.Add(new ChampFormat("CodeSA_AA", 0, 0, DbType.String, corresp.CodeSA_AA, null));
                    ff.ChampsFormat.Add(new ChampFormat("LibelleSA_AA", 0, 0, DbType.String, corresp.LibelleSA_AA, null));
                    // Stored as the enum member name, which ConvertirTypeSA parses back when
                    // reading.
                    ff.ChampsFormat.Add(new ChampFormat("TypeSA_AA", 0, 0, DbType.String, corresp.TypeSA_AA.ToString(), null));
                    ff.ChampsFormat.Add(new ChampFormat("CodeSA_NA", 0, 0, DbType.String, corresp.CodeSA_NA, null));
                    ff.ChampsFormat.Add(new ChampFormat("SuffixeSA_NA", 0, 0, DbType.String, corresp.SuffixeSA_NA, null));
                    ff.ChampsFormat.Add(new ChampFormat("LibelleSA_NA", 0, 0, DbType.String, corresp.LibelleSA_NA, null));
                    ff.ChampsFormat.Add(new ChampFormat("CorrespAuto", 0, 0, DbType.Boolean, corresp.CorrespAuto, null));
                    if (!Etat.BaseArcanh.Insertion(Requetes.INSERT_CORRESP, ff))
                        throw new Exception(string.Format(DAL.MessageErreur.ERR_INSERTION_TABLE, Requetes.TABLE_CORRESP));
                }
                if (transactionLocale)
                    Etat.BaseArcanh.ValiderTransaction();
            }
            catch (Exception ex)
            {
                if (transactionLocale)
                    Etat.BaseArcanh.AnnulerTransaction();
                throw new ArcanhException(ex, "EnregistrerCorrespAANA");
            }
        }

        /// <summary>
        /// Supprime les correspondances de l'établissement
        /// </summary>
        public void SupprimerCorrespAANA(EtablissementBase etab)
        {
            try
            {
                // Without the table there is nothing to delete and the call does nothing.
                if (Etat.BaseArcanh.VerificationTableExist(Requetes.TABLE_CORRESP))
                {
                    FormatFichier ff = new FormatFichier();
                    ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, etab.Id, null));
                    if (!Etat.BaseArcanh.ExecuterRequete(Requetes.DELETE_CORRESP, ff))
                        throw new Exception(string.Format(DAL.MessageErreur.ERR_DROP_TABLE, Requetes.TABLE_CORRESP));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerCorrespAANA");
            }
        }

        /// <summary>
        /// Importe un fichier de correspondances « CodeSA N-1;CodeSA N » (NC = non concerné).
        /// Les SA N-1 toujours présentes en N et absentes du fichier sont associées automatiquement.
        /// Rien n'est enregistré si une ligne est en erreur.
        /// </summary>
        public dsControle ImporterCorrespANAA(FileInfo fichier, List<SABase> nouveauxCodes)
        {
            // A fresh control set with IdFichier 1 collects the errors; reading continues after a
            // bad line, so the report lists every failing line.
            dsControle ds = new dsControle();
            ds.IdFichier = 1;
            // Previous-year codes come from the database, loading them if needed; this year's
            // codes come from the caller.
            List<SABase> anciensCodes = ListeAncienCodeSA(Etat.Etablissement);
            List<CorrespAANA> lstCorresp = new List<CorrespAANA>();
            // Counts every physical line, blank ones included, so reported numbers match the file;
            // the final value is passed to EnregistrerDsControl.
            int numLigne = 0;
            bool erreur = false;
            StreamReader sr = new StreamReader(fichier.FullName, Encoding.Default);
            try
            {
                string ligne;
                while ((ligne = sr.ReadLine()) != null)
                {
                    numLigne++;
                    if (ligne.Trim() == string.Empty)
                        continue;
                    // A line failing the delimiter or field-count check is not examined further,
                    // so it yields only that one error.
                    if (!controledelimiteur(ligne))
                    {
                        AjouterErreurDsControl(ref ds, "CG001", Controle.LIB_CG001, ligne, true, numLigne);
                        erreur = true;
                        continue;
                    }
                    if (!controleNombreChamp(ligne, 2))
                    {
                        AjouterErreurDsControl(ref ds, "CG002", Controle.LIB_CG002, ligne, true, numLigne);
                        erreur = true;
                        continue;
                    }
                    string[] champs = TransformationParametre(ref ligne);
                    // NC is recognised in any case and normalised, so nc becomes NC; real codes
                    // keep their case and must match CodeSASaisi exactly.
                    string codeAA = champs[0].ToUpper() == CODE_NC ? CODE_NC : champs[0];
                    string codeNA = champs[1].ToUpper() == CODE_NC ? CODE_NC : champs[1];
                    // Find returns null when no SA has the code; the checks below treat null as an
                    // error only for codes other than NC.
                    SABase saAA = anciensCodes.Find(o => o.CodeSASaisi == codeAA);
                    SABase saNA = nouveauxCodes.Find(o => o.CodeSASaisi == codeNA);
                    bool erreurLigne = false;
                    // The checks are independent, so one line can log several errors: NC;NC logs
                    // only CORR05, while X;Y with both codes unknown logs CORR03 and CORR04.
                    if (codeAA != CODE_NC && saAA == null)
                    {
                        AjouterErreurDsControl(ref ds, "CORR03", "SA " + (Etat.Annee - 1) + " inconnue dans le découpage de l'établissement", ligne, true, numLigne);
                        erreurLigne = true;
                    }
                    if (codeNA != CODE_NC && saNA == null)
                    {
                        AjouterErreurDsControl(ref ds, "CORR04", "SA " + Etat.Annee + " non paramétrée", ligne, true, numLigne);
                        erreurLigne = true;
                    }
                    if (codeAA == CODE_NC && codeNA == CODE_NC)
                    {
                        AjouterErreurDsControl(ref ds, "CORR05", "Correspondance « Non concerné » des deux côtés", ligne, true, numLigne);
                        erreurLigne = true;
                    }
                    // Runs only on otherwise valid lines and compares with pairs already accepted,
                    // so the first occurrence is kept and each repeat is reported; one
                    // previous-year code may still map to several of this year's codes, and the
                    // reverse.
                    if (!erreurLigne && lstCorresp.Exists(o => o.CodeSA_AA == codeAA && o.CodeSA_NA == codeNA))
                    {
                        AjouterErreurDsControl(ref ds, "CORR0x", "Correspondance en doublon trouvé.", ligne, true, numLigne);
                        erreurLigne = true;
                    }
                    if (erreurLigne)
                    {
                        erreur = true;
                        continue;
                    }

                    CorrespAANA corresp = new CorrespAANA();
                    corresp.IdEtab = Etat.Etablissement.Id;
                    corresp.CodeSA_AA = codeAA;
                    corresp.CodeSA_NA = codeNA;
                    // Rows read from the file are marked as manual.
                    corresp.CorrespAuto = false;
                    // On an NC side the SA is null, so its label, type or suffix are left unset.
                    if (saAA != null)
                    {
                        corresp.LibelleSA_AA = saAA.LibelleSaisi;
                        corresp.TypeSA_AA = saAA.TypeSA;
                    }
                    if (saNA != null)
                    {
                        corresp.SuffixeSA_NA = saNA.SuffixeSaisi;
                        corresp.LibelleSA_NA = saNA.LibelleSaisi;
                    }
                    lstCorresp.Add(corresp);
                }
            }
            finally
            {
                sr.Close();
            }
            // The control set is recorded with the error flag and the line count whether or not
            // any line failed.
            EnregistrerDsControl(ds, erreur, numLigne);

            // Nothing is written when any line failed, so a partly wrong file leaves the stored
            // correspondences untouched.
            if (!erreur)
            {
                // Each previous-year code that still exists this year and that the file did not
                // map gets an automatic one-to-one row: with codes A and B, a file mapping only A,
                // and B present this year, B;B is added with CorrespAuto true. A code mapped to NC
                // counts as mapped.
                foreach (SABase saAA in anciensCodes)
                {
                    SABase saNA = nouveauxCodes.Find(o => o.CodeSASaisi == saAA.CodeSASaisi);
                    if (saNA != null && !lstCorresp.Exists(o => o.CodeSA_AA == saAA.CodeSASaisi))
                    {
                        CorrespAANA corresp = new CorrespAANA();
                        corresp.IdEtab = Etat.Etablissement.Id;
                        corresp.CodeSA_AA = saAA.CodeSASaisi;
                        corresp.LibelleSA_AA = saAA.LibelleSaisi;
                        corresp.TypeSA_AA = saAA.TypeSA;
                        corresp.CodeSA_NA = saNA.CodeSASaisi;
                        corresp.SuffixeSA_NA = saNA.SuffixeSaisi;
                        corresp.LibelleSA_NA = saNA.LibelleSaisi;
                        corresp.CorrespAuto = true;
                        lstCorresp.Add(corresp);
                    }
                }
                // Replaces all stored rows of the current establishment with this list, file rows
                // first, then automatic ones.
                EnregistrerCorrespAANA(lstCorresp);
            }
            // Returned in every case so the caller can show the errors; an exception while reading
            // still closes the file but propagates unwrapped.
            return ds;
        }

        #endregion

        #region Rapports et fichiers

        /// <summary>
        /// Génère le rapport HTML des correspondances de l'établissement courant, suivi des SA N sans correspondance
        /// </summary>
        public void GenererRapportSynthese(List<SABase> nouveauxCodes, string nomFichierHtml)
        {
            // Built from the stored rows, so the report reflects what is saved, not the last
            // import.
            List<CorrespAANA> lstCorresp = ObtenirCorrespAANA(Etat.Etablissement);
            StringBuilder html = new StringBuilder(EnteteHtml());
            html.Append(TableauCorrespHtml(lstCorresp));
            html.Append("<h2>SA " + Etat.Annee + " sans correspondance</h2><ul>");
            foreach (SABase sa in nouveauxCodes)
            {
                // A this-year SA is listed when no stored row has it as CodeSA_NA.
                if (!lstCorresp.Exists(o => o.CodeSA_NA == sa.CodeSASaisi))
                    html.Append("<li>" + Html(sa.CodeSASaisi + " (" + sa.TypeSA + ") - " + sa.LibelleSaisi) + "</li>");
            }
            html.Append("</ul></body></html>");
            // Written as UTF-8 to match the charset declared in the header; an existing file is
            // overwritten.
            File.WriteAllText(nomFichierHtml, html.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Ecrit le fichier des correspondances de l'établissement courant transmis à e-PMSI :
        /// CodeSA N-1;Libellé N-1;Type SA N-1;CodeSA N;Suffixe N;Libellé N;Automatique (1/0)
        /// </summary>
        public bool Fichier_ADND(string nomFichier)
        {
            // Any failure, from an unwritable path to a database error, yields false instead of an
            // exception.
            try
            {
                StreamWriter sw = new StreamWriter(nomFichier, false, Encoding.Default);
                try
                {
                    foreach (CorrespAANA c in ObtenirCorrespAANA(Etat.Etablissement))
                    {
                        // Seven semicolon fields per row, written as stored with no quoting; the
                        // type prints its enum name, and a null or false flag both give 0.
                        sw.WriteLine(c.CodeSA_AA + ";" + c.LibelleSA_AA + ";" + c.TypeSA_AA + ";" + c.CodeSA_NA + ";" + c.SuffixeSA_NA + ";" + c.LibelleSA_NA + ";" + (c.CorrespAuto == true ? "1" : "0"));
                    }
                }
                finally
                {
                    // Closed in finally so a failing query still releases the file before false is
                    // returned.
                    sw.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Ecrit le rapport HTML des correspondances de l'établissement courant transmis à e-PMSI
        /// </summary>
        public bool Fichier_ADND_HTML(string nomFichier)
        {
            try
            {
                // Same header and table as GenererRapportSynthese, without the list of this year's
                // SA left unmatched.
                File.WriteAllText(nomFichier, EnteteHtml() + TableauCorrespHtml(ObtenirCorrespAANA(Etat.Etablissement)) + "</body></html>", Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string EnteteHtml()
        {
            // Needs a current establishment; the Finess and name are escaped because they are
            // placed inside HTML.
            return "<html><head><meta charset=\"utf-8\"/><title>Correspondance des SA</title></head><body>"
                + "<h1>Correspondance des SA " + (Etat.Annee - 1) + " / " + Etat.Annee + " - " + Html(Etat.Etablissement.Finess + " " + Etat.Etablissement.RaisonSociale) + "</h1>";
        }

        private string TableauCorrespHtml(List<CorrespAANA> lstCorresp)
        {
            StringBuilder html = new StringBuilder("<table border=\"1\"><tr><th>SA " + (Etat.Annee - 1) + "</th><th>Libellé</th><th>SA " + Etat.Annee + "</th><th>Libellé</th><th>Automatique</th></tr>");
            foreach (CorrespAANA c in lstCorresp)
            {
                // NC shows as "Non Concerné" on the previous-year side and "Supprimé / Non
                // Concerné" on this year's side; otherwise the previous-year code shows with its
                // type in brackets, and Oui appears only when CorrespAuto is true.
                html.Append("<tr><td>" + Html(c.CodeSA_AA == CODE_NC ? "Non Concerné" : c.CodeSA_AA + " (" + c.TypeSA_AA + ")") + "</td><td>" + Html(c.LibelleSA_AA)
                    + "</td><td>" + Html(c.CodeSA_NA == CODE_NC ? "Supprimé / Non Concerné" : c.CodeSA_NA) + "</td><td>" + Html(c.LibelleSA_NA)
                    + "</td><td>" + (c.CorrespAuto == true ? "Oui" : "Non") + "</td></tr>");
            }
            return html.Append("</table>").ToString();
        }

        private static string Html(string texte)
        {
            // SecurityElement.Escape replaces <, >, &, " and ' with entities and returns null for
            // null, hence the empty-string fallback.
            return System.Security.SecurityElement.Escape(texte ?? "");
        }

        #endregion

        #region Privé

        private void CreationTableCorresp()
        {
            // Creation is tried only when the table is missing; an exception is raised only if
            // that creation fails.
            if (!Etat.BaseArcanh.VerificationTableExist(Requetes.TABLE_CORRESP) &&
                !Etat.BaseArcanh.CreationNouvelleTable(Requetes.CREATE_TABLE_CORRESP))
                throw new Exception(string.Format(DAL.MessageErreur.ERR_CREATION_TABLE, Requetes.TABLE_CORRESP));
        }

        private static SABase.enumTypeSA ConvertirTypeSA(string typeSA)
        {
            // IsDefined with a string matches exact, case-sensitive member names, so text in
            // another case, or the empty string read from a NULL cell, maps to NULL.
            if (Enum.IsDefined(typeof(SABase.enumTypeSA), typeSA))
                return (SABase.enumTypeSA)Enum.Parse(typeof(SABase.enumTypeSA), typeSA);
            return SABase.enumTypeSA.NULL;
        }

        #endregion
    }
}
