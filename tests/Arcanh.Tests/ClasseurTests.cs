/*
 * Checks the ENC workbook service end to end: generation from the delivered or an overriding
 * model, saving then regenerating, importing a flat file or another workbook into the active
 * sheet, and the button and lock states seen by the screen. The constructor resets the model
 * override left in the static Etat, sets an MCO-only ENC establishment and saves two MCO SA and
 * one SAMT, so every generated workbook has codes to place. The two helpers find cells through the
 * code row and the import-code column instead of fixed addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using OfficeOpenXml;
using OfficeOpenXml.DataValidation;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using SpreadsheetGear;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Classeur ENC : génération depuis le modèle livré (Ressources/Classeur_ENC_2017) et les SA de l'établissement,
    /// enregistrement en base puis nouvelle génération, import d'un fichier plat dans la feuille active.
    /// </summary>
    [Collection("Etat")]
    public class ClasseurTests : BaseTemporaire
    {
        public ClasseurTests()
        {
            // Etat is static and an earlier test may have left its own model here; null makes
            // generation use the delivered model.
            Etat.FichierModeleSurcharge = null;
            Etat.Etablissement = new EtablissementENC
            {
                Id = 1, Finess = "010000024", RaisonSociale = "CH de test", StatutEtab = EtablissementENC.EnumStatutEtab.EXDG_PUBLIC,
                SanitaireMCO = true, EncMCO = true, SanitaireSSR = false, EncSSR = false, SanitaireHAD = false, EncHAD = false
            };

            SAC_MCOSrv sacSrv = new SAC_MCOSrv();
            // Root 931111 with suffix 01 is expected to appear as code 93111101 in the sheets,
            // while root 931211 with an empty suffix stays 931211.
            sacSrv.Enregistrer(new SAC_MCO { Id = -1, IdEtab = 1, RacineSA = "931111", SuffixeSaisi = "01", LibelleSaisi = "Médecine A", TypeHospit = SAC_MCO.EnumTypeHospit.COMPLET });
            sacSrv.Enregistrer(new SAC_MCO { Id = -1, IdEtab = 1, RacineSA = "931211", SuffixeSaisi = "", LibelleSaisi = "Chirurgie", TypeHospit = SAC_MCO.EnumTypeHospit.COMPLET });
            new SAMT_Srv().Enregistrer(new SAMT { Id = -1, IdEtab = 1, RacineSA = "932511", NatureUO = "ICR", TypeSAMT = SAMT.EnumTypeSAMT.Ambulatoire, ModeSAMT = SAMT.EnumModeSAMT.Interne });
        }

        /// <summary>
        /// Codes de la ligne LIG_COD_SA d'un groupe de colonnes, tant qu'ils sont renseignés
        /// </summary>
        private static List<string> CodesDuGroupe(FeuilleARC f, string cle)
        {
            List<string> codes = new List<string>();
            // Walks the group's columns from Debut to Fin on the code row and stops at the first
            // blank cell, so a group with two SA followed by an empty column returns exactly those
            // two codes.
            for (int col = f.PlageCols[cle].Debut; col <= f.PlageCols[cle].Fin && f.Sheet.Cells[f.LigneCodeSA, col].Text != ""; col++)
                codes.Add(f.Sheet.Cells[f.LigneCodeSA, col].Text);
            return codes;
        }

        /// <summary>
        /// Cellule d'une ligne (code de la colonne COL_IMPORT) et d'une colonne (code de la ligne LIG_COD_SA)
        /// </summary>
        private static IRange Cellule(FeuilleARC f, string codeLigne, string codeColonne)
        {
            // Both ranges are inclusive, hence the + 1; Single throws when a code is missing or
            // appears twice, so such a layout fails instead of hitting a wrong cell.
            int ligne = Enumerable.Range(f.TabLigneDeb, f.TabLigneFin - f.TabLigneDeb + 1).Single(l => f.Sheet.Cells[l, f.ColCodeImport].Text == codeLigne);
            int colonne = Enumerable.Range(f.TabColDeb, f.TabColFin - f.TabColDeb + 1).Single(c => f.Sheet.Cells[f.LigneCodeSA, c].Text == codeColonne);
            return f.Sheet.Cells[ligne, colonne];
        }

        [Fact]
        public void Generation_EcritLesSADeLEtablissementDansLesLignesDeCodes()
        {
            ClasseurENCSrv srv = new ClasseurENCSrv();
            srv.GenererClasseur(null);

            FeuilleARC da = srv.FeuillesARC[ClasseurENCSrv.F_1_DA];
            // Only the set of codes is asserted, so they are sorted with an ordinal comparison
            // before comparing.
            Assert.Equal(new[] { "93111101", "931211" }, CodesDuGroupe(da, "SAC_MCO").OrderBy(c => c, StringComparer.Ordinal));
            Assert.Equal(new[] { "932511" }, CodesDuGroupe(da, "SAMT"));
            // Valid because CodesDuGroupe reads contiguous columns from Debut: Debut plus the
            // index in its list gives the column.
            int colMedecine = da.PlageCols["SAC_MCO"].Debut + CodesDuGroupe(da, "SAC_MCO").IndexOf("93111101");
            Assert.Equal("Médecine A", da.Sheet.Cells[da.LigneCodeSA - 1, colMedecine].Text);
            // Cells indices are zero-based: index 11 is sheet row 12 with the root, index 12 is
            // row 13 with the suffix.
            Assert.Equal("931111", da.Sheet.Cells[11, colMedecine].Text); // racine, ligne 12 du classeur
            Assert.Equal("01", da.Sheet.Cells[12, colMedecine].Text);   // suffixe
            Assert.False(da.Sheet.Cells[0, da.PlageCols["SAC_MCO"].Debut + 1].EntireColumn.Hidden);
            // The two SA use columns Debut and Debut + 1; the third has none and must be hidden,
            // as must the first SSR column since no SSR SA was saved.
            Assert.True(da.Sheet.Cells[0, da.PlageCols["SAC_MCO"].Debut + 2].EntireColumn.Hidden); // colonne sans SA masquée
            Assert.True(da.Sheet.Cells[0, da.PlageCols["SAC_SSR"].Debut].EntireColumn.Hidden);

            FeuilleARC sa = srv.FeuillesARC[ClasseurENCSrv.F_3_SA];
            Assert.Equal(new[] { "93111101", "931211" }, CodesDuGroupe(sa, "SAC_MCO").OrderBy(c => c, StringComparer.Ordinal));
            Assert.Equal(new[] { "932511" }, CodesDuGroupe(sa, "SAMT"));

            IWorksheet ident = (IWorksheet)srv.FeuillesARC[ClasseurENCSrv.F_0_IDENT].Sheet;
            // O7 of the identification sheet is expected to hold the establishment's FINESS.
            Assert.Equal("010000024", ident.Cells["O7"].Text);
            Assert.Equal("2017.4.1.1", srv.VersionClasseurCharge);
        }

        [Fact]
        public void Enregistrement_PuisNouvelleGeneration_RestitueLaValeurSaisie()
        {
            ClasseurENCSrv srv = new ClasseurENCSrv();
            srv.GenererClasseur(null);
            // Written straight into the sheet; after saving, a new service instance generating
            // again must restore 1234 in the same cell.
            Cellule(srv.FeuillesARC[ClasseurENCSrv.F_1_DA], "NBUO_MCO", "932511").Value = 1234;
            Assert.True(srv.EnregistrerClasseur());

            ClasseurENCSrv srvRelu = new ClasseurENCSrv();
            srvRelu.GenererClasseur(null);

            IRange relue = Cellule(srvRelu.FeuillesARC[ClasseurENCSrv.F_1_DA], "NBUO_MCO", "932511");
            Assert.Equal(1234d, Convert.ToDouble(relue.Value));
            // The version stored when saving must be the one of the model used at that time.
            Assert.Equal("2017.4.1.1", srvRelu.ObtenirVersionClasseur(1)); // version du modèle gardée avec le classeur en base
        }

        [Fact]
        public void ImportFichierPlat_EcritLesBonnesLignesDansLesCellulesDeverrouilleesEtRapporteLaMauvaise()
        {
            ClasseurENCSrv srv = new ClasseurENCSrv();
            // Import writes into the active sheet, which is why 1-DA is selected right after
            // generation.
            IWorkbook classeur = srv.GenererClasseur(null);
            ((IWorksheet)classeur.Sheets[ClasseurENCSrv.F_1_DA]).Select();
            string fichier = Path.Combine(_dossier, "import.txt");
            // Each line is row code;column code;value; the third row code matches no row of the
            // sheet, so only the first two lines are written.
            File.WriteAllLines(fichier, new[] { "NBUO_MCO;932511;250", "ETP_MED;93111101;3", "CODE_INCONNU;932511;7" }, Encoding.Default);

            dsControle rapport = new dsControle();
            srv.Importer("TEXT", fichier, ref rapport);

            FeuilleARC da = srv.FeuillesARC[ClasseurENCSrv.F_1_DA];
            Assert.Equal(250d, Convert.ToDouble(Cellule(da, "NBUO_MCO", "932511").Value));
            Assert.Equal(3d, Convert.ToDouble(Cellule(da, "ETP_MED", "93111101").Value));
            dsControle.ERREURRow erreur = rapport.ERREUR.Rows.Cast<dsControle.ERREURRow>().Single();
            Assert.Equal("C102", erreur.CodeControle);
            // NumeroLigne counts file lines from 1, so the unknown code on the third line reports
            // 3.
            Assert.Equal(3, erreur.NumeroLigne);
        }

        /// <summary>
        /// Import d'un autre classeur ARCAnH (enregistré par « Exporter vers Excel ») dont une cellule de saisie porte un texte
        /// avec un E majuscule : la ligne est signalée, les autres valeurs sont importées
        /// </summary>
        [Fact]
        public void ImportClasseur_TexteAvecUnEDansUneCelluleNumerique_SignaleSansArreterLImport()
        {
            ClasseurENCSrv source = new ClasseurENCSrv();
            IWorkbook classeurSource = source.GenererClasseur(null);
            Cellule(source.FeuillesARC[ClasseurENCSrv.F_2_PCE], "6021", "MONTANT").Value = 100;
            // A text in a numeric input cell of the source: the import must report it once as C106
            // yet still bring over the 100 of row 6021.
            Cellule(source.FeuillesARC[ClasseurENCSrv.F_2_PCE], "6061", "MONTANT").Value = "En attente";
            string fichier = Path.Combine(_dossier, "export.xlsx");
            classeurSource.SaveAs(fichier, FileFormat.OpenXMLWorkbook);

            ClasseurENCSrv srv = new ClasseurENCSrv();
            srv.GenererClasseur(null);
            dsControle rapport = new dsControle();
            srv.Importer("EXCEL", fichier, ref rapport);

            Assert.Equal(100d, Convert.ToDouble(Cellule(srv.FeuillesARC[ClasseurENCSrv.F_2_PCE], "6021", "MONTANT").Value));
            Assert.Equal("C106", rapport.ERREUR.Rows.Cast<dsControle.ERREURRow>().Single().CodeControle);
        }

        /// <summary>
        /// Modèle dont 2-PCE porte une cellule en pourcentage (6021), une cellule texte à liste de valeurs (6061) et une cellule
        /// numérique à validation (611) : deux lignes pour la même cellule en pourcentage s'additionnent, une valeur de la liste
        /// est acceptée, un texte refusé laisse la valeur déjà saisie
        /// </summary>
        [Fact]
        public void ImportFichierPlat_PourcentagesCumulesEtCellulesAValidation()
        {
            ClasseurENCSrv srv = new ClasseurENCSrv();
            string modele = Path.Combine(_dossier, "modele.xlsx");
            // Copies the delivered model with EPPlus, giving K10 a percent format, K11 a text
            // format with an Oui/Non list and K12 a decimal validation between 0 and 1000000;
            // Cellule later reaches them through rows 6021, 6061 and 611.
            using (ExcelPackage paquet = new ExcelPackage(new FileInfo(ClasseurBaseSrv.CheminModele)))
            {
                ExcelWorksheet pce = paquet.Workbook.Worksheets[ClasseurENCSrv.F_2_PCE];
                pce.Cells["K10"].Style.Numberformat.Format = "0%";
                pce.Cells["K11"].Style.Numberformat.Format = "@";
                var liste = pce.DataValidations.AddListValidation("K11");
                liste.Formula.Values.Add("Oui");
                liste.Formula.Values.Add("Non");
                var montant = pce.DataValidations.AddDecimalValidation("K12");
                montant.Operator = ExcelDataValidationOperator.between;
                montant.Formula.Value = 0;
                montant.Formula2.Value = 1000000;
                paquet.SaveAs(new FileInfo(modele));
            }
            // Must be set before GenererClasseur so the modified copy is loaded; the constructor
            // of the next test clears it.
            Etat.FichierModeleSurcharge = new FileInfo(modele);
            IWorkbook classeur = srv.GenererClasseur(null);
            ((IWorksheet)classeur.Sheets[ClasseurENCSrv.F_2_PCE]).Select();
            FeuilleARC f = srv.FeuillesARC[ClasseurENCSrv.F_2_PCE];
            // Prefilled so the refused line can be shown to leave the earlier value in place.
            Cellule(f, "611", "MONTANT").Value = 42;
            string fichier = Path.Combine(_dossier, "import.txt");
            // The percent cell receives 10 then 20: each is read as a percentage and they add up,
            // 0.1 + 0.2 = 0.3; abc fails the decimal validation of row 611.
            File.WriteAllLines(fichier, new[] { "6021;MONTANT;10", "6021;MONTANT;20", "6061;MONTANT;Non", "611;MONTANT;abc" }, Encoding.Default);

            dsControle rapport = new dsControle();
            srv.Importer("TEXT", fichier, ref rapport);

            // Compared to 10 decimal places because 0.1 + 0.2 is not exactly 0.3 as a double.
            Assert.Equal(0.3d, Convert.ToDouble(Cellule(f, "6021", "MONTANT").Value), 10);
            Assert.Equal("Non", Cellule(f, "6061", "MONTANT").Text);
            Assert.Equal(42d, Convert.ToDouble(Cellule(f, "611", "MONTANT").Value));
        }

        /// <summary>
        /// Fermer l'écran du classeur sans modification rend le verrou du jeu de classeurs
        /// </summary>
        [Fact]
        public void EcranClasseur_FermetureSansModification_RendLeVerrou()
        {
            ClasseurENCSrv srv = new ClasseurENCSrv();
            IWorkbook classeur = srv.GenererClasseur(null);
            // Showing then closing with no change must leave the workbook set without a lock once
            // the form is disposed.
            using (frmClasseur ecran = new frmClasseur(classeur, srv))
            {
                ecran.Show();
                ecran.Close();
            }
            Assert.False(classeur.WorkbookSet.HasLock);
        }

        /// <summary>
        /// Un modèle choisi par l'utilisateur avec un onglet de sommaire : sur cet onglet, Importer et Supprimer sont inactifs.
        /// </summary>
        [Fact]
        public void OngletDuSommaire_BoutonsImporterEtSupprimerInactifs()
        {
            string modele = Path.Combine(_dossier, "modele_sommaire.xlsx");
            using (ExcelPackage paquet = new ExcelPackage(new FileInfo(ClasseurBaseSrv.CheminModele)))
            {
                // Adds a Sommaire sheet to a copy of the model, then points Etat at that copy.
                paquet.Workbook.Worksheets.Add("Sommaire");
                paquet.SaveAs(new FileInfo(modele));
            }
            Etat.FichierModeleSurcharge = new FileInfo(modele);

            // The button states are read with the Sommaire sheet selected just after generation.
            ClasseurENCSrv srv = new ClasseurENCSrv();
            ((IWorksheet)srv.GenererClasseur(null).Sheets["Sommaire"]).Select();

            Assert.False(srv.BoutonImporterActif);
            Assert.False(srv.BoutonSupprimerActif);
        }
    }
}
