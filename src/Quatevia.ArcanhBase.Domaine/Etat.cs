using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Quatevia.ArcanhBase.DAL;

namespace Quatevia.ArcanhBase.Domaine
{
    /// <summary>
    /// État de l'application : base de données, établissement courant, produit et répertoires de travail.
    /// Les chemins de répertoires se terminent par le séparateur, sauf CheminEtablissement.
    /// </summary>
    public static class Etat
    {
        public enum EnumTypeLogicel
        {
            ENC,
            RTC,
            Alimentation
        }

        /// <summary>
        /// Kept as a string so paths can be built by concatenation. Every directory property except
        /// CheminEtablissement ends with it, so file names can be appended directly.
        /// </summary>
        private static readonly string SEP = Path.DirectorySeparatorChar.ToString();

        #region Base de données

        private static GestionBase _baseArcanh;
        private static string _ficherBddArcanh;

        /// <summary>
        /// Chemin du fichier SQLite de l'application.
        /// </summary>
        public static string Ficher_BDD_Arcanh
        {
            get { return _ficherBddArcanh; }
            set { _ficherBddArcanh = value; }
        }

        /// <summary>
        /// Base de l'application : reconstruite sur Ficher_BDD_Arcanh quand elle a été remise à null.
        /// </summary>
        public static GestionBase BaseArcanh
        {
            get
            {
                // Setting BaseArcanh to null makes the next read reopen the base on the current
                // Ficher_BDD_Arcanh. While no file is set, the getter returns null.
                if (_baseArcanh == null && !string.IsNullOrEmpty(_ficherBddArcanh))
                {
                    _baseArcanh = new GestionBase(new FileInfo(_ficherBddArcanh));
                }
                return _baseArcanh;
            }
            set { _baseArcanh = value; }
        }

        #endregion

        #region Etablissement et saisie en cours

        private static EtablissementBase _etablissement;
        public static EtablissementBase Etablissement
        {
            get { return _etablissement; }
            set { _etablissement = value; }
        }

        private static bool _modifEnCours;
        public static bool ModifEnCours
        {
            get { return _modifEnCours; }
            set { _modifEnCours = value; }
        }

        private static bool _conflitUtilisateur;
        public static bool ConflitUtilisateur
        {
            get { return _conflitUtilisateur; }
            set { _conflitUtilisateur = value; }
        }

        private static bool _classeurAGenerer;
        public static bool ClasseurAGenerer
        {
            get { return _classeurAGenerer; }
            set { _classeurAGenerer = value; }
        }

        private static FileInfo _fichierModeleSurcharge;
        /// <summary>
        /// Classeur modèle provisoire importé par l'utilisateur (null : modèle livré).
        /// </summary>
        public static FileInfo FichierModeleSurcharge
        {
            get { return _fichierModeleSurcharge; }
            set { _fichierModeleSurcharge = value; }
        }

        #endregion

        #region Produit

        /// <summary>
        /// Campagne ENC traitée.
        /// </summary>
        public static int Annee
        {
            // The year is fixed here, and the model workbook name is built from it: 2017 gives
            // "Classeur_ENC_2017".
            get { return 2017; }
        }

        /// <summary>
        /// ENC is the default until the application sets another type.
        /// </summary>
        private static EnumTypeLogicel _typeLogicel = EnumTypeLogicel.ENC;
        public static EnumTypeLogicel TypeLogicel
        {
            get { return _typeLogicel; }
            set { _typeLogicel = value; }
        }

        private static string _versionProduit;
        public static string VersionProduit
        {
            get { return _versionProduit; }
            set { _versionProduit = value; }
        }

        private static string _nomProduit;
        public static string NomProduit
        {
            get { return _nomProduit; }
            set { _nomProduit = value; }
        }

        private static string _titreProduit;
        public static string TitreProduit
        {
            get { return _titreProduit; }
            set { _titreProduit = value; }
        }

        private static string _nomFicIni;
        /// <summary>
        /// Nom du fichier ini, dans CheminTravailArcanh.
        /// </summary>
        public static string Nom_Fic_INI
        {
            get { return _nomFicIni; }
            set { _nomFicIni = value; }
        }

