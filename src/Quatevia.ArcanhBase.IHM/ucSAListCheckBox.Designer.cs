namespace Quatevia.ArcanhBase.IHM
{
    partial class ucSAListCheckBox
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSAListCheckBox));
            this.gbListe = new System.Windows.Forms.GroupBox();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.btImporter = new System.Windows.Forms.Button();
            this.chkToutCocher = new System.Windows.Forms.CheckBox();
            this.btnImprimer = new System.Windows.Forms.Button();
            this.btValider = new System.Windows.Forms.Button();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.ListViewSA = new System.Windows.Forms.ListView();
            this.colCode = new System.Windows.Forms.ColumnHeader();
            this.colLibLong = new System.Windows.Forms.ColumnHeader();
            this.colInfoEnc = new System.Windows.Forms.ColumnHeader();
            this.colInfoRtc = new System.Windows.Forms.ColumnHeader();
            this.lblTitre = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.gbListe.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbListe
            // 
            this.gbListe.Controls.Add(this.lblInfoBulle);
            this.gbListe.Controls.Add(this.btImporter);
            this.gbListe.Controls.Add(this.chkToutCocher);
            this.gbListe.Controls.Add(this.btnImprimer);
            this.gbListe.Controls.Add(this.btValider);
            this.gbListe.Controls.Add(this.btAnnuler);
            this.gbListe.Controls.Add(this.ListViewSA);
            this.gbListe.Location = new System.Drawing.Point(0, 80);
            this.gbListe.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbListe.Name = "gbListe";
            this.gbListe.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbListe.Size = new System.Drawing.Size(1141, 616);
            this.gbListe.TabIndex = 0;
            this.gbListe.TabStop = false;
            this.gbListe.Text = "?";
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblInfoBulle.Location = new System.Drawing.Point(493, 571);
            this.lblInfoBulle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(17, 17);
            this.lblInfoBulle.TabIndex = 129;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // btImporter
            // 
            this.btImporter.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(800, 560);
            this.btImporter.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(100, 30);
            this.btImporter.TabIndex = 49;
            this.btImporter.Text = "Importer";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // chkToutCocher
            // 
            this.chkToutCocher.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkToutCocher.AutoSize = true;
            this.chkToutCocher.Location = new System.Drawing.Point(19, 559);
            this.chkToutCocher.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkToutCocher.Name = "chkToutCocher";
            this.chkToutCocher.Size = new System.Drawing.Size(105, 21);
            this.chkToutCocher.TabIndex = 48;
            this.chkToutCocher.Text = "Tout cocher";
            this.chkToutCocher.UseVisualStyleBackColor = true;
            this.chkToutCocher.CheckedChanged += new System.EventHandler(this.chkToutCocher_CheckedChanged);
            // 
            // btnImprimer
            // 
            this.btnImprimer.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnImprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnImprimer.Image = ((System.Drawing.Image)(resources.GetObject("btnImprimer.Image")));
            this.btnImprimer.Location = new System.Drawing.Point(991, 549);
            this.btnImprimer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnImprimer.Name = "btnImprimer";
            this.btnImprimer.Size = new System.Drawing.Size(60, 51);
            this.btnImprimer.TabIndex = 46;
            this.btnImprimer.UseVisualStyleBackColor = true;
            this.btnImprimer.Click += new System.EventHandler(this.btnImprimer_Click);
            // 
            // btValider
            // 
            this.btValider.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(385, 560);
            this.btValider.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(100, 30);
            this.btValider.TabIndex = 11;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(587, 560);
            this.btAnnuler.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(100, 30);
            this.btAnnuler.TabIndex = 10;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // ListViewSA
            // 
            this.ListViewSA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ListViewSA.AutoArrange = false;
            this.ListViewSA.BackColor = System.Drawing.Color.Lavender;
            this.ListViewSA.CheckBoxes = true;
            this.ListViewSA.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCode,
            this.colLibLong,
            this.colInfoEnc,
            this.colInfoRtc});
            this.ListViewSA.FullRowSelect = true;
            this.ListViewSA.Location = new System.Drawing.Point(8, 26);
            this.ListViewSA.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ListViewSA.MultiSelect = false;
            this.ListViewSA.Name = "ListViewSA";
            this.ListViewSA.ShowItemToolTips = true;
            this.ListViewSA.Size = new System.Drawing.Size(1100, 522);
            this.ListViewSA.TabIndex = 9;
            this.ListViewSA.UseCompatibleStateImageBehavior = false;
            this.ListViewSA.View = System.Windows.Forms.View.Details;
            this.ListViewSA.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewSA_ColumnClick);
            this.ListViewSA.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.ListViewSA_ColumnWidthChanging);
            this.ListViewSA.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.ListViewSA_ItemChecked);
            // 
            // colCode
            // 
            this.colCode.Text = "Code";
            // 
            // colLibLong
            // 
            this.colLibLong.Text = "Libellé";
            this.colLibLong.Width = 484;
            // 
            // colInfoEnc
            // 
            this.colInfoEnc.Text = "Imputation dans le classeur Arcanh";
            this.colInfoEnc.Width = 250;
            // 
            // colInfoRtc
            // 
            this.colInfoRtc.Text = "Imputation dans RTC";
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(1145, 41);
            this.lblTitre.TabIndex = 5;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(33, 41);
            this.lblInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(94, 17);
            this.lblInfo.TabIndex = 6;
            this.lblInfo.Text = "InfoEventuelle";
            // 
            // ucSAListCheckBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.gbListe);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ucSAListCheckBox";
            this.Size = new System.Drawing.Size(1145, 700);
            this.Load += new System.EventHandler(this.ucSAListCheckBox_Load);
            this.gbListe.ResumeLayout(false);
            this.gbListe.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbListe;
        private System.Windows.Forms.ListView ListViewSA;
        private System.Windows.Forms.Button btValider;
        private System.Windows.Forms.Button btAnnuler;
        private System.Windows.Forms.ColumnHeader colCode;
        private System.Windows.Forms.ColumnHeader colLibLong;
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.Button btnImprimer;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.CheckBox chkToutCocher;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.ColumnHeader colInfoEnc;
        private System.Windows.Forms.ColumnHeader colInfoRtc;
        private System.Windows.Forms.Label lblInfoBulle;
    }
}
