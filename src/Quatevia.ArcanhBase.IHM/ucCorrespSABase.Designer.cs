namespace Quatevia.ArcanhBase.IHM
{
    partial class ucCorrespSABase
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Composant Windows Form

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCorrespSABase));
            this.btValider = new System.Windows.Forms.Button();
            this.lblTitre = new System.Windows.Forms.Label();
            this.gbListe = new System.Windows.Forms.GroupBox();
            this.btRéinit = new System.Windows.Forms.Button();
            this.grCorresp = new System.Windows.Forms.DataGridView();
            this.colSA_AA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSA_AA_Lib = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSA_NA = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colSA_NA_Lib = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.btAjouter = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.gbImport = new System.Windows.Forms.GroupBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.gbListeSectionRestante = new System.Windows.Forms.GroupBox();
            this.lbSectionRestante = new System.Windows.Forms.ListBox();
            this.gbListe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grCorresp)).BeginInit();
            this.gbImport.SuspendLayout();
            this.gbListeSectionRestante.SuspendLayout();
            this.SuspendLayout();
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(256, 407);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(187, 37);
            this.btValider.TabIndex = 32;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(843, 31);
            this.lblTitre.TabIndex = 54;
            this.lblTitre.Text = "Correspondance entre ancien numéro – nouveau numéro de l’arbre analytique";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbListe
            // 
            this.gbListe.BackColor = System.Drawing.Color.Transparent;
            this.gbListe.Controls.Add(this.btRéinit);
            this.gbListe.Controls.Add(this.grCorresp);
            this.gbListe.Controls.Add(this.btSupprimer);
            this.gbListe.Controls.Add(this.btAjouter);
            this.gbListe.Controls.Add(this.btValider);
            this.gbListe.Location = new System.Drawing.Point(3, 97);
            this.gbListe.Name = "gbListe";
            this.gbListe.Size = new System.Drawing.Size(698, 458);
            this.gbListe.TabIndex = 55;
            this.gbListe.TabStop = false;
            // 
            // btRéinit
            // 
            this.btRéinit.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btRéinit.Location = new System.Drawing.Point(483, 370);
            this.btRéinit.Name = "btRéinit";
            this.btRéinit.Size = new System.Drawing.Size(187, 23);
            this.btRéinit.TabIndex = 106;
            this.btRéinit.Text = "Tout Réinitialiser";
            this.btRéinit.UseVisualStyleBackColor = true;
            this.btRéinit.Click += new System.EventHandler(this.btRéinit_Click);
            // 
            // grCorresp
            // 
            this.grCorresp.AllowUserToAddRows = false;
            this.grCorresp.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.PowderBlue;
            this.grCorresp.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.grCorresp.BackgroundColor = System.Drawing.Color.Lavender;
            this.grCorresp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grCorresp.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.PowderBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grCorresp.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grCorresp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grCorresp.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSA_AA,
            this.colSA_AA_Lib,
            this.colSA_NA,
            this.colSA_NA_Lib});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grCorresp.DefaultCellStyle = dataGridViewCellStyle3;
            this.grCorresp.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.grCorresp.GridColor = System.Drawing.Color.Gainsboro;
            this.grCorresp.Location = new System.Drawing.Point(8, 20);
            this.grCorresp.MultiSelect = false;
            this.grCorresp.Name = "grCorresp";
            this.grCorresp.RowHeadersWidth = 15;
            this.grCorresp.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.grCorresp.RowTemplate.Height = 18;
            this.grCorresp.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grCorresp.Size = new System.Drawing.Size(680, 344);
            this.grCorresp.TabIndex = 1;
            this.grCorresp.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.grCorresp_CellValueChanged);
            this.grCorresp.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.grCorresp_EditingControlShowing);
            this.grCorresp.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grCorresp_CellEndEdit);
            this.grCorresp.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.grCorresp_DataError);
            // 
            // colSA_AA
            // 
            this.colSA_AA.HeaderText = "SA ancien arbre";
            this.colSA_AA.Name = "colSA_AA";
            this.colSA_AA.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colSA_AA.Width = 180;
            // 
            // colSA_AA_Lib
            // 
            this.colSA_AA_Lib.HeaderText = "Libellé AA";
            this.colSA_AA_Lib.Name = "colSA_AA_Lib";
            this.colSA_AA_Lib.ReadOnly = true;
            // 
            // colSA_NA
            // 
            this.colSA_NA.HeaderText = "SA nouvel arbre";
            this.colSA_NA.Name = "colSA_NA";
            this.colSA_NA.Width = 180;
            // 
            // colSA_NA_Lib
            // 
            this.colSA_NA_Lib.HeaderText = "Libellé NA";
            this.colSA_NA_Lib.Name = "colSA_NA_Lib";
            this.colSA_NA_Lib.ReadOnly = true;
            // 
            // btSupprimer
            // 
            this.btSupprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btSupprimer.Location = new System.Drawing.Point(256, 370);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(187, 23);
            this.btSupprimer.TabIndex = 105;
            this.btSupprimer.Text = "Supprimer la ligne sélectionnée";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // btAjouter
            // 
            this.btAjouter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAjouter.Location = new System.Drawing.Point(33, 370);
            this.btAjouter.Name = "btAjouter";
            this.btAjouter.Size = new System.Drawing.Size(187, 23);
            this.btAjouter.TabIndex = 104;
            this.btAjouter.Text = "Ajouter une ligne";
            this.btAjouter.UseVisualStyleBackColor = true;
            this.btAjouter.Click += new System.EventHandler(this.btAjouter_Click);
            // 
            // btImporter
            // 
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(33, 20);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(187, 23);
            this.btImporter.TabIndex = 106;
            this.btImporter.Text = "Importer";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // gbImport
            // 
            this.gbImport.Controls.Add(this.btImporter);
            this.gbImport.Location = new System.Drawing.Point(3, 564);
            this.gbImport.Name = "gbImport";
            this.gbImport.Size = new System.Drawing.Size(698, 56);
            this.gbImport.TabIndex = 108;
            this.gbImport.TabStop = false;
            this.gbImport.Text = "Import du fichier de correspondance : ";
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 8.75F);
            this.lblInfo.Location = new System.Drawing.Point(9, 35);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(766, 46);
            this.lblInfo.TabIndex = 109;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            // 
            // gbListeSectionRestante
            // 
            this.gbListeSectionRestante.Controls.Add(this.lbSectionRestante);
            this.gbListeSectionRestante.Location = new System.Drawing.Point(707, 117);
            this.gbListeSectionRestante.Name = "gbListeSectionRestante";
            this.gbListeSectionRestante.Size = new System.Drawing.Size(133, 344);
            this.gbListeSectionRestante.TabIndex = 110;
            this.gbListeSectionRestante.TabStop = false;
            this.gbListeSectionRestante.Text = "SA [annee] à affecter";
            // 
            // lbSectionRestante
            // 
            this.lbSectionRestante.BackColor = System.Drawing.Color.Lavender;
            this.lbSectionRestante.FormattingEnabled = true;
            this.lbSectionRestante.Location = new System.Drawing.Point(6, 20);
            this.lbSectionRestante.Name = "lbSectionRestante";
            this.lbSectionRestante.Size = new System.Drawing.Size(121, 316);
            this.lbSectionRestante.TabIndex = 0;
            this.lbSectionRestante.DoubleClick += new System.EventHandler(this.lbSectionRestante_DoubleClick);
            // 
            // ucCorrespSABase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbListeSectionRestante);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.gbImport);
            this.Controls.Add(this.gbListe);
            this.Controls.Add(this.lblTitre);
            this.Name = "ucCorrespSABase";
            this.Size = new System.Drawing.Size(843, 687);
            this.Load += new System.EventHandler(this.ucCorrespSABase_Load);
            this.gbListe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grCorresp)).EndInit();
            this.gbImport.ResumeLayout(false);
            this.gbListeSectionRestante.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

        private System.Windows.Forms.Button btValider;
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.GroupBox gbListe;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.Button btAjouter;
        private System.Windows.Forms.Button btSupprimer;
        private System.Windows.Forms.DataGridView grCorresp;
        private System.Windows.Forms.GroupBox gbImport;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSA_Ancien;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSA_Ancien_Lib;
        private System.Windows.Forms.DataGridViewComboBoxColumn colSA_Nouveau;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSA_Nouveau_Lib;
        private System.Windows.Forms.Button btRéinit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSA_AA;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSA_AA_Lib;
        private System.Windows.Forms.DataGridViewComboBoxColumn colSA_NA;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSA_NA_Lib;
        private System.Windows.Forms.GroupBox gbListeSectionRestante;
        private System.Windows.Forms.ListBox lbSectionRestante;

    }
}
