// Remplacement (stub) de Quatevia.ePMSI.ePmsiInfo.EnumParamEpmsi, bibliothèque de Quatevia qui ne peut être obtenue.
// Seules les valeurs employées par ARCAnH.
namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>Paramètres des interrogations de la plateforme e-PMSI.</summary>
    public static class EnumParamEpmsi
    {
        /// <summary>Statut de l'établissement (Defaut : tous).</summary>
        public enum StatutEtab
        {
            Defaut
        }

        /// <summary>Champ PMSI (Defaut : tous).</summary>
        public enum ChampPMSI
        {
            Defaut
        }
    }
}
