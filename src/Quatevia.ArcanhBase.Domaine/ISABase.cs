namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// Section d'analyse (SA).
    /// </summary>
    public interface ISABase
    {
    }
}
