/*
 * Windows Forms screen for maintaining the SAMT sections of the current establishment. A read-only
 * grid bound to _listeSAMT lists the sections, and the edit panel below it shows the row that is
 * current in that grid. Moving the grid selection calls AfficherSAMT, which copies the selected
 * item into the panel. Valider runs VerifierSaisie and then EnregistrerSaisie, which copy the
 * panel back into that item and persist it through SAMT_Srv. A new section is a SAMT with Id -1
 * appended to the list; its empty first cell marks it as pending until it is saved or removed. The
 * shared flag Etat.ModifEnCours tracks unsaved edits and is cleared after programmatic loads,
 * while the code field is backed by a lookup over the official SA labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Quatevia.Arcanh.Service;
using System.Windows.Forms;

namespace Quatevia.Arcanh
{
    /// <summary>
    /// User control built on cadreBase that overrides its ChargerEcran, EnregistrerSaisie,
    /// VerifierSaisie, Ajouter and Supprimer hooks for SAMT sections; every control field is
    /// created by InitializeComponent, so those fields are usable only after the constructor has
    /// run it.
    /// </summary>
    public class ucSAMT : Quatevia.ArcanhBase.IHM.cadreBase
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
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSAMT));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label4 = new System.Windows.Forms.Label();
            this.gbSA = new System.Windows.Forms.GroupBox();
            this.pnSaisie = new System.Windows.Forms.Panel();
            this.cbNatureUO = new System.Windows.Forms.ComboBox();
            this.lblInfoNatureUO = new System.Windows.Forms.Label();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbTypeNonConcerne = new System.Windows.Forms.RadioButton();
            this.rbTypeNonAmbulatoire = new System.Windows.Forms.RadioButton();
            this.rbTypeAmbulatoire = new System.Windows.Forms.RadioButton();
            this.btValider = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbModeGroupement = new System.Windows.Forms.RadioButton();
            this.rbModeSousTraitance = new System.Windows.Forms.RadioButton();
            this.rbModeInterne = new System.Windows.Forms.RadioButton();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.edSuffixe = new Quatevia.Outils.Forms.LookupEdit();
            this.tbRacine = new System.Windows.Forms.TextBox();
            this.edCodeSA = new Quatevia.Outils.Forms.LookupEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.edLibelleSaisi = new Quatevia.Outils.Forms.LookupEdit();
            this.edLibelleOfficiel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnImprimer = new System.Windows.Forms.Button();
            this.gbListe = new System.Windows.Forms.GroupBox();
            this.btImporter = new System.Windows.Forms.Button();
            this.btAjouter = new System.Windows.Forms.Button();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.grSAMT = new System.Windows.Forms.DataGridView();
            this.lblTitre = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.gbSA.SuspendLayout();
            this.pnSaisie.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbListe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grSAMT)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label4.Location = new System.Drawing.Point(13, 69);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 13);
            this.label4.TabIndex = 99;
            this.label4.Text = "Nature de l\'UO";
            // 
            // gbSA
            // 
            this.gbSA.Controls.Add(this.pnSaisie);
            this.gbSA.Location = new System.Drawing.Point(3, 335);
            this.gbSA.Name = "gbSA";
            this.gbSA.Size = new System.Drawing.Size(761, 227);
            this.gbSA.TabIndex = 11;
            this.gbSA.TabStop = false;
            this.gbSA.Text = "Saisie des sections";
            // 
            // pnSaisie
            // 
            this.pnSaisie.BackColor = System.Drawing.Color.Transparent;
            this.pnSaisie.Controls.Add(this.cbNatureUO);
            this.pnSaisie.Controls.Add(this.lblInfoNatureUO);
            this.pnSaisie.Controls.Add(this.lblInfoBulle);
            this.pnSaisie.Controls.Add(this.label5);
            this.pnSaisie.Controls.Add(this.groupBox2);
            this.pnSaisie.Controls.Add(this.btValider);
            this.pnSaisie.Controls.Add(this.groupBox1);
            this.pnSaisie.Controls.Add(this.btAnnuler);
            this.pnSaisie.Controls.Add(this.label4);
            this.pnSaisie.Controls.Add(this.label2);
            this.pnSaisie.Controls.Add(this.edSuffixe);
            this.pnSaisie.Controls.Add(this.tbRacine);
            this.pnSaisie.Controls.Add(this.edCodeSA);
            this.pnSaisie.Controls.Add(this.label3);
            this.pnSaisie.Controls.Add(this.edLibelleSaisi);
            this.pnSaisie.Controls.Add(this.edLibelleOfficiel);
            this.pnSaisie.Controls.Add(this.label1);
            this.pnSaisie.Location = new System.Drawing.Point(0, 15);
            this.pnSaisie.Name = "pnSaisie";
            this.pnSaisie.Size = new System.Drawing.Size(761, 208);
            this.pnSaisie.TabIndex = 1;
            // 
            // cbNatureUO
            // 
            this.cbNatureUO.FormattingEnabled = true;
            this.cbNatureUO.Location = new System.Drawing.Point(96, 65);
            this.cbNatureUO.Name = "cbNatureUO";
            this.cbNatureUO.Size = new System.Drawing.Size(107, 21);
            this.cbNatureUO.TabIndex = 131;
            // 
            // lblInfoNatureUO
            // 
            this.lblInfoNatureUO.AutoSize = true;
            this.lblInfoNatureUO.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfoNatureUO.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInfoNatureUO.Location = new System.Drawing.Point(228, 66);
            this.lblInfoNatureUO.Name = "lblInfoNatureUO";
            this.lblInfoNatureUO.Size = new System.Drawing.Size(92, 13);
            this.lblInfoNatureUO.TabIndex = 130;
            this.lblInfoNatureUO.Text = "Info nature UO...";
            this.lblInfoNatureUO.Visible = false;
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(326, 176);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 129;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label5.Location = new System.Drawing.Point(11, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 13);
            this.label5.TabIndex = 117;
            this.label5.Text = "Suffixe";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbTypeNonConcerne);
            this.groupBox2.Controls.Add(this.rbTypeNonAmbulatoire);
            this.groupBox2.Controls.Add(this.rbTypeAmbulatoire);
            this.groupBox2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.groupBox2.Location = new System.Drawing.Point(14, 103);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(362, 46);
            this.groupBox2.TabIndex = 116;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Type de la SAMT";
            // 
            // rbTypeNonConcerne
            // 
            this.rbTypeNonConcerne.AutoSize = true;
            this.rbTypeNonConcerne.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbTypeNonConcerne.Location = new System.Drawing.Point(246, 20);
            this.rbTypeNonConcerne.Name = "rbTypeNonConcerne";
            this.rbTypeNonConcerne.Size = new System.Drawing.Size(91, 17);
            this.rbTypeNonConcerne.TabIndex = 112;
            this.rbTypeNonConcerne.TabStop = true;
            this.rbTypeNonConcerne.Text = "Non concerné";
            this.rbTypeNonConcerne.UseVisualStyleBackColor = true;
            // 
            // rbTypeNonAmbulatoire
            // 
            this.rbTypeNonAmbulatoire.AutoSize = true;
            this.rbTypeNonAmbulatoire.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbTypeNonAmbulatoire.Location = new System.Drawing.Point(120, 20);
            this.rbTypeNonAmbulatoire.Name = "rbTypeNonAmbulatoire";
            this.rbTypeNonAmbulatoire.Size = new System.Drawing.Size(103, 17);
            this.rbTypeNonAmbulatoire.TabIndex = 111;
            this.rbTypeNonAmbulatoire.TabStop = true;
            this.rbTypeNonAmbulatoire.Text = "Non ambulatoire";
            this.rbTypeNonAmbulatoire.UseVisualStyleBackColor = true;
            // 
            // rbTypeAmbulatoire
            // 
            this.rbTypeAmbulatoire.AutoSize = true;
            this.rbTypeAmbulatoire.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbTypeAmbulatoire.Location = new System.Drawing.Point(17, 20);
            this.rbTypeAmbulatoire.Name = "rbTypeAmbulatoire";
            this.rbTypeAmbulatoire.Size = new System.Drawing.Size(82, 17);
            this.rbTypeAmbulatoire.TabIndex = 110;
            this.rbTypeAmbulatoire.TabStop = true;
            this.rbTypeAmbulatoire.Text = "Ambulatoire";
            this.rbTypeAmbulatoire.UseVisualStyleBackColor = true;
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(245, 171);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 23);
            this.btValider.TabIndex = 30;
            this.btValider.Text = "&Valider";
            this.btValider.UseVisualStyleBackColor = true;
            this.btValider.Click += new System.EventHandler(this.btValider_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbModeGroupement);
            this.groupBox1.Controls.Add(this.rbModeSousTraitance);
            this.groupBox1.Controls.Add(this.rbModeInterne);
            this.groupBox1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.groupBox1.Location = new System.Drawing.Point(389, 103);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(357, 46);
            this.groupBox1.TabIndex = 115;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Mode de fonctionnement de la SAMT";
            // 
            // rbModeGroupement
            // 
            this.rbModeGroupement.AutoSize = true;
            this.rbModeGroupement.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbModeGroupement.Location = new System.Drawing.Point(262, 20);
            this.rbModeGroupement.Name = "rbModeGroupement";
            this.rbModeGroupement.Size = new System.Drawing.Size(89, 17);
            this.rbModeGroupement.TabIndex = 115;
            this.rbModeGroupement.TabStop = true;
            this.rbModeGroupement.Text = "Groupements";
            this.rbModeGroupement.UseVisualStyleBackColor = true;
            // 
            // rbModeSousTraitance
            // 
            this.rbModeSousTraitance.AutoSize = true;
            this.rbModeSousTraitance.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbModeSousTraitance.Location = new System.Drawing.Point(136, 20);
            this.rbModeSousTraitance.Name = "rbModeSousTraitance";
            this.rbModeSousTraitance.Size = new System.Drawing.Size(95, 17);
            this.rbModeSousTraitance.TabIndex = 114;
            this.rbModeSousTraitance.TabStop = true;
            this.rbModeSousTraitance.Text = "Sous-traitance";
            this.rbModeSousTraitance.UseVisualStyleBackColor = true;
            // 
            // rbModeInterne
            // 
            this.rbModeInterne.AutoSize = true;
            this.rbModeInterne.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rbModeInterne.Location = new System.Drawing.Point(31, 20);
            this.rbModeInterne.Name = "rbModeInterne";
            this.rbModeInterne.Size = new System.Drawing.Size(61, 17);
            this.rbModeInterne.TabIndex = 113;
            this.rbModeInterne.TabStop = true;
            this.rbModeInterne.Text = "Interne";
            this.rbModeInterne.UseVisualStyleBackColor = true;
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(418, 171);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 23);
            this.btAnnuler.TabIndex = 31;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.Location = new System.Drawing.Point(11, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 70;
            this.label2.Text = "Racine SA";
            // 
            // edSuffixe
            // 
            this.edSuffixe.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edSuffixe.BalloonSize = new System.Drawing.Size(400, 200);
            this.edSuffixe.BalloonTitle = "Suffixe éventuel";
            this.edSuffixe.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edSuffixe.Location = new System.Drawing.Point(96, 38);
            this.edSuffixe.MaxLength = 6;
            this.edSuffixe.Name = "edSuffixe";
            this.edSuffixe.Size = new System.Drawing.Size(48, 21);
            this.edSuffixe.TabIndex = 11;
            this.edSuffixe.ValueColumnIndex = 0;
            // 
            // tbRacine
            // 
            this.tbRacine.Enabled = false;
            this.tbRacine.Location = new System.Drawing.Point(96, 15);
            this.tbRacine.Name = "tbRacine";
            this.tbRacine.ReadOnly = true;
            this.tbRacine.Size = new System.Drawing.Size(24, 21);
            this.tbRacine.TabIndex = 78;
            // 
            // edCodeSA
            // 
            this.edCodeSA.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edCodeSA.BalloonSize = new System.Drawing.Size(400, 200);
            this.edCodeSA.BalloonTitle = "";
            this.edCodeSA.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edCodeSA.Location = new System.Drawing.Point(121, 15);
            this.edCodeSA.MaxLength = 10;
            this.edCodeSA.Name = "edCodeSA";
            this.edCodeSA.Size = new System.Drawing.Size(82, 21);
            this.edCodeSA.TabIndex = 10;
            this.edCodeSA.ValueColumnIndex = 0;
            this.edCodeSA.RequireData += new Quatevia.Outils.Forms.LookupEditRequireDataEventHandler(this.edCodeSA_RequireData);
            this.edCodeSA.RequireSelection += new Quatevia.Outils.Forms.LookupEditRequireSelectionEventHandler(this.edCodeSA_RequireSelection);
            this.edCodeSA.DoubleClick += new System.EventHandler(this.edCodeSA_DoubleClick);
            this.edCodeSA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edCodeSA_KeyPress);
            this.edCodeSA.Validating += new System.ComponentModel.CancelEventHandler(this.edCodeSA_Validating);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label3.Location = new System.Drawing.Point(227, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 74;
            this.label3.Text = "Libellé officiel";
            // 
            // edLibelleSaisi
            // 
            this.edLibelleSaisi.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
            this.edLibelleSaisi.BalloonSize = new System.Drawing.Size(0, 0);
            this.edLibelleSaisi.BalloonTitle = "";
            this.edLibelleSaisi.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleSaisi.Location = new System.Drawing.Point(297, 39);
            this.edLibelleSaisi.MaxLength = 255;
            this.edLibelleSaisi.Name = "edLibelleSaisi";
            this.edLibelleSaisi.Size = new System.Drawing.Size(449, 21);
            this.edLibelleSaisi.TabIndex = 12;
            this.edLibelleSaisi.ValueColumnIndex = 0;
            // 
            // edLibelleOfficiel
            // 
            this.edLibelleOfficiel.BackColor = System.Drawing.Color.Lavender;
            this.edLibelleOfficiel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edLibelleOfficiel.Location = new System.Drawing.Point(297, 16);
            this.edLibelleOfficiel.MaxLength = 0;
            this.edLibelleOfficiel.Name = "edLibelleOfficiel";
            this.edLibelleOfficiel.ReadOnly = true;
            this.edLibelleOfficiel.Size = new System.Drawing.Size(449, 21);
            this.edLibelleOfficiel.TabIndex = 0;
            this.edLibelleOfficiel.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(227, 44);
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
            this.btnImprimer.TabIndex = 107;
            this.btnImprimer.UseVisualStyleBackColor = true;
            this.btnImprimer.Click += new System.EventHandler(this.btnImprimer_Click);
            // 
            // gbListe
            // 
            this.gbListe.BackColor = System.Drawing.Color.Transparent;
            this.gbListe.Controls.Add(this.btnImprimer);
            this.gbListe.Controls.Add(this.btImporter);
            this.gbListe.Controls.Add(this.btAjouter);
            this.gbListe.Controls.Add(this.btSupprimer);
            this.gbListe.Controls.Add(this.grSAMT);
            this.gbListe.Location = new System.Drawing.Point(3, 58);
            this.gbListe.Name = "gbListe";
            this.gbListe.Size = new System.Drawing.Size(761, 268);
            this.gbListe.TabIndex = 9;
            this.gbListe.TabStop = false;
            this.gbListe.Text = " Liste des sections paramétrées";
            // 
            // btImporter
            // 
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(439, 232);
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
            this.btAjouter.Location = new System.Drawing.Point(177, 232);
            this.btAjouter.Name = "btAjouter";
            this.btAjouter.Size = new System.Drawing.Size(75, 23);
            this.btAjouter.TabIndex = 104;
            this.btAjouter.Text = "&Ajouter";
            this.btAjouter.UseVisualStyleBackColor = true;
            this.btAjouter.Click += new System.EventHandler(this.btAjouter_Click);
            // 
            // btSupprimer
            // 
            this.btSupprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btSupprimer.Location = new System.Drawing.Point(301, 232);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(75, 23);
            this.btSupprimer.TabIndex = 105;
            this.btSupprimer.Text = "&Supprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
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
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grSAMT.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grSAMT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(779, 34);
            this.lblTitre.TabIndex = 10;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(6, 34);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(77, 13);
            this.lblInfo.TabIndex = 12;
            this.lblInfo.Text = "InfoEventuelle";
            this.lblInfo.Visible = false;
            // 
            // ucSAMT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.gbSA);
            this.Controls.Add(this.gbListe);
            this.Controls.Add(this.lblTitre);
            this.Name = "ucSAMT";
            this.Size = new System.Drawing.Size(779, 575);
            this.gbSA.ResumeLayout(false);
            this.pnSaisie.ResumeLayout(false);
            this.pnSaisie.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbListe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grSAMT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Domain objects shown in grSAMT and replaced wholesale by ChargerListeSAMT; the code
        /// indexes it everywhere with grSAMT.CurrentRow.Index, so it relies on list position and
        /// grid row position staying aligned.
        /// </summary>
        Quatevia.ArcanhBase.Domaine.QuateviaList <Quatevia.Arcanh.Domaine.SAMT> _listeSAMT;
        /// <summary>
        /// Columns for the lookup balloon of edCodeSA, built once in InitialiserColonnes and handed
        /// to the balloon on every RequireData; they are never added to grSAMT itself.
        /// </summary>
        List<DataGridViewColumn> _colonnesRecherche = new List<DataGridViewColumn>();

        /// <summary>
        /// Re-entrancy guard for grSAMT_RowValidating: the confirmation and save dialogs opened
        /// there can move focus and raise RowValidating again while the first call is still
        /// running.
        /// </summary>
        bool _validating;

        Label label4;
        GroupBox gbSA;
        Panel pnSaisie;
        Quatevia.Outils.Forms.LookupEdit edSuffixe;
        TextBox tbRacine;
        Quatevia.Outils.Forms.LookupEdit edCodeSA;
        Label label3;
        Quatevia.Outils.Forms.LookupEdit edLibelleSaisi;
        TextBox edLibelleOfficiel;
        Label label1;
        Label label2;
        Button btValider;
        Button btAnnuler;
        Button btnImprimer;
        GroupBox gbListe;
        Button btImporter;
        Button btAjouter;
        Button btSupprimer;
        DataGridView grSAMT;
        Label lblTitre;
        RadioButton rbTypeNonAmbulatoire;
        RadioButton rbTypeAmbulatoire;
        RadioButton rbModeSousTraitance;
        RadioButton rbModeInterne;
        GroupBox groupBox1;
        GroupBox groupBox2;
        Label label5;
        Label lblInfo;
        Label lblInfoBulle;
        RadioButton rbTypeNonConcerne;
        RadioButton rbModeGroupement;
        Label lblInfoNatureUO;
        ComboBox cbNatureUO;

        /// <summary>
        /// Single service instance used for every read, save, deletion, import and report
        /// conversion on this screen.
        /// </summary>
        SAMT_Srv _saSrv = new SAMT_Srv();

        /// <summary>
        /// Builds the controls, sets the title and tooltips, loads the data, then clears
        /// ModifEnCours so values written while loading do not count as an unsaved edit; any
        /// failure is shown to the user rather than propagated, which can leave the control partly
        /// initialised.
        /// </summary>
        public ucSAMT()
        {
            try
            {
                //Initialisation des composants graphiques
                InitializeComponent();
                // Runs right after InitializeComponent so every control reached through this
                // instance already exists.
                GererEtatModif(this);
                //Mise a jour du titre
                this.Text = "Sections médico-techniques";
                lblTitre.Text = this.Text;
                //Infobulles des boutons de saisie
                ToolTip info = new ToolTip();

                info.SetToolTip(btValider, "Enregistre les modifications en cours");
                info.SetToolTip(btAnnuler, "Annule les modifications en cours");
                //Chargement de l'écran
                ChargerEcran();
                Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
            }
            catch (Exception e)
            {
                AfficherErreur(e);
            }
        }

        /// <summary>
        /// Marks that the screen holds an unsaved edit by raising the shared flag; AfficherSAMT,
        /// EnregistrerSaisie and the lookup selection handler clear it again.
        /// </summary>
        private void controle_Changed(object sender, EventArgs e)
        {
            Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = true;
        }

        #region REDEFINITION DE BASE

        //-------------------------------------------------------------
        //Procedure : ChargerEcran
        //Objet     : Chargement des donnees de l'ecran
        //Entree    : Néant
        //Sortie    : Néant
        //-------------------------------------------------------------
        public override void ChargerEcran()
        {
            // Columns must exist before ChargerListeSAMT binds the grid and sorts on Columns[0];
            // InitialiserColonnes adds them only on the first call, so reloading does not
            // duplicate them.
            try
            {
                //Initialisation des colonnes des grilles
                InitialiserColonnes();

                if ((Quatevia.ArcanhBase.Domaine.Etat.Etablissement) != null)
                {
                    // The fixed racine shown in the read-only box is the prefix joined to edCodeSA
                    // wherever a full code is built; without a selected establishment neither it
                    // nor the list is loaded and the grid stays unbound.
                    tbRacine.Text = "93";

                    if ((Quatevia.ArcanhBase.Domaine.Etat.Etablissement) != null)
                        ChargerListeSAMT();
                }

                //Initialisation de la combo des natures d'UO apres un clean
                cbNatureUO.Items.Clear();

                // Clearing first keeps reloads from duplicating entries; the combo lists the
                // dictionary's values, not its keys, which is also what VerifierSaisie tests with
                // ContainsValue.
                foreach (string natureUO in Quatevia.Arcanh.Service.SAMT_Srv.Dico_NaturesUO.Keys)
                    cbNatureUO.Items.Add(Quatevia.Arcanh.Service.SAMT_Srv.Dico_NaturesUO[natureUO]);
            }
            catch (Exception e)
            {
                // Load errors go to the base class's TraiterErreur instead of being rethrown, so a
                // failed load leaves the screen open.
                TraiterErreur(e);
            }
        }

        //-------------------------------------------------------------
        //Procedure : EnregistrerSaisie
        //Objet     : Sauvegarde des donnees de l'ecran
        //Entree    : Néant
        //Sortie    : true si sauvegarde réussie, false sinon
        //-------------------------------------------------------------
        public override bool EnregistrerSaisie()
        {
            // Copies the edit panel into the list item at the current grid row and persists it.
            // With no current row there is nothing to save and true is returned; a failed
            // VerifierSaisie or a refused confirmation returns false with nothing changed;
            // exceptions come back wrapped in ArcanhException.
            try
            {
                //si aucune ligne en cours ==> action transparente
                if (grSAMT.CurrentRow != null)
                {
                    if (VerifierSaisie())
                    {
                        // The item is edited in place, so the grid row bound to it shows the new
                        // values after the Refresh below.
                        Quatevia.Arcanh.Domaine.SAMT sa = _listeSAMT[grSAMT.CurrentRow.Index];

                        //si modif=oui
                        if (sa.Id > 0)
                        {
                            // Only a saved item (Id > 0) asks for confirmation, and only when the
                            // full code or trimmed suffix differs from the stored one; e.g. stored
                            // RacineSA 931234 against racine 93 plus typed 1235 asks, retyping
                            // 1234 does not, and new items with Id -1 never ask.
                            if (!((tbRacine.Text + edCodeSA.Text).Equals(sa.RacineSA)) ||
                                !(edSuffixe.Text.Trim().Equals(sa.SuffixeSaisi)))
                            {
                                if (!Quatevia.ArcanhBase.Common.MessageEnc.MessageAsk("Modification du code SA", "La modification du code SA entrainera la perte de ses données déjà saisies dans le classeur.\nVoulez-vous continuer ?"))
                                    return false;
                            }
                        }

                        // Ties the section to the current establishment; if none is selected the
                        // dereference throws and surfaces as an ArcanhException.
                        sa.IdEtab = Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id;

                        // Stores the full code, racine plus typed part; AfficherSAMT strips the
                        // racine length off again when redisplaying.
                        sa.RacineSA = tbRacine.Text + edCodeSA.Text;
                        sa.SuffixeSaisi = edSuffixe.Text.Trim();
                        sa.LibelleSaisi = edLibelleSaisi.Text;

                        // Takes the combo text that VerifierSaisie has already trimmed and passed
                        // through FormaterNatureUO.
                        sa.NatureUO = cbNatureUO.Text;

                        // VerifierSaisie guarantees a checked type and a checked mode; each trio
                        // sits in its own group box, so at most one button per group is checked
                        // and these ifs pick it.
                        if (rbTypeAmbulatoire.Checked)
                            sa.TypeSAMT = Quatevia.Arcanh.Domaine.SAMT.EnumTypeSAMT.Ambulatoire;
                        if (rbTypeNonAmbulatoire.Checked)
                            sa.TypeSAMT = Quatevia.Arcanh.Domaine.SAMT.EnumTypeSAMT.NonAmbulatoire;
                        if (rbTypeNonConcerne.Checked)
                            sa.TypeSAMT = Quatevia.Arcanh.Domaine.SAMT.EnumTypeSAMT.NonConcerne;

                        if (rbModeInterne.Checked)
                            sa.ModeSAMT = Quatevia.Arcanh.Domaine.SAMT.EnumModeSAMT.Interne;
                        if (rbModeSousTraitance.Checked)
                            sa.ModeSAMT = Quatevia.Arcanh.Domaine.SAMT.EnumModeSAMT.SousTraitance;
                        if (rbModeGroupement.Checked)
                            sa.ModeSAMT = Quatevia.Arcanh.Domaine.SAMT.EnumModeSAMT.Groupements;

                        _saSrv.Enregistrer(sa);

                        // Id -1 marks an item created by Ajouter; after saving, its key is read
                        // back from the service's last sequence so later saves take the Id > 0
                        // path and Supprimer can delete it by Id.
                        if (sa.Id == -1)
                            sa.Id = _saSrv.DerniereSequence();

                        //Raffraichissement grille
                        grSAMT.Refresh();

                        //Suppression du flag MODIF en cours
                        Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
                        // Clearing ModifEnCours lets RowValidating move to another row without
                        // asking again.
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return true;
            }
            catch (Exception e)
            {
                throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "EnregistrerSaisie");
            }
        }

        //-------------------------------------------------------------
        //Procedure : VerifierSaisie
        //Objet     : Contrôle de la saisie des données
        //Entree    : Néant
        //Sortie    : true si données saisies valides, false sinon
        //-------------------------------------------------------------
        public override bool VerifierSaisie()
        {
            // Validates the panel against the current row in a fixed order and stops at the first
            // failure, pointing a tooltip or message at the offending control. It also normalises
            // edCodeSA, edSuffixe and cbNatureUO in place, so callers see trimmed and formatted
            // text afterwards.
            try
            {
                // Category of the typed code, raised while scanning the official labels and used
                // by the per-category limits below; one flag is raised for each matching label.
                bool isSAMT_NonTypee = false;
                bool isSAMT_Dial = false;
                bool isSAMT_RadioT = false;
                bool isSAMT_SMUR = false;

                // True when the grid's last row has an empty code cell, meaning a row added by
                // Ajouter is still pending; the per-category limits further down are checked only
                // while such a row exists.
                bool ignoreNbOutControl = false;
                if ((grSAMT.Rows.Count > 0) &&
                    (grSAMT.Rows[grSAMT.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty))
                {
                    ignoreNbOutControl = true;
                }

                // Without a current row there is no item to validate against, so the input is
                // refused.
                if (grSAMT.CurrentRow == null)
                    return false;

                //code SA trouvé dans AEM
                edCodeSA.Text = edCodeSA.Text.Trim();
                edSuffixe.Text = edSuffixe.Text.Trim();

                // Full official code without suffix, e.g. racine 93 and typed 1234 give 931234;
                // the suffix is appended later for the duplicate check.
                string codeSA_EnCours = tbRacine.Text + edCodeSA.Text;
                if (edCodeSA.Text.Length == 0)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Le code SAMT est manquant", edCodeSA);
                    return false;
                }

                // Scans every official label without stopping at the first match; the code is
                // valid only if it equals a label's Code exactly, and the matching label decides
                // which flag is raised, testing dialysis, radiotherapy and SMUR in that order.
                bool isSAOK = false;
                foreach (var libOff in _saSrv.ObtenirLibellesSA())
                {
                    if (codeSA_EnCours == libOff.Code)
                    {
                        isSAOK = true;

                        if (Quatevia.Arcanh.Domaine.SAMT.SAMT_Type_Dialyse(libOff.Code))
                            isSAMT_Dial = true;
                        else if (Quatevia.Arcanh.Domaine.SAMT.SAMT_Type_RadioT(libOff.Code))
                            isSAMT_RadioT = true;
                        else if (Quatevia.Arcanh.Domaine.SAMT.SAMT_Type_SMUR(libOff.Code))
                            isSAMT_SMUR = true;
                        else
                            isSAMT_NonTypee = true;
                    }
                }
                if (!isSAOK)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Le code SAMT est invalide", edCodeSA);
                    return false;
                }

                // Any non-empty message returned by the service is shown on edSuffixe and blocks
                // the save.
                string msgErr = _saSrv.ControlerSuffixeErreur(edSuffixe.Text);
                if (msgErr != string.Empty)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, msgErr, edSuffixe);
                    return false;
                }

                // From here codeSA_EnCours is code plus suffix, e.g. 931234 with suffix A gives
                // 931234A.
                codeSA_EnCours += edSuffixe.Text;

                // A suffixed code must not itself be an official code; an empty suffix skips this
                // test because the bare code was just found among the official ones.
                if (edSuffixe.Text != "" && _saSrv.ObtenirLibellesSA().Find(o => o.Code == codeSA_EnCours) != null)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty,
                        "Le n° de SA+suffixe correspond à un n° de SA officiel. Ce suffixe n’est pas autorisé.", edCodeSA);
                    return false;
                }

                //on verifie que la SAMT n est pas déjà dans la grille
                int idx = 0;
                // Duplicate check against every list item except the one at the current row index,
                // so re-saving a section does not collide with itself; the stored code is trimmed
                // and lower-cased before being compared with the typed code plus suffix.
                foreach (Quatevia.Arcanh.Domaine.SAMT sa in _listeSAMT)
                {
                    if (sa.CodeSASaisi.Trim().ToLower().Equals(codeSA_EnCours) && (grSAMT.CurrentRow.Index != idx))
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Cette SAMT existe déjà", edCodeSA);
                        return false;
                    }
                    idx++;
                }

                if (ignoreNbOutControl == true)
                {
                    // Counts saved sections per category, skipping items with an empty RacineSA
                    // such as the pending row; each item lands in one category, tested in the same
                    // dialysis, radiotherapy, SMUR order as the flags.
                    int nbrSAMT_NonTypees = 0;
                    int nbrSAMT_RadioT = 0;
                    int nbrSAMT_Dial = 0;
                    int nbrSAMT_SMUR = 0;
                    foreach (var sam in _listeSAMT)
                    {
                        if (sam.RacineSA != string.Empty)
                        {
                            if (sam.EstSAMT_Dialyse)
                                ++nbrSAMT_Dial;
                            else if (sam.EstSAMT_RadioT)
                                ++nbrSAMT_RadioT;
                            else if (sam.EstSAMT_SMUR)
                                ++nbrSAMT_SMUR;
                            else
                                ++nbrSAMT_NonTypees;
                        }
                    }

                    // A limit is reached when the count already equals or exceeds the maximum,
                    // e.g. with a maximum of 2 and two radiotherapy sections saved, 2 >= 2 refuses
                    // a third; the standard test stands alone while the three typed tests form one
                    // else-if chain.
                    if (isSAMT_NonTypee == true)
                    {
                        if (nbrSAMT_NonTypees >= SAMT_Srv.NB_MAX_SAMT_STD)
                        {
                            Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Ajout SAMT Impossible",
                                   "Vous avez déjà saisi " + SAMT_Srv.NB_MAX_SAMT_STD + " SAMT " +
                                   "« hors Dialyse / Radiothérapie / SMUR »" +
                                   ", vous ne pouvez plus en ajouter");
                            return false;
                        }
                    }

                    if (isSAMT_RadioT == true)
                    {
                        if (nbrSAMT_RadioT >= SAMT_Srv.NB_MAX_SAMT_RADIO)
                        {
                            Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Ajout SAMT Impossible",
                                "Vous avez déjà saisi " + SAMT_Srv.NB_MAX_SAMT_RADIO + " SAMT de type « Radiothérapie »" +
                                ", vous ne pouvez plus en ajouter");
                            return false;
                        }
                    }
                    else if (isSAMT_Dial == true)
                    {
                        if (nbrSAMT_Dial >= SAMT_Srv.NB_MAX_SAMT_DIALYSE)
                        {
                            Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Ajout SAMT Impossible",
                                "Vous avez déjà saisi " + SAMT_Srv.NB_MAX_SAMT_DIALYSE + " SAMT de type « Dialyse »" +
                                ", vous ne pouvez plus en ajouter");
                            return false;
                        }
                    }
                    else if (isSAMT_SMUR == true)
                    {
                        if (nbrSAMT_SMUR >= SAMT_Srv.NB_MAX_SAMT_SMUR)
                        {
                            Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Ajout SAMT Impossible",
                                "Vous avez déjà saisi " + SAMT_Srv.NB_MAX_SAMT_SMUR + " SAMT de type « SMUR »" +
                                ", vous ne pouvez plus en ajouter");
                            return false;
                        }
                    }
                }
                // The remaining checks apply to every save: a non-blank libellé saisi, a checked
                // type, a checked mode and a non-blank nature.
                if (edLibelleSaisi.Text.Trim().Length == 0)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Le libellé saisi est obligatoire", edLibelleSaisi);
                    return false;
                }

                if (rbTypeAmbulatoire.Checked == false && rbTypeNonAmbulatoire.Checked == false && rbTypeNonConcerne.Checked == false)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Type de la SAMT obligatoire", rbTypeNonAmbulatoire);
                    return false;
                }

                if (rbModeInterne.Checked == false && rbModeSousTraitance.Checked == false && rbModeGroupement.Checked == false)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Mode de fonctionnement de la SAMT obligatoire", rbModeInterne);
                    return false;
                }

                cbNatureUO.Text = cbNatureUO.Text.Trim();
                if (cbNatureUO.Text.Length == 0)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "La nature de l'UO est obligatoire", cbNatureUO);
                    return false;
                }

                string natureUO_Txt = cbNatureUO.Text;

                // Looks up the official label of the code without suffix and replaces the combo
                // text with the service's formatted form, so the nature tests below compare the
                // formatted value rather than what was typed.
                Quatevia.ArcanhBase.Domaine.LibelleOfficiel lib = _saSrv.ObtenirLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
                cbNatureUO.Text = _saSrv.FormaterNatureUO(natureUO_Txt, lib);

                #region gestion_NatureUOAutorisees
                // Codes_SA_Concernes = {93299xxx et 93273xxx}
                // --> il sont traités dans les natures d UO standard (autorisé pour tous les modes de fonctionnement)

                if ((codeSA_EnCours.StartsWith(Quatevia.Arcanh.Domaine.SAMT.RACINE_AUTRES_SAMT)) || (codeSA_EnCours.StartsWith(Quatevia.Arcanh.Domaine.SAMT.RACINE_REEDUC_MCO)))
                {
                    // 93299xxx et 93273xxx ==> liste des natures d UO standard , cf init form
                }
                else
                {
                    // Rappel sur les natures d UO :

                    // Si mode Interne : Autoriser ENUMS
                    // 1ier cas
                    // B ou…85_X30, 90_X30,…95_X30 et 97_X30 ou Valorisation_euro ou montant_ht
                    // (Montant_ST INTERDIT)

                    // Si mode groupement ou sous-traitance Autoriser ENUMS
                    // 2ème cas
                    // B, 85_X30, 90_X30, 95_X30, 97_X30 ou Valorisation_euro OU Montant_ST

                    if ((rbModeInterne.Checked) && (cbNatureUO.Text == "Montant_ST"))
                    {
                        // For codes outside the two racines, Montant_ST is refused in Interne
                        // mode; the comparison is case-sensitive.
                        Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty,
                            "La nature d'UO « Montant_ST » n'est autorisé que pour les SAMT en Sous-traitance et Groupements",
                            cbNatureUO);
                        return false;
                    }
                    // Codes whose official nature is SOIT B,SOIT EURO (compared upper-cased)
                    // accept only B or Valorisation_Euro in any case, or Montant_ST exactly;
                    // Interne has already been excluded for Montant_ST above.
                    if (lib.NatureUoENC.ToUpper() == "SOIT B,SOIT EURO")
                    {
                        if ((cbNatureUO.Text.ToUpper() != "B") &&
                            (cbNatureUO.Text.ToUpper() != "VALORISATION_EURO") &&
                            (cbNatureUO.Text != "Montant_ST"))
                        {
                            Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty,
                                "Pour les sections de laboratoires, " +
                                "les natures d'UO autorisés sont « B » ou « Valorisation_Euro » ou « Montant_ST » si la SAMT est en Sous-traitance ou Groupements",
                                cbNatureUO);
                            return false;
                        }
                    }
                    else if (!Quatevia.Arcanh.Service.SAMT_Srv.Dico_NaturesUO.ContainsValue(cbNatureUO.Text))
                    {
                        // Every other code must carry one of the values of Dico_NaturesUO, matched
                        // exactly.
                        Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "La nature de l'UO n'est pas autorisée, merci de choisir une des natures d'UO préconisées", cbNatureUO);
                        return false;
                    }
                }

                #endregion gestion_NatureUOAutorisees
            }
            catch (Exception e)
            {
                // Any exception is rethrown wrapped in ArcanhException tagged with the method
                // name; EnregistrerSaisie wraps it once more.
                throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "VerifierSaisie");
            }
            // Reached only when every check has passed.
            return true;
        }

        //-------------------------------------------------------------
        //Procedure : Ajouter
        //Objet     : Insertion d'une nouvelle ligne dans la grille
        //Entree    : Néant
        //Sortie    : Néant
        //-------------------------------------------------------------
        public override bool Ajouter()
        {
            // Appends a blank SAMT with Id -1 and makes it the current row so the panel is empty
            // for entry; returns false when the total limit is reached (after telling the user),
            // when a pending blank row already exists, or when saving the current row fails.
            try
            {
                // The total is compared for equality, and the count includes any pending row.
                if (_listeSAMT.Count == SAMT_Srv.NB_MAX_TOTAL)
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Ajout SAMT impossible", "Vous avez déjà saisi " + SAMT_Srv.NB_MAX_TOTAL + " SAMT, vous ne pouvez plus en ajouter.");
                    return false;
                }

                // Only one pending row at a time: an empty first cell in the last row means an
                // unsaved addition is already there, and the call returns false without a message.
                if ((grSAMT.Rows.Count > 0) &&
                    (grSAMT.Rows[grSAMT.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty))
                {
                    return false;
                }

                // The current row is saved first; with no current row this returns true at once,
                // which is how ChargerListeSAMT can add the first row to an empty list.
                if (!EnregistrerSaisie())
                    return false;

                //enregistrer et ajouter
                Quatevia.Arcanh.Domaine.SAMT oSAMT = new Quatevia.Arcanh.Domaine.SAMT() { Id = -1 };
                _listeSAMT.Add(oSAMT);

                // Rebinding through null makes the grid rebuild its rows from the list so the
                // appended item appears.
                grSAMT.DataSource = null;
                grSAMT.DataSource = _listeSAMT;

                // Making the last row current can raise SelectionChanged, and AfficherSAMT is also
                // called directly, so the panel is cleared for the Id -1 item either way.
                grSAMT.CurrentCell = grSAMT.Rows[grSAMT.Rows.Count - 1].Cells[0];
                AfficherSAMT();

                edCodeSA.Focus();
            }
            catch (Exception e)
            {
                throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "Ajouter");
            }

            return true;
        }

        //-------------------------------------------------------------
        //Procedure : Supprimer
        //Objet     : Suppression de la ligne courante dans la grille
        //Entree    : Néant
        //Sortie    : Néant
        //-------------------------------------------------------------
        public override bool Supprimer()
        {
            // A saved section (non-empty code cell) is deleted through the service by Id after
            // confirmation and the list reloaded; a pending blank row is dropped from the list
            // without confirmation; returns false when there is no current row or the user
            // declines.
            try
            {
                if (grSAMT.CurrentRow != null)
                {
                    if (grSAMT.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                    {
                        if (Quatevia.ArcanhBase.Common.MessageEnc.MessageAsk(this.Text, "Etes vous certain de vouloir supprimer cette SAMT ?"))
                        {
                            _saSrv.SupprimerParId(_listeSAMT[grSAMT.CurrentRow.Index].Id);
                            // ChargerListeSAMT rebuilds the list from the service afterwards, so
                            // the grid ends up matching stored data; on an emptied list it adds a
                            // fresh blank row.
                            grSAMT.Rows.RemoveAt(grSAMT.CurrentRow.Index);


                            ChargerListeSAMT();
                            return true;
                        }
                    }
                    else
                    {
                        // A pending row was never stored, so only its list entry is removed.
                        _listeSAMT.RemoveAt(grSAMT.CurrentRow.Index);
                        // If rows remain, the new current row is selected; otherwise a new blank
                        // row is added so the screen keeps a row to edit.
                        if (grSAMT.CurrentRow != null)
                            grSAMT.CurrentRow.Selected = true;
                        else
                            this.Ajouter();

                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "Supprimer");
            }
            return false;
        }
        #endregion

        //-------------------------------------------------------------
        //Procedure : ChargerListeSAMT
        //Objet     : Chargement des données correspondantes à l'établissement
        //Entree    : Néant
        //Sortie    : Néant
        //-------------------------------------------------------------
        void ChargerListeSAMT()
        {
            // Replaces _listeSAMT with the service's list and binds it to the grid; errors go to
            // TraiterErreur instead of being thrown.
            try
            {
                //Affiche la liste des SAMT
                _listeSAMT = _saSrv.ObtenirLesSAMT();

                // Columns come only from InitialiserColonnes; auto-generation would add a column
                // for every SAMT property.
                grSAMT.AutoGenerateColumns = false;
                grSAMT.DataSource = _listeSAMT;

                // Sorting by Code SA ascending and selecting the first row brings the first
                // section into the panel; an empty list gets a blank row through Ajouter instead.
                if (_listeSAMT.Count > 0)
                {
                    //tri par defaut
                    grSAMT.Sort(grSAMT.Columns[0], System.ComponentModel.ListSortDirection.Ascending);

                    grSAMT.CurrentCell = grSAMT.Rows[0].Cells[0];
                }
                else
                {
                    //Ajout d'une ligne puisqu'il n y a aucune résultat
                    Ajouter();
                }
            }
            catch (Exception e)
            {
                TraiterErreur(e, "ChargerListeSAMT");
            }
        }

        //-------------------------------------------------------------
        //Procedure : InitialiserColonnes
        //Objet     : Initialisation de l'affichage des grilles de données
        //Entree    : Néant
        //Sortie    : Néant
        //-------------------------------------------------------------
        void InitialiserColonnes()
        {
            // Builds the three bound grid columns and the three lookup balloon columns once; the
            // Columns.Count guard keeps later ChargerEcran calls from adding them again.
            try
            {
                if (grSAMT.Columns.Count == 0)
                {
                    DataGridViewTextBoxColumn colCodeSA = new DataGridViewTextBoxColumn();
                    colCodeSA.HeaderText = "Code SA";
                    colCodeSA.DataPropertyName = "CodeSASaisi";
                    // Widths are percentages of the grid width using integer division, e.g. the
                    // designer width 738 gives 738*11/100 = 81 for the code, 442 for the label at
                    // 60 and 191 for the nature at 26, leaving a few pixels spare.
                    colCodeSA.Width = (Convert.ToInt16((grSAMT.Width * 11) / 100));
                    colCodeSA.SortMode = DataGridViewColumnSortMode.Automatic;
                    grSAMT.Columns.Add(colCodeSA);


                    DataGridViewTextBoxColumn colLibelle = new DataGridViewTextBoxColumn();
                    colLibelle.HeaderText = "Libellé ";
                    colLibelle.DataPropertyName = "LibelleSaisi";
                    colLibelle.Width = (Convert.ToInt16((grSAMT.Width * 60) / 100));
                    colLibelle.SortMode = DataGridViewColumnSortMode.Automatic;
                    grSAMT.Columns.Add(colLibelle);


                    DataGridViewTextBoxColumn colNatureUO = new DataGridViewTextBoxColumn();
                    colNatureUO.HeaderText = "Nature d'UO";
                    colNatureUO.DataPropertyName = "NatureUO";
                    colNatureUO.Width = (Convert.ToInt16((grSAMT.Width * 26) / 100));
                    colNatureUO.SortMode = DataGridViewColumnSortMode.Automatic;
                    grSAMT.Columns.Add(colNatureUO);

                    // The balloon columns below total 80 + 345 + 140 = 565 pixels, which fits
                    // inside this 600-pixel balloon.
                    edCodeSA.BalloonSize = new Size(600, 200);

                    // These columns bind to the LibelleOfficiel properties Code, Libelle and
                    // NatureUoENC; their order fixes the cell indexes 0, 1 and 2 read back in
                    // edCodeSA_RequireSelection.
                    DataGridViewTextBoxColumn _colCodeSA = new DataGridViewTextBoxColumn();
                    _colCodeSA.HeaderText = "Code SA";
                    _colCodeSA.DataPropertyName = "Code";
                    _colCodeSA.Width = 80;
                    _colCodeSA.SortMode = DataGridViewColumnSortMode.NotSortable;

                    DataGridViewTextBoxColumn colLibOff = new DataGridViewTextBoxColumn();
                    colLibOff.HeaderText = "Libellé";
                    colLibOff.DataPropertyName = "Libelle";
                    colLibOff.Width = 345;
                    colLibOff.SortMode = DataGridViewColumnSortMode.NotSortable;

                    DataGridViewTextBoxColumn _colNaturUO_Enc = new DataGridViewTextBoxColumn();
                    _colNaturUO_Enc.HeaderText = "Nature d'UO";
                    _colNaturUO_Enc.DataPropertyName = "NatureUoENC";
                    _colNaturUO_Enc.Width = 140;
                    _colNaturUO_Enc.SortMode = DataGridViewColumnSortMode.NotSortable;

                    _colonnesRecherche.Add(_colCodeSA);
                    _colonnesRecherche.Add(colLibOff);
                    _colonnesRecherche.Add(_colNaturUO_Enc);
                }
            }
            catch (Exception e)
            {
                TraiterErreur(e, "InitialiserColonnes");
            }
        }

        //-------------------------------------------------------------
        //Procedure : AfficherSAMT
        //Objet     : Affichage de la SAMT active ds l'écran de saisie
        //Entree    : Néant
        //Sortie    : Néant
        //-------------------------------------------------------------
        void AfficherSAMT()
        {
            // Copies the current row's SAMT into the panel, or clears the panel when there is no
            // row, no list item, or the item is a pending one with Id -1; it ends by clearing
            // ModifEnCours so the values just written are not treated as user edits.
            try
            {
                Quatevia.Arcanh.Domaine.SAMT samt = null;

                //chargement des informations
                if (grSAMT.CurrentRow != null && _listeSAMT.Count != 0)
                {
                    // A row index past the end of the list falls back to the first item instead of
                    // throwing.
                    if (grSAMT.CurrentRow.Index >= _listeSAMT.Count)
                        samt = _listeSAMT[0];
                    else
                        samt = _listeSAMT[grSAMT.CurrentRow.Index];
                }

                if ((samt == null) || (samt.Id == -1))
                {
                    edCodeSA.Text = "";
                    edSuffixe.Text= "";
                    edLibelleSaisi.Text = "";
                    edLibelleOfficiel.Text = "";
                    cbNatureUO.Text = "";

                    rbTypeAmbulatoire.Checked = false;
                    rbTypeNonAmbulatoire.Checked = false;
                    rbTypeNonConcerne.Checked = false;

                    rbModeInterne.Checked = false;
                    rbModeSousTraitance.Checked = false;
                    rbModeGroupement.Checked = false;
                    lblInfoNatureUO.Visible = false;
                }
                else
                {
                    // The stored code includes the racine; removing its length leaves only the
                    // typed part, e.g. 931234 with racine 93 shows 1234.
                    edCodeSA.Text = samt.RacineSA.Remove(0, tbRacine.Text.Length);
                    edSuffixe.Text = samt.SuffixeSaisi;
                    edLibelleSaisi.Text = samt.LibelleSaisi;
                    // The official label is looked up from edCodeSA, so it must be filled first;
                    // the note handler also presets the combo, but the stored nature, or the
                    // official one when none is stored, overwrites it just after.
                    edLibelleOfficiel.Text = RechercherLibelleOfficiel().Libelle;
                    GererAffichageNoteNatureUOSelonSA(RechercherLibelleOfficiel());

                    if (samt.NatureUO == string.Empty)
                        cbNatureUO.Text = RechercherLibelleOfficiel().NatureUoENC;
                    else
                        cbNatureUO.Text = samt.NatureUO;

                    rbTypeAmbulatoire.Checked = (samt.TypeSAMT == Quatevia.Arcanh.Domaine.SAMT.EnumTypeSAMT.Ambulatoire);
                    rbTypeNonAmbulatoire.Checked = (samt.TypeSAMT == Quatevia.Arcanh.Domaine.SAMT.EnumTypeSAMT.NonAmbulatoire);
                    rbTypeNonConcerne.Checked = (samt.TypeSAMT == Quatevia.Arcanh.Domaine.SAMT.EnumTypeSAMT.NonConcerne);

                    rbModeInterne.Checked = (samt.ModeSAMT == Quatevia.Arcanh.Domaine.SAMT.EnumModeSAMT.Interne);
                    rbModeSousTraitance.Checked = (samt.ModeSAMT == Quatevia.Arcanh.Domaine.SAMT.EnumModeSAMT.SousTraitance);
                    rbModeGroupement.Checked = (samt.ModeSAMT == Quatevia.Arcanh.Domaine.SAMT.EnumModeSAMT.Groupements);
                }

                //suppression du flag MODIF en cours
                Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
            }
            catch (Exception e)
            {
                throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "AfficherSAMT");
            }
        }

        //-------------------------------------------------------------
        //Procedure : VerifierCodeSA
        //Objet     : Controle si la saisie du code SA correspond bien
        //            à un code SA officiel
        //Entree    : afficheMsgErreur : affichage du message d'erreur
        //Sortie    : true si le code SA est officiel, false sinon
        //-------------------------------------------------------------
        bool VerifierCodeSA(bool afficheMsgErreur)
        {
            // Compares racine plus typed code with every official label; an unknown code returns
            // false, with a tooltip only when afficheMsgErreur is true, and a known code returns
            // true.
            bool bTrouve = false;
            try
            {
                //on recherche le code SA officiel
                foreach (Quatevia.ArcanhBase.Domaine.LibelleOfficiel libOff in _saSrv.ObtenirLibellesSA())
                {
                    if ((tbRacine.Text + edCodeSA.Text) == libOff.Code)
                        bTrouve = true;
                }

                if (!bTrouve)
                {
                    if (afficheMsgErreur)
                        Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Le code de SAMT n'est pas valide", edCodeSA);
                    return false;
                }
            }
            catch (Exception e)
            {
                throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "VerifierCodeSA");
            }

            return bTrouve;
        }

        //-------------------------------------------------------------
        //Procedure : RechercherLibelleOfficiel
        //Objet     : Recherche du libéllé SA officiel en fonction du
        //            code SA de la SAMT en cours
        //Entree    : Néant
        //Sortie    : Libellé officiel trouvé
        //-------------------------------------------------------------
        Quatevia.ArcanhBase.Domaine.LibelleOfficiel RechercherLibelleOfficiel()
        {
            // Returns the service's official label for racine plus typed code, suffix excluded;
            // exceptions are wrapped with the method name.
            try
            {
                return _saSrv.ObtenirLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
            }
            catch (Exception e)
            {
                throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "RechercherLibelleOfficiel");
            }
        }

        //-------------------------------------------------------------
        //Procedure : RechercherListeLibelleOfficiel
        //Objet     : Recherche des libéllés SA officiels dont le code
        //            commence par le code recherché
        //Entree    : codeRecherche : début du code SA
        //Sortie    : Liste des libellés officiels trouvés
        //-------------------------------------------------------------
        List<Quatevia.ArcanhBase.Domaine.LibelleOfficiel> RechercherListeLibelleOfficiel(string codeRecherche)
        {
            // Prefix search feeding the lookup balloon: with nothing typed the prefix is just the
            // racine, so every official label starting with it is returned; an unmatched prefix
            // yields an empty list, never null.
            List<Quatevia.ArcanhBase.Domaine.LibelleOfficiel> lstLibOfficiel = new List<Quatevia.ArcanhBase.Domaine.LibelleOfficiel>();

            foreach (Quatevia.ArcanhBase.Domaine.LibelleOfficiel libOffEnCours in _saSrv.ObtenirLibellesSA())
            {
                if (libOffEnCours.Code.StartsWith(codeRecherche))

                    lstLibOfficiel.Add(libOffEnCours);
            }

            return lstLibOfficiel;
        }

        #region EVENEMENT
        private void btAjouter_Click(object sender, EventArgs e)
        {
            // Adds a blank row and moves the cursor to the code field; errors, including those
            // wrapped by Ajouter, are shown instead of thrown.
            try
            {
                Ajouter();
                edCodeSA.Focus();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                // Delegates to Supprimer; errors are shown to the user.
                Supprimer();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btImporter_Click(object sender, EventArgs e)
        {
            // The wait cursor is restored by the finally block on every exit from the try,
            // including the early returns when a dialog is cancelled.
            Cursor.Current = Cursors.WaitCursor;

            // A pending blank row is removed before importing so it is not left among the imported
            // sections; this happens even if the file dialog is then cancelled.
            if (grSAMT.CurrentRow != null && grSAMT.CurrentRow.Cells[0].Value.ToString() == string.Empty)
                Supprimer();

            try
            {
                Quatevia.ArcanhBase.Service.ImportFichier.dsControle dcEtat = null;

                OpenFileDialog dlgImport = new OpenFileDialog();

                if (dlgImport.ShowDialog(this) != DialogResult.OK)
                    return;

                // With an empty grid there is nothing to replace, so the default No makes the
                // import append without asking.
                DialogResult blnConfirm = DialogResult.No;
                if (grSAMT.Rows.Count > 0)
                    blnConfirm = MessageBox.Show("Voulez vous effacer les SAMT déjà saisies ou les ajouter ?\n" + "\"Oui\" pour effacer, \"Non\" pour ajouter.", "Import des SAMT", MessageBoxButtons.YesNoCancel);

                //cancel import
                if (blnConfirm == DialogResult.Cancel)
                    return;

                // Yes replaces the existing SAMT and No appends, passed as the first flag of
                // ImporterSAMT.
                if (blnConfirm == DialogResult.Yes)
                    dcEtat = _saSrv.ImporterSAMT(dlgImport.FileName, true, false);
                else
                    dcEtat = _saSrv.ImporterSAMT(dlgImport.FileName, false, false);

                // Only rows flagged Bloquant count as failures; non-blocking rows still open the
                // report, but the import is announced as successful.
                int nbErreur = 0;
                foreach (global::Quatevia.ArcanhBase.Service.ImportFichier.dsControle.ERREURRow ligne in dcEtat.Tables["ERREUR"].Rows)
                {
                    if (ligne.Bloquant)
                        nbErreur++;
                }

                if (dcEtat.Tables["ERREUR"].Rows.Count > 0)
                {
                    if (nbErreur == 0)
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
                    else if (dcEtat.Tables["ERREUR"].Rows.Count > 0)
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");

                    // The report renders every row of the ERREUR table as HTML in the
                    // establishment folder and is disposed once closed.
                    Quatevia.ArcanhBase.IHM.frmReportView frm = new Quatevia.ArcanhBase.IHM.frmReportView()
                    {
                        ModuleRapport = ArcanhBase.IHM.frmReportView.Module.HTML,
                        RepertoireTravail = Quatevia.ArcanhBase.Domaine.Etat.CheminEtablissement + "\\",
                        DataSetXml = dcEtat,
                        Nomfichierhtml = "ErreurImportSAMT.html",
                        NomDataTable = "ERREUR",
                        TitreFenetre = "Résultat de l'import des SAMT produisant des actes"
                    };

                    frm.ShowDialog();
                    frm.Dispose();
                }
                else
                    Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Import réussi sans erreur");

                // The list is reloaded after every completed import, successful or not, so the
                // grid reflects what the service actually stored.
                ChargerListeSAMT();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void btnImprimer_Click(object sender, EventArgs e)
        {
            // Prints the current _listeSAMT as converted by the service, so the report follows the
            // list in memory rather than re-reading stored data.
            try
            {
                //'vérifier que un dossier rapport existe bien
                dsExport dtSource = _saSrv.TransformerEnDataSet(_listeSAMT);
                // Ensures the subfolder named by the REP_FICHIERS app setting exists under the
                // establishment folder; CreateDirectory also creates missing parent folders.
                string repTravail = Quatevia.ArcanhBase.Domaine.Etat.CheminEtablissement + "\\" + System.Configuration.ConfigurationManager.AppSettings["REP_FICHIERS"];

                if (!System.IO.Directory.Exists(repTravail))
                    System.IO.Directory.CreateDirectory(repTravail);

                string nomFichier = "SAMT";

                // The XSLT file is read from the application's startup folder and the output is
                // named SAMT.html.
                Quatevia.ArcanhBase.IHM.frmReportView frm = new Quatevia.ArcanhBase.IHM.frmReportView()
                {
                    TitreFenetre = "Liste des SAMT",
                    ModuleRapport = Quatevia.ArcanhBase.IHM.frmReportView.Module.QUICK_REPORT,
                    Nomfichierhtml = nomFichier + ".html",
                    RepertoireTravail = Quatevia.ArcanhBase.Domaine.Etat.CheminEtablissement + "\\",
                    NomfichierXsltPerso = Application.StartupPath + "\\SAMT.xslt",
                    DataSetXml = dtSource,
                    NomDataTable = "SAMT"
                };

                frm.ShowDialog();
                frm.Dispose();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                // On success the tooltip is anchored to the hidden asterisk label beside the
                // buttons; a failed save has already shown its own message.
                if (EnregistrerSaisie())
                {
                    Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
                    Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", lblInfoBulle);
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                // For a saved row the panel is reloaded from the item, discarding edits; for a
                // pending blank row Supprimer removes it, and without a current row Supprimer does
                // nothing.
                if (grSAMT.CurrentRow != null && grSAMT.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                    AfficherSAMT();
                else
                    Supprimer();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void grSAMT_SelectionChanged(object sender, EventArgs e)
        {
            // Every selection change, including those caused by rebinding in Ajouter and
            // ChargerListeSAMT, reloads the panel and clears ModifEnCours.
            try
            {
                AfficherSAMT();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void grSAMT_RowValidating(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
        {
            try
            {
                //protection dbleclick : on valide pas si la saisie a été effacée
                if (!_validating && Visible && grSAMT.Focused)
                {
                    // Runs only for user navigation on a visible, focused grid and only once at a
                    // time; _validating is reset in finally even when the save throws.
                    _validating = true;
                    try
                    {
                        //si modif en cours
                        if (Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours)
                        {
                            // Setting e.Cancel keeps the selection on the row when the save fails,
                            // so the user can correct it.
                            if (Quatevia.ArcanhBase.Common.MessageEnc.MessageAsk("Confirmation", "Voulez vous enregistrer la saisie en cours ?"))
                                e.Cancel = !EnregistrerSaisie();
                            else
                            {
                                //si pas confirmation mais code absent ==> suppression
                                if (_listeSAMT[grSAMT.CurrentRow.Index].RacineSA == string.Empty)
                                {
                                    // A row without a code was never saved, so declining drops it
                                    // from the list and the move is cancelled.
                                    _listeSAMT.RemoveAt(grSAMT.CurrentRow.Index);
                                    e.Cancel = true;
                                }
                            }
                        }
                        else
                        {
                            //si code absent ==> suppression
                            if (_listeSAMT[grSAMT.CurrentRow.Index].RacineSA == string.Empty)
                            {
                                // Without pending edits, a codeless row is dropped the same way.
                                _listeSAMT.RemoveAt(grSAMT.CurrentRow.Index);
                                e.Cancel = true;
                            }
                        }

                    }
                    finally
                    {
                        _validating = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void edCodeSA_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Allows digits, control keys such as Backspace, and '.', swallowing everything
                // else; Enter is turned into character 0 so it inserts nothing in the field.
                if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar) && e.KeyChar != '.')
                    e.Handled = true;
                else
                {
                    if (e.KeyChar == '\r')
                        e.KeyChar = (char)0;
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void edCodeSA_RequireData(object sender, Quatevia.Outils.Forms.LookupEditRequireDataEventArgs e)
        {
            // Fills the lookup balloon with official labels whose code starts with racine plus the
            // text typed so far, displayed through the three search columns.
            try
            {
                //recherche des libelles officiels correspondant au code saisi

                e.Datasource = this.RechercherListeLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
                e.Columns = _colonnesRecherche;

                e.Grid.Refresh();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void edCodeSA_RequireSelection(object sender, Quatevia.Outils.Forms.LookupEditRequireSelectionEventArgs e)
        {
            try
            {
                // Nothing is copied when no balloon row is selected.
                if (e.Grid.CurrentRow == null)
                    return;

                // Cells 0, 1 and 2 follow the _colonnesRecherche order of code, label and nature;
                // the racine length is stripped from the code as in AfficherSAMT.
                edCodeSA.Text = e.Grid.CurrentRow.Cells[0].Value.ToString().Remove(0, tbRacine.Text.Length);
                edLibelleOfficiel.Text = e.Grid.CurrentRow.Cells[1].Value.ToString();
                cbNatureUO.Text = e.Grid.CurrentRow.Cells[2].Value.ToString();

                // Runs the code validation by hand so the libellé saisi and the nature note update
                // at once; the fresh CancelEventArgs is not inspected.
                edCodeSA_Validating(sender, new System.ComponentModel.CancelEventArgs());

                // The fields have already been filled directly, and ModifEnCours is reset so the
                // selection alone does not count as an unsaved edit.
                e.SelectedValue = null;
                Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void edCodeSA_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // An unknown code leaves the panel untouched here; VerifierSaisie rejects it at
                // save time.
                Quatevia.ArcanhBase.Domaine.LibelleOfficiel libTrouve = RechercherLibelleOfficiel();

                if (libTrouve != null)
                {
                    edLibelleOfficiel.Text = libTrouve.Libelle;

                    // libellé saisi is overwritten with the official label when the stored item
                    // has no label yet or when the typed code differs from its stored RacineSA;
                    // for a saved section with an unchanged code the panel's label is kept.
                    Quatevia.Arcanh.Domaine.SAMT curSAMT = _listeSAMT[grSAMT.CurrentRow.Index];
                    if ((string.IsNullOrEmpty(curSAMT.LibelleSaisi))
                        || (curSAMT.RacineSA != tbRacine.Text + edCodeSA.Text))
                        edLibelleSaisi.Text = libTrouve.Libelle;

                    GererAffichageNoteNatureUOSelonSA(libTrouve);
                }

            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// When the official nature is SOIT B,SOIT EURO (compared upper-cased), the combo is
        /// emptied and the note shown so the user must pick a nature; otherwise the combo is preset
        /// with the official nature and the note hidden. libTrouve must not be null.
        /// </summary>
        private void GererAffichageNoteNatureUOSelonSA(Quatevia.ArcanhBase.Domaine.LibelleOfficiel libTrouve)
        {
            // NATURE UO PROPOSEES
            if (libTrouve.NatureUoENC.ToUpper() == "SOIT B,SOIT EURO")
            {
                cbNatureUO.Text = "";
                lblInfoNatureUO.Text = "NOTE : Veuillez choisir la nature d'UO « B » ou « Valorisation_euro » ou éventuellement « Montant_ST » \n" +
                                       "si le mode de fonctionnement est « Sous-traitance » ou « Groupements ».";
                lblInfoNatureUO.Visible = true;
            }
            else
            {
                cbNatureUO.Text = libTrouve.NatureUoENC;
                lblInfoNatureUO.Visible = false;
            }
        }

        private void edCodeSA_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Appending then removing a space leaves the text unchanged but assigns Text twice
                // with differing values, so the control's text-change handling runs without
                // altering the content.
                edCodeSA.Text = edCodeSA.Text + " ";
                edCodeSA.Text = edCodeSA.Text.Remove(edCodeSA.Text.Length - 1);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }
        #endregion
    }
}
