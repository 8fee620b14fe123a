/*
 * Tests establishment management through EtablissementSrv: creation as the current establishment,
 * duplication to another year, deletion of one year, purging annex budgets when the status becomes
 * private, and import of a zipped parameter set. The helpers must be called in order.
 * CreerEtablissementCourant saves the establishment and sets Etat.Etablissement. Cocher attaches
 * official codes to that current establishment, and Codes reads them back sorted for any
 * establishment. Zip writes Param_*.txt files into a folder and zips it the way the export does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.Outils.ZipLib;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Identification : établissements (création, duplication sur l'autre année, suppression) et import du paramétrage N-1.
    /// </summary>
    [Collection("Etat")]
    public class EtablissementTests : BaseTemporaire
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test also gets a new
        /// service.
        /// </summary>
        private readonly EtablissementSrv _srv = new EtablissementSrv();

        /// <summary>
        /// Crée un établissement public MCO + SSR (comme Valider dans l'écran d'identification) et le rend courant
        /// </summary>
        private EtablissementENC CreerEtablissementCourant()
        {
            // Year 2017 is the source year that the duplication test copies to 2018. EncSSR starts
            // true, and one import test checks it after the import.
            EtablissementENC etab = new EtablissementENC
            {
                Finess = "750000010", RaisonSociale = "CH Test", Annee = 2017, StatutEtab = EtablissementENC.EnumStatutEtab.EXDG_PUBLIC,
                SanitaireMCO = true, SanitaireSSR = true, SanitaireHAD = false, SanitairePSY = false, EncMCO = true, EncSSR = true, EncHAD = false
            };
            _srv.Enregistrer(etab);
            // The saved Id is read back because Cocher uses Etat.Etablissement.Id as IdEtab;
            // without it the saved sections would point at the wrong establishment.
            etab.Id = _srv.DerniereSequence();
            Etat.Etablissement = etab;
            return etab;
        }

        private static void Cocher(SABase.enumTypeSA typeSA, params string[] codes)
        {
            SABAseSrv srv = new SABAseSrv(typeSA);
            // Each code is turned into the Id of its official label row, and only that Id and the
            // current establishment's Id are stored for the line.
            srv.Enregistrer(codes.Select(c => new SABase { IdEtab = Etat.Etablissement.Id, IdLibelle = srv.ObtenirLibelleOfficiel(c).Id }).ToList(), true);
        }

        private static string[] Codes(SABase.enumTypeSA typeSA, EtablissementBase etab)
        {
            // Sorted so that the comparisons do not depend on the order the rows are stored in.
            return new SABAseSrv(typeSA).ObtenirLesSA(etab).Select(s => s.CodeSASaisi).OrderBy(c => c).ToArray();
        }

        /// <summary>
        /// Archive des fichiers Param_*.txt, faite comme l'export (dossier Fic_import zippé par QuateviaZipNetLib)
        /// </summary>
        private string Zip(Dictionary<string, string> fichiers)
        {
            // Files are written into a Fic_import folder inside the test directory, and the
            // archive is built from that whole folder.
            string repFic = Path.Combine(_dossier, "Fic_import");
            Directory.CreateDirectory(repFic);
            foreach (KeyValuePair<string, string> f in fichiers)
            {
                File.WriteAllText(Path.Combine(repFic, f.Key), f.Value, Encoding.Default);
            }
            QuateviaZipNetLib zip = new QuateviaZipNetLib();
            zip.FolderToZip = repFic + Path.DirectorySeparatorChar;
            zip.ZipFileName = Path.Combine(_dossier, "Import_data.zip");
            zip.ZipFolder();
            return zip.ZipFileName;
        }

        [Fact]
        public void Dupliquer_CopieLEtablissementEtSesSAPourLAutreAnnee_PuisSuppressionDeLaSourceSeule()
        {
            EtablissementENC source = CreerEtablissementCourant();
            Cocher(SABase.enumTypeSA.ACTSPE_MCO, "936111", "936115");
            Cocher(SABase.enumTypeSA.Consult, "937111");
            Cocher(SABase.enumTypeSA.LM, "92111");

            // The copy is a new establishment row for 2018 with the same FINESS; the assertions
            // show that ACTSPE_MCO and Consult selections are copied and LM is not.
            EtablissementENC copie = _srv.DupliquerEtablissement(source, 2018);

            List<EtablissementENC> liste = _srv.ObtenirLesEtablissements().ToList();
            Assert.Equal(new[] { 2017, 2018 }, liste.Select(e => e.Annee).OrderBy(a => a).ToArray());
            Assert.All(liste, e => Assert.Equal("750000010", e.Finess));
            Assert.Equal(2018, copie.Annee);
            Assert.Equal(new[] { "936111", "936115" }, Codes(SABase.enumTypeSA.ACTSPE_MCO, copie));
            Assert.Equal(new[] { "937111" }, Codes(SABase.enumTypeSA.Consult, copie));
            Assert.Empty(Codes(SABase.enumTypeSA.LM, copie)); // les listes LM/LGG/... ne sont pas reprises

            // Deleting the 2017 row must leave the 2018 copy and its sections intact, which shows
            // that selections are held per establishment Id.
            EtablissementENC source2017 = liste.Single(e => e.Annee == 2017);
            _srv.SupprimerEtablissement(source2017);

            Assert.Equal(new[] { copie.Id }, _srv.ObtenirLesEtablissements().Select(e => e.Id).ToArray());
            Assert.Empty(Codes(SABase.enumTypeSA.ACTSPE_MCO, source2017));
            Assert.Equal(new[] { "936111", "936115" }, Codes(SABase.enumTypeSA.ACTSPE_MCO, copie));
        }

        [Fact]
        public void Enregistrer_UnEtablissementDevenuPrive_PurgeSesBudgetsAnnexes()
        {
            EtablissementENC etab = CreerEtablissementCourant();
            Cocher(SABase.enumTypeSA.BudgetsAnnexes, "941");
            Cocher(SABase.enumTypeSA.Consult, "937111");

            // Moving from EXDG_PUBLIC to OQN_LUCRATIF and saving removes the BudgetsAnnexes lines,
            // while the Consult lines stay.
            etab.StatutEtab = EtablissementENC.EnumStatutEtab.OQN_LUCRATIF;
            _srv.Enregistrer(etab);

            Assert.Equal(EtablissementENC.EnumStatutEtab.OQN_LUCRATIF, _srv.ObtenirLesEtablissements().Single().StatutEtab);
            Assert.Empty(Codes(SABase.enumTypeSA.BudgetsAnnexes, etab));
            Assert.Equal(new[] { "937111" }, Codes(SABase.enumTypeSA.Consult, etab));
        }

        [Fact]
        public void ImporterParametrage_RemplaceLeParametrageParCeluiDuZip_AvecRapportDesAlertes()
        {
            EtablissementENC etab = CreerEtablissementCourant();
            // Changed only on the object that Etat.Etablissement also refers to, and never saved.
            // After the import, the reread row has EncSSR and SanitairePSY true, the values given
            // in Param_IDENT.
            etab.EncSSR = false;
            // A section that is absent from the zip; it is gone after the import, so the
            // ACTSPE_MCO list is replaced rather than merged.
            Cocher(SABase.enumTypeSA.ACTSPE_MCO, "936116");
            string zip = Zip(new Dictionary<string, string>
            {
                { "Param_IDENT.txt", "ANNEE;2016\r\nFINESS;750000010\r\nRAISON_SOCIALE;CH Test\r\nSTATUT;EXDG_PUBLIC\r\nACTIVITE_MCO;1\r\nACTIVITE_SSR;1\r\nACTIVITE_HAD;0\r\nACTIVITE_PSY;1\r\nENC_MCO;1\r\nENC_SSR;1\r\nENC_HAD;0\r\n" },
                { "Param_SAC_MCO.txt", "931111;;Médecine HC;01\r\n999999;;Ancienne section;01\r\n" },
                { "Param_Act_Spec_MCO.txt", "936111\r\n936115\r\n" },
                { "Param_SAC_SSR.txt", "934111;;SSR polyvalent\r\n" },
                { "Param_Act_Spec_SSR.txt", "936611;;Ateliers\r\n" },
                { "Param_MIG_SSR.txt", "936711\r\n" },
                { "Param_Budget_Annexe.txt", "941\r\n" },
            });

            // Param_IDENT gives year 2016 against the establishment's 2017, yet the single reread
            // row below shows that no second establishment is created.
            dsControle rapport = _srv.ImporterParametrage(zip);

            // Only 931111 is kept; 999999 becomes an alert in the detailed report instead of
            // blocking the file, hence the "imported with alerts" summary.
            Assert.Equal(new[] { "931111" }, new SAC_MCOSrv().ObtenirLesSAC().Select(s => s.CodeSASaisi).ToArray());
            Assert.Equal(new[] { "936111", "936115" }, Codes(SABase.enumTypeSA.ACTSPE_MCO, etab));
            Assert.Equal(new[] { "934111" }, new SAC_SSRSrv().ObtenirLesSAC_SSR(etab.Id).Select(s => s.CodeSASaisi).ToArray());
            Assert.Equal(new[] { "936611" }, new ActSpe_SSRSrv().ObtenirLesACTSPE_SSR().Select(s => s.CodeSASaisi).ToArray());
            Assert.Equal(new[] { "936711" }, Codes(SABase.enumTypeSA.MIG_SSR, etab));
            Assert.Equal(new[] { "941" }, Codes(SABase.enumTypeSA.BudgetsAnnexes, etab));
            EtablissementENC relu = _srv.ObtenirLesEtablissements().Single();
            Assert.True(relu.EncSSR == true && relu.SanitairePSY == true);

            // rapport "" : une ligne par fichier traité ; rapport "détaillé" : les alertes
            List<dsControle.DATA_RAPPORTRow> synthese = rapport.DATA_RAPPORT.Rows.Cast<dsControle.DATA_RAPPORTRow>().Where(r => r.CodeRapport == "").ToList();
            // The zip holds seven files but has six summary rows, so Param_IDENT gets no summary
            // row of its own.
            Assert.Equal(6, synthese.Count);
            Assert.Equal("Importé mais des alertes existent", synthese.Single(r => r.Col1Valeur == "Sections d'hospitalisation MCO").Col2Valeur);
            // Single, because 999999 is the only alert across all the files.
            dsControle.DATA_RAPPORTRow alerte = rapport.DATA_RAPPORT.Rows.Cast<dsControle.DATA_RAPPORTRow>().Single(r => r.CodeRapport == "détaillé");
            Assert.Contains("999999;;Ancienne section", alerte.Col2Valeur);
        }

        [Fact]
        public void ImporterParametrage_ZipSansParamIDENT_EstRefuseSansToucherAuParametrage()
        {
            EtablissementENC etab = CreerEtablissementCourant();
            Cocher(SABase.enumTypeSA.ACTSPE_MCO, "936116");
            // The zip has no Param_IDENT.txt.
            string zip = Zip(new Dictionary<string, string> { { "Param_Act_Spec_MCO.txt", "936111\r\n" } });

            ArcanhException ex = Assert.Throws<ArcanhException>(() => _srv.ImporterParametrage(zip));

            Assert.Contains("ne contient pas le paramétrage", ex.Message);
            // 936116 is still present, so the refusal happens before any list is replaced.
            Assert.Equal(new[] { "936116" }, Codes(SABase.enumTypeSA.ACTSPE_MCO, etab));
        }
    }
}
