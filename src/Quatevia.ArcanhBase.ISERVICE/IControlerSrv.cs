namespace Quatevia.ArcanhBase.ISERVICE
{
    /// <summary>
    /// Service de contrôle des fichiers importés.
    /// </summary>
    public interface IControlerSrv
    {
    }
}
