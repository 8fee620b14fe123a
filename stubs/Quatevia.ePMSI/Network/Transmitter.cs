// Doublure (stand-in) de Quatevia.ePMSI.Network.Transmitter, bibliothèque de Quatevia qui ne peut être obtenue :
// la plateforme e-PMSI distante est remplacée par un dossier local nommé dans la configuration (RepertoirePlateforme).
using System.IO;

namespace Quatevia.ePMSI.Network
{
    /// <summary>
    /// Transmetteur vers la plateforme e-PMSI (ici le dossier local qui en tient lieu).
    /// </summary>
    public class Transmitter
    {
        private readonly string _repertoirePlateforme;

        internal Transmitter(string repertoirePlateforme)
        {
            _repertoirePlateforme = repertoirePlateforme;
        }

        /// <summary>Vérifie que la plateforme est joignable ; lève BasketException sinon.</summary>
        public void TestURL()
        {
            string message = null;
            if (string.IsNullOrEmpty(_repertoirePlateforme))
                message = "Aucune plateforme e-PMSI n'est paramétrée (dossier de la plateforme vide dans le paramétrage de connexion).";
            else if (!Directory.Exists(_repertoirePlateforme))
                message = "La plateforme e-PMSI est injoignable : le dossier « " + _repertoirePlateforme + " » n'existe pas.";
            if (message != null)
                throw new BasketException(message, new DirectoryNotFoundException(message));
        }

        /// <summary>Dépose un fichier sur la plateforme (copie dans le dossier, écrasée si elle existe).</summary>
        internal void Deposer(string fichier)
        {
            File.Copy(fichier, Path.Combine(_repertoirePlateforme, Path.GetFileName(fichier)), true);
        }
    }
}