        private static Icon _iconeApplication;
        public static Icon IconeApplication
        {
            get { return _iconeApplication; }
            set { _iconeApplication = value; }
        }

        /// <summary>
        /// Nom du classeur modèle des étapes comptables (dans CheminRessources, sans extension).
        /// </summary>
        public static string NomFichierEtapesComptables
        {
            get { return "Classeur_ENC_" + Annee; }
        }

        /// <summary>
        /// Signature de l'application génératrice d'une archive e-PMSI : empreinte du produit, de sa version et de l'environnement.
        /// </summary>
        public static string CalculerSignatureProduit(string environnement)
        {
            // The source is Titre|Version|environnement, in that order. A null part concatenates
            // as an empty string. Changing the separator or the order changes every signature.
            string source = TitreProduit + "|" + VersionProduit + "|" + environnement;
            using (SHA1 sha = SHA1.Create())
            {
                // SHA-1 gives 20 bytes, written as 40 lowercase hexadecimal characters.
                byte[] empreinte = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in empreinte)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        #endregion

        #region Répertoires

        private static string _cheminTravailArcanh;
        /// <summary>
        /// Répertoire de travail de l'application (fichier ini, répertoires des établissements).
        /// </summary>
        public static string CheminTravailArcanh
        {
            get { return _cheminTravailArcanh; }
            set { _cheminTravailArcanh = value; }
        }

        /// <summary>
        /// Fichiers livrés avec le programme : listes officielles, classeur modèle.
        /// </summary>
        public static string CheminRessources
        {
            // TrimEnd leaves exactly one separator, whether BaseDirectory ends with one or not.
            // "C:\App\" and "C:\App" both give "C:\App\Ressources\".
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + SEP + "Ressources" + SEP; }
        }

        /// <summary>
        /// Répertoire de l'établissement courant (sans séparateur final).
        /// </summary>
        public static string CheminEtablissement
        {
            // Relies on CheminTravailArcanh ending with the separator. Etablissement must be set,
            // or this read throws NullReferenceException. "C:\Travail\" gives "C:\Travail\etab_"
            // followed by the Finess.
            get { return CheminTravailArcanh + "etab_" + Etablissement.Finess; }
        }

        /// <summary>
        /// Fichiers produits pour l'établissement (rapports, exports).
        /// </summary>
        public static string CheminFichiersEtab
        {
            // These paths are recomputed on each read, so they follow any change of Etablissement
            // or CheminTravailArcanh.
            get { return CheminEtablissement + SEP + "Fichiers" + SEP; }
        }

        /// <summary>
        /// Répertoire temporaire de l'établissement (purgé et archivé par les traitements).
        /// </summary>
        public static string CheminTravailEtab
        {
            get { return CheminEtablissement + SEP + "Temp" + SEP; }
        }

        /// <summary>
        /// Répertoire temporaire de préparation des archives e-PMSI (supprimé à chaque génération).
        /// </summary>
        public static string CheminEPMSI
        {
            get { return CheminEtablissement + SEP + "EPMSI" + SEP; }
        }

        public static string CheminExportAramis
        {
            get { return CheminEtablissement + SEP + "Aramis" + SEP; }
        }

        /// <summary>
        /// Sauvegardes du classeur et de la base (sous-répertoires Sauve_date).
        /// </summary>
        public static string CheminSauvegarde
        {
            get { return CheminEtablissement + SEP + "Sauvegarde" + SEP; }
        }

        /// <summary>
        /// Classeur de l'établissement, sans extension.
        /// </summary>
        public static string CheminClasseur
        {
            // The extension is left to the caller, which adds the one matching the file format it
            // handles.
            get { return CheminEtablissement + SEP + NomFichierEtapesComptables; }
        }

        /// <summary>
        /// Répertoire du classeur modèle provisoire.
        /// </summary>
        public static string RepFichierModeleSurcharge
        {
            // Also relies on the trailing separator of CheminTravailArcanh. "C:\Travail\" gives
            // "C:\Travail\ModeleProvisoire\".
            get { return CheminTravailArcanh + "ModeleProvisoire" + SEP; }
        }

        #endregion
    }
}
