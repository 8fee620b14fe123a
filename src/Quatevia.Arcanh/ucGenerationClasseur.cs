/*
 * Checks that the selected establishment has the sections its activity types require, then lets
 * the user generate the accounting workbook and open it in a modal dialog. Load sets Enabled and
 * CadreInactif, so the other buttons are usable only after those checks pass. The remaining
 * handlers delete workbooks, export the entered data to a chosen folder, and import or remove a
 * temporary override template. State is shared through the static Etat: the current Etablissement,
 * the override template directory, and FichierModeleSurcharge, which Load, import and removal all
 * read or write.
 */
using System;
using System.Windows.Forms;
using Quatevia.Outils.Forms;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.Arcanh.Domaine;

namespace Quatevia.Arcanh
{
    public partial class ucGenerationClasseur : Quatevia.ArcanhBase.IHM.cadreBase
    {
        public ucGenerationClasseur()
        {
            InitializeComponent();
        }

        private void btGenerer_Click(object sender, EventArgs e)
        {
            // Holding Ctrl+Shift while clicking opens a reset prompt. Yes passes null to delete
            // every workbook, No deletes only the current establishment's workbook, and Cancel
            // deletes nothing. In all three cases generation still runs afterwards.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control && (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                DialogResult vResult = MessageBox.Show("Vous avez maintenu les touches Controles et Shift. Voulez-vous réinitialiser les classeurs existants ? \n - Oui pour supprimer tous les classeurs \n - Non pour supprimer que le classeur de l'établissement en cours", "Reinitialisation du classeur", MessageBoxButtons.YesNoCancel);
                if (vResult == DialogResult.Yes)
                {
                    new ClasseurBaseSrv().SupprimerClasseurs(null);
                }
                if (vResult == DialogResult.No)
                {
                    new ClasseurBaseSrv().SupprimerClasseurs(Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id);
                }
            }
            // The parent form is disabled for the whole generation and restored in the finally
            // block, whether the generation succeeds or fails.
            ParentForm.Enabled = false;
            ParentForm.Cursor = Cursors.AppStarting;

            // The balloon is declared outside the try so the finally block can still close it if
            // an exception occurs before it is closed normally.
            SpeechBalloon mWork = null;

            try
            {
                Quatevia.ArcanhBase.IHM.ucProgression mProgress = new Quatevia.ArcanhBase.IHM.ucProgression();
                mWork = SpeechBalloon.StartInfo("Génération du classeur...", mProgress, ParentForm);
                mWork.HorizAlign = HorizAlignment.Center;
                mWork.VertAlign = VertAlignment.Center;
                mWork.CanBeClosed = false;
                if (!System.Diagnostics.Debugger.IsAttached)
                {
                    mWork.Blend();
                }
                ClasseurENCSrv mClasseurSrv = new ClasseurENCSrv();
                // GenererClasseur reports progress through the callback as total steps, current
                // step and a message, which are forwarded to the progress control. The dialog
                // receives both the generated result and the same service instance.
                Quatevia.ArcanhBase.IHM.frmClasseur mFrmClasseur = new Quatevia.ArcanhBase.IHM.frmClasseur(mClasseurSrv.GenererClasseur(delegate(int nbEtapes, int etapeEnCours, string message)
                {
                    mProgress.Progresser(nbEtapes, etapeEnCours, message);
                }), mClasseurSrv);
                // The balloon is closed and set to null before the modal dialog opens, so the
                // finally block does not close it a second time.
                mWork.Close();
                mWork = null;

                // ShowDialog blocks until the dialog is closed. A form shown modally is not
                // disposed when it closes, so Dispose is called explicitly.
                mFrmClasseur.ShowDialog(Parent);
                mFrmClasseur.Dispose();
            }
            catch (Quatevia.ArcanhBase.Common.ArcanhException err)
            {
                // For ArcanhException only the message text is shown; any other exception is
                // passed whole to the error display.
                MessageEnc.MessageError("Une erreur s'est produite à l'ouverture du classeur.", err.Message);
            }
            catch (Exception err)
            {
                MessageEnc.MessageError("Une erreur s'est produite à l'ouverture du classeur.", err);
            }
            finally
            {
                if (mWork != null)
                {
                    mWork.Close();
                }
                ParentForm.Enabled = true;
                ParentForm.Cursor = Cursors.Default;
                ParentForm.BringToFront();
                ParentForm.Activate();
            }
        }

