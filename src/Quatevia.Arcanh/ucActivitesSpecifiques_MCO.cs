using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Activités spécifiques MCO de l'établissement, cochées dans la liste officielle
    /// (liste filtrée selon les champs ENC par SABAseSrv.ListeActSpeMCOFiltre_ENC)
    /// </summary>
    public class ucActivitesSpecifiques_MCO : ucSAListCheckBox
    {
        #region Constructeurs

        /// <summary>
        /// Checkbox list of the official ACTSPE_MCO entries, shown with the import button and the
        /// information column switched on.
        /// </summary>
        public ucActivitesSpecifiques_MCO()
            : base(SABase.enumTypeSA.ACTSPE_MCO, "Activités spécifiques MCO")
        {
            TexteMessageInfo = "Cocher les activités spécifiques MCO de votre établissement.";
            BoutonImporterDispo = true;
            AfficherColonneInfo = true;
        }

        #endregion
    }
}
