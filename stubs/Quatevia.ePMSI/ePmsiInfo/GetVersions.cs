// Doublure (stand-in) de Quatevia.ePMSI.ePmsiInfo.GetVersions, bibliothèque de Quatevia qui ne peut être obtenue :
// au lieu d'interroger le service web e-PMSI, lit la liste des versions dans le dossier local qui tient lieu de
// plateforme (EPOPClientConfiguration.RepertoirePlateforme).
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>
    /// Versions publiées d'un logiciel. Fichier lu : &lt;RepertoirePlateforme&gt;\versions_&lt;codeFonction&gt;.txt, en UTF-8,
    /// une ligne "annee;version" par version (ex. "2017;2017.4.2.0"), de la plus ancienne à la plus récente.
    /// </summary>
    public class GetVersions
    {
        private readonly string _codeFonction;
        private readonly int _annee;

        public GetVersions(string codeFonction, EnumParamEpmsi.StatutEtab statutEtab, EnumParamEpmsi.ChampPMSI champPMSI, int annee)
        {
            _codeFonction = codeFonction;
            _annee = annee;
        }

        /// <summary>Proxy d'accès au service (sans objet pour le dossier local).</summary>
        public IWebProxy Proxy { get; set; }

        /// <summary>
        /// Versions publiées pour l'année demandée, de la plus ancienne à la plus récente ; liste vide quand la
        /// plateforme ou le fichier n'existe pas.
        /// </summary>
        public List<VersionLogiciel> ListeVersionsLogiciel
        {
            get
            {
                List<VersionLogiciel> versions = new List<VersionLogiciel>();
                EPOPClientConfiguration configuration = new EPOPClientConfiguration();
                configuration.LoadFromFile();
                if (string.IsNullOrEmpty(configuration.RepertoirePlateforme))
                    return versions;
                string fichier = Path.Combine(configuration.RepertoirePlateforme, "versions_" + _codeFonction + ".txt");
                if (!File.Exists(fichier))
                    return versions;

                foreach (string ligne in File.ReadAllLines(fichier, Encoding.UTF8))
                {
                    string[] champs = ligne.Trim().Split(';');
                    int annee;
                    if (champs.Length == 2 && int.TryParse(champs[0].Trim(), out annee) && annee == _annee)
                        versions.Add(new VersionLogiciel(champs[1].Trim()));
                }
                return versions;
            }
        }
    }
}