        /// <summary>
        /// Handles the Load event of the ucGenerationClasseur control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// --------------------------------------------
		private void ucGenerationClasseur_Load(object sender, System.EventArgs e)
		{
            // Enabled starts at true. Each failed check appends a line to displayMSG and clears
            // Enabled, so every missing item is listed in one message. For example, an SSR
            // establishment with no SSR section and no SAMT métier gets two lines.
            Enabled = true;
            string displayMSG = "La génération du classeur est indisponible.\n\nPour l'activer, vous devez renseigner : \n";

            if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement != null)
            {
                if(Quatevia.ArcanhBase.Domaine.Etat.Etablissement.EncMCO==true )
                {
                    var mSAMTSrv = new SAMT_Srv();
                    var cSAMTs = mSAMTSrv.ObtenirLesSAMT();
                    if (cSAMTs.Count == 0)
                    {
                        displayMSG += " - Au moins une Section médico-techniques\n";
                        Enabled = false;
                    }
                    
                }// Uniquement pour les ENC MCO
                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.EncSSR == true)
                {
                    var mSAC_SSRSrv = new SAC_SSRSrv();
                    var cSAC_SSRs = mSAC_SSRSrv.ObtenirLesSAC_SSR();
                    if (cSAC_SSRs.Count == 0)
                    {
                        displayMSG += " - Au moins une Section d'hospitalisation SSR\n";
                        Enabled = false;
                    }
                }
             
