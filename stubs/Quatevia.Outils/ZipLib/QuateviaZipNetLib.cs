// Remplacement (stub) de Quatevia.Outils.ZipLib.QuateviaZipNetLib, bibliothèque de Quatevia qui ne peut être obtenue.
// Seuls les membres appelés par ARCAnH ; le travail est confié à System.IO.Compression.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Quatevia.Outils.ZipLib
{
    /// <summary>
    /// Compression et décompression de fichiers zip.
    /// </summary>
    public class QuateviaZipNetLib
    {
        private readonly List<string> _fichiers = new List<string>();

        /// <summary>Archive zip à écrire (Zip, ZipFolder) ou à lire (Unzip).</summary>
        public string ZipFileName { get; set; }

        /// <summary>Répertoire à compresser (ZipFolder) ; base des noms d'entrées pour Zip.</summary>
        public string FolderToZip { get; set; }

        /// <summary>Répertoire de destination de Unzip.</summary>
        public string OutputFolder { get; set; }

        /// <summary>Ajoute un fichier à la liste compressée par Zip().</summary>
        public void AddFileToZip(string fichier)
        {
            _fichiers.Add(fichier);
        }

        /// <summary>
        /// Ecrit ZipFileName (écrasé s'il existe) avec les fichiers ajoutés par AddFileToZip. Le nom de chaque entrée est
        /// le chemin relatif à FolderToZip, ou le seul nom du fichier s'il est hors de ce répertoire.
        /// </summary>
        public void Zip()
        {
            string base_ = string.IsNullOrEmpty(FolderToZip) ? null : RepertoireComplet(FolderToZip);
            SupprimerArchive();
            using (ZipArchive zip = ZipFile.Open(ZipFileName, ZipArchiveMode.Create))
            {
                foreach (string fichier in _fichiers)
                {
                    string complet = Path.GetFullPath(fichier);
                    string nomEntree = (base_ != null && complet.StartsWith(base_, StringComparison.OrdinalIgnoreCase))
                        ? complet.Substring(base_.Length)
                        : Path.GetFileName(complet);
                    zip.CreateEntryFromFile(complet, NomEntree(nomEntree), CompressionLevel.Optimal);
                }
            }
        }

        /// <summary>
        /// Ecrit ZipFileName (écrasé s'il existe) avec tout le contenu de FolderToZip, sous-répertoires compris ; les
        /// entrées sont relatives à FolderToZip (sans le répertoire lui-même). L'archive n'est pas mise en elle-même.
        /// </summary>
        public void ZipFolder()
        {
            string base_ = RepertoireComplet(FolderToZip);
            string archive = Path.GetFullPath(ZipFileName);
            SupprimerArchive();
            using (ZipArchive zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            {
                foreach (string rep in Directory.GetDirectories(base_, "*", SearchOption.AllDirectories))
                {
                    if (Directory.GetFileSystemEntries(rep).Length == 0)
                        zip.CreateEntry(NomEntree(rep.Substring(base_.Length)) + "/");
                }
                foreach (string fichier in Directory.GetFiles(base_, "*", SearchOption.AllDirectories))
                {
                    if (string.Equals(Path.GetFullPath(fichier), archive, StringComparison.OrdinalIgnoreCase))
                        continue;
                    zip.CreateEntryFromFile(fichier, NomEntree(fichier.Substring(base_.Length)), CompressionLevel.Optimal);
                }
            }
        }

        /// <summary>
        /// Extrait toutes les entrées de ZipFileName dans OutputFolder, en écrasant les fichiers existants.
        /// Un fichier qui n'est pas un zip lève InvalidDataException.
        /// </summary>
        public void Unzip()
        {
            string base_ = RepertoireComplet(OutputFolder);
            Directory.CreateDirectory(base_);
            using (ZipArchive zip = ZipFile.OpenRead(ZipFileName))
            {
                foreach (ZipArchiveEntry entree in zip.Entries)
                {
                    // les archives faites sous Windows peuvent porter des '\' dans les noms d'entrées
                    string nom = entree.FullName.Replace('\\', '/');
                    string cible = Path.GetFullPath(Path.Combine(base_, nom.Replace('/', Path.DirectorySeparatorChar)));
                    if (!cible.StartsWith(base_, StringComparison.OrdinalIgnoreCase))
                        throw new IOException("Entrée d'archive hors du répertoire de destination : " + entree.FullName);

                    if (nom.EndsWith("/"))
                    {
                        Directory.CreateDirectory(cible);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(cible));
                    entree.ExtractToFile(cible, true);
                }
            }
        }

        private void SupprimerArchive()
        {
            if (File.Exists(ZipFileName))
                File.Delete(ZipFileName);
        }

        /// <summary>Chemin complet du répertoire, terminé par un séparateur.</summary>
        private static string RepertoireComplet(string repertoire)
        {
            string complet = Path.GetFullPath(repertoire);
            if (!complet.EndsWith(Path.DirectorySeparatorChar.ToString()))
                complet += Path.DirectorySeparatorChar;
            return complet;
        }

        private static string NomEntree(string cheminRelatif)
        {
            return cheminRelatif.Replace(Path.DirectorySeparatorChar, '/').TrimStart('/');
        }
    }
}
