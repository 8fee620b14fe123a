// Remplacement (stub) de Quatevia.Outils.Forms.LookupEdit, bibliothèque de Quatevia qui ne peut être obtenue.
// Seuls les membres appelés par ARCAnH, écrits d'après les écrans de SA qui l'utilisent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Quatevia.Outils.Forms
{
    public delegate void LookupEditRequireDataEventHandler(object sender, LookupEditRequireDataEventArgs e);

    public delegate void LookupEditRequireSelectionEventHandler(object sender, LookupEditRequireSelectionEventArgs e);

    /// <summary>
    /// Demande des données de la liste de recherche : le gestionnaire fournit les lignes (Datasource) et les
    /// colonnes (Columns) affichées dans Grid.
    /// </summary>
    public class LookupEditRequireDataEventArgs : EventArgs
    {
        private readonly LookupEdit _edit;

        internal LookupEditRequireDataEventArgs(LookupEdit edit)
        {
            _edit = edit;
        }

        /// <summary>Lignes de la liste (liste d'objets ou source de liaison) ; la grille est remplie aussitôt.</summary>
        public object Datasource
        {
            set { _edit.DefinirDonnees(value); }
        }

        /// <summary>Colonnes de la liste (DataPropertyName = propriété lue sur chaque ligne).</summary>
        public IList<DataGridViewColumn> Columns
        {
            set { _edit.DefinirColonnes(value); }
        }

        public DataGridView Grid
        {
            get { return _edit.Grille; }
        }
    }

    /// <summary>
    /// Choix d'une ligne de la liste : Grid.CurrentRow est la ligne choisie ; SelectedValue (préremplie avec la
    /// cellule ValueColumnIndex) est recopiée dans le texte si le gestionnaire ne la met pas à null.
    /// </summary>
    public class LookupEditRequireSelectionEventArgs : EventArgs
    {
        internal LookupEditRequireSelectionEventArgs(DataGridView grille, object valeur)
        {
            Grid = grille;
            SelectedValue = valeur;
        }

        public DataGridView Grid { get; private set; }

        public object SelectedValue { get; set; }
    }

    /// <summary>
    /// Zone de texte avec liste de recherche : pendant la frappe, RequireData remplit une grille affichée sous la
    /// zone (BalloonSize, BalloonTitle) ; Entrée ou double-clic sur une ligne déclenche RequireSelection ; Echap ou la
    /// sortie de la zone ferment la liste ; Flèche bas passe dans la liste. Sans abonné à RequireData, c'est une
    /// simple zone de texte.
    /// </summary>
    public class LookupEdit : TextBox
    {
        private Panel _bulle;
        private Label _titre;
        private GrilleRecherche _grille;
        private IEnumerable _donnees;
        private bool _selectionEnCours;

        public event LookupEditRequireDataEventHandler RequireData;

        public event LookupEditRequireSelectionEventHandler RequireSelection;

        public LookupEdit()
        {
            BalloonColumns = new DataGridViewColumn[0];
            BalloonSize = new Size(400, 200);
            BalloonTitle = "";
        }

        /// <summary>Colonnes par défaut de la liste, quand RequireData n'en fournit pas (copiées).</summary>
        public DataGridViewColumn[] BalloonColumns { get; set; }

        public Size BalloonSize { get; set; }

        public string BalloonTitle { get; set; }

        /// <summary>Colonne dont la valeur est proposée comme SelectedValue.</summary>
        public int ValueColumnIndex { get; set; }

        internal DataGridView Grille
        {
            get
            {
                CreerBulle();
                return _grille;
            }
        }

        #region Liste de recherche

        private void CreerBulle()
        {
            if (_bulle != null)
                return;

            _grille = new GrilleRecherche(this);
            _grille.Dock = DockStyle.Fill;
            _grille.AutoGenerateColumns = false;
            _grille.ReadOnly = true;
            _grille.AllowUserToAddRows = false;
            _grille.AllowUserToDeleteRows = false;
            _grille.AllowUserToResizeRows = false;
            _grille.RowHeadersVisible = false;
            _grille.MultiSelect = false;
            _grille.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grille.BackgroundColor = SystemColors.Window;
            _grille.CellDoubleClick += delegate(object sender, DataGridViewCellEventArgs e)
            {
                if (e.RowIndex >= 0)
                    Selectionner();
            };
            _grille.Leave += delegate { FermerSiHorsFocus(); };

            _titre = new Label();
            _titre.Dock = DockStyle.Top;
            _titre.AutoSize = false;
            _titre.Height = 18;
            _titre.TextAlign = ContentAlignment.MiddleLeft;
            _titre.BackColor = SystemColors.Info;
            _titre.ForeColor = SystemColors.InfoText;

            _bulle = new Panel();
            _bulle.BorderStyle = BorderStyle.FixedSingle;
            _bulle.Visible = false;
            _bulle.Controls.Add(_grille);
            _bulle.Controls.Add(_titre);
        }

        /// <summary>Place la liste sous la zone de texte, dans la fenêtre qui la contient.</summary>
        private bool AfficherBulle()
        {
            Form fenetre = FindForm();
            if (fenetre == null)
                return false;
            CreerBulle();
            if (_bulle.Parent != fenetre)
                fenetre.Controls.Add(_bulle);

            _titre.Text = BalloonTitle;
            _titre.Visible = !string.IsNullOrEmpty(BalloonTitle);

            Size taille = BalloonSize.Width > 0 && BalloonSize.Height > 0 ? BalloonSize : new Size(400, 200);
            Rectangle zone = fenetre.ClientRectangle;
            Point position = fenetre.PointToClient(Parent.PointToScreen(new Point(Left, Bottom)));
            if (position.Y + taille.Height > zone.Bottom)
            {
                // pas la place en dessous : au-dessus de la zone de texte
                int dessus = fenetre.PointToClient(Parent.PointToScreen(new Point(Left, Top))).Y - taille.Height;
                position.Y = Math.Max(zone.Top, dessus);
            }
            position.X = Math.Max(zone.Left, Math.Min(position.X, zone.Right - taille.Width));
            _bulle.Bounds = new Rectangle(position, taille);
            _bulle.Visible = true;
            _bulle.BringToFront();
            return true;
        }

        private void FermerBulle()
        {
            if (_bulle != null)
                _bulle.Visible = false;
        }

        private bool BulleVisible
        {
            get { return _bulle != null && _bulle.Visible; }
        }

        private void FermerSiHorsFocus()
        {
            if (!BulleVisible || !IsHandleCreated)
                return;
            BeginInvoke(new MethodInvoker(delegate
            {
                if (!Focused && (_grille == null || !_grille.ContainsFocus))
                    FermerBulle();
            }));
        }

        internal void DefinirDonnees(object donnees)
        {
            IListSource source = donnees as IListSource;
            _donnees = source != null ? source.GetList() : donnees as IEnumerable;
            Remplir();
        }

        internal void DefinirColonnes(IList<DataGridViewColumn> colonnes)
        {
            DataGridView grille = Grille;
            bool identiques = colonnes != null && colonnes.Count == grille.Columns.Count;
            for (int i = 0; identiques && i < colonnes.Count; i++)
                identiques = grille.Columns[i] == colonnes[i];
            if (!identiques)
            {
                grille.Rows.Clear();
                grille.Columns.Clear();
                if (colonnes != null)
                {
                    foreach (DataGridViewColumn colonne in colonnes)
                        grille.Columns.Add(colonne);
                }
            }
            Remplir();
        }

        /// <summary>
        /// Remplit la grille : une ligne par élément des données, chaque cellule lue sur la propriété DataPropertyName
        /// de sa colonne (sans tenir compte de la casse ; vide si la propriété n'existe pas).
        /// </summary>
        private void Remplir()
        {
            DataGridView grille = Grille;
            grille.Rows.Clear();
            if (grille.Columns.Count == 0 || _donnees == null)
                return;

            foreach (object element in _donnees)
            {
                PropertyDescriptorCollection proprietes = TypeDescriptor.GetProperties(element);
                object[] valeurs = new object[grille.Columns.Count];
                for (int i = 0; i < valeurs.Length; i++)
                {
                    string nom = grille.Columns[i].DataPropertyName;
                    PropertyDescriptor propriete = string.IsNullOrEmpty(nom) ? null : proprietes.Find(nom, true);
                    valeurs[i] = propriete != null ? propriete.GetValue(element) : null;
                }
                grille.Rows.Add(valeurs);
            }
            if (grille.Rows.Count > 0)
            {
                foreach (DataGridViewColumn colonne in grille.Columns)
                {
                    if (colonne.Visible)
                    {
                        grille.CurrentCell = grille.Rows[0].Cells[colonne.Index];
                        break;
                    }
                }
            }
        }

        /// <summary>Demande les données au programme et affiche la liste s'il y a des lignes.</summary>
        private void RechercherDonnees()
        {
            if (!AfficherBulle())
                return;
            RequireData(this, new LookupEditRequireDataEventArgs(this));

            if (_grille.Columns.Count == 0 && BalloonColumns != null && BalloonColumns.Length > 0)
            {
                foreach (DataGridViewColumn colonne in BalloonColumns)
                {
                    if (colonne.CellTemplate != null)
                        _grille.Columns.Add((DataGridViewColumn)colonne.Clone());
                }
                Remplir();
            }
            if (_grille.Rows.Count == 0)
                FermerBulle();
        }

        /// <summary>Choix de la ligne courante de la liste.</summary>
        internal void Selectionner()
        {
            if (!BulleVisible)
                return;
            object valeur = null;
            if (_grille.CurrentRow != null && ValueColumnIndex >= 0 && ValueColumnIndex < _grille.Columns.Count)
                valeur = _grille.CurrentRow.Cells[ValueColumnIndex].Value;
            LookupEditRequireSelectionEventArgs args = new LookupEditRequireSelectionEventArgs(_grille, valeur);

            _selectionEnCours = true;
            try
            {
                if (RequireSelection != null)
                    RequireSelection(this, args);
                if (args.SelectedValue != null)
                    Text = args.SelectedValue.ToString();
            }
            finally
            {
                _selectionEnCours = false;
            }
            FermerBulle();
            Focus();
            SelectionStart = Text.Length;
        }

        internal void Annuler()
        {
            FermerBulle();
            Focus();
        }

        #endregion

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (RequireData != null && Focused && !_selectionEnCours)
                RechercherDonnees();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (BulleVisible)
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        Selectionner();
                        return true;
                    case Keys.Escape:
                        FermerBulle();
                        return true;
                    case Keys.Down:
                        _grille.Focus();
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            FermerSiHorsFocus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _bulle != null)
            {
                if (_bulle.Parent != null)
                    _bulle.Parent.Controls.Remove(_bulle);
                _bulle.Dispose();
                _bulle = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>Grille de la liste : Entrée choisit la ligne courante, Echap revient à la zone de texte.</summary>
        private class GrilleRecherche : DataGridView
        {
            private readonly LookupEdit _edit;

            public GrilleRecherche(LookupEdit edit)
            {
                _edit = edit;
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        _edit.Selectionner();
                        return true;
                    case Keys.Escape:
                        _edit.Annuler();
                        return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }
}