                // SSR has a second, separate requirement: at least one SAMT métier, in addition to
                // the SSR sections checked above.
                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.EncSSR == true)
                {
                    var mSAMTMetierSrv = new SAMTMetierSrv();
                    var cSAMTMetiers = mSAMTMetierSrv.ObtenirLesSAMTMetiers();
                    if (cSAMTMetiers.Count == 0)
                    {
                        displayMSG += " - Au moins une SAMT Métier de RR\n";
                        Enabled = false;
                    }
                }
                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.EncHAD == true)
                {
                    var mSAInterSrv = new SAIntervenantSrv();
                    var cSAIntervs = mSAInterSrv.ObtenirLesSAIntervenants();
                    if (cSAIntervs.Count == 0)
                    {
                        displayMSG += " - Au moins une Section Intervenant\n";
                        Enabled = false;
                    }
                }
            }
            else
            {
                Enabled = false;
                // With no establishment selected, the accumulated text is replaced entirely and
                // the per-activity checks are skipped.
                displayMSG = "La génération du classeur est indisponible car il n'y a pas d'établissement selectionné";
            }
            if (Enabled == false)
            {
                MessageEnc.MessageInfo("Génération du classeur", displayMSG);
            }
            else
                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.EncMCO == true)
                {
                    // The MCO section check runs only when every required check passed. It is a
                    // confirmation rather than a requirement: an empty list prompts the user, and
                    // answering no disables the control.
                    var mSACMCOSrv = new SAC_MCOSrv();
                    var cSACMCOs = mSACMCOSrv.ObtenirLesSAC();
                    if (cSACMCOs.Count == 0)
                    {
                        string messageAsk = "Vous n’avez renseigné aucune Section d’hospitalisation MCO.\n" +
                                        "Est-ce conforme à votre activité MCO ?";
                        if (!MessageEnc.MessageAsk("Génération du classeur", messageAsk))
                        {
                            Enabled = false;
                        }
                    }
                }
            // CadreInactif always mirrors the final value of Enabled.
            CadreInactif = !Enabled;

            // The test group appears only when the current Windows account name, uppercased,
            // starts with "QUATEVIA".
            gbTestQuatevia.Visible = System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToUpper().StartsWith("QUATEVIA");

            var path = Quatevia.ArcanhBase.Domaine.Etat.RepFichierModeleSurcharge;
            if (System.IO.Directory.Exists(path))
            {
                // Each matching file is assigned in turn, so the last one returned by GetFiles
                // wins. If no file matches, FichierModeleSurcharge keeps whatever value it already
                // had.
                var files = System.IO.Directory.GetFiles(path, "*_QUATEVIA");
                foreach (var f in files)
                {
                    Quatevia.ArcanhBase.Domaine.Etat.FichierModeleSurcharge = new System.IO.FileInfo(f);
                }
                if (Quatevia.ArcanhBase.Domaine.Etat.FichierModeleSurcharge != null)
                {
                    txtSelectModele.Text = Quatevia.ArcanhBase.Domaine.Etat.FichierModeleSurcharge.FullName;
                }
            }

            return;
		}

        /// <summary>
        /// Deletes the current establishment's workbooks. A false return is shown as nothing to
        /// delete. This handler reads Etablissement.Id without a null check.
        /// </summary>
        private void btnSupprClasseur_Click(object sender, EventArgs e)
        {
            ClasseurENCSrv vClasseurSrv = new ClasseurENCSrv();
            if (vClasseurSrv.SupprimerClasseurs(Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id))
            {
                MessageEnc.MessageInfo("Suppr du classeur", "Le classeur a été supprimé");
            }
            else
            {
                MessageEnc.MessageInfo("Suppr du classeur", "pas de classeur à supprimer");
            }
        }

        /// <summary>
        /// Exports the entered data into the folder the user picks, then opens that folder with
        /// Process.Start. Cancelling the folder dialog does nothing, and any failure goes to
        /// AfficherErreur.
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            try
            {
                var dlgFolder = new System.Windows.Forms.FolderBrowserDialog();
                if (dlgFolder.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    ClasseurENCSrv vClasseurSrv = new ClasseurENCSrv();
                    vClasseurSrv.ExporterDonneesSaisies(dlgFolder.SelectedPath);
                    MessageEnc.MessageInfo("Export données classeur", "Les fichiers ont été générés avec succès.");

                    System.Diagnostics.Process.Start(dlgFolder.SelectedPath);
                }
            }
            catch(Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btnImporterModele_Click(object sender, EventArgs e)
        {
            var vClasseurSrv = new Quatevia.ArcanhBase.Service.ClasseurBaseSrv();

            try
            {
                var dlgFichierXls = new System.Windows.Forms.OpenFileDialog();
                dlgFichierXls.Filter = "Fichier Excel|*.xlsx";
                dlgFichierXls.Title = "Sélectionnez le classeur modèle que vous souhaitez intégrer dans le logiciel";

                // If the file dialog is cancelled, the method returns before the wait cursor is
                // set; the finally block still runs and resets the cursor.
                if (dlgFichierXls.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // The text box first shows the chosen file. After the import it is replaced by
                // FichierModeleSurcharge's path whenever the service has set it.
                txtSelectModele.Text = dlgFichierXls.FileName;

                vClasseurSrv.ImporterModeleTemporaire(dlgFichierXls.FileName);
                if (Quatevia.ArcanhBase.Domaine.Etat.FichierModeleSurcharge != null)
                {
                    txtSelectModele.Text = Quatevia.ArcanhBase.Domaine.Etat.FichierModeleSurcharge.FullName;
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                // The confirmation text tells the user that establishment workbooks were deleted
                // as part of applying the template.
                MessageEnc.MessageInfo("Modele temporaire importé", "Le fichier a été appliqué en tant que modèle.\nles classeurs établissements ont été supprimés.");
            }
            catch (Exception exp)
            {
                // On any failure the override is cleared and the text box emptied, so the screen
                // does not show a template that is not in use.
                Quatevia.ArcanhBase.Domaine.Etat.FichierModeleSurcharge = null;
                txtSelectModele.Text = "";
                AfficherErreur(exp);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }
        /// <summary>
        /// Removes the temporary template through the service and clears the displayed path,
        /// without any confirmation prompt or error handling.
        /// </summary>
        public void btnSupprModelQUATEVIA_Click(object sender, EventArgs e)
        {
            var vClasseurSrv = new Quatevia.ArcanhBase.Service.ClasseurBaseSrv();

            vClasseurSrv.SupprimerModeleTemporaire();
            txtSelectModele.Text = "";
        }
    }
}
