using System.Collections.Generic;

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Format d'un fichier ou d'une requête : la liste de ses champs.
    /// </summary>
    public interface IFormatFichier
    {
        /// <summary>
        /// The list is exposed as settable, so callers can replace the fields together.
        /// </summary>
        List<IChampFormat> ChampsFormat { get; set; }
    }
}
