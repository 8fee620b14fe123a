namespace Quatevia.ArcanhBase.Exceptions
{
    /// <summary>
    /// Espace de noms importé par TransmissionBaseSrv sans qu'aucun de ses types n'y soit utilisé
    /// (les exceptions sont dans Quatevia.ArcanhBase.Common) : ce marqueur permet la directive using.
    /// </summary>
    internal static class EspaceExceptions
    {
    }
}
