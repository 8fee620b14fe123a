/*
 * Tests TranscodageSrv, which matches last year's section codes to this year's, and the activity
 * log export of ActiviteLogicielSrv. The constructor writes ANCIEN_CODE_SA.TXT with three lines
 * for the current FINESS and one line for another establishment, and Dispose deletes it after the
 * base cleanup. The tests read the old codes, then save, reread, export and delete
 * correspondences. Further tests import a correspondence file checked against NouveauxCodes, load
 * the correspondence screen, and export the activity log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Correspondance des SA N-1 / N (TranscodageSrv) et journal des activités (ActiviteLogicielSrv), sur une base SQLite neuve.
    /// </summary>
    [Collection("Etat")]
    public class TranscodageTests : BaseTemporaire
    {
        /// <summary>
        /// Built once per instance; xUnit creates a new instance for each test, so each test writes
        /// and deletes its own copy.
        /// </summary>
        private readonly string _fichierAnciensCodes = Etat.CheminRessources + "ANCIEN_CODE_SA.TXT";

        public TranscodageTests()
        {
            Etat.Etablissement = new EtablissementENC { Id = 1, Finess = "010000024", RaisonSociale = "CH Test" };

            // codes SA N-1 de l'établissement, dans la disposition du fichier param_sa.txt transmis l'année précédente
            Directory.CreateDirectory(Etat.CheminRessources);
            // The last line has a different FINESS and must be filtered out, which leaves 3 old
            // codes for 010000024; code page 1252 keeps the accented labels readable.
            File.WriteAllLines(_fichierAnciensCodes, new[] {
                "010000024;931111;Médecine;SAC_MCO",
                "010000024;934100;SSR ancien;SAC_SSR",
                "010000024;932511;Labo;SAMT",
                "750000001;931111;Autre établissement;SAC_MCO" }, Encoding.GetEncoding(1252));
        }

        public override void Dispose()
        {
            base.Dispose();
            // Removes the file written by the constructor so that no other test reads it from the
            // resources folder.
            File.Delete(_fichierAnciensCodes);
        }

        private static List<SABase> NouveauxCodes()
        {
            // 934111 with suffix 01 gives 93411101, the target of old code 934100 in the import
            // test; 931111 is also an old code.
            return new List<SABase> {
                new SAC_MCO { RacineSA = "931111", LibelleSaisi = "Médecine" },
                new SAC_SSR { RacineSA = "934111", SuffixeSaisi = "01", LibelleSaisi = "SSR nouveau" },
                new SAMT { RacineSA = "933111", LibelleSaisi = "Dialyse" } };
        }

        [Fact]
        public void AnciensCodesSA_SontCeuxDeLEtablissementAvecLeurType()
        {
            TranscodageSrv srv = new TranscodageSrv();
            List<SABase> anciens = srv.ListeAncienCodeSA(Etat.Etablissement);

            Assert.True(srv.EtablissementAvecAncienCodeSA(Etat.Etablissement));
            // No line in the file carries this FINESS, so the establishment has no old codes.
            Assert.False(srv.EtablissementAvecAncienCodeSA(new EtablissementENC { Id = 2, Finess = "690000002" }));
            Assert.Equal(3, anciens.Count);
            SABase ssr = anciens.Single(s => s.CodeSASaisi == "934100");
            // The type comes from the fourth field, "SAC_SSR", read back as the enum value.
            Assert.Equal(SABase.enumTypeSA.SAC_SSR, ssr.TypeSA);
            Assert.Equal("SSR ancien", ssr.LibelleSaisi);
        }

        [Fact]
        public void CorrespondancesEnregistrees_SeRelisentEtSEcriventDansLeFichierADND()
        {
            TranscodageSrv srv = new TranscodageSrv();
            // CodeSA_NA "NC" marks an old code with no new counterpart. IdEtab is never set on
            // these objects, yet the reread value is 1, the current establishment.
            srv.EnregistrerCorrespAANA(new List<CorrespAANA> {
                new CorrespAANA { CodeSA_AA = "931111", LibelleSA_AA = "Médecine", TypeSA_AA = SABase.enumTypeSA.SAC_MCO, CodeSA_NA = "931111", LibelleSA_NA = "Médecine", CorrespAuto = true },
                new CorrespAANA { CodeSA_AA = "934100", LibelleSA_AA = "SSR ancien", TypeSA_AA = SABase.enumTypeSA.SAC_SSR, CodeSA_NA = "93411101", SuffixeSA_NA = "01", LibelleSA_NA = "SSR nouveau", CorrespAuto = false },
                new CorrespAANA { CodeSA_AA = "932511", LibelleSA_AA = "Labo", TypeSA_AA = SABase.enumTypeSA.SAMT, CodeSA_NA = "NC" } });

            List<CorrespAANA> relues = srv.ObtenirCorrespAANA(Etat.Etablissement);
            Assert.Equal(3, relues.Count);
            CorrespAANA ssr = relues.Single(c => c.CodeSA_AA == "934100");
            Assert.Equal(1, ssr.IdEtab);
            Assert.Equal(SABase.enumTypeSA.SAC_SSR, ssr.TypeSA_AA);
            Assert.Equal("93411101", ssr.CodeSA_NA);
            Assert.False(ssr.CorrespAuto);
            Assert.True(relues.Single(c => c.CodeSA_AA == "931111").CorrespAuto);

            string adnd = Path.Combine(_dossier, "00adnd.txt");
            Assert.True(srv.Fichier_ADND(adnd));
            // An ADND line reads old code;old label;type;new code;suffix;new label;auto flag, with
            // CorrespAuto false written as 0.
            Assert.Contains("934100;SSR ancien;SAC_SSR;93411101;01;SSR nouveau;0", File.ReadAllLines(adnd, Encoding.Default));
            // One line per correspondence and no header line.
            Assert.Equal(3, File.ReadAllLines(adnd).Length);
            string html = Path.Combine(_dossier, "00adnd.html");
            Assert.True(srv.Fichier_ADND_HTML(html));
            Assert.Contains("Supprimé / Non Concerné", File.ReadAllText(html));

            srv.SupprimerCorrespAANA(Etat.Etablissement);
            Assert.Empty(srv.ObtenirCorrespAANA(Etat.Etablissement));
        }

        [Fact]
        public void ImportDesCorrespondances_RejetteUnFichierEnErreur_PuisEnregistreAvecLesCorrespondancesAutomatiques()
        {
            TranscodageSrv srv = new TranscodageSrv();
            string fichier = Path.Combine(_dossier, "corresp.txt");
            // 999999 is not an old code of the establishment, so the file gets CORR03 and nothing
            // is saved.
            File.WriteAllLines(fichier, new[] { "934100;93411101", "932511;NC", "999999;933111" }, Encoding.Default);
            dsControle rapport = srv.ImporterCorrespANAA(new FileInfo(fichier), NouveauxCodes());
            Assert.Equal("CORR03", ((dsControle.ERREURRow)rapport.ERREUR.Rows[0]).CodeControle);
            Assert.Empty(srv.ObtenirCorrespAANA(Etat.Etablissement));

            // "nc" in lower case is accepted, and "NC;933111" maps a new code that has no old
            // code.
            File.WriteAllLines(fichier, new[] { "934100;93411101", "932511;nc", "NC;933111" }, Encoding.Default);
            rapport = srv.ImporterCorrespANAA(new FileInfo(fichier), NouveauxCodes());
            Assert.Equal(0, rapport.ERREUR.Rows.Count);
            List<CorrespAANA> relues = srv.ObtenirCorrespAANA(Etat.Etablissement);
            // Four rows from three file lines: 931111 has the same code in the old and new lists
            // and is added as an automatic correspondence.
            Assert.Equal(4, relues.Count);
            Assert.Equal("NC", relues.Single(c => c.CodeSA_AA == "932511").CodeSA_NA);
            Assert.Equal("SSR nouveau", relues.Single(c => c.CodeSA_AA == "934100").LibelleSA_NA);
            Assert.True(relues.Single(c => c.CodeSA_AA == "931111").CorrespAuto);
        }

        /// <summary>
        /// Écran de correspondance de base (sans liste de codes N fournie) chargé pour un établissement qui a des codes N-1 :
        /// une ligne par code N-1, à affecter
        /// </summary>
        [Fact]
        public void EcranDeCorrespondance_SansCodesN_ChargeUneLigneParCodeN1()
        {
            EtablissementBase etab = Etat.Etablissement;
            // The establishment is null while the control is built, then restored before
            // ChargerEcran, which loads the grid for it.
            Etat.Etablissement = null;
            using (Quatevia.ArcanhBase.IHM.ucCorrespSABase ecran = new Quatevia.ArcanhBase.IHM.ucCorrespSABase())
            {
                Etat.Etablissement = etab;
                ecran.ChargerEcran();

                // Three rows, one for each old code of FINESS 010000024 in the resource file.
                Assert.Equal(3, ((System.Windows.Forms.DataGridView)ecran.Controls.Find("grCorresp", true)[0]).Rows.Count);
            }
        }

        /// <summary>
        /// Contenu du fichier actlog.txt mis dans l'archive e-PMSI (TransmissionTests n'en vérifie que la présence)
        /// </summary>
        [Fact]
        public void JournalDesActivites_ExporteLesActivitesDeLEtablissement()
        {
            ActiviteLogicielSrv srv = new ActiviteLogicielSrv();
            // The boolean is written as 1 or 0 at the end of each line, and the lines come out in
            // the order they were saved.
            srv.EnregistrerActivite(ActiviteLogicielEnum.ImportParametrage.ToString(), true);
            srv.EnregistrerActivite(ActiviteLogicielEnum.ImportCorresp.ToString(), false);
            string actlog = Path.Combine(_dossier, "actlog.txt");
            srv.GenererFichierExportActivite(actlog);

            string[] lignes = File.ReadAllLines(actlog);
            Assert.Equal(2, lignes.Length);
            // EndsWith, because the leading fields of each line are not checked here.
            Assert.EndsWith(";ImportParametrage;1", lignes[0]);
            Assert.EndsWith(";ImportCorresp;0", lignes[1]);
        }
    }
}
