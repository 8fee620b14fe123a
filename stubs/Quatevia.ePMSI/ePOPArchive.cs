// Remplacement (stub) de Quatevia.ePMSI.ePOPArchive, bibliothèque de Quatevia qui ne peut être obtenue.
// Travail local réel (zip, descripteur XML, empreintes) ; seuls les membres appelés par ARCAnH.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Archive ePOP déposée sur la plateforme e-PMSI : un zip (ArchiveFilePath) qui contient le descripteur
    /// ePOPArchive.xml (propriétés de l'archive, nom, taille et empreinte SHA-1 de chaque fichier) et le zip des
    /// fichiers de données (DatafileName).
    /// </summary>
    public class ePOPArchive
    {
        private const string NOM_DESCRIPTEUR = "ePOPArchive.xml";

        private readonly List<string> _fichiers = new List<string>();
        private string _repertoireConstruction;

        public string Annee { get; set; }
        public string Finess { get; set; }
        public string Periode { get; set; }
        public string ArchiveFilePath { get; set; }
        public string Statut { get; set; }
        public string ApplicationCible { get; set; }
        public string ChampPMSI { get; set; }
        public string TypeArchive { get; set; }
        public string ApplicationGeneratrice { get; set; }
        public string SignatureApplicationGeneratrice { get; set; }
        public string NbPartiesArchive { get; set; }
        public string NumeroArchive { get; set; }
        public string DatafileName { get; set; }
        public string ArchiveID { get; set; }
        /// <summary>Répertoire où sont faits les fichiers intermédiaires (supprimés par razArchive).</summary>
        public string RepertoireTemporaire { get; set; }

        /// <summary>Ajoute un fichier de données à l'archive.</summary>
        public void ajoutFichier(string fichier)
        {
            if (!File.Exists(fichier))
                throw new FileNotFoundException("Fichier à mettre dans l'archive ePOP introuvable : " + fichier, fichier);
            _fichiers.Add(Path.GetFullPath(fichier));
        }

        /// <summary>Construit l'archive ArchiveFilePath (écrasée si elle existe).</summary>
        public void construitArchive()
        {
            if (string.IsNullOrEmpty(ArchiveFilePath) || string.IsNullOrEmpty(DatafileName) || string.IsNullOrEmpty(RepertoireTemporaire))
                throw new InvalidOperationException("Archive ePOP : ArchiveFilePath, DatafileName et RepertoireTemporaire sont obligatoires.");
            if (_fichiers.Count == 0)
                throw new InvalidOperationException("Archive ePOP : aucun fichier à archiver.");

            SupprimerRepertoireConstruction();
            _repertoireConstruction = Path.Combine(RepertoireTemporaire, "ePOP_" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            Directory.CreateDirectory(_repertoireConstruction);

            // 1. zip des fichiers de données, à plat
            string fichierData = Path.Combine(_repertoireConstruction, DatafileName);
            using (ZipArchive data = ZipFile.Open(fichierData, ZipArchiveMode.Create))
            {
                HashSet<string> noms = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string fichier in _fichiers)
                {
                    if (!noms.Add(Path.GetFileName(fichier)))
                        throw new InvalidOperationException("Archive ePOP : fichier en double " + Path.GetFileName(fichier));
                    data.CreateEntryFromFile(fichier, Path.GetFileName(fichier), CompressionLevel.Optimal);
                }
            }

            // 2. descripteur
            string fichierDescripteur = Path.Combine(_repertoireConstruction, NOM_DESCRIPTEUR);
            XmlWriterSettings reglages = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter xw = XmlWriter.Create(fichierDescripteur, reglages))
            {
                xw.WriteStartElement("ePOPArchive");
                foreach (KeyValuePair<string, string> propriete in Proprietes())
                    xw.WriteElementString(propriete.Key, propriete.Value ?? "");
                xw.WriteStartElement("Fichiers");
                foreach (string fichier in _fichiers)
                {
                    xw.WriteStartElement("Fichier");
                    xw.WriteAttributeString("Nom", Path.GetFileName(fichier));
                    xw.WriteAttributeString("Taille", new FileInfo(fichier).Length.ToString());
                    xw.WriteAttributeString("Empreinte", Empreinte(File.OpenRead(fichier)));
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndElement();
            }

            // 3. archive finale
            if (File.Exists(ArchiveFilePath))
                File.Delete(ArchiveFilePath);
            using (ZipArchive archive = ZipFile.Open(ArchiveFilePath, ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(fichierDescripteur, NOM_DESCRIPTEUR, CompressionLevel.Optimal);
                archive.CreateEntryFromFile(fichierData, DatafileName, CompressionLevel.Optimal);
            }
        }

        /// <summary>
        /// Relit l'archive et vérifie son descripteur (Finess, Annee, ArchiveID, fichiers) et ses données
        /// (mêmes fichiers, mêmes empreintes que les fichiers ajoutés). Lève InvalidDataException à la première différence.
        /// </summary>
        public void verifieArchive(string cheminArchive)
        {
            using (ZipArchive archive = ZipFile.OpenRead(cheminArchive))
            {
                ZipArchiveEntry entreeDescripteur = archive.GetEntry(NOM_DESCRIPTEUR);
                ZipArchiveEntry entreeData = archive.GetEntry(DatafileName ?? "");
                if (entreeDescripteur == null || entreeData == null)
                    throw Erreur("descripteur ou fichier de données absent");

                XmlDocument descripteur = new XmlDocument();
                using (Stream s = entreeDescripteur.Open())
                    descripteur.Load(s);
                Comparer("Finess", Finess, descripteur.SelectSingleNode("/ePOPArchive/Finess"));
                Comparer("Annee", Annee, descripteur.SelectSingleNode("/ePOPArchive/Annee"));
                Comparer("ArchiveID", ArchiveID, descripteur.SelectSingleNode("/ePOPArchive/ArchiveID"));

                XmlNodeList decrits = descripteur.SelectNodes("/ePOPArchive/Fichiers/Fichier");
                if (decrits.Count != _fichiers.Count)
                    throw Erreur("nombre de fichiers décrits différent");

                MemoryStream contenuData = new MemoryStream();
                using (Stream s = entreeData.Open())
                    s.CopyTo(contenuData);
                contenuData.Position = 0;
                using (ZipArchive data = new ZipArchive(contenuData, ZipArchiveMode.Read))
                {
                    if (data.Entries.Count != _fichiers.Count)
                        throw Erreur("nombre de fichiers de données différent");
                    for (int i = 0; i < _fichiers.Count; i++)
                    {
                        string nom = Path.GetFileName(_fichiers[i]);
                        string empreinteFichier = Empreinte(File.OpenRead(_fichiers[i]));
                        ZipArchiveEntry entree = data.GetEntry(nom);
                        if (entree == null)
                            throw Erreur("fichier absent des données : " + nom);
                        if (Empreinte(entree.Open()) != empreinteFichier)
                            throw Erreur("contenu différent pour " + nom);
                        XmlElement decrit = (XmlElement)decrits[i];
                        if (decrit.GetAttribute("Nom") != nom || decrit.GetAttribute("Empreinte") != empreinteFichier)
                            throw Erreur("description différente pour " + nom);
                    }
                }
            }
        }

        /// <summary>Supprime les fichiers intermédiaires et l'archive, et vide la liste des fichiers.</summary>
        public void razArchive()
        {
            SupprimerRepertoireConstruction();
            if (!string.IsNullOrEmpty(ArchiveFilePath) && File.Exists(ArchiveFilePath))
                File.Delete(ArchiveFilePath);
            _fichiers.Clear();
        }

        private void SupprimerRepertoireConstruction()
        {
            if (_repertoireConstruction != null && Directory.Exists(_repertoireConstruction))
                Directory.Delete(_repertoireConstruction, true);
            _repertoireConstruction = null;
        }

        private IEnumerable<KeyValuePair<string, string>> Proprietes()
        {
            yield return new KeyValuePair<string, string>("Annee", Annee);
            yield return new KeyValuePair<string, string>("Finess", Finess);
            yield return new KeyValuePair<string, string>("Periode", Periode);
            yield return new KeyValuePair<string, string>("Statut", Statut);
            yield return new KeyValuePair<string, string>("ApplicationCible", ApplicationCible);
            yield return new KeyValuePair<string, string>("ChampPMSI", ChampPMSI);
            yield return new KeyValuePair<string, string>("TypeArchive", TypeArchive);
            yield return new KeyValuePair<string, string>("ApplicationGeneratrice", ApplicationGeneratrice);
            yield return new KeyValuePair<string, string>("SignatureApplicationGeneratrice", SignatureApplicationGeneratrice);
            yield return new KeyValuePair<string, string>("NbPartiesArchive", NbPartiesArchive);
            yield return new KeyValuePair<string, string>("NumeroArchive", NumeroArchive);
            yield return new KeyValuePair<string, string>("DatafileName", DatafileName);
            yield return new KeyValuePair<string, string>("ArchiveID", ArchiveID);
        }

        private static void Comparer(string nom, string attendu, XmlNode lu)
        {
            if (lu == null || lu.InnerText != (attendu ?? ""))
                throw Erreur(nom + " différent");
        }

        private static InvalidDataException Erreur(string detail)
        {
            return new InvalidDataException("Archive ePOP invalide : " + detail + ".");
        }

        /// <summary>SHA-1 hexadécimal du flux (fermé après lecture).</summary>
        private static string Empreinte(Stream flux)
        {
            using (flux)
            using (SHA1 sha = SHA1.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in sha.ComputeHash(flux))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
