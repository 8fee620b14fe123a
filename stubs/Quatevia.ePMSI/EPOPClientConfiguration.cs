// Remplacement (stub) de Quatevia.ePMSI.EPOPClientConfiguration, bibliothèque de Quatevia qui ne peut être obtenue.
// Réglages de connexion du client e-PMSI, lus et écrits dans un fichier local ; RepertoirePlateforme est ajouté :
// c'est le dossier local qui tient lieu de plateforme e-PMSI (doublure du serveur distant).
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Réglages de connexion à la plateforme e-PMSI, conservés dans
    /// &lt;données d'application de l'utilisateur&gt;\Quatevia\ePMSI\EPOPClientConfiguration.xml.
    /// </summary>
    public class EPOPClientConfiguration
    {
        public EPOPClientConfiguration()
        {
            DirectConnect = true;
            EpmsiURL = "";
            EpmsiUser = "";
            EpmsiPassword = "";
            ProxyHost = "";
            ProxyUser = "";
            ProxyPassword = "";
            EpopServerIP = "";
            RepertoirePlateforme = "";
        }

        /// <summary>Chemin du fichier de configuration.</summary>
        public static string CheminFichier
        {
            get
            {
                return Path.Combine(Path.Combine(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Quatevia"), "ePMSI"), "EPOPClientConfiguration.xml");
            }
        }

        public string EpmsiURL { get; set; }
        public string EpmsiUser { get; set; }
        public string EpmsiPassword { get; set; }

        /// <summary>Connexion par l'adresse web (EpmsiURL) plutôt que par le serveur ePOP (EpopServerIP/Port).</summary>
        public bool DirectConnect { get; set; }
        public bool UseProxy { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }
        public bool UseProxyAutentification { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }

        public string EpopServerIP { get; set; }
        public int EpopServerPort { get; set; }
        public bool EncryptTransmission { get; set; }

        /// <summary>
        /// Dossier local qui tient lieu de plateforme e-PMSI : les archives transmises y sont déposées et la liste des
        /// versions du logiciel y est lue. Vide : aucune plateforme joignable.
        /// </summary>
        public string RepertoirePlateforme { get; set; }

        /// <summary>Charge les réglages du fichier de configuration ; sans fichier, les réglages restent ceux par défaut.</summary>
        public void LoadFromFile()
        {
            if (!File.Exists(CheminFichier))
                return;
            EPOPClientConfiguration lu;
            using (FileStream fs = File.OpenRead(CheminFichier))
                lu = (EPOPClientConfiguration)new XmlSerializer(typeof(EPOPClientConfiguration)).Deserialize(fs);
            foreach (PropertyInfo propriete in typeof(EPOPClientConfiguration).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (propriete.CanWrite)
                    propriete.SetValue(this, propriete.GetValue(lu, null), null);
            }
        }

        /// <summary>Enregistre les réglages dans le fichier de configuration.</summary>
        public void SaveToFile()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CheminFichier));
            using (FileStream fs = File.Create(CheminFichier))
                new XmlSerializer(typeof(EPOPClientConfiguration)).Serialize(fs, this);
        }
    }
}
