namespace Quatevia.Arcanh
{
    partial class ucGenerationClasseur
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btGenerer = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSupprClasseur = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.gbTestQuatevia = new System.Windows.Forms.GroupBox();
            this.btnSupprModelQUATEVIA = new System.Windows.Forms.Button();
            this.txtSelectModele = new System.Windows.Forms.TextBox();
            this.btnImporterModele = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.gbTestQuatevia.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btGenerer);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(21, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(304, 168);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Génération du classeur ";
            // 
            // btGenerer
            // 
            this.btGenerer.Location = new System.Drawing.Point(14, 120);
            this.btGenerer.Name = "btGenerer";
            this.btGenerer.Size = new System.Drawing.Size(75, 23);
            this.btGenerer.TabIndex = 1;
            this.btGenerer.Text = "&Générer";
            this.btGenerer.UseVisualStyleBackColor = true;
            this.btGenerer.Click += new System.EventHandler(this.btGenerer_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(14, 26);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(8);
            this.label1.Size = new System.Drawing.Size(278, 72);
            this.label1.TabIndex = 0;
            this.label1.Text = "Cliquez sur ce bouton pour générer et éditer\r\nle classeur des données comptables à partir \r\ndes informations saisies dans Arcanh";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSupprClasseur
            // 
            this.btnSupprClasseur.Location = new System.Drawing.Point(38, 198);
            this.btnSupprClasseur.Name = "btnSupprClasseur";
            this.btnSupprClasseur.Size = new System.Drawing.Size(146, 23);
            this.btnSupprClasseur.TabIndex = 5;
            this.btnSupprClasseur.Text = "Supprimer le classeur";
            this.btnSupprClasseur.UseVisualStyleBackColor = true;
            this.btnSupprClasseur.Visible = false;
            this.btnSupprClasseur.Click += new System.EventHandler(this.btnSupprClasseur_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(35, 227);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(149, 23);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "Export données saisies";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Visible = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // gbTestQuatevia
            // 
            this.gbTestQuatevia.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbTestQuatevia.Controls.Add(this.btnSupprModelQUATEVIA);
            this.gbTestQuatevia.Controls.Add(this.txtSelectModele);
            this.gbTestQuatevia.Controls.Add(this.btnImporterModele);
            this.gbTestQuatevia.Location = new System.Drawing.Point(3, 297);
            this.gbTestQuatevia.Name = "gbTestQuatevia";
            this.gbTestQuatevia.Size = new System.Drawing.Size(579, 103);
            this.gbTestQuatevia.TabIndex = 7;
            this.gbTestQuatevia.TabStop = false;
            this.gbTestQuatevia.Text = " -- VISIBLE SI QUATEVIA";
            this.gbTestQuatevia.Visible = false;
            // 
            // btnSupprModelQUATEVIA
            // 
            this.btnSupprModelQUATEVIA.Location = new System.Drawing.Point(176, 74);
            this.btnSupprModelQUATEVIA.Name = "btnSupprModelQUATEVIA";
            this.btnSupprModelQUATEVIA.Size = new System.Drawing.Size(146, 23);
            this.btnSupprModelQUATEVIA.TabIndex = 8;
            this.btnSupprModelQUATEVIA.Text = "Ne plus utiliser le fichier";
            this.btnSupprModelQUATEVIA.UseVisualStyleBackColor = true;
            this.btnSupprModelQUATEVIA.Click += new System.EventHandler(this.btnSupprModelQUATEVIA_Click);
            // 
            // txtSelectModele
            // 
            this.txtSelectModele.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSelectModele.Enabled = false;
            this.txtSelectModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSelectModele.Location = new System.Drawing.Point(6, 49);
            this.txtSelectModele.Name = "txtSelectModele";
            this.txtSelectModele.Size = new System.Drawing.Size(567, 21);
            this.txtSelectModele.TabIndex = 7;
            // 
            // btnImporterModele
            // 
            this.btnImporterModele.Location = new System.Drawing.Point(176, 20);
            this.btnImporterModele.Name = "btnImporterModele";
            this.btnImporterModele.Size = new System.Drawing.Size(146, 23);
            this.btnImporterModele.TabIndex = 5;
            this.btnImporterModele.Text = "Importer Modèle pour test";
            this.btnImporterModele.UseVisualStyleBackColor = true;
            this.btnImporterModele.Click += new System.EventHandler(this.btnImporterModele_Click);
            // 
            // ucGenerationClasseur
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbTestQuatevia);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSupprClasseur);
            this.Controls.Add(this.btnExport);
            this.Name = "ucGenerationClasseur";
            this.Size = new System.Drawing.Size(596, 431);
            this.Load += new System.EventHandler(this.ucGenerationClasseur_Load);
            this.groupBox1.ResumeLayout(false);
            this.gbTestQuatevia.ResumeLayout(false);
            this.gbTestQuatevia.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btGenerer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSupprClasseur;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.GroupBox gbTestQuatevia;
        private System.Windows.Forms.Button btnSupprModelQUATEVIA;
        private System.Windows.Forms.TextBox txtSelectModele;
        private System.Windows.Forms.Button btnImporterModele;
    }
}
