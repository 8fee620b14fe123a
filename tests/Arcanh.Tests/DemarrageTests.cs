using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quatevia.Arcanh;
using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Xunit;

namespace Arcanh.Tests
{
    /// <summary>
    /// Démarrage : la routine d'initialisation de la base passée à frmPrincipale.
    /// </summary>
    [Collection("Etat")]
    public class DemarrageTests : BaseTemporaire
    {
        public DemarrageTests()
        {
            // Version string matching the one the generated workbook is expected to carry.
            Etat.VersionProduit = "2017.4.1.1";
        }

        [Fact]
        public void RoutineInit_RestaureLEtablissementCourantEnregistre()
        {
            EtablissementSrv srv = new EtablissementSrv();
            srv.Enregistrer(new EtablissementENC { Finess = "010000024", RaisonSociale = "CH de Bourg", Annee = 2017, SanitaireMCO = true, EncMCO = true });
            srv.Enregistrer(new EtablissementENC { Finess = "020000015", RaisonSociale = "CH de Laon", Annee = 2017, SanitaireSSR = true, EncSSR = true });
            // Same Finess in two years. The stored key Finess_Annee must select the 2018 record,
            // not the first match on Finess.
            srv.Enregistrer(new EtablissementENC { Finess = "020000015", RaisonSociale = "CH de Laon", Annee = 2018, SanitaireSSR = true, EncSSR = true });
            // Key format: Finess, underscore, year.
            new ParamSrv().EnregistrerFinessEtabCourant("020000015_2018");

            // étape de la routine d'initialisation (Program.InitialiserBase) qui suit le patch de la base :
            // le patch lit la version de l'assemblage d'entrée, absent sous l'hôte de test
            Program.RestaurerEtablissementCourant();

            Assert.NotNull(Etat.Etablissement);
            Assert.Equal("020000015", Etat.Etablissement.Finess);
            Assert.Equal(2018, Etat.Etablissement.Annee);
        }

        /// <summary>
        /// Paramétrage : nouveau répertoire de travail et déplacement du fichier de données vers le fichier de ce répertoire,
        /// qui est le fichier actuel au moment du déplacement (la copie d'un fichier sur lui-même le vide) : refusé
        /// </summary>
        [Fact]
        public void Parametrage_NouveauRepertoireEtDeplacementSurSonFichier_EstRefuse()
        {
            Etat.Nom_Fic_INI = "ArcanhENC.ini";
            string repertoire = Path.Combine(_dossier, "travail2");
            using (frmParam frm = new frmParam(null, false))
            {
                frm.Show();
                frm.Controls[0].Controls.OfType<TextBox>().Single().Text = repertoire;
                frm.Controls[1].Controls.OfType<RadioButton>().Single(r => r.Text.StartsWith("Déplacer")).Checked = true;
                // The target is the default data file name inside the new directory.
                frm.Controls[1].Controls.OfType<TextBox>().Last().Text = Path.Combine(repertoire, FichierIni.FICHIER_BDD_DEFAUT);

                ((Button)frm.AcceptButton).PerformClick();

                // DialogResult stays None, so the form is not closed by the refused validation.
                Assert.Equal(DialogResult.None, frm.DialogResult);
                // The new directory is not even created, so the refusal happens before anything is
                // written.
                Assert.False(Directory.Exists(repertoire));
            }
        }
    }
}
