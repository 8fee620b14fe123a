using System.Data;

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Champ d'un format de fichier / paramètre de requête : nom (paramètre @Nom), position dans la ligne
    /// (-1 = valeur constante), longueur, type de la donnée, expression de contrôle et valeur.
    /// </summary>
    public interface IChampFormat
    {
        string Nom { get; set; }
        /// <summary>
        /// -1 marks a constant field whose Valeur is not read from the line.
        /// </summary>
        int Position { get; set; }
        int Longueur { get; set; }
        DbType TypeDonnees { get; set; }
        string Controle { get; set; }
        object Valeur { get; set; }
    }
}
