namespace Quatevia.Arcanh
{
    partial class ucSAC_SSR
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSAC_SSR));
            System.Windows.Forms.DataGridViewCellStyle styleLignesAlternees = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleEntetes = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleCellules = new System.Windows.Forms.DataGridViewCellStyle();
            this.ofdImport = new System.Windows.Forms.OpenFileDialog();
            this.label8 = new System.Windows.Forms.Label();
            this.edSuffixe = new Quatevia.Outils.Forms.LookupEdit();
            this.tbRacine = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edCodeSA = new Quatevia.Outils.Forms.LookupEdit();
            this.lblTitre = new System.Windows.Forms.Label();
            this.gbSA = new System.Windows.Forms.GroupBox();
            this.pnSaisie = new System.Windows.Forms.Panel();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.btValider = new System.Windows.Forms.Button();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.edLibelleOfficiel = new System.Windows.Forms.TextBox();
            this.edLibelleSaisi = new Quatevia.Outils.Forms.LookupEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnImprimer = new System.Windows.Forms.Button();
            this.gbListe = new System.Windows.Forms.GroupBox();
            this.grSAC = new System.Windows.Forms.DataGridView();
            this.btImporter = new System.Windows.Forms.Button();
            this.btAjouter = new System.Windows.Forms.Button();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.gbSA.SuspendLayout();
            this.pnSaisie.SuspendLayout();
            this.gbListe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grSAC)).BeginInit();
            this.SuspendLayout();
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label8.Location = new System.Drawing.Point(14, 46);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 13);
            this.label8.TabIndex = 106;
            this.label8.Text = "Suffixe";
            // 
            // edSuffixe
            // 
            this.edSuffixe.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edSuffixe.BalloonSize = new System.Drawing.Size(400, 200);
            this.edSuffixe.BalloonTitle = "Suffixe éventuel";
            this.edSuffixe.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edSuffixe.Location = new System.Drawing.Point(72, 43);
            this.edSuffixe.MaxLength = 2;
            this.edSuffixe.Name = "edSuffixe";
            this.edSuffixe.Size = new System.Drawing.Size(48, 21);
            this.edSuffixe.TabIndex = 2;
            this.edSuffixe.ValueColumnIndex = 0;
            // 
            // tbRacine
            // 
            this.tbRacine.Enabled = false;
            this.tbRacine.Location = new System.Drawing.Point(72, 18);
            this.tbRacine.Name = "tbRacine";
            this.tbRacine.ReadOnly = true;
            this.tbRacine.Size = new System.Drawing.Size(24, 21);
            this.tbRacine.TabIndex = 105;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.Location = new System.Drawing.Point(14, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 104;
            this.label2.Text = "Racine SA";
            // 
            // edCodeSA
            // 
            this.edCodeSA.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edCodeSA.BalloonSize = new System.Drawing.Size(400, 200);
            this.edCodeSA.BalloonTitle = "";
            this.edCodeSA.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edCodeSA.Location = new System.Drawing.Point(93, 18);
            this.edCodeSA.MaxLength = 17;
            this.edCodeSA.Name = "edCodeSA";
            this.edCodeSA.Size = new System.Drawing.Size(71, 21);
            this.edCodeSA.TabIndex = 1;
            this.edCodeSA.ValueColumnIndex = 0;
            this.edCodeSA.RequireData += new Quatevia.Outils.Forms.LookupEditRequireDataEventHandler(this.edCodeSA_RequireData);
            this.edCodeSA.RequireSelection += new Quatevia.Outils.Forms.LookupEditRequireSelectionEventHandler(this.edCodeSA_RequireSelection);
            this.edCodeSA.DoubleClick += new System.EventHandler(this.edCodeSA_DoubleClick);
            this.edCodeSA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edCodeSA_KeyPress);
            this.edCodeSA.Validating += new System.ComponentModel.CancelEventHandler(this.edCodeSA_Validating);
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(810, 31);
            this.lblTitre.TabIndex = 16;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbSA
            // 
            this.gbSA.Controls.Add(this.pnSaisie);
            this.gbSA.Location = new System.Drawing.Point(3, 324);
            this.gbSA.Name = "gbSA";
            this.gbSA.Size = new System.Drawing.Size(761, 178);
            this.gbSA.TabIndex = 17;
            this.gbSA.TabStop = false;
            this.gbSA.Text = "Saisie des sections";
            // 
            // pnSaisie
            // 
            this.pnSaisie.BackColor = System.Drawing.Color.Transparent;
            this.pnSaisie.Controls.Add(this.lblInfoBulle);
            this.pnSaisie.Controls.Add(this.label8);
            this.pnSaisie.Controls.Add(this.edSuffixe);
            this.pnSaisie.Controls.Add(this.btValider);
            this.pnSaisie.Controls.Add(this.tbRacine);
            this.pnSaisie.Controls.Add(this.btAnnuler);
            this.pnSaisie.Controls.Add(this.label2);
            this.pnSaisie.Controls.Add(this.edLibelleOfficiel);
            this.pnSaisie.Controls.Add(this.edCodeSA);
            this.pnSaisie.Controls.Add(this.edLibelleSaisi);
            this.pnSaisie.Controls.Add(this.label3);
            this.pnSaisie.Controls.Add(this.label1);
            this.pnSaisie.Location = new System.Drawing.Point(0, 15);
            this.pnSaisie.Name = "pnSaisie";
            this.pnSaisie.Size = new System.Drawing.Size(755, 143);
            this.pnSaisie.TabIndex = 1;
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(360, 113);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 129;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(278, 108);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 23);
            this.btValider.TabIndex = 9;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(436, 108);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 23);
            this.btAnnuler.TabIndex = 10;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // edLibelleOfficiel
            // 
            this.edLibelleOfficiel.BackColor = System.Drawing.Color.Lavender;
            this.edLibelleOfficiel.Enabled = false;
            this.edLibelleOfficiel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleOfficiel.Location = new System.Drawing.Point(287, 17);
            this.edLibelleOfficiel.MaxLength = 0;
            this.edLibelleOfficiel.Name = "edLibelleOfficiel";
            this.edLibelleOfficiel.ReadOnly = true;
            this.edLibelleOfficiel.Size = new System.Drawing.Size(459, 21);
            this.edLibelleOfficiel.TabIndex = 0;
            this.edLibelleOfficiel.TabStop = false;
            // 
            // edLibelleSaisi
            // 
            this.edLibelleSaisi.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edLibelleSaisi.BalloonSize = new System.Drawing.Size(0, 0);
            this.edLibelleSaisi.BalloonTitle = "";
            this.edLibelleSaisi.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleSaisi.Location = new System.Drawing.Point(287, 46);
            this.edLibelleSaisi.MaxLength = 255;
            this.edLibelleSaisi.Name = "edLibelleSaisi";
            this.edLibelleSaisi.Size = new System.Drawing.Size(459, 21);
            this.edLibelleSaisi.TabIndex = 3;
            this.edLibelleSaisi.ValueColumnIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label3.Location = new System.Drawing.Point(207, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 74;
            this.label3.Text = "Libellé officiel";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(207, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 72;
            this.label1.Text = "Libellé saisi";
            // 
            // btnImprimer
            // 
            this.btnImprimer.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnImprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnImprimer.Image = ((System.Drawing.Image)(resources.GetObject("btnImprimer.Image")));
            this.btnImprimer.Location = new System.Drawing.Point(701, 225);
            this.btnImprimer.Name = "btnImprimer";
            this.btnImprimer.Size = new System.Drawing.Size(45, 36);
            this.btnImprimer.TabIndex = 101;
            this.btnImprimer.UseVisualStyleBackColor = true;
            this.btnImprimer.Click += new System.EventHandler(this.btnImprimer_Click);
            // 
            // gbListe
            // 
            this.gbListe.BackColor = System.Drawing.Color.Transparent;
            this.gbListe.Controls.Add(this.grSAC);
            this.gbListe.Controls.Add(this.btnImprimer);
            this.gbListe.Controls.Add(this.btImporter);
            this.gbListe.Controls.Add(this.btAjouter);
            this.gbListe.Controls.Add(this.btSupprimer);
            this.gbListe.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbListe.Location = new System.Drawing.Point(3, 53);
            this.gbListe.Name = "gbListe";
            this.gbListe.Size = new System.Drawing.Size(761, 268);
            this.gbListe.TabIndex = 15;
            this.gbListe.TabStop = false;
            this.gbListe.Text = " Liste des sections paramétrées";
            // 
            // grSAC
            // 
            this.grSAC.AllowUserToAddRows = false;
            this.grSAC.AllowUserToDeleteRows = false;
            this.grSAC.AllowUserToResizeRows = false;
            styleLignesAlternees.BackColor = System.Drawing.Color.PowderBlue;
            this.grSAC.AlternatingRowsDefaultCellStyle = styleLignesAlternees;
            this.grSAC.BackgroundColor = System.Drawing.Color.Lavender;
            this.grSAC.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grSAC.CausesValidation = false;
            this.grSAC.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            styleEntetes.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            styleEntetes.BackColor = System.Drawing.Color.PowderBlue;
            styleEntetes.Font = new System.Drawing.Font("Tahoma", 8.25F);
            styleEntetes.ForeColor = System.Drawing.SystemColors.WindowText;
            styleEntetes.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            styleEntetes.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            styleEntetes.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grSAC.ColumnHeadersDefaultCellStyle = styleEntetes;
            this.grSAC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            styleCellules.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            styleCellules.BackColor = System.Drawing.Color.Lavender;
            styleCellules.Font = new System.Drawing.Font("Tahoma", 8.25F);
            styleCellules.ForeColor = System.Drawing.SystemColors.ControlText;
            styleCellules.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            styleCellules.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            styleCellules.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grSAC.DefaultCellStyle = styleCellules;
            this.grSAC.GridColor = System.Drawing.Color.Gainsboro;
            this.grSAC.Location = new System.Drawing.Point(8, 20);
            this.grSAC.MultiSelect = false;
            this.grSAC.Name = "grSAC";
            this.grSAC.ReadOnly = true;
            this.grSAC.RowHeadersVisible = false;
            this.grSAC.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.grSAC.RowTemplate.Height = 18;
            this.grSAC.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grSAC.Size = new System.Drawing.Size(738, 202);
            this.grSAC.StandardTab = true;
            this.grSAC.TabIndex = 1;
            this.grSAC.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grSAC_RowValidating);
            this.grSAC.SelectionChanged += new System.EventHandler(this.grSAC_SelectionChanged);
            // 
            // btImporter
            // 
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(436, 232);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(75, 23);
            this.btImporter.TabIndex = 104;
            this.btImporter.Text = "&Importer";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // btAjouter
            // 
            this.btAjouter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAjouter.Location = new System.Drawing.Point(174, 232);
            this.btAjouter.Name = "btAjouter";
            this.btAjouter.Size = new System.Drawing.Size(75, 23);
            this.btAjouter.TabIndex = 102;
            this.btAjouter.Text = "&Ajouter";
            this.btAjouter.UseVisualStyleBackColor = true;
            this.btAjouter.Click += new System.EventHandler(this.btAjouter_Click);
            // 
            // btSupprimer
            // 
            this.btSupprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btSupprimer.Location = new System.Drawing.Point(298, 232);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(75, 23);
            this.btSupprimer.TabIndex = 103;
            this.btSupprimer.Text = "&Supprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // ucSAC_SSR
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTitre);
            this.Controls.Add(this.gbSA);
            this.Controls.Add(this.gbListe);
            this.Name = "ucSAC_SSR";
            this.Size = new System.Drawing.Size(810, 549);
            this.gbSA.ResumeLayout(false);
            this.pnSaisie.ResumeLayout(false);
            this.pnSaisie.PerformLayout();
            this.gbListe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grSAC)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.OpenFileDialog ofdImport;
        private System.Windows.Forms.Label label8;
        private Quatevia.Outils.Forms.LookupEdit edSuffixe;
        private System.Windows.Forms.TextBox tbRacine;
        private System.Windows.Forms.Label label2;
        private Quatevia.Outils.Forms.LookupEdit edCodeSA;
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.GroupBox gbSA;
        private System.Windows.Forms.Panel pnSaisie;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox edLibelleOfficiel;
        private System.Windows.Forms.Label label1;
        private Quatevia.Outils.Forms.LookupEdit edLibelleSaisi;
        private System.Windows.Forms.Button btValider;
        private System.Windows.Forms.Button btAnnuler;
        private System.Windows.Forms.Button btnImprimer;
        private System.Windows.Forms.GroupBox gbListe;
        private System.Windows.Forms.DataGridView grSAC;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.Button btAjouter;
        private System.Windows.Forms.Button btSupprimer;
        private System.Windows.Forms.Label lblInfoBulle;
    }
}
