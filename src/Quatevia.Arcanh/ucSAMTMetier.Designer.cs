using System;
using System.Drawing;
using System.Windows.Forms;
namespace Quatevia.Arcanh
{
	partial class ucSAMTMetier
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Button btnImprimer;
		private Button btImporter;
		private Button btAjouter;
		private DataGridView grSAMT;
		private GroupBox gbListe;
		private Button btSupprimer;
		private Button btValider;
		private Button btAnnuler;
		private Label label8;
		private GroupBox groupBoxCodeSA;
		private Quatevia.Outils.Forms.LookupEdit edSuffixe;
		private TextBox tbRacine;
		private Label label3;
		private TextBox edLibelleOfficiel;
		private Label label1;
		private Quatevia.Outils.Forms.LookupEdit edLibelleSaisi;
		private Label label2;
		private Quatevia.Outils.Forms.LookupEdit edCodeSA;
		private GroupBox gbSA;
		private Panel pnSaisie;
		private Label lblTitre;
		private Label lblInfoBulle;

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
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSAMTMetier));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnImprimer = new System.Windows.Forms.Button();
            this.btImporter = new System.Windows.Forms.Button();
            this.btAjouter = new System.Windows.Forms.Button();
            this.grSAMT = new System.Windows.Forms.DataGridView();
            this.gbListe = new System.Windows.Forms.GroupBox();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.btValider = new System.Windows.Forms.Button();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBoxCodeSA = new System.Windows.Forms.GroupBox();
            this.edSuffixe = new Quatevia.Outils.Forms.LookupEdit();
            this.tbRacine = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.edLibelleOfficiel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edLibelleSaisi = new Quatevia.Outils.Forms.LookupEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.edCodeSA = new Quatevia.Outils.Forms.LookupEdit();
            this.gbSA = new System.Windows.Forms.GroupBox();
            this.pnSaisie = new System.Windows.Forms.Panel();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.lblTitre = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grSAMT)).BeginInit();
            this.gbListe.SuspendLayout();
            this.groupBoxCodeSA.SuspendLayout();
            this.gbSA.SuspendLayout();
            this.pnSaisie.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnImprimer
            // 
            this.btnImprimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnImprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnImprimer.Image = ((System.Drawing.Image)(resources.GetObject("btnImprimer.Image")));
            this.btnImprimer.Location = new System.Drawing.Point(701, 226);
            this.btnImprimer.Name = "btnImprimer";
            this.btnImprimer.Size = new System.Drawing.Size(45, 36);
            this.btnImprimer.TabIndex = 108;
            this.btnImprimer.UseVisualStyleBackColor = true;
            this.btnImprimer.Click += new System.EventHandler(this.btnImprimer_Click);
            // 
            // btImporter
            // 
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(438, 233);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(75, 23);
            this.btImporter.TabIndex = 106;
            this.btImporter.Text = "&Importer";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
            // 
            // btAjouter
            // 
            this.btAjouter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAjouter.Location = new System.Drawing.Point(176, 233);
            this.btAjouter.Name = "btAjouter";
            this.btAjouter.Size = new System.Drawing.Size(75, 23);
            this.btAjouter.TabIndex = 104;
            this.btAjouter.Text = "&Ajouter";
            this.btAjouter.UseVisualStyleBackColor = true;
            this.btAjouter.Click += new System.EventHandler(this.btAjouter_Click);
            // 
            // grSAMT
            // 
            this.grSAMT.AllowUserToAddRows = false;
            this.grSAMT.AllowUserToDeleteRows = false;
            this.grSAMT.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.PowderBlue;
            this.grSAMT.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.grSAMT.BackgroundColor = System.Drawing.Color.Lavender;
            this.grSAMT.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grSAMT.CausesValidation = false;
            this.grSAMT.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.PowderBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grSAMT.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grSAMT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grSAMT.DefaultCellStyle = dataGridViewCellStyle3;
            this.grSAMT.GridColor = System.Drawing.Color.Gainsboro;
            this.grSAMT.Location = new System.Drawing.Point(8, 20);
            this.grSAMT.MultiSelect = false;
            this.grSAMT.Name = "grSAMT";
            this.grSAMT.ReadOnly = true;
            this.grSAMT.RowHeadersVisible = false;
            this.grSAMT.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.grSAMT.RowTemplate.Height = 18;
            this.grSAMT.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grSAMT.Size = new System.Drawing.Size(738, 200);
            this.grSAMT.StandardTab = true;
            this.grSAMT.TabIndex = 1;
            this.grSAMT.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grSAMT_RowValidating);
            this.grSAMT.SelectionChanged += new System.EventHandler(this.grSAMT_SelectionChanged);
            // 
            // gbListe
            // 
            this.gbListe.BackColor = System.Drawing.Color.Transparent;
            this.gbListe.Controls.Add(this.btnImprimer);
            this.gbListe.Controls.Add(this.btImporter);
            this.gbListe.Controls.Add(this.btAjouter);
            this.gbListe.Controls.Add(this.btSupprimer);
            this.gbListe.Controls.Add(this.grSAMT);
            this.gbListe.Location = new System.Drawing.Point(3, 46);
            this.gbListe.Name = "gbListe";
            this.gbListe.Size = new System.Drawing.Size(761, 268);
            this.gbListe.TabIndex = 12;
            this.gbListe.TabStop = false;
            this.gbListe.Text = " Liste des sections paramétrées";
            // 
            // btSupprimer
            // 
            this.btSupprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btSupprimer.Location = new System.Drawing.Point(300, 233);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(75, 23);
            this.btSupprimer.TabIndex = 105;
            this.btSupprimer.Text = "&Supprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(280, 116);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 23);
            this.btValider.TabIndex = 30;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(438, 116);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 23);
            this.btAnnuler.TabIndex = 31;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label8.Location = new System.Drawing.Point(4, 45);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 13);
            this.label8.TabIndex = 101;
            this.label8.Text = "Suffixe";
            // 
            // groupBoxCodeSA
            // 
            this.groupBoxCodeSA.Controls.Add(this.label8);
            this.groupBoxCodeSA.Controls.Add(this.edSuffixe);
            this.groupBoxCodeSA.Controls.Add(this.tbRacine);
            this.groupBoxCodeSA.Controls.Add(this.label3);
            this.groupBoxCodeSA.Controls.Add(this.edLibelleOfficiel);
            this.groupBoxCodeSA.Controls.Add(this.label1);
            this.groupBoxCodeSA.Controls.Add(this.edLibelleSaisi);
            this.groupBoxCodeSA.Controls.Add(this.label2);
            this.groupBoxCodeSA.Controls.Add(this.edCodeSA);
            this.groupBoxCodeSA.Location = new System.Drawing.Point(8, 12);
            this.groupBoxCodeSA.Name = "groupBoxCodeSA";
            this.groupBoxCodeSA.Size = new System.Drawing.Size(747, 76);
            this.groupBoxCodeSA.TabIndex = 0;
            this.groupBoxCodeSA.TabStop = false;
            // 
            // edSuffixe
            // 
            this.edSuffixe.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edSuffixe.BalloonSize = new System.Drawing.Size(400, 200);
            this.edSuffixe.BalloonTitle = "Suffixe éventuel";
            this.edSuffixe.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edSuffixe.Location = new System.Drawing.Point(61, 42);
            this.edSuffixe.MaxLength = 2;
            this.edSuffixe.Name = "edSuffixe";
            this.edSuffixe.Size = new System.Drawing.Size(48, 21);
            this.edSuffixe.TabIndex = 2;
            this.edSuffixe.ValueColumnIndex = 0;
            // 
            // tbRacine
            // 
            this.tbRacine.Enabled = false;
            this.tbRacine.Location = new System.Drawing.Point(61, 17);
            this.tbRacine.Name = "tbRacine";
            this.tbRacine.ReadOnly = true;
            this.tbRacine.Size = new System.Drawing.Size(36, 21);
            this.tbRacine.TabIndex = 78;
            this.tbRacine.Text = "93272";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label3.Location = new System.Drawing.Point(199, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 74;
            this.label3.Text = "Libellé officiel";
            // 
            // edLibelleOfficiel
            // 
            this.edLibelleOfficiel.BackColor = System.Drawing.Color.Lavender;
            this.edLibelleOfficiel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleOfficiel.Location = new System.Drawing.Point(279, 17);
            this.edLibelleOfficiel.MaxLength = 0;
            this.edLibelleOfficiel.Name = "edLibelleOfficiel";
            this.edLibelleOfficiel.ReadOnly = true;
            this.edLibelleOfficiel.Size = new System.Drawing.Size(459, 21);
            this.edLibelleOfficiel.TabIndex = 0;
            this.edLibelleOfficiel.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(199, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 72;
            this.label1.Text = "Libellé saisi";
            // 
            // edLibelleSaisi
            // 
            this.edLibelleSaisi.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edLibelleSaisi.BalloonSize = new System.Drawing.Size(0, 0);
            this.edLibelleSaisi.BalloonTitle = "";
            this.edLibelleSaisi.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleSaisi.Location = new System.Drawing.Point(279, 42);
            this.edLibelleSaisi.MaxLength = 255;
            this.edLibelleSaisi.Name = "edLibelleSaisi";
            this.edLibelleSaisi.Size = new System.Drawing.Size(459, 21);
            this.edLibelleSaisi.TabIndex = 3;
            this.edLibelleSaisi.ValueColumnIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.Location = new System.Drawing.Point(4, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 70;
            this.label2.Text = "Racine SA";
            // 
            // edCodeSA
            // 
            this.edCodeSA.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edCodeSA.BalloonSize = new System.Drawing.Size(400, 200);
            this.edCodeSA.BalloonTitle = "";
            this.edCodeSA.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edCodeSA.Location = new System.Drawing.Point(96, 17);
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
            // gbSA
            // 
            this.gbSA.Controls.Add(this.pnSaisie);
            this.gbSA.Location = new System.Drawing.Point(3, 328);
            this.gbSA.Name = "gbSA";
            this.gbSA.Size = new System.Drawing.Size(761, 179);
            this.gbSA.TabIndex = 14;
            this.gbSA.TabStop = false;
            this.gbSA.Text = "Saisie des sections";
            // 
            // pnSaisie
            // 
            this.pnSaisie.BackColor = System.Drawing.Color.Transparent;
            this.pnSaisie.Controls.Add(this.lblInfoBulle);
            this.pnSaisie.Controls.Add(this.groupBoxCodeSA);
            this.pnSaisie.Controls.Add(this.btValider);
            this.pnSaisie.Controls.Add(this.btAnnuler);
            this.pnSaisie.Location = new System.Drawing.Point(0, 15);
            this.pnSaisie.Name = "pnSaisie";
            this.pnSaisie.Size = new System.Drawing.Size(761, 152);
            this.pnSaisie.TabIndex = 1;
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(362, 121);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 129;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(822, 34);
            this.lblTitre.TabIndex = 13;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucSAMTMetier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbListe);
            this.Controls.Add(this.gbSA);
            this.Controls.Add(this.lblTitre);
            this.Name = "ucSAMTMetier";
            this.Size = new System.Drawing.Size(822, 540);
            ((System.ComponentModel.ISupportInitialize)(this.grSAMT)).EndInit();
            this.gbListe.ResumeLayout(false);
            this.groupBoxCodeSA.ResumeLayout(false);
            this.groupBoxCodeSA.PerformLayout();
            this.gbSA.ResumeLayout(false);
            this.pnSaisie.ResumeLayout(false);
            this.pnSaisie.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
