/*
 * Adds an Aramis export to the base e-PMSI send screen. The constructor hands a TransmissionENCSrv
 * to the base class as ClasseTransmission and keeps the same instance for the export, so sending
 * and exporting use one service. The click handler saves the current input, asks for a folder and
 * calls ExporterVersAramis, then reports the created file name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.IHM;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// Transmission ENC : l'envoi e-PMSI de la bibliothèque de base avec le service de transmission ENC,
    /// et l'export des SA vers Aramis
    /// </summary>
    public class ucEnvoiEPMSI_ENC : ucEnvoiEPMSI
    {
        private TransmissionENCSrv _transENCSrv;

        private GroupBox gbAramis;
        private Label lblAramis;
        private Button btExportAramis;

        public ucEnvoiEPMSI_ENC()
        {
            InitializeComponent();

            _transENCSrv = new TransmissionENCSrv();
            ClasseTransmission = _transENCSrv;
        }

        private void btExportAramis_Click(object sender, EventArgs e)
        {
            try
            {
                // If saving the input fails, nothing is exported and no folder is asked for.
                if (EnregistrerSaisie())
                {
                    FolderBrowserDialog saisieRepDest = new FolderBrowserDialog();
                    saisieRepDest.Description = "Enregistrer l'export vers Aramis sous";
                    if (saisieRepDest.ShowDialog() != DialogResult.OK)
                        return;

                    Cursor.Current = Cursors.WaitCursor;
                    FileInfo fichierExport = _transENCSrv.ExporterVersAramis(saisieRepDest.SelectedPath, null);
                    Cursor.Current = Cursors.Default;

                    MessageEnc.MessageInfo("Export vers Aramis", "Le fichier « " + fichierExport.Name + " » a été créé dans le répertoire :\n" + saisieRepDest.SelectedPath);
                }
            }
            catch (Exception ex)
            {
                // Restores the cursor here too, because an exception from ExporterVersAramis skips
                // the reset after the call.
                Cursor.Current = Cursors.Default;
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// The new group is placed 6 pixels below the lowest control already in Controls, which the
        /// base constructor has created by the time this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbAramis = new GroupBox();
            this.lblAramis = new Label();
            this.btExportAramis = new Button();
            this.gbAramis.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAramis
            // 
            this.gbAramis.Controls.Add(this.lblAramis);
            this.gbAramis.Controls.Add(this.btExportAramis);
            // sous le cadre d'envoi de la classe de base (dont la taille dépend de la mise à l'échelle)
            int basCadreEnvoi = 0;
            foreach (Control c in this.Controls)
                basCadreEnvoi = Math.Max(basCadreEnvoi, c.Bottom);
            this.gbAramis.Location = new Point(0, basCadreEnvoi + 6);
            this.gbAramis.Name = "gbAramis";
            this.gbAramis.Size = new Size(563, 110);
            this.gbAramis.TabStop = false;
            this.gbAramis.Text = "Export vers Aramis";
            // 
            // lblAramis
            // 
            this.lblAramis.BackColor = Color.White;
            this.lblAramis.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblAramis.ForeColor = Color.MidnightBlue;
            this.lblAramis.Location = new Point(12, 24);
            this.lblAramis.Name = "lblAramis";
            this.lblAramis.Padding = new Padding(8);
            this.lblAramis.Size = new Size(364, 70);
            this.lblAramis.Text = "Cliquez sur ce bouton pour constituer le fichier des SA\r\ndestiné à Aramis (SA_ARCAnH_<FINESS>_<année>.zip)\r\nà partir du classeur enregistré.";
            this.lblAramis.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btExportAramis
            // 
            this.btExportAramis.Location = new Point(382, 47);
            this.btExportAramis.Name = "btExportAramis";
            this.btExportAramis.Size = new Size(130, 23);
            this.btExportAramis.Text = "Exporter vers &Aramis";
            this.btExportAramis.UseVisualStyleBackColor = true;
            this.btExportAramis.Click += new EventHandler(this.btExportAramis_Click);
            // 
            // ucEnvoiEPMSI_ENC
            // 
            this.Controls.Add(this.gbAramis);
            this.Name = "ucEnvoiEPMSI_ENC";
            this.gbAramis.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
