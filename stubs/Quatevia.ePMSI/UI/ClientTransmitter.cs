// Doublure (stand-in) de Quatevia.ePMSI.UI.ClientTransmitter, bibliothèque de Quatevia qui ne peut être obtenue :
// au lieu de s'identifier et d'envoyer le panier au serveur e-PMSI, dépose ses fichiers dans le dossier local qui
// tient lieu de plateforme (EPOPClientConfiguration.RepertoirePlateforme).
using Quatevia.ePMSI.Network;

namespace Quatevia.ePMSI.UI
{
    public static class ClientTransmitter
    {
        /// <summary>
        /// Transmet le panier à la plateforme : copie chacun de ses fichiers dans le dossier de la plateforme.
        /// Vrai quand tout est déposé ; lève BasketException quand la plateforme est injoignable.
        /// </summary>
        public static bool TransmitBasket(Basket panier, EPOPClientConfiguration configuration)
        {
            Transmitter transmetteur = new Transmitter(configuration.RepertoirePlateforme);
            transmetteur.TestURL();
            foreach (string fichier in panier.Fichiers)
                transmetteur.Deposer(fichier);
            return true;
        }
    }
}
