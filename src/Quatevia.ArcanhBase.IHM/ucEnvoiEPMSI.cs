/*
 * Hosts a control with two buttons: one sends the entered data straight to the ePMSI platform, the
 * other builds an archive in a folder the user picks. Both buttons go through
 * LancerTraitementEPMSI. It saves the entry first. For an export it then asks for a folder and
 * confirms overwriting an existing archive. It then disables the parent form, reads the PMSI
 * environment and passes the work to the TransmissionBaseSrv set through ClasseTransmission. That
 * service must be set before either button runs the work.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Properties;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Constitution d'un envoi pour la plateforme ePMSI
    /// </summary>
    /// <remarks>
    /// <para>Ce composant va transmettre les données vers la plateforme ePMSI ou constituer une archive à y déposer</para>
    /// </remarks>
    public class ucEnvoiEPMSI : cadreBase
    {
        /// <summary>
        /// Set only through ClasseTransmission and null until then; LancerTraitementEPMSI checks it
        /// after saving the entry.
        /// </summary>
        private TransmissionBaseSrv _transSrv;

        private IContainer components;
        private GroupBox groupBox1;
        private Button btEnvoyer;
        private Label label1;
        private Button btExport;
        private Label label2;
        private LinkLabel lnkParametrage;
        private PictureBox picAideTransmission;

        /// <summary>
        /// Write-only: the Transmettre button is enabled only when the service reports ePMSI
        /// transmission active, while Exporter stays enabled.
        /// </summary>
        public TransmissionBaseSrv ClasseTransmission
        {
            set
            {
                this._transSrv = value;
                btEnvoyer.Enabled = this._transSrv.TransmissionEpmsiActive;
            }
        }

        /// <summary>
        /// Fait apparaitre la popup d'aide
        /// </summary>
        ToolTip bulle = new ToolTip();

        /// <summary>
        /// Read again from ParamSrv on every run; when empty, the confirmation prompt is skipped
        /// and the empty value is passed on.
        /// </summary>
        private string _environnmentPMSI = "";

        public ucEnvoiEPMSI()
        {
            InitializeComponent();
        }

        private void btEnvoyer_Click(object sender, EventArgs e)
        {
            try
            {
                LancerTraitementEPMSI(false);
            }
            catch (Exception exp)
            {
                this.AfficherErreur(exp);
            }
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            try
            {
                LancerTraitementEPMSI(true);
            }
            catch (Exception exp)
            {
                this.AfficherErreur(exp);
            }
        }

        /// <summary>
        /// With export false, repTraitement stays null and the data goes directly to the platform;
        /// with true, it holds the chosen folder. Both the inner and outer catch hand errors to
        /// TraiterErreur.
        /// </summary>
        public void LancerTraitementEPMSI(bool export)
        {
            try
            {
                // When EnregistrerSaisie returns false, nothing else happens.
                if (EnregistrerSaisie())
                {
                    if (this._transSrv == null)
                        throw new NotImplementedException("La 'ClasseTransmission' n'est pas implémentée correctement.");

                    string repTraitement = null;

                    if (export)
                    {
                        using (FolderBrowserDialog saisieRepDest = new FolderBrowserDialog())
                        {
                            saisieRepDest.Description = "Enregistrer l'archive sous";
                            // Cancelling here, or declining the overwrite prompt below, returns
                            // before the parent form is disabled, so no restore is needed.
                            if (saisieRepDest.ShowDialog() != DialogResult.OK)
                                return;
                            repTraitement = saisieRepDest.SelectedPath;
                            //--
                            if (System.IO.File.Exists(saisieRepDest.SelectedPath + "\\" + TransmissionBaseSrv.NomFichierArchive))
                                if (false == MessageEnc.MessageAsk("Export", "Une archive existe déjà sur cet emplacement. Voulez vous continuer ?"))
                                    return;
                        }

                    }

                    //--
                    this.ParentForm.Enabled = false;
                    this.ParentForm.Cursor = Cursors.AppStarting;

                    // From here on, the finally block restores the parent form even when the
                    // service throws or the user cancels the prompt.
                    try //Finally
                    {
                        try
                        {
                            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                            _environnmentPMSI = new ParamSrv().ObtenirEnvironnementPMSI();

                            // The prompt is shown only for direct transmission with a known
                            // environment, whose name appears uppercased in the title.
                            if (!export && !string.IsNullOrEmpty(_environnmentPMSI)
                                && MessageBox.Show("Continuez ?", "Transmission sur " + _environnmentPMSI.ToUpper() + " - EPMSI", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                return;

                            // The environment is uppercased before being handed to the service,
                            // and the last argument is always null here.
                            bool succes = this._transSrv.TraiterArchiveEPMSI(repTraitement, _environnmentPMSI.ToUpper(), null);

                            this.Cursor = Cursors.Default;

                            if (succes)
                            {
                                if (!export)
                                    throw new ArcanhInfoException("La transmission s'est effectuée avec succès. Vous venez de transmettre vos données sur la plateforme.\nL'étape suivante consiste à commander un traitement sur la plateforme.", "Information");

                                // After a successful export, the destination folder is opened for
                                // the user.
                                if (export && System.IO.Directory.Exists(repTraitement))
                                    // Mono sous Linux n'ouvre pas un répertoire par Process.Start(chemin) : xdg-open s'en charge
                                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                                        System.Diagnostics.Process.Start("xdg-open", "\"" + repTraitement + "\"");
                                    else
                                    System.Diagnostics.Process.Start(repTraitement);
                            }
                        }
                        catch (Exception exTraitement)
                        {
                            TraiterErreur(exTraitement);
                        }
                    }
                    finally
                    {
                        this.ParentForm.Enabled = true;
                        this.ParentForm.Cursor = Cursors.Default;
                        this.ParentForm.BringToFront();
                        this.ParentForm.Activate();
                        this.Cursor = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Casts ParentForm to frmPrincipale, so this control must be hosted in that form type or
        /// the cast throws.
        /// </summary>
        private void lnkParametrage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ((frmPrincipale)this.ParentForm).AfficherEcranParam(true);
        }
        #region Fonction d'aide contextuelle

        /// <summary>
        /// The help icon starts hidden, so this handler runs only once it is made visible.
        /// </summary>
        private void picAideTransmission_Click(object sender, EventArgs e)
        {
            // Fait apparaitre la popup d'aide pendant 10 secondes
            int millisecondes = 10000;
            // Shows the text registered on bulle for the icon, for 10000 ms, which is 10 seconds.
            bulle.Show(bulle.GetToolTip(picAideTransmission), picAideTransmission, millisecondes);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two explanatory labels side by side above the Transmettre and Exporter buttons,
        /// with the settings link and hidden help icon along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucEnvoiEPMSI));
            this.groupBox1 = new GroupBox();
            this.picAideTransmission = new PictureBox();
            this.lnkParametrage = new LinkLabel();
            this.btExport = new Button();
            this.label2 = new Label();
            this.btEnvoyer = new Button();
            this.label1 = new Label();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.picAideTransmission)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.picAideTransmission);
            this.groupBox1.Controls.Add(this.lnkParametrage);
            this.groupBox1.Controls.Add(this.btExport);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btEnvoyer);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(0, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(563, 208);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Envoi vers la plateforme";
            // 
            // picAideTransmission
            // 
            this.picAideTransmission.Image = ((Image)(resources.GetObject("picAideTransmission.Image")));
            this.picAideTransmission.Location = new Point(235, 176);
            this.picAideTransmission.Name = "picAideTransmission";
            this.picAideTransmission.Size = new Size(17, 16);
            this.picAideTransmission.TabIndex = 120;
            this.picAideTransmission.TabStop = false;
            this.picAideTransmission.Visible = false;
            this.picAideTransmission.Click += new EventHandler(this.picAideTransmission_Click);
            // 
            // lnkParametrage
            // 
            this.lnkParametrage.AutoSize = true;
            this.lnkParametrage.Location = new Point(6, 179);
            this.lnkParametrage.Name = "lnkParametrage";
            this.lnkParametrage.Size = new Size(223, 13);
            this.lnkParametrage.TabIndex = 3;
            this.lnkParametrage.TabStop = true;
            this.lnkParametrage.Text = "Paramétrage de connexion à la plateforme...";
            this.lnkParametrage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkParametrage_LinkClicked);
            // 
            // btExport
            // 
            this.btExport.Location = new Point(382, 143);
            this.btExport.Name = "btExport";
            this.btExport.Size = new Size(75, 23);
            this.btExport.TabIndex = 4;
            this.btExport.Text = "E&xporter";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new EventHandler(this.btExport_Click);
            // 
            // label2
            // 
            this.label2.BackColor = Color.White;
            this.label2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.MidnightBlue;
            this.label2.Location = new Point(282, 24);
            this.label2.Name = "label2";
            this.label2.Padding = new Padding(8);
            this.label2.Size = new Size(274, 116);
            this.label2.TabIndex = 3;
            this.label2.Text = "Cliquez sur ce bouton pour constituer\r\nune archive destinée à etre déposée sur la plateforme.\r\nCette fonctionnalité est utile pour les postes n'ayant pas d'accès direct à Internet";
            this.label2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btEnvoyer
            // 
            this.btEnvoyer.Location = new Point(86, 143);
            this.btEnvoyer.Name = "btEnvoyer";
            this.btEnvoyer.Size = new Size(75, 23);
            this.btEnvoyer.TabIndex = 2;
            this.btEnvoyer.Text = "&Transmettre";
            this.btEnvoyer.UseVisualStyleBackColor = true;
            this.btEnvoyer.Click += new EventHandler(this.btEnvoyer_Click);
            // 
            // label1
            // 
            this.label1.BackColor = Color.White;
            this.label1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.MidnightBlue;
            this.label1.Location = new Point(12, 24);
            this.label1.Name = "label1";
            this.label1.Padding = new Padding(8);
            this.label1.Size = new Size(264, 116);
            this.label1.TabIndex = 1;
            this.label1.Text = "Cliquez sur ce bouton pour transmettre les\r\ninformations saisies dans Arcanh vers la\r\nplateforme de l'QUATEVIA";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ucEnvoiEPMSI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ucEnvoiEPMSI";
            this.Size = new Size(567, 214);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.picAideTransmission)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
