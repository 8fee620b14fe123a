namespace Quatevia.Arcanh
{
    partial class ucAutresSections
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblTitre = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lvLM = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.gbLGG = new System.Windows.Forms.GroupBox();
            this.lvLGG = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvActSubs = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.gbListeStruct = new System.Windows.Forms.GroupBox();
            this.lvStruct = new System.Windows.Forms.ListView();
            this.colCode = new System.Windows.Forms.ColumnHeader();
            this.colLibLong = new System.Windows.Forms.ColumnHeader();
            this.lblInfoBulle = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.gbLGG.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbListeStruct.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(26, 31);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(555, 13);
            this.lblInfo.TabIndex = 9;
            this.lblInfo.Text = "Les sections suivantes sont non paramétrables et ouvertes automatiquement en colonne dans le classeur ARCAnH";
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.Transparent;
            this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
            this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitre.Location = new System.Drawing.Point(0, 0);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(861, 31);
            this.lblTitre.TabIndex = 8;
            this.lblTitre.Text = "lblTitre";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lvLM);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(3, 62);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(856, 171);
            this.groupBox2.TabIndex = 131;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Logistiques médicales";
            // 
            // lvLM
            // 
            this.lvLM.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lvLM.AutoArrange = false;
            this.lvLM.BackColor = System.Drawing.Color.Lavender;
            this.lvLM.CheckBoxes = true;
            this.lvLM.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvLM.FullRowSelect = true;
            this.lvLM.Location = new System.Drawing.Point(6, 19);
            this.lvLM.MultiSelect = false;
            this.lvLM.Name = "lvLM";
            this.lvLM.ShowItemToolTips = true;
            this.lvLM.Size = new System.Drawing.Size(826, 137);
            this.lvLM.TabIndex = 10;
            this.lvLM.UseCompatibleStateImageBehavior = false;
            this.lvLM.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Code";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Libellé";
            this.columnHeader4.Width = 484;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(367, 435);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 13);
            this.label2.TabIndex = 130;
            this.label2.Text = "*";
            this.label2.Visible = false;
            // 
            // gbLGG
            // 
            this.gbLGG.Controls.Add(this.lvLGG);
            this.gbLGG.Controls.Add(this.label3);
            this.gbLGG.Location = new System.Drawing.Point(3, 241);
            this.gbLGG.Name = "gbLGG";
            this.gbLGG.Size = new System.Drawing.Size(856, 242);
            this.gbLGG.TabIndex = 132;
            this.gbLGG.TabStop = false;
            this.gbLGG.Text = "Logistique et gestion générale ";
            // 
            // lvLGG
            // 
            this.lvLGG.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lvLGG.AutoArrange = false;
            this.lvLGG.BackColor = System.Drawing.Color.Lavender;
            this.lvLGG.CheckBoxes = true;
            this.lvLGG.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6});
            this.lvLGG.FullRowSelect = true;
            this.lvLGG.Location = new System.Drawing.Point(6, 19);
            this.lvLGG.MultiSelect = false;
            this.lvLGG.Name = "lvLGG";
            this.lvLGG.ShowItemToolTips = true;
            this.lvLGG.Size = new System.Drawing.Size(826, 208);
            this.lvLGG.TabIndex = 10;
            this.lvLGG.UseCompatibleStateImageBehavior = false;
            this.lvLGG.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Code";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Libellé";
            this.columnHeader6.Width = 484;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(367, 435);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(13, 13);
            this.label3.TabIndex = 130;
            this.label3.Text = "*";
            this.label3.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvActSubs);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(3, 614);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(856, 149);
            this.groupBox1.TabIndex = 134;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Activités subsidiaires";
            // 
            // lvActSubs
            // 
            this.lvActSubs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lvActSubs.AutoArrange = false;
            this.lvActSubs.BackColor = System.Drawing.Color.Lavender;
            this.lvActSubs.CheckBoxes = true;
            this.lvActSubs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvActSubs.FullRowSelect = true;
            this.lvActSubs.Location = new System.Drawing.Point(6, 19);
            this.lvActSubs.MultiSelect = false;
            this.lvActSubs.Name = "lvActSubs";
            this.lvActSubs.ShowItemToolTips = true;
            this.lvActSubs.Size = new System.Drawing.Size(826, 115);
            this.lvActSubs.TabIndex = 10;
            this.lvActSubs.UseCompatibleStateImageBehavior = false;
            this.lvActSubs.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Code";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Libellé";
            this.columnHeader2.Width = 484;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(367, 435);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 13);
            this.label1.TabIndex = 130;
            this.label1.Text = "*";
            this.label1.Visible = false;
            // 
            // gbListeStruct
            // 
            this.gbListeStruct.Controls.Add(this.lvStruct);
            this.gbListeStruct.Controls.Add(this.lblInfoBulle);
            this.gbListeStruct.Location = new System.Drawing.Point(3, 491);
            this.gbListeStruct.Name = "gbListeStruct";
            this.gbListeStruct.Size = new System.Drawing.Size(856, 115);
            this.gbListeStruct.TabIndex = 133;
            this.gbListeStruct.TabStop = false;
            this.gbListeStruct.Text = "Structure";
            // 
            // lvStruct
            // 
            this.lvStruct.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lvStruct.AutoArrange = false;
            this.lvStruct.BackColor = System.Drawing.Color.Lavender;
            this.lvStruct.CheckBoxes = true;
            this.lvStruct.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colCode,
            this.colLibLong});
            this.lvStruct.FullRowSelect = true;
            this.lvStruct.Location = new System.Drawing.Point(6, 19);
            this.lvStruct.MultiSelect = false;
            this.lvStruct.Name = "lvStruct";
            this.lvStruct.ShowItemToolTips = true;
            this.lvStruct.Size = new System.Drawing.Size(826, 81);
            this.lvStruct.TabIndex = 10;
            this.lvStruct.UseCompatibleStateImageBehavior = false;
            this.lvStruct.View = System.Windows.Forms.View.Details;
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
            // lblInfoBulle
            // 
            this.lblInfoBulle.AutoSize = true;
            this.lblInfoBulle.Location = new System.Drawing.Point(367, 435);
            this.lblInfoBulle.Name = "lblInfoBulle";
            this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
            this.lblInfoBulle.TabIndex = 130;
            this.lblInfoBulle.Text = "*";
            this.lblInfoBulle.Visible = false;
            // 
            // ucAutresSections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbListeStruct);
            this.Controls.Add(this.gbLGG);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblTitre);
            this.Name = "ucAutresSections";
            this.Size = new System.Drawing.Size(861, 750);
            this.Load += new System.EventHandler(this.ucAutresSections_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbLGG.ResumeLayout(false);
            this.gbLGG.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbListeStruct.ResumeLayout(false);
            this.gbListeStruct.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView lvLM;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbLGG;
        private System.Windows.Forms.ListView lvLGG;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListView lvActSubs;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbListeStruct;
        private System.Windows.Forms.ListView lvStruct;
        private System.Windows.Forms.ColumnHeader colCode;
        private System.Windows.Forms.ColumnHeader colLibLong;
        private System.Windows.Forms.Label lblInfoBulle;
    }
}
