// Remplacement (stub) de Quatevia.ePMSI.ePmsiInfo.VersionLogiciel, bibliothèque de Quatevia qui ne peut être obtenue.
namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>Version d'un logiciel publiée sur la plateforme e-PMSI.</summary>
    public class VersionLogiciel
    {
        public VersionLogiciel(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }
    }
}
