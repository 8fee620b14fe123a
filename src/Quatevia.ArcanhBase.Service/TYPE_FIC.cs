namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Disposition d'un fichier plat d'import / export d'un onglet du classeur
    /// </summary>
    public enum TYPE_FIC
    {
        /// <summary>compte;montant</summary>
        LIGNE_MNT,
        /// <summary>compte;colonne SA;montant</summary>
        LIGNE_COL_MNT,
        /// <summary>fichier Onglet_&lt;feuille&gt;.txt : code ligne;code colonne;valeur</summary>
        FICHIER_PLAT_ONGLET = LIGNE_COL_MNT
    }
}
