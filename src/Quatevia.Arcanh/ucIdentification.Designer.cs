namespace Quatevia.Arcanh
{
    partial class ucIdentification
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucIdentification));
            this.grEtablissements = new System.Windows.Forms.DataGridView();
            this.btAnnuler = new System.Windows.Forms.Button();
            this.btnImprimer = new System.Windows.Forms.Button();
            this.gbListeEtab = new System.Windows.Forms.GroupBox();
            this.btImporter = new System.Windows.Forms.Button();
            this.btAjouter = new System.Windows.Forms.Button();
            this.btSupprimer = new System.Windows.Forms.Button();
            this.pnSaisie = new System.Windows.Forms.Panel();
            this.picAide = new System.Windows.Forms.PictureBox();
            this.btnImporterParam = new System.Windows.Forms.Button();
            this.lnkRapportIdent = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.gbPsy = new System.Windows.Forms.GroupBox();
            this.rdbPsyNon = new System.Windows.Forms.RadioButton();
            this.rdbPsyOui = new System.Windows.Forms.RadioButton();
            this.gbEnc = new System.Windows.Forms.GroupBox();
            this.cbEncHAD = new System.Windows.Forms.CheckBox();
            this.cbEncSSR = new System.Windows.Forms.CheckBox();
            this.cbEncMCO = new System.Windows.Forms.CheckBox();
            this.btSelectionner = new System.Windows.Forms.Button();
            this.lnkDuplicAnnee = new System.Windows.Forms.LinkLabel();
            this.cbStatut = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbAnnee = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbPSY = new System.Windows.Forms.CheckBox();
            this.cbHAD = new System.Windows.Forms.CheckBox();
            this.cbSSR = new System.Windows.Forms.CheckBox();
            this.cbMCO = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edRaisonSociale = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edFiness = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.gbEtab = new System.Windows.Forms.GroupBox();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.btValider = new System.Windows.Forms.Button();
            this.lblTitre = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grEtablissements)).BeginInit();
            this.gbListeEtab.SuspendLayout();
            this.pnSaisie.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAide)).BeginInit();
            this.gbPsy.SuspendLayout();
            this.gbEnc.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbEtab.SuspendLayout();
            this.SuspendLayout();
            // 
            // grEtablissements
            // 
            this.grEtablissements.AllowUserToAddRows = false;
            this.grEtablissements.AllowUserToDeleteRows = false;
            this.grEtablissements.AllowUserToOrderColumns = true;
            this.grEtablissements.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.PowderBlue;
            this.grEtablissements.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.grEtablissements.BackgroundColor = System.Drawing.Color.Lavender;
            this.grEtablissements.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grEtablissements.CausesValidation = false;
            this.grEtablissements.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.PowderBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grEtablissements.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grEtablissements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Lavender;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grEtablissements.DefaultCellStyle = dataGridViewCellStyle3;
            this.grEtablissements.GridColor = System.Drawing.Color.Gainsboro;
            this.grEtablissements.Location = new System.Drawing.Point(8, 20);
            this.grEtablissements.MultiSelect = false;
            this.grEtablissements.Name = "grEtablissements";
            this.grEtablissements.ReadOnly = true;
            this.grEtablissements.RowHeadersVisible = false;
            this.grEtablissements.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.grEtablissements.RowTemplate.Height = 18;
            this.grEtablissements.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grEtablissements.Size = new System.Drawing.Size(666, 124);
            this.grEtablissements.StandardTab = true;
            this.grEtablissements.TabIndex = 0;
            this.grEtablissements.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grEtablissements_ColumnHeaderMouseClick);
            this.grEtablissements.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grEtablissements_RowValidating);
            this.grEtablissements.SelectionChanged += new System.EventHandler(this.grEtablissements_SelectionChanged);
            this.grEtablissements.DoubleClick += new System.EventHandler(this.grEtablissements_DoubleClick);
            // 
            // btAnnuler
            // 
            this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAnnuler.Location = new System.Drawing.Point(308, 373);
            this.btAnnuler.Name = "btAnnuler";
            this.btAnnuler.Size = new System.Drawing.Size(75, 26);
            this.btAnnuler.TabIndex = 107;
            this.btAnnuler.Text = "&Annuler";
            this.btAnnuler.UseVisualStyleBackColor = true;
            this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
            // 
            // btnImprimer
            // 
            this.btnImprimer.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnImprimer.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnImprimer.Image = ((System.Drawing.Image)(resources.GetObject("btnImprimer.Image")));
            this.btnImprimer.Location = new System.Drawing.Point(552, 147);
            this.btnImprimer.Name = "btnImprimer";
            this.btnImprimer.Size = new System.Drawing.Size(45, 36);
            this.btnImprimer.TabIndex = 108;
            this.btnImprimer.UseVisualStyleBackColor = true;
            this.btnImprimer.Visible = false;
            // 
            // gbListeEtab
            // 
            this.gbListeEtab.BackColor = System.Drawing.Color.Transparent;
            this.gbListeEtab.Controls.Add(this.btnImprimer);
            this.gbListeEtab.Controls.Add(this.btImporter);
            this.gbListeEtab.Controls.Add(this.btAjouter);
            this.gbListeEtab.Controls.Add(this.btSupprimer);
            this.gbListeEtab.Controls.Add(this.grEtablissements);
            this.gbListeEtab.Location = new System.Drawing.Point(0, 44);
            this.gbListeEtab.Name = "gbListeEtab";
            this.gbListeEtab.Size = new System.Drawing.Size(694, 183);
            this.gbListeEtab.TabIndex = 106;
            this.gbListeEtab.TabStop = false;
            this.gbListeEtab.Text = "Liste des établissements :";
            // 
            // btImporter
            // 
            this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btImporter.Location = new System.Drawing.Point(595, 153);
            this.btImporter.Name = "btImporter";
            this.btImporter.Size = new System.Drawing.Size(75, 23);
            this.btImporter.TabIndex = 107;
            this.btImporter.Text = "&Importer";
            this.btImporter.UseVisualStyleBackColor = true;
            this.btImporter.Visible = false;
            // 
            // btAjouter
            // 
            this.btAjouter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btAjouter.Location = new System.Drawing.Point(215, 154);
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
            this.btSupprimer.Location = new System.Drawing.Point(393, 154);
            this.btSupprimer.Name = "btSupprimer";
            this.btSupprimer.Size = new System.Drawing.Size(75, 23);
            this.btSupprimer.TabIndex = 103;
            this.btSupprimer.Text = "&Supprimer";
            this.btSupprimer.UseVisualStyleBackColor = true;
            this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
            // 
            // pnSaisie
            // 
            this.pnSaisie.BackColor = System.Drawing.Color.Transparent;
            this.pnSaisie.Controls.Add(this.picAide);
            this.pnSaisie.Controls.Add(this.btnImporterParam);
            this.pnSaisie.Controls.Add(this.lnkRapportIdent);
            this.pnSaisie.Controls.Add(this.label3);
            this.pnSaisie.Controls.Add(this.gbPsy);
            this.pnSaisie.Controls.Add(this.gbEnc);
            this.pnSaisie.Controls.Add(this.btSelectionner);
            this.pnSaisie.Controls.Add(this.lnkDuplicAnnee);
            this.pnSaisie.Controls.Add(this.cbStatut);
            this.pnSaisie.Controls.Add(this.label8);
            this.pnSaisie.Controls.Add(this.cbAnnee);
            this.pnSaisie.Controls.Add(this.label4);
            this.pnSaisie.Controls.Add(this.groupBox2);
            this.pnSaisie.Controls.Add(this.label1);
            this.pnSaisie.Controls.Add(this.edRaisonSociale);
            this.pnSaisie.Controls.Add(this.label2);
            this.pnSaisie.Controls.Add(this.edFiness);
            this.pnSaisie.Controls.Add(this.groupBox1);
            this.pnSaisie.Location = new System.Drawing.Point(0, 15);
            this.pnSaisie.Name = "pnSaisie";
            this.pnSaisie.Size = new System.Drawing.Size(688, 352);
            this.pnSaisie.TabIndex = 105;
            // 
            // picAide
            // 
            this.picAide.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAide.Image = ((System.Drawing.Image)(resources.GetObject("picAide.Image")));
            this.picAide.Location = new System.Drawing.Point(640, 268);
            this.picAide.Name = "picAide";
            this.picAide.Size = new System.Drawing.Size(18, 18);
            this.picAide.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picAide.TabIndex = 124;
            this.picAide.TabStop = false;
            this.picAide.Click += new System.EventHandler(this.picAide_Click);
            // 
            // btnImporterParam
            // 
            this.btnImporterParam.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnImporterParam.Location = new System.Drawing.Point(501, 245);
            this.btnImporterParam.Name = "btnImporterParam";
            this.btnImporterParam.Size = new System.Drawing.Size(133, 61);
            this.btnImporterParam.TabIndex = 103;
            this.btnImporterParam.Text = "Import du paramétrage de l\'année 2014";
            this.btnImporterParam.UseVisualStyleBackColor = true;
            this.btnImporterParam.Click += new System.EventHandler(this.btnImporterParam_Click);
            // 
            // lnkRapportIdent
            // 
            this.lnkRapportIdent.Location = new System.Drawing.Point(500, 299);
            this.lnkRapportIdent.Name = "lnkRapportIdent";
            this.lnkRapportIdent.Size = new System.Drawing.Size(134, 26);
            this.lnkRapportIdent.TabIndex = 123;
            this.lnkRapportIdent.TabStop = true;
            this.lnkRapportIdent.Text = "Rapport du dernier import";
            this.lnkRapportIdent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lnkRapportIdent.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRapportIdent_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(24, 132);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0, 13);
            this.label3.TabIndex = 86;
            // 
            // gbPsy
            // 
            this.gbPsy.Controls.Add(this.rdbPsyNon);
            this.gbPsy.Controls.Add(this.rdbPsyOui);
            this.gbPsy.ForeColor = System.Drawing.Color.Black;
            this.gbPsy.Location = new System.Drawing.Point(317, 287);
            this.gbPsy.Name = "gbPsy";
            this.gbPsy.Size = new System.Drawing.Size(190, 48);
            this.gbPsy.TabIndex = 85;
            this.gbPsy.TabStop = false;
            this.gbPsy.Text = "Participez-vous à l\'enquête de coûts sur la psychiatrie?";
            this.gbPsy.Visible = false;
            // 
            // rdbPsyNon
            // 
            this.rdbPsyNon.AutoSize = true;
            this.rdbPsyNon.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rdbPsyNon.Location = new System.Drawing.Point(116, 20);
            this.rdbPsyNon.Name = "rdbPsyNon";
            this.rdbPsyNon.Size = new System.Drawing.Size(47, 17);
            this.rdbPsyNon.TabIndex = 4;
            this.rdbPsyNon.TabStop = true;
            this.rdbPsyNon.Text = "NON";
            this.rdbPsyNon.UseVisualStyleBackColor = true;
            // 
            // rdbPsyOui
            // 
            this.rdbPsyOui.AutoSize = true;
            this.rdbPsyOui.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rdbPsyOui.Location = new System.Drawing.Point(32, 20);
            this.rdbPsyOui.Name = "rdbPsyOui";
            this.rdbPsyOui.Size = new System.Drawing.Size(44, 17);
            this.rdbPsyOui.TabIndex = 3;
            this.rdbPsyOui.TabStop = true;
            this.rdbPsyOui.Text = "OUI";
            this.rdbPsyOui.UseVisualStyleBackColor = true;
            // 
            // gbEnc
            // 
            this.gbEnc.Controls.Add(this.cbEncHAD);
            this.gbEnc.Controls.Add(this.cbEncSSR);
            this.gbEnc.Controls.Add(this.cbEncMCO);
            this.gbEnc.ForeColor = System.Drawing.Color.Black;
            this.gbEnc.Location = new System.Drawing.Point(8, 287);
            this.gbEnc.Name = "gbEnc";
            this.gbEnc.Size = new System.Drawing.Size(282, 48);
            this.gbEnc.TabIndex = 84;
            this.gbEnc.TabStop = false;
            this.gbEnc.Text = "A quelle ENC participez-vous ?";
            // 
            // cbEncHAD
            // 
            this.cbEncHAD.AutoSize = true;
            this.cbEncHAD.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbEncHAD.Location = new System.Drawing.Point(210, 23);
            this.cbEncHAD.Name = "cbEncHAD";
            this.cbEncHAD.Size = new System.Drawing.Size(47, 17);
            this.cbEncHAD.TabIndex = 6;
            this.cbEncHAD.Text = "HAD";
            this.cbEncHAD.UseVisualStyleBackColor = true;
            this.cbEncHAD.CheckedChanged += new System.EventHandler(this.cbEncHAD_CheckedChanged);
            // 
            // cbEncSSR
            // 
            this.cbEncSSR.AutoSize = true;
            this.cbEncSSR.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbEncSSR.Location = new System.Drawing.Point(125, 23);
            this.cbEncSSR.Name = "cbEncSSR";
            this.cbEncSSR.Size = new System.Drawing.Size(45, 17);
            this.cbEncSSR.TabIndex = 5;
            this.cbEncSSR.Text = "SSR";
            this.cbEncSSR.UseVisualStyleBackColor = true;
            this.cbEncSSR.CheckedChanged += new System.EventHandler(this.cbEncSSR_CheckedChanged);
            // 
            // cbEncMCO
            // 
            this.cbEncMCO.AutoSize = true;
            this.cbEncMCO.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbEncMCO.Location = new System.Drawing.Point(40, 23);
            this.cbEncMCO.Name = "cbEncMCO";
            this.cbEncMCO.Size = new System.Drawing.Size(49, 17);
            this.cbEncMCO.TabIndex = 4;
            this.cbEncMCO.Text = "MCO";
            this.cbEncMCO.UseVisualStyleBackColor = true;
            this.cbEncMCO.CheckedChanged += new System.EventHandler(this.cbEncMCO_CheckedChanged);
            // 
            // btSelectionner
            // 
            this.btSelectionner.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btSelectionner.Location = new System.Drawing.Point(451, 81);
            this.btSelectionner.Name = "btSelectionner";
            this.btSelectionner.Size = new System.Drawing.Size(219, 36);
            this.btSelectionner.TabIndex = 50;
            this.btSelectionner.Text = "Définir en tant qu\'établissement courant";
            this.btSelectionner.UseVisualStyleBackColor = false;
            this.btSelectionner.Click += new System.EventHandler(this.btSelection_Click);
            // 
            // lnkDuplicAnnee
            // 
            this.lnkDuplicAnnee.Location = new System.Drawing.Point(550, 6);
            this.lnkDuplicAnnee.Name = "lnkDuplicAnnee";
            this.lnkDuplicAnnee.Size = new System.Drawing.Size(128, 26);
            this.lnkDuplicAnnee.TabIndex = 82;
            this.lnkDuplicAnnee.TabStop = true;
            this.lnkDuplicAnnee.Text = "Créer l\'année...";
            this.lnkDuplicAnnee.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lnkDuplicAnnee.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDuplicAnnee_LinkClicked);
            // 
            // cbStatut
            // 
            this.cbStatut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStatut.FormattingEnabled = true;
            this.cbStatut.Location = new System.Drawing.Point(109, 73);
            this.cbStatut.Name = "cbStatut";
            this.cbStatut.Size = new System.Drawing.Size(206, 21);
            this.cbStatut.TabIndex = 81;
            this.cbStatut.SelectedIndexChanged += new System.EventHandler(this.cbStatut_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label8.Location = new System.Drawing.Point(13, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(37, 13);
            this.label8.TabIndex = 80;
            this.label8.Text = "Statut";
            // 
            // cbAnnee
            // 
            this.cbAnnee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAnnee.FormattingEnabled = true;
            this.cbAnnee.Location = new System.Drawing.Point(485, 10);
            this.cbAnnee.Name = "cbAnnee";
            this.cbAnnee.Size = new System.Drawing.Size(59, 21);
            this.cbAnnee.TabIndex = 78;
            this.cbAnnee.SelectedIndexChanged += new System.EventHandler(this.cbAnnee_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label4.Location = new System.Drawing.Point(441, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 77;
            this.label4.Text = "Année";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbPSY);
            this.groupBox2.Controls.Add(this.cbHAD);
            this.groupBox2.Controls.Add(this.cbSSR);
            this.groupBox2.Controls.Add(this.cbMCO);
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            this.groupBox2.Location = new System.Drawing.Point(8, 222);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(394, 50);
            this.groupBox2.TabIndex = 76;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Quelles sont les activités sanitaires exercées au sein de votre établissement?";
            // 
            // cbPSY
            // 
            this.cbPSY.AutoSize = true;
            this.cbPSY.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbPSY.Location = new System.Drawing.Point(295, 23);
            this.cbPSY.Name = "cbPSY";
            this.cbPSY.Size = new System.Drawing.Size(44, 17);
            this.cbPSY.TabIndex = 10;
            this.cbPSY.Text = "PSY";
            this.cbPSY.UseVisualStyleBackColor = true;
            // 
            // cbHAD
            // 
            this.cbHAD.AutoSize = true;
            this.cbHAD.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbHAD.Location = new System.Drawing.Point(210, 23);
            this.cbHAD.Name = "cbHAD";
            this.cbHAD.Size = new System.Drawing.Size(47, 17);
            this.cbHAD.TabIndex = 9;
            this.cbHAD.Text = "HAD";
            this.cbHAD.UseVisualStyleBackColor = true;
            // 
            // cbSSR
            // 
            this.cbSSR.AutoSize = true;
            this.cbSSR.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbSSR.Location = new System.Drawing.Point(125, 23);
            this.cbSSR.Name = "cbSSR";
            this.cbSSR.Size = new System.Drawing.Size(45, 17);
            this.cbSSR.TabIndex = 8;
            this.cbSSR.Text = "SSR";
            this.cbSSR.UseVisualStyleBackColor = true;
            // 
            // cbMCO
            // 
            this.cbMCO.AutoSize = true;
            this.cbMCO.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbMCO.Location = new System.Drawing.Point(40, 23);
            this.cbMCO.Name = "cbMCO";
            this.cbMCO.Size = new System.Drawing.Size(49, 17);
            this.cbMCO.TabIndex = 7;
            this.cbMCO.Text = "MCO";
            this.cbMCO.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(13, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 54;
            this.label1.Text = "Raison Sociale";
            // 
            // edRaisonSociale
            // 
            this.edRaisonSociale.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edRaisonSociale.Location = new System.Drawing.Point(109, 44);
            this.edRaisonSociale.MaxLength = 200;
            this.edRaisonSociale.Name = "edRaisonSociale";
            this.edRaisonSociale.Size = new System.Drawing.Size(561, 21);
            this.edRaisonSociale.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.Location = new System.Drawing.Point(13, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 53;
            this.label2.Text = "Finess";
            // 
            // edFiness
            // 
            this.edFiness.ForeColor = System.Drawing.Color.MidnightBlue;
            this.edFiness.Location = new System.Drawing.Point(109, 15);
            this.edFiness.MaxLength = 9;
            this.edFiness.Name = "edFiness";
            this.edFiness.Size = new System.Drawing.Size(80, 21);
            this.edFiness.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblInfo);
            this.groupBox1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.groupBox1.Location = new System.Drawing.Point(8, 123);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(662, 75);
            this.groupBox1.TabIndex = 88;
            this.groupBox1.TabStop = false;
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo.Location = new System.Drawing.Point(6, 14);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(650, 58);
            this.lblInfo.TabIndex = 87;
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbEtab
            // 
            this.gbEtab.Controls.Add(this.lblInfoBulle);
            this.gbEtab.Controls.Add(this.pnSaisie);
            this.gbEtab.Controls.Add(this.btAnnuler);
            this.gbEtab.Controls.Add(this.btValider);
            this.gbEtab.Location = new System.Drawing.Point(0, 251);
            this.gbEtab.Name = "gbEtab";
            this.gbEtab.Size = new System.Drawing.Size(694, 405);
            this.gbEtab.TabIndex = 108;
            this.gbEtab.TabStop = false;
            this.gbEtab.Text = "Données administratives";
            // 
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(211, 380);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 129;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // btValider
            // 
            this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btValider.Location = new System.Drawing.Point(130, 373);
            this.btValider.Name = "btValider";
            this.btValider.Size = new System.Drawing.Size(75, 26);
            this.btValider.TabIndex = 106;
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
            this.lblTitre.Size = new System.Drawing.Size(786, 31);
            this.lblTitre.TabIndex = 107;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucIdentification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbListeEtab);
            this.Controls.Add(this.gbEtab);
            this.Controls.Add(this.lblTitre);
            this.Name = "ucIdentification";
            this.Size = new System.Drawing.Size(786, 673);
            this.Load += new System.EventHandler(this.ucIdentification_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grEtablissements)).EndInit();
            this.gbListeEtab.ResumeLayout(false);
            this.pnSaisie.ResumeLayout(false);
            this.pnSaisie.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAide)).EndInit();
            this.gbPsy.ResumeLayout(false);
            this.gbPsy.PerformLayout();
            this.gbEnc.ResumeLayout(false);
            this.gbEnc.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.gbEtab.ResumeLayout(false);
            this.gbEtab.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView grEtablissements;
        private System.Windows.Forms.Button btAnnuler;
        private System.Windows.Forms.Button btnImprimer;
        private System.Windows.Forms.GroupBox gbListeEtab;
        private System.Windows.Forms.Button btImporter;
        private System.Windows.Forms.Button btAjouter;
        private System.Windows.Forms.Button btSupprimer;
        private System.Windows.Forms.Panel pnSaisie;
        private System.Windows.Forms.Button btSelectionner;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox edRaisonSociale;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox edFiness;
        private System.Windows.Forms.GroupBox gbEtab;
        private System.Windows.Forms.Button btValider;
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cbAnnee;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbStatut;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.LinkLabel lnkDuplicAnnee;
        private System.Windows.Forms.GroupBox gbPsy;
        private System.Windows.Forms.RadioButton rdbPsyNon;
        private System.Windows.Forms.RadioButton rdbPsyOui;
        private System.Windows.Forms.GroupBox gbEnc;
        private System.Windows.Forms.CheckBox cbEncHAD;
        private System.Windows.Forms.CheckBox cbEncSSR;
        private System.Windows.Forms.CheckBox cbEncMCO;
        private System.Windows.Forms.CheckBox cbPSY;
        private System.Windows.Forms.CheckBox cbHAD;
        private System.Windows.Forms.CheckBox cbSSR;
        private System.Windows.Forms.CheckBox cbMCO;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblInfoBulle;
        private System.Windows.Forms.Button btnImporterParam;
        private System.Windows.Forms.LinkLabel lnkRapportIdent;
        private System.Windows.Forms.PictureBox picAide;
    }
}
