/*
 * Runs the base services against the fresh SQLite database that BaseTemporaire gives each test.
 * The tests load an official list file into its table, save and reread an establishment's SA,
 * filter official labels by the establishment's activity flags, and import a faulty code file.
 * Each test builds its own service instances, and the static Etat carries the database path and
 * the current establishment between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Services de base sur une base SQLite neuve : listes officielles, listes de SA d'un établissement.
    /// </summary>
    [Collection("Etat")]
    public class BaseServicesTests : BaseTemporaire
    {
        public BaseServicesTests()
        {
            // The base constructor runs first and clears Etat.Etablissement, so each test starts
            // with this establishment; a test needing other activity flags replaces it, as the
            // filtering test does.
            Etat.Etablissement = new EtablissementBase { Id = 1, Finess = "010000024" };
        }

        [Fact]
        public void LibelleOfficielSrv_ChargeLeFichierListeDansSaTable()
        {
            LibelleOfficielSrv srv = new LibelleOfficielSrv(SABase.enumTypeSA.SAMT_PRR);

            List<LibelleOfficiel> libelles = srv.ObtenirLibellesOfficiels();

            // The file's first line is a header, so a file of n lines should yield n - 1 labels,
            // both in the returned list and as rows of LISTE_SAMT_PRR.
            int lignesFichier = File.ReadAllLines(Etat.CheminRessources + "LISTE_SA_PLTRR.TXT").Length - 1; // sans l'en-tête
            Assert.Equal(lignesFichier, libelles.Count);
            // count(*) comes back as a long, hence the cast so Assert.Equal compares values of the
            // same type.
            Assert.Equal((long)lignesFichier, Etat.BaseArcanh.SelectionScalar("select count(*) from LISTE_SAMT_PRR"));
            LibelleOfficiel balneo = srv.ObtenirLibelleOfficiel("9327176");
            Assert.Equal("Balnéothérapie", balneo.Libelle);
            Assert.True(balneo.PresentENC);
            Assert.Equal("Minute", balneo.NatureUoENC);
        }

        [Fact]
        public void SABaseSrv_EnregistreEtRelitLesSADeLEtablissement()
        {
            SABAseSrv srv = new SABAseSrv(SABase.enumTypeSA.LM);
            List<SABase> saisies = new List<SABase>();
            foreach (string code in new[] { "92113", "92111" })
                saisies.Add(new SABase { IdEtab = Etat.Etablissement.Id, IdLibelle = srv.ObtenirLibelleOfficiel(code).Id });

            srv.Enregistrer(saisies, true);
            // Saving again with only 92113 and the same true flag is expected to leave only that
            // SA after rereading, so this call replaces the stored set rather than adding to it.
            srv.Enregistrer(saisies.Take(1).ToList(), true);

            // A new service instance rereads from the database rather than from what srv holds.
            List<SABase> relues = new SABAseSrv(SABase.enumTypeSA.LM).ObtenirLesSA();
            Assert.Equal(new[] { "92113" }, relues.Select(s => s.CodeSASaisi).ToArray());
            Assert.Equal("Génie biomédical", relues[0].LibelleSaisi);
        }

        /// <summary>
        /// Établissement SSR seul au titre de l'ENC, sanitaire MCO : la liste des activités spécifiques MCO proposée est
        /// réduite à HORSSSR, même quand les SA de l'établissement ont été lues avant (chargement de l'écran)
        /// </summary>
        [Fact]
        public void SABaseSrv_LibellesFiltresParLEtablissement_ApresLaLectureDesSA()
        {
            Etat.Etablissement = new EtablissementBase { Id = 1, Finess = "010000024", SanitaireMCO = true, SanitaireSSR = true, EncSSR = true, EncMCO = false, EncHAD = false };
            SABAseSrv srv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO);

            // Reading the SA first is the point of the case: the establishment filter must still
            // apply to the official list afterwards.
            srv.ObtenirLesSA();

            Assert.Equal(new[] { "HORSSSR" }, srv.ObtenirLibellesSAOfficiel().Select(l => l.Code).ToArray());
        }

        [Fact]
        public void SABaseSrv_ImportDUnFichierErrone_RapporteCG002CG003CG004EtNEnregistreRien()
        {
            string fichier = Path.Combine(_dossier, "codes.txt");
            // Four lines: a single code, a code followed by an extra field, another code, and a
            // repeat of the first line.
            File.WriteAllLines(fichier, new[] { "92111", "92112;x", "99999", "92111" });

            dsControle rapport = new SABAseSrv(SABase.enumTypeSA.LM).ImporterSABaseListCheckBox(fichier, false);

            // Distinct and OrderBy make the check independent of how many rows each control
            // produced and in what order.
            string[] codes = rapport.ERREUR.Rows.Cast<dsControle.ERREURRow>().Select(e => e.CodeControle).Distinct().OrderBy(c => c).ToArray();
            Assert.Equal(new[] { "CG002", "CG003", "CG004" }, codes);
            Assert.Equal(rapport.ERREUR.Count, rapport.NombreErreurBloquante);
            Assert.Equal(3, rapport.ERREUR_SYNTHESE.Rows.Count);
            // The import raised only blocking errors, so a fresh service rereading the database
            // must find no SA at all.
            Assert.Empty(new SABAseSrv(SABase.enumTypeSA.LM).ObtenirLesSA());
        }
    }
}
