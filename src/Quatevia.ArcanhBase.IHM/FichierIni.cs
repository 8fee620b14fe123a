using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Lecture / écriture d'un fichier de paramètres au format ini
    /// ([SECTION] puis lignes CLE=VALEUR)
    /// </summary>
    public class FichierIni
    {
        /// <summary>
        /// Fichier de la base de données dans le répertoire de travail quand le fichier ini n'en donne pas
        /// </summary>
        public const string FICHIER_BDD_DEFAUT = "ArcanhENC.db";

        #region Variables privées

        /// <summary>
        /// Chemin complet du fichier ini
        /// </summary>
        private string _cheminFichier;

        /// <summary>
        /// Sections du fichier, dans l'ordre de lecture, avec leurs clés (dans l'ordre)
        /// </summary>
        private List<KeyValuePair<string, List<KeyValuePair<string, string>>>> _sections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

        #endregion

        #region Constructeur

        /// <summary>
        /// Constructeur : charge le fichier s'il existe
        /// </summary>
        /// <param name="cheminFichier">chemin complet du fichier ini</param>
        public FichierIni(string cheminFichier)
        {
            // A missing file gives empty settings; SaveSettings creates it.
            _cheminFichier = cheminFichier;

            if (File.Exists(_cheminFichier))
            {
                List<KeyValuePair<string, string>> section = null;
                // Read as UTF-8 and written back as UTF-8 without a BOM.
                foreach (string ligneLue in File.ReadAllLines(_cheminFichier, Encoding.UTF8))
                {
                    string ligne = ligneLue.Trim();
                    // Blank lines and ';' comments are dropped and not written back by
                    // SaveSettings.
                    if (ligne == "" || ligne.StartsWith(";"))
                    {
                        continue;
                    }

                    if (ligne.StartsWith("[") && ligne.EndsWith("]"))
                    {
                        // A repeated section header reuses the first section with that name
                        // (case-insensitive), so their keys merge.
                        section = ObtenirSection(ligne.Substring(1, ligne.Length - 2).Trim(), true);
                    }
                    else if (section != null && ligne.IndexOf('=') > 0)
                    {
                        int pos = ligne.IndexOf('=');
                        // Splits on the first '=': "A=b=c" gives key "A" and value "b=c".
                        section.Add(new KeyValuePair<string, string>(ligne.Substring(0, pos).Trim(), ligne.Substring(pos + 1).Trim()));
                    }
                }
            }
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Renvoie la valeur d'une clé, null si la clé n'existe pas
        /// </summary>
        public string GetSetting(string section, string cle)
        {
            List<KeyValuePair<string, string>> cles = ObtenirSection(section, false);
            if (cles != null)
            {
                foreach (KeyValuePair<string, string> c in cles)
                {
                    if (string.Equals(c.Key, cle, StringComparison.OrdinalIgnoreCase))
                    {
                        return c.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Ajoute la clé ou remplace sa valeur (enregistré par SaveSettings)
        /// </summary>
        public void AddSetting(string section, string cle, string valeur)
        {
            List<KeyValuePair<string, string>> cles = ObtenirSection(section, true);
            for (int i = 0; i < cles.Count; i++)
            {
                if (string.Equals(cles[i].Key, cle, StringComparison.OrdinalIgnoreCase))
                {
                    // Keeps the stored key casing and its position in the section.
                    cles[i] = new KeyValuePair<string, string>(cles[i].Key, valeur);
                    return;
                }
            }
            cles.Add(new KeyValuePair<string, string>(cle, valeur));
        }

        /// <summary>
        /// Ecrit le fichier ini
        /// </summary>
        public void SaveSettings()
        {
            // The directory is created first so WriteAllText does not fail on a new working
            // directory.
            string repertoire = Path.GetDirectoryName(_cheminFichier);
            if (!string.IsNullOrEmpty(repertoire) && !Directory.Exists(repertoire))
            {
                Directory.CreateDirectory(repertoire);
            }

            StringBuilder contenu = new StringBuilder();
            foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> section in _sections)
            {
                contenu.AppendLine("[" + section.Key + "]");
                foreach (KeyValuePair<string, string> c in section.Value)
                {
                    contenu.AppendLine(c.Key + "=" + c.Value);
                }
                contenu.AppendLine();
            }
            // Rewrites the whole file, with each section followed by a blank line.
            File.WriteAllText(_cheminFichier, contenu.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Fichier de la base de données d'un répertoire de travail : clé [CONFIG] DONNEES_ARCANH de son fichier ini,
        /// sinon le fichier par défaut du répertoire, alors enregistré dans le fichier ini
        /// </summary>
        /// <param name="cheminTravail">répertoire de travail, terminé par le séparateur</param>
        public static string ObtenirFichierBDD(string cheminTravail)
        {
            // cheminTravail must end with the separator, and Etat.Nom_Fic_INI must already be set.
            FichierIni fichierIni = new FichierIni(cheminTravail + Etat.Nom_Fic_INI);
            string fichierBDD = fichierIni.GetSetting("CONFIG", "DONNEES_ARCANH");
            // An empty value counts as missing. The default is saved, so later calls read it back
            // from the file.
            if (string.IsNullOrEmpty(fichierBDD))
            {
                fichierBDD = cheminTravail + FICHIER_BDD_DEFAUT;
                fichierIni.AddSetting("CONFIG", "DONNEES_ARCANH", fichierBDD);
                fichierIni.SaveSettings();
            }
            return fichierBDD;
        }

        #endregion

        #region Méthodes privées

        /// <summary>
        /// Sections are matched case-insensitively. With creer, a new section is appended at the
        /// end of the file.
        /// </summary>
        private List<KeyValuePair<string, string>> ObtenirSection(string nom, bool creer)
        {
            foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> section in _sections)
            {
                if (string.Equals(section.Key, nom, StringComparison.OrdinalIgnoreCase))
                {
                    return section.Value;
                }
            }

            if (!creer)
            {
                return null;
            }

            List<KeyValuePair<string, string>> nouvelle = new List<KeyValuePair<string, string>>();
            _sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(nom, nouvelle));
            return nouvelle;
        }

        #endregion
    }
}
