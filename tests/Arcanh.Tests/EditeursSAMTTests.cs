using System;
using System.IO;
using System.Linq;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Écrans SAMT, SAMT métiers et SAMT plateaux : enregistrement, modification puis suppression d'une ligne (un aller-retour
    /// par service), limite balnéothérapie d'un import en ajout.
    /// Les listes officielles sont celles des ressources livrées (Ressources/LISTE_*.TXT).
    /// </summary>
    [Collection("Etat")]
    public class EditeursSAMTTests : BaseTemporaire
    {
        public EditeursSAMTTests()
        {
            // Establishment with SSR under the ENC, for the SAMT plateaux and SSR lists used
            // below.
            Etat.Etablissement = new EtablissementENC { Id = 1, Finess = "010000024", EncSSR = true };
        }

        /// <summary>
        /// Les modes sous-traitance (2) et groupements (3) reviennent tels qu'enregistrés, sans inversion ;
        /// valider sur la SAMT sous-traitée repassée en interne met à jour la même ligne.
        /// </summary>
        [Fact]
        public void SAMT_SousTraiteeOuEnGroupementRevientAvecSonMode_PuisRepasseeEnInterneEtSupprimee()
        {
            SAMT_Srv srv = new SAMT_Srv();
            SAMT sa = new SAMT { Id = -1, IdEtab = 1, RacineSA = "932411", SuffixeSaisi = "1", LibelleSaisi = "Labo", NatureUO = "Montant_ST", TypeSAMT = SAMT.EnumTypeSAMT.Ambulatoire, ModeSAMT = SAMT.EnumModeSAMT.SousTraitance };
            srv.Enregistrer(sa);
            // Takes the stored Id so that the later save targets this row instead of adding one.
            sa.Id = srv.DerniereSequence();
            srv.Enregistrer(new SAMT { Id = -1, IdEtab = 1, RacineSA = "933111", SuffixeSaisi = "", LibelleSaisi = "Dialyse", NatureUO = "Séance", TypeSAMT = SAMT.EnumTypeSAMT.NonAmbulatoire, ModeSAMT = SAMT.EnumModeSAMT.Groupements });

            QuateviaList<SAMT> liste = srv.ObtenirLesSAMT();
            // Mode 2 (sous-traitance) and mode 3 (groupements) must come back unswapped.
            Assert.Equal(SAMT.EnumModeSAMT.SousTraitance, liste.Single(s => s.Id == sa.Id).ModeSAMT);
            SAMT groupement = liste.Single(s => s.Id != sa.Id);
            Assert.Equal(SAMT.EnumModeSAMT.Groupements, groupement.ModeSAMT);
            Assert.Equal(SAMT.EnumTypeSAMT.NonAmbulatoire, groupement.TypeSAMT);

            sa.LibelleSaisi = "Labo interne";
            sa.NatureUO = "B";
            sa.ModeSAMT = SAMT.EnumModeSAMT.Interne;
            srv.Enregistrer(sa);

            SAMT relue = srv.ObtenirLesSAMT().Single(s => s.Id == sa.Id);
            Assert.Equal(SAMT.EnumModeSAMT.Interne, relue.ModeSAMT);
            // The type was not edited and must be kept by the update.
            Assert.Equal(SAMT.EnumTypeSAMT.Ambulatoire, relue.TypeSAMT);
            Assert.Equal("B", relue.NatureUO);
            Assert.Equal("Labo interne", relue.LibelleSaisi);
            // The official label is resolved from root 932411, not from the entered label.
            Assert.Equal("Laboratoires de biologie", relue.LibOfficiel.Libelle);

            srv.SupprimerParId(relue.Id);
            Assert.Equal(new[] { "933111" }, srv.ObtenirLesSAMT().Select(s => s.CodeSASaisi));
        }

        [Fact]
        public void SAMTMetier_ModifieePuisSupprimee()
        {
            SAMTMetierSrv srv = new SAMTMetierSrv();
            SAMTMetier sa = new SAMTMetier { Id = -1, IdEtab = 1, RacineSA = "9327211", SuffixeSaisi = "01", LibelleSaisi = "Kiné" };
            srv.Enregistrer(sa);
            srv.Enregistrer(new SAMTMetier { Id = -1, IdEtab = 1, RacineSA = "9327212", SuffixeSaisi = "", LibelleSaisi = "Ergo" });
            // Here the Id is found by reading the list back by root.
            sa.Id = srv.ObtenirLesSAMTMetiers().Single(s => s.RacineSA == "9327211").Id;

            sa.LibelleSaisi = "Kiné adultes";
            srv.Enregistrer(sa);
            Assert.Equal("Kiné adultes", srv.ObtenirLesSAMTMetiers().Single(s => s.Id == sa.Id).LibelleSaisi);

            srv.SupprimerParId(sa.Id);
            Assert.Equal(new[] { "9327212" }, srv.ObtenirLesSAMTMetiers().Select(s => s.CodeSASaisi));
        }

        /// <summary>
        /// En ajout, les SA balnéothérapie déjà enregistrées comptent dans la limite de 10 : la 10e ligne du fichier est refusée (CC06)
        /// et le fichier entier est rejeté.
        /// </summary>
        [Fact]
        public void SAMTPlateaux_ImportEnAjout_CompteLesBalneoDejaEnregistrees()
        {
            SAMTPlateauxSrv srv = new SAMTPlateauxSrv();
            srv.Enregistrer(new SAMTPlateaux { Id = -1, IdEtab = 1, RacineSA = SAMTPlateaux.RACINE_SA_BALNEO_NA, SuffixeSaisi = "01", LibelleSaisi = "Balnéo" });

            string fichier = Path.Combine(_dossier, "plateaux.txt");
            File.WriteAllLines(fichier, Enumerable.Range(2, 10).Select(n => "9327176;" + n.ToString("00") + ";Bassin " + n)
                .Concat(new[] { "9327171;;Gymnase" }).ToArray(), Encoding.Default);
            dsControle rapport = srv.ImporterSAMT(fichier, false, false);

            dsControle.ERREURRow erreur = rapport.ERREUR.Rows.Cast<dsControle.ERREURRow>().Single();
            Assert.Equal("CC06", erreur.CodeControle);
            Assert.Equal(10, erreur.NumeroLigne);
            // The whole file is rejected, including the gymnase line; only the stored row is left.
            Assert.Single(srv.ObtenirLesSAMTPlateaux());
        }

        /// <summary>
        /// Écran des SAMT plateaux : le suffixe saisi « 1 » suivi d'une espace est enregistré « 1 » ; la même saisie refaite
        /// sur une nouvelle ligne est refusée comme doublon.
        /// </summary>
        [Fact]
        public void SAMTPlateaux_Ecran_RefuseLaMemeSAQuandLeSuffixeEstSuiviDUneEspace()
        {
            Quatevia.Arcanh.ucSAMTPlateaux ecran = new Quatevia.Arcanh.ucSAMTPlateaux();
            System.Windows.Forms.Form fenetre = new System.Windows.Forms.Form();
            fenetre.Controls.Add(ecran);
            fenetre.Show();
            // edCodeSA takes the last two digits of the root: 71 with suffix "1 " gives 93271711
            // once the space is trimmed.
            Saisir(ecran, "71", "1 ", "Gymnase A");
            Assert.True(ecran.EnregistrerSaisie());
            // Opens a new line, so the second entry is a new SA and not an edit of the first.
            Assert.True(ecran.Ajouter());
            Saisir(ecran, "71", "1 ", "Gymnase B");

            // After trimming, the suffix equals the stored one, so the entry is a duplicate and is
            // refused.
            Assert.False(ecran.EnregistrerSaisie());
            Assert.Equal(new[] { "93271711" }, new SAMTPlateauxSrv().ObtenirLesSAMTPlateaux().Select(s => s.CodeSASaisi));
            fenetre.Dispose();
        }

        /// <summary>
        /// Écran des SAMT plateaux : une SA enregistrée dont le code n'est plus dans la liste officielle s'affiche, sans libellé
        /// officiel, et sans message d'erreur.
        /// </summary>
        [Fact]
        public void SAMTPlateaux_Ecran_AfficheUneSADontLeCodeNEstPlusOfficiel()
        {
            // Root not present in the shipped official list.
            new SAMTPlateauxSrv().Enregistrer(new SAMTPlateaux { Id = -1, IdEtab = 1, RacineSA = "9327170", SuffixeSaisi = "", LibelleSaisi = "Ancien plateau" });

            int erreurs = 0;
            // A Windows Forms timer only ticks while a message loop runs, so it can fire during
            // construction only if a message box pumps messages. Each box found is counted and
            // closed.
            System.Windows.Forms.Timer fermeture = new System.Windows.Forms.Timer { Interval = 200 };
            fermeture.Tick += (o, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().FullName.Contains("MessageBox")).ToList().ForEach(f => { erreurs++; f.Close(); });
            fermeture.Start();
            Quatevia.Arcanh.ucSAMTPlateaux ecran = new Quatevia.Arcanh.ucSAMTPlateaux();
            fermeture.Stop();

            Assert.Equal(0, erreurs);
            // The screen shows the last two digits of the root (9327170 gives 70).
            Assert.Equal("70", ecran.Controls.Find("edCodeSA", true)[0].Text);
            Assert.Equal("", ecran.Controls.Find("edLibelleOfficiel", true)[0].Text);
        }

        private static void Saisir(System.Windows.Forms.Control ecran, string code, string suffixe, string libelle)
        {
            ecran.Controls.Find("edCodeSA", true)[0].Text = code;
            ecran.Controls.Find("edSuffixe", true)[0].Text = suffixe;
            ecran.Controls.Find("edLibelleSaisi", true)[0].Text = libelle;
        }

        /// <summary>
        /// En ajout, les SAMT SMUR déjà enregistrées comptent dans la limite de 20 : une 21e est refusée (CC05).
        /// </summary>
        [Fact]
        public void SAMT_ImportEnAjout_CompteLesSMURDejaEnregistrees()
        {
            SAMT_Srv srv = new SAMT_Srv();
            // Fills the SMUR limit exactly, with suffixes 1 to NB_MAX_SAMT_SMUR under one root.
            for (int n = 1; n <= SAMT_Srv.NB_MAX_SAMT_SMUR; n++)
                srv.Enregistrer(new SAMT { Id = -1, IdEtab = 1, RacineSA = "932211", SuffixeSaisi = n.ToString(), LibelleSaisi = "SMUR " + n, NatureUO = "Demi-heure", TypeSAMT = SAMT.EnumTypeSAMT.NonAmbulatoire, ModeSAMT = SAMT.EnumModeSAMT.Interne });

            string fichier = Path.Combine(_dossier, "samt.txt");
            // The SMUR line in the file uses another root. It still counts against the same limit
            // as the stored ones.
            File.WriteAllLines(fichier, new[] { "932212;;SMUR héliporté;7;2;1" }, Encoding.Default);
            dsControle rapport = srv.ImporterSAMT(fichier, false, false);

            Assert.Equal("CC05", rapport.ERREUR.Rows.Cast<dsControle.ERREURRow>().Single().CodeControle);
            // The refused line adds nothing, so the count stays at the limit.
            Assert.Equal(SAMT_Srv.NB_MAX_SAMT_SMUR, srv.ObtenirLesSAMT().Count);
        }

        /// <summary>
        /// Enregistrer la liste relue puis modifiée garde toutes ses lignes, avec la modification.
        /// </summary>
        [Fact]
        public void SAMTPlateaux_ListeRelueModifieePuisEnregistree_GardeSesLignes()
        {
            SAMTPlateauxSrv srv = new SAMTPlateauxSrv();
            srv.Enregistrer(new SAMTPlateaux { Id = -1, IdEtab = 1, RacineSA = "9327111", SuffixeSaisi = "01", LibelleSaisi = "Plateau" });
            srv.Enregistrer(new SAMTPlateaux { Id = -1, IdEtab = 1, RacineSA = SAMTPlateaux.RACINE_SA_BALNEO_NA, SuffixeSaisi = "", LibelleSaisi = "Balnéo" });

            QuateviaList<SAMTPlateaux> liste = srv.ObtenirLesSAMTPlateaux();
            liste.Single(s => s.RacineSA == "9327111").LibelleSaisi = "Plateau nord";
            // Saves the whole list read back, so the unedited balneo row must survive alongside
            // the edited one.
            srv.Enregistrer(liste);

            Assert.Equal(new[] { "Balnéo", "Plateau nord" }, srv.ObtenirLesSAMTPlateaux().Select(s => s.LibelleSaisi).OrderBy(l => l));
        }
    }
}
