namespace Quatevia.ArcanhBase.Services
{
    /// <summary>
    /// Espace de noms importé par TransmissionBaseSrv sans qu'aucun de ses types n'y soit utilisé
    /// (les services sont dans Quatevia.ArcanhBase.Service) : ce marqueur permet la directive using.
    /// </summary>
    internal static class EspaceServices
    {
    }
}
