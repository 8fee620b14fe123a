using Quatevia.ArcanhBase.IHM;

namespace Quatevia.ArcanhBase.IHM
{
    partial class frmClasseur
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

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClasseur));
            this.panelClasseur = new System.Windows.Forms.Panel();
            this.btImportImmo = new System.Windows.Forms.Button();
            this.formulaBar2 = new SpreadsheetGear.Windows.Forms.FormulaBar();
            this.cbZoom = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btSuppr = new System.Windows.Forms.Button();
            this.btQuitter = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.btFigerVolet = new System.Windows.Forms.Button();
            this.btEnregistrer = new System.Windows.Forms.Button();
            this.btExportExcel = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.wbView = new SpreadsheetGear.Windows.Forms.WorkbookView();
            this.btImporterClasseur = new System.Windows.Forms.Button();
            this.cbListeOnglets = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelClasseur.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelClasseur
            // 
            this.panelClasseur.BackColor = System.Drawing.Color.Transparent;
            this.panelClasseur.Controls.Add(this.btImportImmo);
            this.panelClasseur.Controls.Add(this.formulaBar2);
            this.panelClasseur.Controls.Add(this.cbZoom);
            this.panelClasseur.Controls.Add(this.label2);
            this.panelClasseur.Controls.Add(this.btSuppr);
            this.panelClasseur.Controls.Add(this.btQuitter);
            this.panelClasseur.Controls.Add(this.btImporter);
            this.panelClasseur.Controls.Add(this.btFigerVolet);
            this.panelClasseur.Controls.Add(this.btEnregistrer);
            this.panelClasseur.Controls.Add(this.btExportExcel);
            this.panelClasseur.Controls.Add(this.statusStrip1);
            this.panelClasseur.Controls.Add(this.wbView);
            this.panelClasseur.Controls.Add(this.btImporterClasseur);
            this.panelClasseur.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClasseur.Location = new System.Drawing.Point(0, 0);
            this.panelClasseur.Name = "panelClasseur";
            this.panelClasseur.Size = new System.Drawing.Size(934, 718);
            this.panelClasseur.TabIndex = 9;
            // 
            // btImportImmo
            // 
            this.btImportImmo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btImportImmo.Image = ((System.Drawing.Image)(resources.GetObject("btImportImmo.Image")));
            this.btImportImmo.Location = new System.Drawing.Point(584, 0);
            this.btImportImmo.Name = "btImportImmo";
            this.btImportImmo.Size = new System.Drawing.Size(39, 30);
            this.btImportImmo.TabIndex = 22;
            this.btImportImmo.UseVisualStyleBackColor = true;
            this.btImportImmo.Click += new System.EventHandler(this.btImportImmo_Click);
            // 
            // formulaBar2
            // 
            this.formulaBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.formulaBar2.Location = new System.Drawing.Point(3, 30);
            this.formulaBar2.Name = "formulaBar2";
            this.formulaBar2.Size = new System.Drawing.Size(931, 27);
            this.formulaBar2.TabIndex = 21;
            this.formulaBar2.TabStop = false;
            // 
            // cbZoom
            // 
            this.cbZoom.DropDownHeight = 212;
            this.cbZoom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbZoom.FormattingEnabled = true;
            this.cbZoom.IntegralHeight = false;
            this.cbZoom.Items.AddRange(new object[] {
            "50%",
            "70%",
            "85%",
            "100%",
            "115%",
            "130%",
            "150%"});
            this.cbZoom.Location = new System.Drawing.Point(373, 3);
            this.cbZoom.Name = "cbZoom";
            this.cbZoom.Size = new System.Drawing.Size(58, 21);
            this.cbZoom.TabIndex = 19;
            this.cbZoom.SelectedValueChanged += new System.EventHandler(this.cbZoom_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(338, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Zoom : ";
            // 
            // btSuppr
            // 
            this.btSuppr.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btSuppr.Image = ((System.Drawing.Image)(resources.GetObject("btSuppr.Image")));
            this.btSuppr.Location = new System.Drawing.Point(494, 0);
            this.btSuppr.Name = "btSuppr";
            this.btSuppr.Size = new System.Drawing.Size(39, 30);
            this.btSuppr.TabIndex = 18;
            this.btSuppr.UseVisualStyleBackColor = true;
            this.btSuppr.Click += new System.EventHandler(this.btSuppr_Click);
            // 
            // btQuitter
            // 
            this.btQuitter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btQuitter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btQuitter.Location = new System.Drawing.Point(854, 3);
            this.btQuitter.Name = "btQuitter";
            this.btQuitter.Size = new System.Drawing.Size(77, 24);
            this.btQuitter.TabIndex = 17;
            this.btQuitter.Text = "Quitter";
            this.btQuitter.UseVisualStyleBackColor = true;
            this.btQuitter.Click += new System.EventHandler(this.btQuitter_Click);
            // 
            // btImporter
            // 
            this.btImporter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btImporter.Image = global::Quatevia.ArcanhBase.Properties.Resources.document_into;
            this.btImporter.Location = new System.Drawing.Point(539, 0);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(39, 30);
            this.btImporter.TabIndex = 16;
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // btFigerVolet
            // 
            this.btFigerVolet.Image = global::Quatevia.ArcanhBase.Properties.Resources.FigerVolet;
            this.btFigerVolet.Location = new System.Drawing.Point(437, 0);
            this.btFigerVolet.Name = "btFigerVolet";
            this.btFigerVolet.Size = new System.Drawing.Size(39, 30);
            this.btFigerVolet.TabIndex = 15;
            this.btFigerVolet.UseVisualStyleBackColor = true;
            this.btFigerVolet.Click += new System.EventHandler(this.btnFigerVolet_Click);
            // 
            // btEnregistrer
            // 
            this.btEnregistrer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btEnregistrer.AutoSize = true;
            this.btEnregistrer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btEnregistrer.Location = new System.Drawing.Point(760, 3);
            this.btEnregistrer.Name = "btEnregistrer";
            this.btEnregistrer.Size = new System.Drawing.Size(77, 24);
            this.btEnregistrer.TabIndex = 14;
            this.btEnregistrer.Text = "Enregistrer";
            this.btEnregistrer.UseVisualStyleBackColor = true;
            this.btEnregistrer.Click += new System.EventHandler(this.btEnregistrer_Click);
            // 
            // btExportExcel
            // 
            this.btExportExcel.Image = global::Quatevia.ArcanhBase.Properties.Resources.Excel_export;
            this.btExportExcel.Location = new System.Drawing.Point(654, 0);
            this.btExportExcel.Name = "btExportExcel";
            this.btExportExcel.Size = new System.Drawing.Size(39, 30);
            this.btExportExcel.TabIndex = 13;
            this.btExportExcel.UseVisualStyleBackColor = true;
            this.btExportExcel.Click += new System.EventHandler(this.btnEnregistrerExcel_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 701);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(934, 17);
            this.statusStrip1.TabIndex = 2;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 12);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(57, 12);
            this.toolStripStatusLabel2.Text = "Somme : ";
            // 
            // wbView
            // 
            this.wbView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wbView.FormulaBar = this.formulaBar2;
            this.wbView.Location = new System.Drawing.Point(0, 55);
            this.wbView.Name = "wbView";
            this.wbView.Size = new System.Drawing.Size(934, 649);
            this.wbView.TabIndex = 1;
            this.wbView.WorkbookSetState = resources.GetString("wbView.WorkbookSetState");
            this.wbView.ActiveTabChanged += new SpreadsheetGear.Windows.Forms.ActiveTabChangedEventHandler(this.wbView_ActiveTabChanged);
            this.wbView.CellBeginEdit += new SpreadsheetGear.Windows.Forms.CellBeginEditEventHandler(this.wbView_CellBeginEdit);
            this.wbView.CellEndEdit += new SpreadsheetGear.Windows.Forms.CellEndEditEventHandler(this.wbView_CellEndEdit);
            this.wbView.RangeSelectionChanged += new SpreadsheetGear.Windows.Forms.RangeSelectionChangedEventHandler(this.wbView_RangeSelectionChanged);
            this.wbView.ShowError += new SpreadsheetGear.Windows.Forms.ShowErrorEventHandler(this.wbView_ShowError);
            this.wbView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wbView_KeyDown);
            // 
            // btImporterClasseur
            // 
            this.btImporterClasseur.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btImporterClasseur.Image = ((System.Drawing.Image)(resources.GetObject("btImporterClasseur.Image")));
            this.btImporterClasseur.Location = new System.Drawing.Point(699, 0);
            this.btImporterClasseur.Name = "btImporterClasseur";
            this.btImporterClasseur.Size = new System.Drawing.Size(39, 30);
            this.btImporterClasseur.TabIndex = 20;
            this.btImporterClasseur.UseVisualStyleBackColor = true;
            this.btImporterClasseur.Click += new System.EventHandler(this.btImporterClasseur_Click);
            // 
            // cbListeOnglets
            // 
            this.cbListeOnglets.DropDownHeight = 212;
            this.cbListeOnglets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbListeOnglets.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbListeOnglets.FormattingEnabled = true;
            this.cbListeOnglets.IntegralHeight = false;
            this.cbListeOnglets.Location = new System.Drawing.Point(52, 3);
            this.cbListeOnglets.Name = "cbListeOnglets";
            this.cbListeOnglets.Size = new System.Drawing.Size(280, 21);
            this.cbListeOnglets.TabIndex = 16;
            this.cbListeOnglets.SelectedIndexChanged += new System.EventHandler(this.cbListeOnglets_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Onglet";
            // 
            // frmClasseur
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.BackgroundImage = global::Quatevia.ArcanhBase.Properties.Resources.BackColor;
            this.ClientSize = new System.Drawing.Size(934, 718);
            this.Controls.Add(this.cbListeOnglets);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelClasseur);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmClasseur";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Saisie comptable";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmClasseur_FormClosing);
            this.panelClasseur.ResumeLayout(false);
            this.panelClasseur.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region composants de la form
        //---------------------------------------------------------------------------

        private System.Windows.Forms.Panel panelClasseur;
        private SpreadsheetGear.Windows.Forms.WorkbookView wbView;
        private System.Windows.Forms.ComboBox cbListeOnglets;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.Button btFigerVolet;
        private System.Windows.Forms.Button btEnregistrer;
        private System.Windows.Forms.Button btExportExcel;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btQuitter;
        private System.Windows.Forms.Button btSuppr;
        private SpreadsheetGear.Windows.Forms.FormulaBar formulaBar1;
        private System.Windows.Forms.ComboBox cbZoom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btImporterClasseur;
        private SpreadsheetGear.Windows.Forms.FormulaBar formulaBar2;
        private System.Windows.Forms.Button btImportImmo;

        //---------------------------------------------------------------------------
        #endregion
    }
}
