/*
 * Round-trip tests for four services that save section lines. Each test saves a line with Id -1,
 * reads the generated Id back with DerniereSequence, and saves again under that Id to update the
 * same row. It then checks the reread values and deletes the line by Id. The constructor sets the
 * current establishment in the shared static Etat before any service call, and the Etat collection
 * stops these test classes from running in parallel. One test instead imports a one-line file to
 * check the Parc limit on SSR specific activities.
 */
using System;
using System.IO;
using System.Linq;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Écrans SAC MCO, SAC SSR, SA intervenants HAD et activités spécifiques SSR : enregistrement, modification puis suppression
    /// d'une ligne, un aller-retour par service. Les listes officielles sont celles des ressources livrées (Ressources/LISTE_*.TXT).
    /// </summary>
    [Collection("Etat")]
    public class EditeursSATests : BaseTemporaire
    {
        public EditeursSATests()
        {
            // Set in the constructor so that every test starts from the same current establishment
            // in Etat; every line saved below carries IdEtab = 1 to match its Id.
            Etat.Etablissement = new EtablissementENC { Id = 1, Finess = "010000024", EncMCO = true, EncSSR = true, EncHAD = true };
        }

        /// <summary>
        /// Valider sur une SAC déjà enregistrée dont on change le code, le suffixe et le mode : la même ligne est mise à jour
        /// </summary>
        [Fact]
        public void SAC_MCO_ModifieeRevientAvecSonNouveauCodeEtSonMode_PuisSupprimee()
        {
            SAC_MCOSrv srv = new SAC_MCOSrv();
            SAC_MCO sac = new SAC_MCO { Id = -1, IdEtab = 1, RacineSA = "931121", SuffixeSaisi = "1", LibelleSaisi = "Semaine", TypeHospit = SAC_MCO.EnumTypeHospit.SEMAINE };
            // Id = -1 marks a new line; the generated Id is copied back so that the next
            // Enregistrer updates this row rather than inserting a second one, which would make
            // the Single() read below fail.
            srv.Enregistrer(sac);
            sac.Id = srv.DerniereSequence();

            sac.RacineSA = "931111";
            sac.SuffixeSaisi = "01";
            sac.LibelleSaisi = "Médecine complète";
            sac.TypeHospit = SAC_MCO.EnumTypeHospit.COMPLET;
            srv.Enregistrer(sac);

            SAC_MCO relue = srv.ObtenirLesSAC().Single();
            Assert.Equal(sac.Id, relue.Id);
            // CodeSASaisi joins root and suffix: "931111" + "01" gives "93111101", so both the new
            // root and the new suffix replaced the first values.
            Assert.Equal("93111101", relue.CodeSASaisi);
            Assert.Equal(SAC_MCO.EnumTypeHospit.COMPLET, relue.TypeHospit);
            Assert.Equal("Médecine complète", relue.LibelleSaisi);

            srv.SupprimerParId(relue.Id);
            Assert.Empty(srv.ObtenirLesSAC());
        }

        [Fact]
        public void SAC_SSR_ModifieePuisSupprimee()
        {
            SAC_SSRSrv srv = new SAC_SSRSrv();
            SAC_SSR sac = new SAC_SSR { Id = -1, IdEtab = 1, RacineSA = "934111", SuffixeSaisi = "01", LibelleSaisi = "SSR A" };
            srv.Enregistrer(sac);
            sac.Id = srv.DerniereSequence();
            // A second line that is never modified lets the last assertion prove that deletion
            // removes only the targeted Id; its empty suffix makes its code just the root,
            // "934211".
            srv.Enregistrer(new SAC_SSR { Id = -1, IdEtab = 1, RacineSA = "934211", SuffixeSaisi = "", LibelleSaisi = "Locomoteur" });

            sac.SuffixeSaisi = "02";
            sac.LibelleSaisi = "SSR polyvalent B";
            srv.Enregistrer(sac);
            // Single with a predicate, since two rows now exist for the establishment.
            SAC_SSR relue = srv.ObtenirLesSAC_SSR().Single(s => s.Id == sac.Id);
            Assert.Equal("93411102", relue.CodeSASaisi);
            Assert.Equal("SSR polyvalent B", relue.LibelleSaisi);

            srv.SupprimerParId(sac.Id);
            Assert.Equal(new[] { "934211" }, srv.ObtenirLesSAC_SSR().Select(s => s.CodeSASaisi));
        }

        [Fact]
        public void ActSpe_SSR_ModifieePuisSupprimee()
        {
            ActSpe_SSRSrv srv = new ActSpe_SSRSrv();
            ActSpe_SSR sa = new ActSpe_SSR { Id = -1, IdEtab = 1, RacineSA = "936611", SuffixeSaisi = "01", LibelleSaisi = "Atelier" };
            srv.Enregistrer(sa);
            sa.Id = srv.DerniereSequence();
            // Kept as a control line; after the deletion below it must be the only code left.
            srv.Enregistrer(new ActSpe_SSR { Id = -1, IdEtab = 1, RacineSA = "936613", SuffixeSaisi = "", LibelleSaisi = "Suivi" });

            sa.LibelleSaisi = "Atelier nord";
            srv.Enregistrer(sa);
            Assert.Equal("Atelier nord", srv.ObtenirLesACTSPE_SSR().Single(s => s.Id == sa.Id).LibelleSaisi);

            srv.SupprimerParId(sa.Id);
            Assert.Equal(new[] { "936613" }, srv.ObtenirLesACTSPE_SSR().Select(s => s.CodeSASaisi));
        }

        /// <summary>
        /// En ajout, les activités « Parc » déjà enregistrées comptent dans la limite de 5 : une 6e est refusée (CC05).
        /// </summary>
        [Fact]
        public void ActSpe_SSR_ImportEnAjout_CompteLesParcsDejaEnregistres()
        {
            ActSpe_SSRSrv srv = new ActSpe_SSRSrv();
            // Fills the Parc quota exactly: NB_MAX_SA_PARC lines on RACINE_PARC, with two-digit
            // suffixes "01", "02", and so on.
            for (int n = 1; n <= ActSpe_SSRSrv.NB_MAX_SA_PARC; n++)
                srv.Enregistrer(new ActSpe_SSR { Id = -1, IdEtab = 1, RacineSA = ActSpe_SSRSrv.RACINE_PARC, SuffixeSaisi = n.ToString("00"), LibelleSaisi = "Parc " + n });

            string fichier = Path.Combine(_dossier, "actspe.txt");
            // The line is root;suffix;label. The first flag is false, which is adding mode ("en
            // ajout"), so the Parc lines already saved count toward the limit.
            File.WriteAllLines(fichier, new[] { "936612;06;Parc 6" }, System.Text.Encoding.Default);
            var rapport = srv.ImporterACTSPE_SSR(fichier, false, false);

            // Exactly one CC05 error row, and a count still equal to the limit, show that the
            // sixth line was refused and nothing was added.
            Assert.Equal("CC05", rapport.ERREUR.Rows.Cast<Quatevia.ArcanhBase.Service.ImportFichier.dsControle.ERREURRow>().Single().CodeControle);
            Assert.Equal(ActSpe_SSRSrv.NB_MAX_SA_PARC, srv.ObtenirLesACTSPE_SSR().Count);
        }

        [Fact]
        public void SAIntervenant_ModifieeRevientAvecSonTypeEtSonSuivi_PuisSupprimee()
        {
            SAIntervenantSrv srv = new SAIntervenantSrv();
            // An eight-digit root plus a one-digit suffix gives the nine-character code
            // "935310123" checked below.
            SAIntervenant sa = new SAIntervenant { Id = -1, IdEtab = 1, RacineSA = "93531012", SuffixeSaisi = "3", LibelleSaisi = "Kinés intérim", TypeIntervenant = 3, SuiviSejour = 2 };
            srv.Enregistrer(sa);
            sa.Id = srv.DerniereSequence();
            srv.Enregistrer(new SAIntervenant { Id = -1, IdEtab = 1, RacineSA = "93531011", SuffixeSaisi = "1", LibelleSaisi = "Infirmiers", TypeIntervenant = 1, SuiviSejour = 1 });

            // Only SuiviSejour changes; the reread checks that TypeIntervenant stays 3 through the
            // update.
            sa.SuiviSejour = 1;
            srv.Enregistrer(sa);
            SAIntervenant relue = srv.ObtenirLesSAIntervenants().Single(s => s.Id == sa.Id);
            Assert.Equal(3, relue.TypeIntervenant);
            Assert.Equal(1, relue.SuiviSejour);
            Assert.Equal("935310123", relue.CodeSASaisi);
            Assert.Equal("Masseurs-kinésithérapeutes", relue.LibOfficiel.Libelle);

            srv.SupprimerParId(sa.Id);
            Assert.Equal(new[] { "935310111" }, srv.ObtenirLesSAIntervenants().Select(s => s.CodeSASaisi));
        }
    }
}
