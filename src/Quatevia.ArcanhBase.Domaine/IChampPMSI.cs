/*
 * Lists four PMSI fields; IChampPMSI exposes one of them through Code.
 */
namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Champs PMSI.
    /// </summary>
    public enum champPMSI
    {
        MCO,
        SSR,
        HAD,
        PSY
    }

    public interface IChampPMSI
    {
        champPMSI Code { get; set; }
    }
}
