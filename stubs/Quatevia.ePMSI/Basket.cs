// Remplacement (stub) de Quatevia.ePMSI.Basket et BasketException, bibliothèque de Quatevia qui ne peut être obtenue.
// Panier local réel (fichiers, export) ; Connect est une doublure qui vise le dossier local tenant lieu de plateforme.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Quatevia.ePMSI.Network;

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Panier de fichiers à transmettre à la plateforme e-PMSI.
    /// </summary>
    public class Basket
    {
        private readonly string _nom;
        private readonly List<string> _fichiers = new List<string>();

        public Basket(string nom)
        {
            _nom = nom;
            Comments = "";
        }

        public string Comments { get; set; }

        /// <summary>Chemin du dernier export, sans extension (le fichier écrit est BasketPath + ".pop.zip").</summary>
        public string BasketPath { get; private set; }

        /// <summary>Transmetteur vers la plateforme, créé par Connect.</summary>
        public Transmitter Transmitter { get; private set; }

        internal IList<string> Fichiers
        {
            get { return _fichiers; }
        }

        public void AddFile(string fichier)
        {
            _fichiers.Add(Path.GetFullPath(fichier));
        }

        /// <summary>
        /// Ecrit le panier dans le répertoire : BasketPath + ".pop.zip" est l'archive du panier elle-même s'il n'en
        /// contient qu'une, sinon un zip de ses fichiers.
        /// </summary>
        public void Export(string repertoire)
        {
            BasketPath = Path.Combine(repertoire, (string.IsNullOrEmpty(_nom) ? "panier" : _nom) + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            string fichierExport = BasketPath + ".pop.zip";
            if (_fichiers.Count == 1)
            {
                File.Copy(_fichiers[0], fichierExport, true);
                return;
            }
            if (File.Exists(fichierExport))
                File.Delete(fichierExport);
            using (ZipArchive zip = ZipFile.Open(fichierExport, ZipArchiveMode.Create))
            {
                foreach (string fichier in _fichiers)
                    zip.CreateEntryFromFile(fichier, Path.GetFileName(fichier), CompressionLevel.Optimal);
            }
        }

        /// <summary>Connexion par l'adresse web. Doublure : vise le dossier RepertoirePlateforme de la configuration.</summary>
        public void Connect(string url, string utilisateur, string motDePasse, bool useProxy, string proxyHost, int proxyPort,
                            bool proxyAuthentification, string proxyUser, string proxyPassword)
        {
            ConnecterPlateforme();
        }

        /// <summary>Connexion par le serveur ePOP. Doublure : vise le dossier RepertoirePlateforme de la configuration.</summary>
        public void Connect(string ip, int port, string utilisateur, string motDePasse, bool chiffrement)
        {
            ConnecterPlateforme();
        }

        private void ConnecterPlateforme()
        {
            EPOPClientConfiguration configuration = new EPOPClientConfiguration();
            configuration.LoadFromFile();
            Transmitter = new Transmitter(configuration.RepertoirePlateforme);
        }
    }

    /// <summary>Erreur du panier ; InnerException porte la cause.</summary>
    public class BasketException : Exception
    {
        public BasketException(string message, Exception cause)
            : base(message, cause)
        {
        }
    }
}
