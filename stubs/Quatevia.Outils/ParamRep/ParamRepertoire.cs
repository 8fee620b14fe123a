// Remplacement (stub) de Quatevia.Outils.ParamRep.ParamRepertoire, bibliothèque de Quatevia qui ne peut être obtenue.
// Seuls les membres appelés par ARCAnH, plus Enregistrer() que l'écran de paramétrage appelle pour sauver le répertoire.
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Quatevia.Outils.ParamRep
{
    /// <summary>
    /// Répertoire de travail du logiciel, conservé dans le fichier
    /// &lt;données d'application de l'utilisateur&gt;\Quatevia\&lt;nom du produit&gt;\RepertoireTravail.txt (une ligne).
    /// </summary>
    public class ParamRepertoire
    {
        /// <summary>Méthode appelée après l'enregistrement d'un nouveau répertoire.</summary>
        public delegate void DelegEnregistrer();

        /// <summary>Méthode du programme appelée par Enregistrer() une fois le fichier écrit.</summary>
        public static DelegEnregistrer MethodeDelegEnregistrer;

        private const string NOM_FICHIER = "RepertoireTravail.txt";

        /// <summary>
        /// Répertoire de travail : celui enregistré, sinon &lt;Mes documents&gt;\&lt;nom du produit&gt;.
        /// Le modifier ne l'enregistre pas : appeler Enregistrer().
        /// </summary>
        public string RepertoireTravail { get; set; }

        public ParamRepertoire()
        {
            string fichier = FichierParametre;
            if (File.Exists(fichier))
                RepertoireTravail = File.ReadAllText(fichier, Encoding.UTF8).Trim();
            if (string.IsNullOrEmpty(RepertoireTravail))
                RepertoireTravail = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), NomProduit);
        }

        /// <summary>
        /// Ecrit RepertoireTravail dans le fichier de paramètre puis appelle MethodeDelegEnregistrer.
        /// </summary>
        public void Enregistrer()
        {
            string fichier = FichierParametre;
            Directory.CreateDirectory(Path.GetDirectoryName(fichier));
            File.WriteAllText(fichier, RepertoireTravail ?? "", Encoding.UTF8);
            if (MethodeDelegEnregistrer != null)
                MethodeDelegEnregistrer();
        }

        private static string FichierParametre
        {
            get
            {
                return Path.Combine(Path.Combine(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Quatevia"), NomProduit), NOM_FICHIER);
            }
        }

        /// <summary>Nom du produit de l'assemblage d'entrée (ex. "ARCAnH ENC").</summary>
        private static string NomProduit
        {
            get
            {
                Assembly entree = Assembly.GetEntryAssembly();
                if (entree == null)
                    return AppDomain.CurrentDomain.FriendlyName;
                AssemblyProductAttribute produit = (AssemblyProductAttribute)Attribute.GetCustomAttribute(entree, typeof(AssemblyProductAttribute));
                return produit != null && produit.Product != "" ? produit.Product : entree.GetName().Name;
            }
        }
    }
}
