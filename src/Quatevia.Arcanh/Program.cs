using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Quatevia.Outils.ParamRep;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Point d'entrée d'ARCAnH ENC
    /// </summary>
    public static class Program
    {
        #region Constantes

        /// <summary>
        /// Menu de la fenêtre principale (nom : libellé, control : écran ; "" pour un groupe)
        /// </summary>
        public const string MENU_XML =
@"<Menus>
  <Menu nom=""Identification"" control=""Quatevia.Arcanh.ucIdentification""/>
  <Menu nom=""Sections d'analyse cliniques"" control="""">
    <Item nom=""SAC MCO"" control=""Quatevia.Arcanh.ucSAC_MCO""/>
    <Item nom=""Activités spécifiques MCO"" control=""Quatevia.Arcanh.ucActivitesSpecifiques_MCO""/>
    <Item nom=""SA Intervenants HAD"" control=""Quatevia.Arcanh.ucSAIntervenants""/>
    <Item nom=""SAC SSR"" control=""Quatevia.Arcanh.ucSAC_SSR""/>
    <Item nom=""Activités spécifiques SSR"" control=""Quatevia.Arcanh.ucActSpe_SSR""/>
    <Item nom=""MIG SSR"" control=""Quatevia.Arcanh.ucMIG_SSR""/>
  </Menu>
  <Menu nom=""Sections médico-techniques"" control="""">
    <Item nom=""SAMT"" control=""Quatevia.Arcanh.ucSAMT""/>
    <Item nom=""SAMT Métiers de rééducation"" control=""Quatevia.Arcanh.ucSAMTMetier""/>
    <Item nom=""SAMT Plateaux de rééducation"" control=""Quatevia.Arcanh.ucSAMTPlateaux""/>
  </Menu>
  <Menu nom=""Autres sections"" control="""">
    <Item nom=""Logistique médicale"" control=""Quatevia.ArcanhBase.IHM.ucLogistMedicale""/>
    <Item nom=""Logistique et gestion générale"" control=""Quatevia.ArcanhBase.IHM.ucLGG""/>
    <Item nom=""Activités subsidiaires"" control=""Quatevia.ArcanhBase.IHM.ucActSubs""/>
    <Item nom=""Structure"" control=""Quatevia.ArcanhBase.IHM.ucStructure""/>
    <Item nom=""Budgets annexes"" control=""Quatevia.ArcanhBase.IHM.ucBudgetsAnnexes""/>
    <Item nom=""Consultations et soins externes"" control=""Quatevia.ArcanhBase.IHM.ucConsultSoinsExt""/>
    <Item nom=""Listes officielles"" control=""Quatevia.Arcanh.ucAutresSections""/>
  </Menu>
  <Menu nom=""Correspondance des SA"" control=""Quatevia.Arcanh.ucCorrespSA""/>
  <Menu nom=""Classeur ARCAnH"" control=""Quatevia.Arcanh.ucGenerationClasseur""/>
  <Menu nom=""Transmission"" control=""Quatevia.Arcanh.ucEnvoiEPMSI_ENC""/>
</Menus>";

        #endregion

        #region Point d'entrée

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for dialogs, the clipboard and COM
        /// controls.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must run before any window is created. SetCompatibleTextRenderingDefault
            // throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // This runs inside the try so a failure to create the working folder or the
                // database is reported in a message box.
                InitialiserEtat();

                PatcheurENCSrv patcheur = new PatcheurENCSrv();
                frmPrincipale frm = null;
                // frm is declared first so the delegate captures the variable. If the delegate
                // runs while the constructor is still executing, it sees null, which
                // InitialiserBase accepts.
                frm = new frmPrincipale(MENU_XML, delegate { return InitialiserBase(patcheur, frm); }, patcheur);

                // Le constructeur ferme la fenêtre sur une base plus récente ou un conflit utilisateur
                if (!frm.IsDisposed)
                {
                    // The welcome screen only appears when the stored setting equals
                    // AFFICHER_AU_DEMARRAGE.
                    if (new ParamSrv().Obtenir_AfficherAccueil() == frmAccueil.AFFICHER_AU_DEMARRAGE)
                    {
                        // Shown fires once the main window is visible, so the modal welcome dialog
                        // opens on top of it with frm as owner.
                        frm.Shown += delegate { new frmAccueil().ShowDialog(frm); };
                    }
                    Application.Run(frm);
                }
            }
            catch (Exception ex)
            {
                MessageEnc.MessageError("Démarrage de " + Etat.NomProduit, ex.Message);
            }
        }

        #endregion

        #region Initialisation

        /// <summary>
        /// Renseigne l'état de l'application : produit, répertoire de travail, fichier de la base
        /// </summary>
        public static void InitialiserEtat()
        {
            Etat.NomProduit = "ARCAnH ENC";
            Etat.TitreProduit = "ARCAnH ENC " + Etat.Annee;
            Etat.VersionProduit = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Etat.Nom_Fic_INI = "ArcanhENC.ini";

            // The icon is optional. When the file is absent, IconeApplication keeps its current
            // value.
            string fichierIcone = Path.Combine(Path.Combine(Application.StartupPath, "Ressources"), "arcanh.ico");
            if (File.Exists(fichierIcone))
            {
                Etat.IconeApplication = new Icon(fichierIcone);
            }

            // Répertoire de travail : celui enregistré par le paramétrage
            Etat.CheminTravailArcanh = new ParamRepertoire().RepertoireTravail.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The path ends with exactly one separator, so C:\Travail and C:\Travail\\ both become
            // C:\Travail\. CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(Etat.CheminTravailArcanh))
            {
                Directory.CreateDirectory(Etat.CheminTravailArcanh);
            }

            // Fichier de la base : celui du fichier ini, sinon celui par défaut dans le répertoire de travail
            Etat.Ficher_BDD_Arcanh = FichierIni.ObtenirFichierBDD(Etat.CheminTravailArcanh);

            // The database path must be resolved before this runs. CreationBase is called on every
            // start.
            Etat.BaseArcanh = new GestionBase(new FileInfo(Etat.Ficher_BDD_Arcanh));
            Etat.BaseArcanh.CreationBase();
            // No establishment is selected until InitialiserBase restores the stored one.
            Etat.Etablissement = null;
        }

        /// <summary>
        /// Routine d'initialisation de la base (au chargement de la fenêtre principale et après un changement de base) :
        /// mise à jour de la base puis rappel de l'établissement courant enregistré
        /// </summary>
        /// <param name="patcheur">service de mise à jour de la base</param>
        /// <param name="frm">fenêtre principale (titre de l'établissement courant, menu)</param>
        /// <returns>false si l'initialisation a échoué</returns>
        public static bool InitialiserBase(PatcheurBaseSrv patcheur, frmPrincipale frm)
        {
            try
            {
                // The patch runs before the current establishment is read, so the parameters and
                // establishments are queried on the updated base.
                patcheur.Patcher();

                RestaurerEtablissementCourant();

                // frm is null when this is called during the main window's construction.
                if (frm != null)
                {
                    frm.SelectionEtablissement(false);
                    frm.GererAffichageMenu();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Without a window the error is not shown, and the caller only gets false.
                if (frm != null)
                {
                    frm.AfficherErreur(ex, "Initialisation de la base");
                }
                return false;
            }
        }

        /// <summary>
        /// Sélectionne l'établissement enregistré comme courant (FINESS_ETAB_COURANT = "finess_annee")
        /// </summary>
        public static void RestaurerEtablissementCourant()
        {
            // The selection is cleared first, so an empty or unmatched stored key leaves no
            // establishment rather than the previous one.
            Etat.Etablissement = null;

            string etabCourant = new ParamSrv().Obtenir_FinessEtabCourant();
            if (!string.IsNullOrEmpty(etabCourant))
            {
                foreach (EtablissementENC etab in new EtablissementSrv().ObtenirLesEtablissements())
                {
                    // The key is Finess, an underscore, then Annee, compared exactly. The first
                    // matching establishment wins.
                    if (etab.Finess + "_" + etab.Annee == etabCourant)
                    {
                        Etat.Etablissement = etab;
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
