// Remplacement (stub) de Quatevia.Outils.Fichiers.ControlIntegrite, bibliothèque de Quatevia qui ne peut être obtenue.
// Seul le membre appelé par ARCAnH (CalculVersion), écrit d'après ses appelants.
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Quatevia.Outils.Fichiers
{
    /// <summary>
    /// Contrôle d'intégrité des fichiers.
    /// </summary>
    public static class ControlIntegrite
    {
        /// <summary>
        /// Empreinte du contenu des fichiers, dans l'ordre donné : SHA-1 des SHA-1 de chaque fichier, en hexadécimal.
        /// Sert de manifeste (export Aramis) et d'identifiant d'archive ePOP.
        /// </summary>
        public static string CalculVersion(string[] fichiers)
        {
            using (SHA1 global = SHA1.Create())
            {
                foreach (string fichier in fichiers)
                {
                    byte[] empreinte;
                    using (SHA1 sha = SHA1.Create())
                    using (FileStream fs = File.OpenRead(fichier))
                    {
                        empreinte = sha.ComputeHash(fs);
                    }
                    global.TransformBlock(empreinte, 0, empreinte.Length, null, 0);
                }
                global.TransformFinalBlock(new byte[0], 0, 0);

                StringBuilder sb = new StringBuilder();
                foreach (byte b in global.Hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
