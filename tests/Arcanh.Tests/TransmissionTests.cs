/*
 * Tests the ENC transmission service end to end. The constructor resets the static Etat and stores
 * one MCO and SSR establishment with one SA of each kind. EnregistrerClasseurSaisi then builds and
 * saves a workbook with the entered units. Each test calls TransmissionENCSrv and inspects the
 * resulting zip files through Entrees, ZipInterne and Texte. The "Etat" collection makes xUnit run
 * these tests one after another with the other classes that share that static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using SpreadsheetGear;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Transmission ENC : archives e-PMSI exportées dans un répertoire (une par champ ENC) et export des SA vers Aramis,
    /// pour un établissement MCO + SSR dont le classeur saisi est enregistré.
    /// </summary>
    [Collection("Etat")]
    public class TransmissionTests : BaseTemporaire
    {
        public TransmissionTests()
        {
            // xUnit builds a new instance for every test, so this reset and the inserts below run
            // again before each fact.
            Etat.FichierModeleSurcharge = null;
            Etat.ClasseurAGenerer = false;
            Etat.TitreProduit = "ARCAnH ENC 2017";
            Etat.VersionProduit = "2017.4.1.1";
            // Id 1 is the IdEtab that every SA below refers to.
            Etat.Etablissement = new EtablissementENC
            {
                Id = 1, Finess = "010000024", RaisonSociale = "CH de test", Annee = 2017, StatutEtab = EtablissementENC.EnumStatutEtab.EXDG_PUBLIC,
                SanitaireMCO = true, EncMCO = true, SanitaireSSR = true, EncSSR = true, SanitaireHAD = false, EncHAD = false
            };

            // The racine and the entered suffix make up the exported SA code, so "931111" with
            // "01" gives "93111101" in the Aramis file.
            new SAC_MCOSrv().Enregistrer(new SAC_MCO { Id = -1, IdEtab = 1, RacineSA = "931111", SuffixeSaisi = "01", LibelleSaisi = "Médecine A", TypeHospit = SAC_MCO.EnumTypeHospit.COMPLET });
            new SAC_SSRSrv().Enregistrer(new SAC_SSR { Id = -1, IdEtab = 1, RacineSA = "934111", SuffixeSaisi = "", LibelleSaisi = "SSR polyvalent" });
            new SAMT_Srv().Enregistrer(new SAMT { Id = -1, IdEtab = 1, RacineSA = "932111", NatureUO = "ICR", LibelleSaisi = "Blocs opératoires", TypeSAMT = SAMT.EnumTypeSAMT.Ambulatoire, ModeSAMT = SAMT.EnumModeSAMT.Interne });
            new SAMTMetierSrv().Enregistrer(new SAMTMetier { Id = -1, IdEtab = 1, RacineSA = "9327211", SuffixeSaisi = "", LibelleSaisi = "Kinésithérapie" });
            // Racine "93531012" plus suffix "2" gives "935310122" in the Aramis export.
            new SAIntervenantSrv().Enregistrer(new SAIntervenant { Id = -1, IdEtab = 1, RacineSA = "93531012", SuffixeSaisi = "2", LibelleSaisi = "Kinés libéraux", TypeIntervenant = 2, SuiviSejour = 2 });
        }

        /// <summary>
        /// Cellule d'une ligne (code de la colonne COL_IMPORT) et d'une colonne (code de la ligne LIG_COD_SA)
        /// </summary>
        private static IRange Cellule(FeuilleARC f, string codeLigne, string codeColonne)
        {
            // The range runs from TabLigneDeb to TabLigneFin inclusive. Single throws when the
            // code matches no row or more than one, so a missing or duplicated code fails the test
            // at this point.
            int ligne = Enumerable.Range(f.TabLigneDeb, f.TabLigneFin - f.TabLigneDeb + 1).Single(l => f.Sheet.Cells[l, f.ColCodeImport].Text == codeLigne);
            // Columns are matched on the text of the LigneCodeSA row, so an SA code picks its
            // column the same way a row code picks its row.
            int colonne = Enumerable.Range(f.TabColDeb, f.TabColFin - f.TabColDeb + 1).Single(c => f.Sheet.Cells[f.LigneCodeSA, c].Text == codeColonne);
            return f.Sheet.Cells[ligne, colonne];
        }

        /// <summary>
        /// Génère le classeur, saisit les unités d'œuvre de la SAMT et les minutes SSR du métier de RR, l'enregistre en base
        /// </summary>
        private static void EnregistrerClasseurSaisi(double nbUOMCO, double nbUOSSR)
        {
            ClasseurENCSrv srv = new ClasseurENCSrv();
            // FeuillesARC is read only after GenererClasseur has run, so this call must come
            // first.
            srv.GenererClasseur(null);
            FeuilleARC da = srv.FeuillesARC[ClasseurENCSrv.F_1_DA];
            Cellule(da, "NBUO_MCO", "932111").Value = nbUOMCO;
            Cellule(da, "NBUO_SSR", "932111").Value = nbUOSSR;
            // 800 SSR minutes are always entered for the métier SA, whatever unit counts are
            // passed.
            Cellule(da, "MIN_SSR", "9327211").Value = 800;
            // The test fails here if the save reports false, before any export is attempted.
            Assert.True(srv.EnregistrerClasseur());
        }

        private static List<string> Entrees(ZipArchive zip)
        {
            // Ordinal sorting makes the comparison independent of entry order in the archive.
            // Uppercase sorts before lowercase, so "SA_ARCANH.txt" comes before "data.txt".
            return zip.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal).ToList();
        }

        private static ZipArchive ZipInterne(ZipArchive zip, string nom)
        {
            // The nested archive is copied into memory and rewound so a new ZipArchive can read
            // it. leaveOpen is not set, so disposing the returned archive also disposes this
            // buffer.
            MemoryStream contenu = new MemoryStream();
            using (Stream s = zip.GetEntry(nom).Open())
                s.CopyTo(contenu);
            contenu.Position = 0;
            return new ZipArchive(contenu, ZipArchiveMode.Read);
        }

        private static string Texte(ZipArchive zip, string nom)
        {
            // GetEntry returns null for a name that is not there, so a missing entry makes Open
            // throw and fails the test.
            using (StreamReader sr = new StreamReader(zip.GetEntry(nom).Open(), Encoding.Default))
                return sr.ReadToEnd();
        }

        [Fact]
        public void Export_UneArchiveParChampENC_AvecLesFichiersSASLeParametrageLeClasseurEtLeJournal()
        {
            EnregistrerClasseurSaisi(1200, 500);
            string repExport = Path.Combine(_dossier, "export");
            Directory.CreateDirectory(repExport);

            Assert.True(new TransmissionENCSrv().TraiterArchiveEPMSI(repExport, "", null));

            // Only the two fields with EncMCO and EncSSR set are expected; with EncHAD false no
            // HAD archive may appear.
            Assert.Equal(new[] { "010000024.arcmco.2017.pop.zip", "010000024.arcssr.2017.pop.zip" },
                         Directory.GetFiles(repExport).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            // Each of the 23 suffixes is prefixed with "010000024.2017.enc" plus the field, and
            // the list must match the Data.zip entries exactly.
            string[] suffixes = { "etab", "da", "pce", "hono", "cb", "mig", "phase3", "phase4", "phase5_1", "phase5_2", "phase6", "phase7_champs",
                                  "phase7_log", "immo_1", "immo_2", "immo_3", "ctl_arc", "13ec.xlsx", "00adnd.txt", "00adnd.html", "import_data.zip",
                                  "param_sa.txt", "actlog.txt" };
            foreach (string champ in new[] { "mco", "ssr" })
            {
                using (ZipArchive archive = ZipFile.OpenRead(Path.Combine(repExport, "010000024.arc" + champ + ".2017.pop.zip")))
                using (ZipArchive data = ZipInterne(archive, "Data.zip"))
                {
                    string prefixe = "010000024.2017.enc" + champ + ".";
                    Assert.Equal(suffixes.Select(s => prefixe + s).OrderBy(n => n, StringComparer.Ordinal), Entrees(data));
                    // The 1200 MCO units entered for SAMT 932111 must appear in the "da" file of
                    // both archives.
                    Assert.Contains("SAMT;932111;NBUO_MCO;1200", Texte(data, prefixe + "da"));

                    using (ZipArchive import = ZipInterne(data, prefixe + "import_data.zip"))
                    {
                        List<string> fichiers = Entrees(import);
                        // Only presence is checked here, so import_data.zip may hold more files
                        // than these thirteen.
                        foreach (string param in new[] { "Param_IDENT.txt", "Param_SAC_MCO.txt", "Param_Act_Spec_MCO.txt", "Param_SAC_SSR.txt",
                                                          "Param_SAMT_METIERS.txt", "Param_SAMT_PLATEAUX.txt", "Param_Act_Spec_SSR.txt",
                                                          "Param_MIG_SSR.txt", "Param_SAMT.txt", "Param_Budget_Annexe.txt", "Param_Consult_Externe.txt",
                                                          "Onglet_1-DA.txt", "Import_Immo_CUMA.txt" })
                            Assert.Contains(param, fichiers);
                        // The empty suffix of the métier SA shows up as an empty field between the
                        // code and the label.
                        Assert.Contains("9327211;;Kinésithérapie", Texte(import, "Param_SAMT_METIERS.txt"));
                    }
                }
            }
        }

        [Fact]
        public void ExportAramis_SA_ARCANH_ListeLesSAAvecLeurType()
        {
            EnregistrerClasseurSaisi(1200, 500);
            string repUtil = Path.Combine(_dossier, "aramis");
            Directory.CreateDirectory(repUtil);

            FileInfo fichier = new TransmissionENCSrv().ExporterVersAramis(repUtil, null);

            Assert.Equal(Path.Combine(repUtil, "SA_ARCAnH_010000024_2017.zip"), fichier.FullName);
            using (ZipArchive zip = ZipFile.OpenRead(fichier.FullName))
            {
                Assert.Equal(new[] { "SA_ARCANH.txt", "data.txt", "manifeste.mnf" }, Entrees(zip));
                // Both CRLF and LF endings are accepted, and blank lines are dropped so a trailing
                // newline does not count as a line.
                string[] lignes = Texte(zip, "SA_ARCANH.txt").Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                // The SAMT appears twice, once as SAMT_MCO and once as SAMT_SSR. Only the
                // intervenant row has a value in the third field.
                Assert.Equal(new[]
                {
                    "932111;SAMT_MCO;;Blocs opératoires",
                    "932111;SAMT_SSR;;Blocs opératoires",
                    "93111101;SAC_MCO;;Médecine A",
                    "934111;SAC_SSR;;SSR polyvalent",
                    "9327211;SAMTM;;Kinésithérapie",
                    "935310122;SA_INTERVENANT_PERS_EXT;SUIVI_MONTANTS;Kinés libéraux"
                }, lignes);
                string[] data = Texte(zip, "data.txt").Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                // The first line of data.txt is skipped and not checked.
                Assert.Equal(new[] { "010000024", "CH de test", "public" }, data.Skip(1));
            }
        }

        [Fact]
        public void ExportAramis_SansClasseurEnregistre_RefuseParUneInformation()
        {
            // No workbook is saved in this test, so the export must be refused before any file is
            // written.
            ArcanhInfoException ex = Assert.Throws<ArcanhInfoException>(() => new TransmissionENCSrv().ExporterVersAramis(_dossier, null));
            Assert.Contains("il n'y a pas de classeur enregistré", ex.Message);
        }

        [Fact]
        public void ExportAramis_SAMTSansUniteDOeuvre_Refuse()
        {
            // Zero units for both fields leave the SAMT with a null total, while the 800 SSR
            // minutes are still entered.
            EnregistrerClasseurSaisi(0, 0);

            ArcanhInfoException ex = Assert.Throws<ArcanhInfoException>(() => new TransmissionENCSrv().ExporterVersAramis(_dossier, null));
            Assert.Contains("Le total de « nombre d’unité d’œuvre » ne doit pas être nul", ex.Message);
            // The message must blame the unit total alone, not the minutes or séjours check.
            Assert.DoesNotContain("minutes ou séjours", ex.Message);
        }
    }
}
