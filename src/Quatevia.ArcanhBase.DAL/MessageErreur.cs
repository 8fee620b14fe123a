namespace Quatevia.ArcanhBase.DAL
{
    /// <summary>
    /// Messages d'erreur de la couche d'accès aux données ({0} : table ou requête).
    /// </summary>
    public static class MessageErreur
    {
        /// <summary>
        /// Use with string.Format: {0} receives the table name or the query.
        /// </summary>
        public const string ERR_CREATION_TABLE = "Erreur lors de la création de la table {0}.";
        public const string ERR_INSERTION_TABLE = "Erreur lors de l'insertion de données dans la table {0}.";
        public const string ERR_DROP_TABLE = "Erreur lors de la suppression de la table {0}.";
    }
}
