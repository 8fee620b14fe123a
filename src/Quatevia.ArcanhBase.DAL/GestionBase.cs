/*
 * Gives the application one SQLite connection to one database file, opened on first use and reused
 * by every command. Each command goes through CreerCommande, which attaches it to the open
 * transaction, if any, and binds each field of an optional FormatFichier as an @Nom parameter.
 * Transactions do not nest: DemarrerTransaction reuses one that is already open, and
 * InsertionParFichierParFormat commits or rolls back only a transaction it started itself. Errors
 * from public operations are rethrown as ArcanhException, with the method name as context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.ArcanhBase.DAL
{
    /// <summary>
    /// Accès à la base SQLite de l'application : une seule connexion, ouverte à la demande,
    /// à laquelle toutes les commandes se rattachent (ainsi qu'à la transaction en cours).
    /// Les champs d'un FormatFichier sont passés en paramètres @Nom avec leur Valeur.
    /// </summary>
    public class GestionBase
    {
        /// <summary>
        /// Refresh is called before each existence check on this FileInfo, because it caches its
        /// state from the last read.
        /// </summary>
        private FileInfo _fichierBase;
        /// <summary>
        /// Null until the first OuvrirConnexion call and again after FermetureBase. The next access
        /// creates it again.
        /// </summary>
        private SqliteConnection _connexion;
        /// <summary>
        /// Null means commands run without a transaction. There is at most one transaction at a
        /// time.
        /// </summary>
        private SqliteTransaction _transaction;

        public GestionBase(FileInfo fichierBase)
        {
            _fichierBase = fichierBase;
        }

        #region Cycle de vie

        /// <summary>
        /// Crée le fichier de la base s'il n'existe pas et ouvre la connexion.
        /// </summary>
        public void CreationBase()
        {
            try
            {
                // Opening the connection is what creates a missing database file, since SQLite
                // creates the file on open.
                OuvrirConnexion();
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GestionBase.CreationBase");
            }
        }

        public void FermetureBase()
        {
            try
            {
                // A pending transaction is rolled back, not committed, before the connection
                // closes.
                if (_transaction != null)
                {
                    _transaction.Rollback();
                    _transaction.Dispose();
                    _transaction = null;
                }
                if (_connexion != null)
                {
                    _connexion.Close();
                    _connexion.Dispose();
                    _connexion = null;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GestionBase.FermetureBase");
            }
        }

        /// <summary>
        /// Supprime le fichier de la base ; l'accès suivant en recrée un vide.
        /// </summary>
        public void SuppressionBase()
        {
            try
            {
                FermetureBase();
                // Forces finalization so that SQLite objects that were never disposed let go of
                // the file before it is deleted.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                _fichierBase.Refresh();
                if (_fichierBase.Exists)
                    _fichierBase.Delete();
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GestionBase.SuppressionBase");
            }
        }

        private SqliteConnection OuvrirConnexion()
        {
            if (_connexion == null)
            {
                // The parent directory is created first because SQLite creates a missing file but
                // not its folder.
                _fichierBase.Refresh();
                if (_fichierBase.Directory != null && !_fichierBase.Directory.Exists)
                    _fichierBase.Directory.Create();
                _connexion = new SqliteConnection("Data Source=" + _fichierBase.FullName + ";Version=3;");
            }
            // This also reopens a connection object that exists but was closed.
            if (_connexion.State != ConnectionState.Open)
                _connexion.Open();
            return _connexion;
        }

        #endregion

        #region Transactions

        public bool TransactionExiste()
        {
            return _transaction != null;
        }

        /// <summary>
        /// Démarre une transaction, sauf si une est déjà en cours (les commandes la rejoignent).
        /// </summary>
        public void DemarrerTransaction()
        {
            // A second call while a transaction is open does nothing, so only the caller that
            // started it should commit it.
            if (_transaction == null)
                _transaction = OuvrirConnexion().BeginTransaction();
        }

        public void ValiderTransaction()
        {
            if (_transaction != null)
            {
                _transaction.Commit();
                _transaction.Dispose();
                _transaction = null;
            }
        }

        public void AnnulerTransaction()
        {
            if (_transaction != null)
            {
                // The transaction is disposed and cleared even if Rollback throws, so later
                // commands never attach to it. The Rollback error still propagates.
                try
                {
                    _transaction.Rollback();
                }
                finally
                {
                    _transaction.Dispose();
                    _transaction = null;
                }
            }
        }

        #endregion

        #region Schéma

        /// <summary>
        /// Existence d'une table (nom comparé sans tenir compte de la casse).
        /// </summary>
        public bool VerificationTableExist(string nomTable)
        {
            try
            {
                // Applying lower() to both sides makes the match case-insensitive, so 'Etab' finds
                // a table named ETAB.
                using (SqliteCommand cmd = CreerCommande("SELECT count(*) FROM sqlite_master WHERE type='table' AND lower(name)=lower(@nomTable)", null))
                {
                    cmd.Parameters.Add(new SqliteParameter("@nomTable", DbType.String) { Value = nomTable });
                    // Convert.ToInt64 accepts whichever numeric type the provider returns for
                    // count(*).
                    return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GestionBase.VerificationTableExist");
            }
        }

        /// <summary>
        /// Exécute le script de création (une ou plusieurs instructions).
        /// </summary>
        public bool CreationNouvelleTable(string requete)
        {
            return Executer(requete, null, "GestionBase.CreationNouvelleTable");
        }

        public bool DropTable(string requete)
        {
            return Executer(requete, null, "GestionBase.DropTable");
        }

        #endregion

        #region Ecritures

        public bool ExecuterRequete(string requete)
        {
            return Executer(requete, null, "GestionBase.ExecuterRequete");
        }

        public bool ExecuterRequete(string requete, FormatFichier format)
        {
            return Executer(requete, format, "GestionBase.ExecuterRequete");
        }

        /// <summary>
        /// Insertion (ou mise à jour) avec les valeurs des champs du format.
        /// </summary>
        public bool Insertion(string requete, FormatFichier format)
        {
            return Executer(requete, format, "GestionBase.Insertion");
        }

        /// <summary>
        /// Insère chaque ligne du fichier (champs séparés par ';') : un champ prend la valeur de la colonne
        /// de sa Position, ou sa Valeur si sa Position vaut -1 ; un champ vide est inséré à NULL.
        /// </summary>
        /// <param name="premiereLigneEntete">true : la première ligne du fichier est l'en-tête des colonnes</param>
        public bool InsertionParFichierParFormat(string requete, StreamReader fichier, FormatFichier format, bool premiereLigneEntete = false)
        {
            bool transactionLocale = false;
            try
            {
                // If the caller already opened a transaction, every row joins it and the caller
                // decides whether to commit or roll back.
                transactionLocale = !TransactionExiste();
                if (transactionLocale)
                    DemarrerTransaction();

                // The command and its parameters are built once from the format. Only the
                // parameter values change for each line.
                using (SqliteCommand cmd = CreerCommande(requete, format))
                {
                    string ligne;
                    bool entete = premiereLigneEntete;
                    while ((ligne = fichier.ReadLine()) != null)
                    {
                        if (entete)
                        {
                            entete = false;
                            continue;
                        }
                        // Blank lines are skipped and never count as the header line.
                        if (ligne.Trim().Length == 0)
                            continue;

                        string[] valeurs = ligne.Split(';');
                        foreach (IChampFormat champ in format.ChampsFormat)
                        {
                            object valeur;
                            // Example: for the line "A;;C", fields with Position 0, 1, 2, 5 and -1
                            // get "A", NULL (empty column), "C", NULL (no such column) and the
                            // field's own Valeur. Non-empty columns are stored untrimmed.
                            if (champ.Position < 0)
                                valeur = champ.Valeur;
                            else if (champ.Position < valeurs.Length && valeurs[champ.Position].Trim().Length > 0)
                                valeur = valeurs[champ.Position];
                            else
                                valeur = null;
                            // This indexer relies on CreerCommande having added a parameter for
                            // every field of the same format.
                            cmd.Parameters["@" + champ.Nom].Value = valeur ?? DBNull.Value;
                        }
                        cmd.ExecuteNonQuery();
                    }
                }

                if (transactionLocale)
                    ValiderTransaction();
                return true;
            }
            catch (Exception ex)
            {
                // Rolling back a local transaction discards every line already inserted by this
                // call.
                if (transactionLocale)
                    AnnulerTransaction();
                throw new ArcanhException(ex, "GestionBase.InsertionParFichierParFormat");
            }
        }

        #endregion

        #region Lectures

        public List<List<object>> Selection(string requete)
        {
            return Selection(requete, null);
        }

        /// <summary>
        /// Une liste par ligne, valeurs dans l'ordre des colonnes (NULL : DBNull.Value).
        /// </summary>
        public List<List<object>> Selection(string requete, FormatFichier format)
        {
            List<List<object>> lignes = new List<List<object>>();
            try
            {
                using (SqliteCommand cmd = CreerCommande(requete, format))
                using (SqliteDataReader lecteur = cmd.ExecuteReader())
                {
                    while (lecteur.Read())
                    {
                        List<object> ligne = new List<object>(lecteur.FieldCount);
                        for (int i = 0; i < lecteur.FieldCount; i++)
                            ligne.Add(lecteur.GetValue(i));
                        lignes.Add(ligne);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GestionBase.Selection");
            }
            return lignes;
        }

        /// <summary>
        /// Première valeur de la première ligne : null s'il n'y a pas de ligne (ou une valeur NULL),
        /// un Int64 pour un entier, un byte[] pour un BLOB.
        /// </summary>
        public object SelectionScalar(string requete)
        {
            try
            {
                using (SqliteCommand cmd = CreerCommande(requete, null))
                {
                    object valeur = cmd.ExecuteScalar();
                    // ExecuteScalar gives null when there is no row and DBNull for a NULL column.
                    // Both are returned as null.
                    if (valeur == null || valeur == DBNull.Value)
                        return null;
                    // Smaller integer types are widened, so callers always see Int64 for integers.
                    if (valeur is int || valeur is short || valeur is byte)
                        return Convert.ToInt64(valeur);
                    return valeur;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GestionBase.SelectionScalar");
            }
        }

        public int SelectionCount(string requete)
        {
            object valeur = SelectionScalar(requete);
            // No row or a NULL value counts as 0. A count above Int32.MaxValue makes
            // Convert.ToInt32 throw OverflowException.
            return valeur == null ? 0 : Convert.ToInt32(valeur);
        }

        #endregion

        #region Commandes

        private bool Executer(string requete, FormatFichier format, string contexte)
        {
            // Inside a transaction, a statement such as " vacuum; " is also recognised (trimmed,
            // trailing semicolons dropped, case ignored) and reported as success without running.
            try
            {
                // VACUUM est impossible dans une transaction : il est alors sans objet.
                if (_transaction != null && requete.Trim().TrimEnd(';').Equals("VACUUM", StringComparison.OrdinalIgnoreCase))
                    return true;

                using (SqliteCommand cmd = CreerCommande(requete, format))
                {
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, contexte);
            }
        }

        private SqliteCommand CreerCommande(string requete, FormatFichier format)
        {
            SqliteCommand cmd = OuvrirConnexion().CreateCommand();
            cmd.CommandText = requete;
            // Each command joins the open transaction, so its changes are committed or rolled back
            // with that transaction.
            if (_transaction != null)
                cmd.Transaction = _transaction;
            if (format != null)
            {
                foreach (IChampFormat champ in format.ChampsFormat)
                {
                    string nomParametre = "@" + champ.Nom;
                    object valeur = champ.Valeur ?? DBNull.Value;
                    // If two fields share a Nom, the parameter is created once and the later
                    // field's value replaces the earlier one.
                    if (cmd.Parameters.Contains(nomParametre))
                    {
                        cmd.Parameters[nomParametre].Value = valeur;
                    }
                    else
                    {
                        // The parameter's DbType comes from the field's TypeDonnees, and a null
                        // Valeur is bound as DBNull.
                        SqliteParameter parametre = new SqliteParameter(nomParametre, champ.TypeDonnees);
                        parametre.Value = valeur;
                        cmd.Parameters.Add(parametre);
                    }
                }
            }
            // The caller disposes the returned command. The shared connection stays open.
            return cmd;
        }

        #endregion
    }
}
