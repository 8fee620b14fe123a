/*
 * Keeps a log of user activities in a database table and writes it out as a semicolon text file.
 * Both public methods first call CreationTable, which creates the table on first use, then go
 * through the shared Etat.BaseArcanh connection with parameters built as ChampFormat lists.
 * Failures are wrapped in an ArcanhException named after the method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Activités de l'utilisateur tracées dans le journal du logiciel
    /// </summary>
    public enum ActiviteLogicielEnum
    {
        ImportParametrage,
        ImportCorresp,
        ImporterClasseur,
        ImporterFicImmo,
        ImporterFicPlat
    }

    /// <summary>
    /// Service du journal des activités du logiciel (table ACTIVITE_LOGICIEL), transmis avec l'archive e-PMSI
    /// </summary>
    public class ActiviteLogicielSrv
    {
        /// <summary>
        /// Enregistre une activité de l'établissement courant
        /// </summary>
        /// <param name="activite">la clé de l'activité (ActiviteLogicielEnum, éventuellement suffixée)</param>
        /// <param name="succes">true si l'activité a abouti</param>
        public void EnregistrerActivite(string activite, bool succes)
        {
            try
            {
                // The table is checked, and created if absent, before every insert, so logging
                // works on a database that never had it.
                CreationTable();
                FormatFichier ff = new FormatFichier();
                // With no current establishment the row is stored with IdEtab -1 rather than
                // failing.
                ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, Etat.Etablissement != null ? Etat.Etablissement.Id : -1, null));
                // Stored as text in local time with a fixed, sortable layout.
                ff.ChampsFormat.Add(new ChampFormat("DateActivite", 0, 0, DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), null));
                ff.ChampsFormat.Add(new ChampFormat("Utilisateur", 0, 0, DbType.String, Environment.UserName, null));
                ff.ChampsFormat.Add(new ChampFormat("Activite", 0, 0, DbType.String, activite, null));
                // Stored as 1 or 0, which the export writes back as the last field.
                ff.ChampsFormat.Add(new ChampFormat("Succes", 0, 0, DbType.Int32, succes ? 1 : 0, null));
                // A false return from Insertion becomes an exception so it is wrapped like any
                // other failure below.
                if (!Etat.BaseArcanh.Insertion(Requetes.INSERT_ACTIVITE, ff))
                    throw new Exception(string.Format(DAL.MessageErreur.ERR_INSERTION_TABLE, Requetes.TABLE_ACTIVITE));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "EnregistrerActivite");
            }
        }

        /// <summary>
        /// Ecrit le journal des activités de l'établissement courant (date;utilisateur;activité;1|0)
        /// </summary>
        public void GenererFichierExportActivite(string nomFichier)
        {
            // The writer is opened outside the try, so a failure to open the file is not wrapped
            // in ArcanhException; append is false, so an existing file is truncated.
            StreamWriter sw = new StreamWriter(nomFichier, false, Encoding.Default);
            try
            {
                CreationTable();
                FormatFichier ff = new FormatFichier();
                // Unlike the insert, this reads Etat.Etablissement.Id directly, so a current
                // establishment is required.
                ff.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, Etat.Etablissement.Id, null));
                foreach (List<object> ligne in Etat.BaseArcanh.Selection(Requetes.SELECT_ACTIVITE, ff))
                {
                    // Each selected row must hold at least four columns in this order; the flag
                    // goes through ToInt32 so it prints as a number whatever type the provider
                    // returns.
                    sw.WriteLine(Convert.ToString(ligne[0]) + ";" + Convert.ToString(ligne[1]) + ";" + Convert.ToString(ligne[2]) + ";" + Convert.ToInt32(ligne[3]));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GenererFichierExportActivite");
            }
            finally
            {
                // Runs even when the query fails, so the file is closed and keeps whatever lines
                // were written.
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits: creation is tried only when the table is missing, and an
        /// exception is raised only when it is missing and creation reports failure.
        /// </summary>
        private void CreationTable()
        {
            if (!Etat.BaseArcanh.VerificationTableExist(Requetes.TABLE_ACTIVITE) &&
                !Etat.BaseArcanh.CreationNouvelleTable(Requetes.CREATE_TABLE_ACTIVITE))
                throw new Exception(string.Format(DAL.MessageErreur.ERR_CREATION_TABLE, Requetes.TABLE_ACTIVITE));
        }
    }
}
