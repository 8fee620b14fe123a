/*
 * Tests importing section files and exporting the SAC SSR parameters. Libelles first fills the
 * official list table for a section type, and Fichier writes the given lines to a new file.
 * VerifierImport runs one import with a bad last line, checking the error code, its line number
 * and that nothing was saved. It then runs one import with only the good lines and checks that
 * each of them was saved. Further tests cover N-1 import with partial save, duplicate codes,
 * non-overwriting mode, and an export that is read back by the import.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Services des SA saisies (SAC MCO/SSR, SAMT, SAMT métiers/plateaux, activités spécifiques SSR, intervenants) :
    /// import d'un fichier et export du paramétrage, sur une base SQLite neuve. L'enregistrement, la modification et la suppression
    /// d'une ligne sont dans EditeursSATests et EditeursSAMTTests.
    /// </summary>
    [Collection("Etat")]
    public class ServicesSATests : BaseTemporaire
    {
        public ServicesSATests()
        {
            // Its Finess "010000024" is the first field of every line the export writes to
            // param_sa.txt.
            Etat.Etablissement = new EtablissementENC { Id = 1, Finess = "010000024", EncMCO = true, EncSSR = true, EncHAD = true };
        }

        /// <summary>
        /// Remplit la liste officielle d'un type de SA (table LISTE_*, chargée depuis les ressources seulement si elle est vide)
        /// </summary>
        private static void Libelles(SABase.enumTypeSA typeSA, params string[] codes)
        {
            // Enum names are used directly: SAC_MCO gives the table LISTE_SAC_MCO.
            string table = "LISTE_" + typeSA;
            // Inserting these rows first means the list holds only the given codes, so any other
            // root is unknown to the import, as with 934999 below.
            Etat.BaseArcanh.CreationNouvelleTable(string.Format(Requetes.CREATE_TABLE_LIBELLE, table));
            foreach (string code in codes)
            {
                // One FormatFichier per code, holding one value for each of the eight columns of
                // the label table.
                FormatFichier ff = new FormatFichier();
                ff.ChampsFormat.Add(new ChampFormat("Code", 0, 0, DbType.String, code, null));
                ff.ChampsFormat.Add(new ChampFormat("Libelle", 0, 0, DbType.String, "Libellé " + code, null));
                // Codes that start with "9325", such as 932511 in the SAMT test, get
                // CODE_NATURE_UO_SAMT_LABO; all other codes get an empty nature.
                ff.ChampsFormat.Add(new ChampFormat("NatureUoENC", 0, 0, DbType.String, code.StartsWith("9325") ? SAMT_Srv.CODE_NATURE_UO_SAMT_LABO : "", null));
                ff.ChampsFormat.Add(new ChampFormat("NatureUoRTC", 0, 0, DbType.String, "", null));
                ff.ChampsFormat.Add(new ChampFormat("PresentENC", 0, 0, DbType.Boolean, true, null));
                ff.ChampsFormat.Add(new ChampFormat("PresentRTC", 0, 0, DbType.Boolean, true, null));
                ff.ChampsFormat.Add(new ChampFormat("InfoENC", 0, 0, DbType.String, "", null));
                ff.ChampsFormat.Add(new ChampFormat("InfoRTC", 0, 0, DbType.String, "", null));
                Etat.BaseArcanh.Insertion(string.Format(Requetes.INSERT_LIBELLE, table), ff);
            }
        }

        private string Fichier(params string[] lignes)
        {
            // A new GUID name on each call, so the two imports in VerifierImport read separate
            // files.
            string chemin = Path.Combine(_dossier, Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(chemin, lignes, Encoding.Default);
            return chemin;
        }

        /// <summary>
        /// Un fichier avec une ligne en erreur bloquante est rejeté en entier (erreur rapportée avec son n° de ligne) ;
        /// le même fichier sans cette ligne est enregistré.
        /// </summary>
        private void VerifierImport<T>(Func<string, dsControle> importer, Func<IList<T>> obtenir, Func<T, string> code,
            string[] bonnes, string mauvaise, string codeControle) where T : SABase
        {
            // The bad line is appended last, so its line number counted from 1 is bonnes.Length +
            // 1, which is 3 for two good lines.
            dsControle rapport = importer(Fichier(bonnes.Concat(new[] { mauvaise }).ToArray()));
            dsControle.ERREURRow erreur = rapport.ERREUR.Rows.Cast<dsControle.ERREURRow>().Single();
            Assert.Equal(codeControle, erreur.CodeControle);
            Assert.Equal(bonnes.Length + 1, erreur.NumeroLigne);
            Assert.True(erreur.Bloquant);
            // Empty after a blocking error: the whole file is refused, including the good lines
            // before the bad one.
            Assert.Empty(obtenir());

            rapport = importer(Fichier(bonnes));
            Assert.Equal(0, rapport.ERREUR.Rows.Count);
            // Expected codes join the first two fields: "931112;;Médecine B;04" gives "931112" and
            // "931111;01;…" gives "93111101"; both sides are sorted, so order does not matter.
            Assert.Equal(bonnes.Select(l => l.Split(';')[0] + l.Split(';')[1]).OrderBy(c => c), obtenir().Select(code).OrderBy(c => c));
        }

        [Fact]
        public void ImportSAC_MCO_RejetteLeFichierEnErreurPuisEnregistreLesBonnesLignes()
        {
            Libelles(SABase.enumTypeSA.SAC_MCO, "931111", "931112");
            SAC_MCOSrv srv = new SAC_MCOSrv();
            // The bad line reuses root 931111 with a new suffix 02 and the fourth field 03; it is
            // rejected with CC07.
            VerifierImport(f => srv.ImporterSAC(f, true, false), () => srv.ObtenirLesSAC(), s => s.CodeSASaisi,
                new[] { "931111;01;Médecine A;01", "931112;;Médecine B;04" }, "931111;02;Médecine C;03", "CC07");
        }

        [Fact]
        public void ImportSAC_SSR_RejetteLeFichierEnErreurPuisEnregistreLesBonnesLignes()
        {
            Libelles(SABase.enumTypeSA.SAC_SSR, "934111", "934112");
            SAC_SSRSrv srv = new SAC_SSRSrv();
            // 934999 was not put into LISTE_SAC_SSR, so its root is unknown and the line gets
            // CC02.
            VerifierImport(f => srv.ImporterSAC_SSR(f, true), () => srv.ObtenirLesSAC_SSR(), s => s.CodeSASaisi,
                new[] { "934111;01;SSR A", "934112;;SSR B" }, "934999;;Inconnue", "CC02");
        }

        [Fact]
        public void ImportSAMT_RejetteLeFichierEnErreurPuisEnregistreLesBonnesLignes()
        {
            Libelles(SABase.enumTypeSA.SAMT, "932511", "933111");
            SAMT_Srv srv = new SAMT_Srv();
            // The bad line gives 932511 the suffix 2 and Montant_ST in the fourth field, and is
            // rejected with CC08-2.
            VerifierImport(f => srv.ImporterSAMT(f, true, false), () => srv.ObtenirLesSAMT(), s => s.CodeSASaisi,
                new[] { "932511;;Labo;B;1;1", "933111;1;Dialyse;euro;2;2" }, "932511;2;Labo ST interne;Montant_ST;1;1", "CC08-2");
        }

        [Fact]
        public void ImportSAMTMetier_RejetteLeFichierEnErreurPuisEnregistreLesBonnesLignes()
        {
            Libelles(SABase.enumTypeSA.SAMT_MET, "9327211", "9327212");
            SAMTMetierSrv srv = new SAMTMetierSrv();
            // The bad line repeats the root and suffix of the first good line, and the duplicate
            // gives CC04.
            VerifierImport(f => srv.ImporterSAMT(f, true), () => srv.ObtenirLesSAMTMetiers(), s => s.CodeSASaisi,
                new[] { "9327211;01;Kiné", "9327212;;Ergo" }, "9327211;01;Kiné en double", "CC04");
        }

        [Fact]
        public void ImportSAMTPlateaux_RejetteLeFichierEnErreurPuisEnregistreLesBonnesLignes()
        {
            Libelles(SABase.enumTypeSA.SAMT_PRR, "9327111", "9327176");
            SAMTPlateauxSrv srv = new SAMTPlateauxSrv();
            // The suffix "1" has one character where the good lines use two ("01"), and is
            // rejected with CC03.
            VerifierImport(f => srv.ImporterSAMT(f, true, false), () => srv.ObtenirLesSAMTPlateaux(), s => s.CodeSASaisi,
                new[] { "9327111;01;Plateau", "9327176;;Balnéo" }, "9327111;1;Suffixe court", "CC03");
        }

        [Fact]
        public void ImportActSpe_SSR_RejetteLeFichierEnErreurPuisEnregistreLesBonnesLignes()
        {
            Libelles(SABase.enumTypeSA.ACTSPE_SSR, "936611", "936613");
            ActSpe_SSRSrv srv = new ActSpe_SSRSrv();
            // The bad line has an empty label in the third field, and this import reports it as
            // CC05.
            VerifierImport(f => srv.ImporterACTSPE_SSR(f, true, false), () => srv.ObtenirLesACTSPE_SSR(), s => s.CodeSASaisi,
                new[] { "936611;01;Atelier", "936613;;Suivi" }, "936611;02;", "CC05");
        }

        [Fact]
        public void ImportSAIntervenant_RejetteLeFichierEnErreurPuisEnregistreLesBonnesLignes()
        {
            Libelles(SABase.enumTypeSA.INTERVENANT, "93531011", "93531012");
            SAIntervenantSrv srv = new SAIntervenantSrv();
            // The bad line reuses root 93531011 with suffix 2 and different type and follow-up
            // fields, and gets CC07.
            VerifierImport(f => srv.ImporterSAIntervenant(f, true, false), () => srv.ObtenirLesSAIntervenants(), s => s.CodeSASaisi,
                new[] { "93531011;1;Infirmiers;1;1", "93531012;3;Intérim;3;2" }, "93531011;2;Extérieurs suivis en minutes;2;1", "CC07");
        }

        [Fact]
        public void ImportNmoins1_EnregistreLesBonnesLignesEtRapporteLaMauvaise()
        {
            Libelles(SABase.enumTypeSA.SAC_MCO, "931111");
            SAC_MCOSrv srv = new SAC_MCOSrv();
            // With the last flag true, the unknown 931999 is reported as CC02 but 931111 is still
            // saved, unlike the all-or-nothing rule checked in VerifierImport.
            dsControle rapport = srv.ImporterSAC(Fichier("931111;;Médecine;01", "931999;;Supprimée;01"), true, true);
            Assert.Equal("CC02", ((dsControle.ERREURRow)rapport.ERREUR.Rows[0]).CodeControle);
            Assert.Equal(new[] { "931111" }, srv.ObtenirLesSAC().Select(s => s.CodeSASaisi));

            // paramétrage N-1 des activités spécifiques SSR : mêmes règles
            Libelles(SABase.enumTypeSA.ACTSPE_SSR, "936611");
            ActSpe_SSRSrv srvActSpe = new ActSpe_SSRSrv();
            // Same behaviour for SSR specific activities: the unknown 936699 is reported and
            // 936611 is kept.
            rapport = srvActSpe.ImporterACTSPE_SSR(Fichier("936611;;Atelier", "936699;;Supprimée"), true, true);
            Assert.Equal("CC02", ((dsControle.ERREURRow)rapport.ERREUR.Rows[0]).CodeControle);
            Assert.Equal(new[] { "936611" }, srvActSpe.ObtenirLesACTSPE_SSR().Select(s => s.CodeSASaisi));
        }

        [Fact]
        public void ImportSAC_MCO_RefuseUnCodeSansSuffixeEnDouble()
        {
            Libelles(SABase.enumTypeSA.SAC_MCO, "931111");
            SAC_MCOSrv srv = new SAC_MCOSrv();
            // Both lines have root 931111 and an empty suffix, so both give the code "931111"; the
            // duplicate is reported as CC04 and nothing is saved.
            dsControle rapport = srv.ImporterSAC(Fichier("931111;;Médecine;01", "931111;;Médecine bis;02"), true, false);
            Assert.Equal("CC04", ((dsControle.ERREURRow)rapport.ERREUR.Rows[0]).CodeControle);
            Assert.Empty(srv.ObtenirLesSAC());
        }

        [Fact]
        public void ImportSansEcraser_RefuseUnCodeDejaEnregistre()
        {
            Libelles(SABase.enumTypeSA.SAC_SSR, "934111");
            SAC_SSRSrv srv = new SAC_SSRSrv();
            srv.ImporterSAC_SSR(Fichier("934111;01;SSR A"), true);
            // With the flag false, "93411101" is already saved from the first import, so the file
            // gets CC04 and the base keeps a single row.
            dsControle rapport = srv.ImporterSAC_SSR(Fichier("934111;01;SSR A bis"), false);
            Assert.Equal("CC04", ((dsControle.ERREURRow)rapport.ERREUR.Rows[0]).CodeControle);
            Assert.Single(srv.ObtenirLesSAC_SSR());
        }

        [Fact]
        public void ExportParam_SAC_SSR_SeRelitParLImport()
        {
            Libelles(SABase.enumTypeSA.SAC_SSR, "934111");
            SAC_SSRSrv srv = new SAC_SSRSrv();
            srv.Enregistrer(new SAC_SSR { Id = -1, IdEtab = 1, RacineSA = "934111", SuffixeSaisi = "01", LibelleSaisi = "SSR A" });
            string param = Path.Combine(_dossier, "Param_SAC_SSR.txt");
            string tous = Path.Combine(_dossier, "param_sa.txt");
            // Disposing the StreamWriter at the end of the using block flushes param_sa.txt before
            // it is read back.
            using (StreamWriter swAll = new StreamWriter(tous))
                srv.GenererFichierExportParam(param, swAll);
            // Layout is FINESS;code;label;type: "010000024" from Etat, "934111" + "01", the label,
            // then the enum name.
            Assert.Equal(new[] { "010000024;93411101;SSR A;SAC_SSR" }, File.ReadAllLines(tous));

            // Importing into a base that already holds the line, with the flag true, raises no
            // error, and Single() shows that no duplicate was created.
            Assert.Equal(0, srv.ImporterSAC_SSR(param, true).ERREUR.Rows.Count);
            Assert.Equal("SSR A", srv.ObtenirLesSAC_SSR().Single().LibelleSaisi);
        }
    }
}
