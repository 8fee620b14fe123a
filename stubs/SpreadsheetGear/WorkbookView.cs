// Remplacement de SpreadsheetGear.Windows.Forms au-dessus d'EPPlus 4.5 : vue de classeur simple (une DataGridView
// qui montre la feuille active, éditable), barre de formule et commandes copier / coller / effacer / annuler.
// La vue fonctionne aussi sans fenêtre (le service de classeur en crée une pour copier-coller des colonnes).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;

namespace SpreadsheetGear.Windows.Forms
{
    /// <summary>
    /// Shows the active sheet of a Workbook in a virtual-mode DataGridView that holds only the
    /// displayed rows and columns, mapped back to sheet indexes, and scrolls frozen panes itself
    /// with its own scroll bars. While its handle exists, the view listens to the workbook's Change
    /// notifications, batches redraws into a single BeginInvoke, and keeps the grid selection and
    /// the sheet window selection in step under a reentrancy flag. Edits go through the
    /// CellBeginEdit and CellEndEdit handlers and the lock check, then run as commands in
    /// CommandManager, which copies each target range into an off-screen buffer workbook so it can
    /// undo the edit or paste from the copy. FormulaBar shows and submits the active cell's entry.
    /// </summary>
    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);
    public delegate void CellBeginEditEventHandler(object sender, CellBeginEditEventArgs e);
    public delegate void CellEndEditEventHandler(object sender, CellEndEditEventArgs e);
    public delegate void RangeSelectionChangedEventHandler(object sender, RangeSelectionChangedEventArgs e);
    public delegate void ShowErrorEventHandler(object sender, ShowErrorEventArgs e);

    public class ActiveTabChangedEventArgs : EventArgs { }
    public class RangeSelectionChangedEventArgs : EventArgs { }

    public class CellBeginEditEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Fin de saisie : Entry peut être modifiée par le gestionnaire avant d'être appliquée à la cellule.</summary>
    public class CellEndEditEventArgs : EventArgs
    {
        internal CellEndEditEventArgs(string entree, IRange cellule) { Entry = entree; ActiveCell = cellule; }
        public string Entry { get; set; }
        public IRange ActiveCell { get; private set; }
    }

    public class ShowErrorEventArgs : EventArgs
    {
        internal ShowErrorEventArgs(string message) { Message = message; }
        public string Message { get; private set; }
        public bool Handled { get; set; }
    }

    public class WorkbookView : Control
    {
        internal const string MESSAGE_VERROU = "Locked cells cannot be modified when protection is enabled.";

        private readonly DataGridView _grille;
        private WorkbookSet _jeuParDefaut = new WorkbookSet(CultureInfo.CurrentCulture);
        private Workbook _classeur;
        private Worksheet _feuilleAffichee;
        private FormulaBar _barre;
        private bool _synchro, _majPrevue, _abonne;
        private int _ligneEdition = -1, _colonneEdition = -1, _ligneFigee = -1, _colonneFigee = -1, _zoom = 100;
        private IRange _plageCoupee;

        // La grille ne porte que les lignes et colonnes affichées (la DataGridView de Mono défile mal par-dessus des
        // lignes ou colonnes masquées, et ignore Frozen) : _lignes / _colonnes donnent, pour chaque ligne / colonne de
        // la grille, celle de la feuille. Volets figés : la zone figée, puis la partie de la zone libre qui tient dans
        // la grille, que la vue fait défiler elle-même (barres propres, molette, flèches au bord de la zone).
        private int[] _lignes = new int[0], _colonnes = new int[0];
        private readonly Dictionary<int, int> _indexLignes = new Dictionary<int, int>(), _indexColonnes = new Dictionary<int, int>();
        private int _premiereLigneLibre, _premiereColonneLibre;
        private readonly int _hauteurLigne;
        private readonly VScrollBar _defilLignes = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private readonly HScrollBar _defilColonnes = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };

        public WorkbookView()
        {
            _grille = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
                RowHeadersWidth = 50,
                BackgroundColor = Color.White
            };
            _hauteurLigne = _grille.RowTemplate.Height;
            _grille.CellValueNeeded += (s, e) =>
            {
                if (_feuilleAffichee == null || e.RowIndex >= _lignes.Length || e.ColumnIndex >= _colonnes.Length) return;
                int l = _lignes[e.RowIndex], c = _colonnes[e.ColumnIndex];
                e.Value = Cellule(l, c, l == _ligneEdition && c == _colonneEdition);
            };
            _grille.CellValuePushed += (s, e) => AppliquerSaisie(_lignes[e.RowIndex], _colonnes[e.ColumnIndex], Convert.ToString(e.Value));
            _grille.CellBeginEdit += (s, e) => e.Cancel = !DebuterSaisie(_lignes[e.RowIndex], _colonnes[e.ColumnIndex]);
            _grille.CellEndEdit += (s, e) => { _ligneEdition = _colonneEdition = -1; };
            _grille.CurrentCellChanged += (s, e) => SelectionDepuisGrille();
            _grille.SelectionChanged += (s, e) => SelectionDepuisGrille();
            _grille.KeyDown += (s, e) => { DefilerAuClavier(e.KeyCode); OnKeyDown(e); };
            _grille.MouseWheel += (s, e) => { if (Figee) Defiler(-e.Delta / 40, 0); };
            _grille.Resize += (s, e) => { if (Figee) PlanifierMiseAJour(); };
            _defilLignes.Scroll += (s, e) => Defiler(e.NewValue - _premiereLigneLibre, 0);
            _defilColonnes.Scroll += (s, e) => Defiler(0, e.NewValue - _premiereColonneLibre);
            _grille.CellFormatting += MettreEnForme;
            _grille.RowPostPaint += (s, e) =>
            {
                if (e.RowIndex < _lignes.Length)
                    TextRenderer.DrawText(e.Graphics, (_lignes[e.RowIndex] + 1).ToString(), _grille.Font,
                        new Rectangle(e.RowBounds.Left, e.RowBounds.Top, _grille.RowHeadersWidth - 4, e.RowBounds.Height),
                        Color.Black, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
            };
            Controls.Add(_grille);
            Controls.Add(_defilLignes);
            Controls.Add(_defilColonnes);
            ActiveCommandManager = new CommandManager(this);
            ContextMenuStrip = MenuParDefaut();
        }

        #region Propriétés et événements

        public event ActiveTabChangedEventHandler ActiveTabChanged;
        public event CellBeginEditEventHandler CellBeginEdit;
        public event CellEndEditEventHandler CellEndEdit;
        public event RangeSelectionChangedEventHandler RangeSelectionChanged;
        public event ShowErrorEventHandler ShowError;

        public FormulaBar FormulaBar
        {
            get { return _barre; }
            set { _barre = value; if (value != null) value.Vue = this; }
        }

        /// <summary>État sérialisé par le concepteur : sans effet ici.</summary>
        public string WorkbookSetState { get; set; }
        /// <summary>
        /// These six flags are only stored and nothing in this stub reads them, so setting them
        /// turns no explorer, designer or edit feature on or off, unlike SpreadsheetGear, where
        /// they decide whether the view offers those features.
        /// </summary>
        public bool AllowRangeExplorer { get; set; }
        public bool AllowShapeExplorer { get; set; }
        public bool AllowWorkbookExplorer { get; set; }
        public bool AllowWorkbookDesigner { get; set; }
        public bool AllowChartExplorer { get; set; }
        public bool AllowEditCommands { get; set; }

        public IWorkbook ActiveWorkbook
        {
            get { return _classeur; }
            set
            {
                Detacher();
                _classeur = (Workbook)value;
                if (IsHandleCreated) Attacher();
            }
        }

        public IWorkbookSet ActiveWorkbookSet { get { return _classeur != null ? _classeur.Jeu : _jeuParDefaut; } }
        private Worksheet FeuilleActive { get { return _classeur == null ? null : _classeur.FeuilleActive; } }
        public ISheet ActiveSheet { get { return FeuilleActive; } }
        public IWorksheet ActiveWorksheet { get { return FeuilleActive; } }
        public IRange ActiveCell { get { return FeuilleActive == null ? null : FeuilleActive.Fenetre.CelluleActive; } }
        public IRange RangeSelection { get { return FeuilleActive == null ? null : FeuilleActive.Fenetre.Selection; } }
        public CommandManager ActiveCommandManager { get; private set; }

        public void GetLock() { ActiveWorkbookSet.GetLock(); }
        public void ReleaseLock() { ActiveWorkbookSet.ReleaseLock(); }

        public override void Refresh()
        {
            PlanifierMiseAJour();
            base.Refresh();
        }

        #endregion

        #region Liaison au classeur

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Attacher();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            Detacher();
            base.OnHandleDestroyed(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _grille.Focus();
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            _grille.ContextMenuStrip = ContextMenuStrip;
        }

        private void Attacher()
        {
            if (_classeur == null || _abonne) return;
            _classeur.Change += SurChangement;
            _abonne = true;
            ChargerFeuille();
            if (ActiveTabChanged != null) ActiveTabChanged(this, new ActiveTabChangedEventArgs());
        }

        private void Detacher()
        {
            if (_abonne) _classeur.Change -= SurChangement;
            _abonne = false;
            _grille.EndEdit();
            _feuilleAffichee = null;
            _grille.CurrentCell = null; // Mono : retirer les lignes sous la cellule courante lève une exception
            _grille.RowCount = 0;
            _grille.Columns.Clear();
            _lignes = _colonnes = new int[0];
        }

        private void SurChangement(Changement changement)
        {
            switch (changement)
            {
                case Changement.FeuilleActive:
                    if (_classeur.FeuilleActive == _feuilleAffichee) break;
                    ChargerFeuille();
                    if (ActiveTabChanged != null) ActiveTabChanged(this, new ActiveTabChangedEventArgs());
                    break;
                case Changement.Selection:
                    AmenerEnVue();
                    SelectionVersGrille();
                    if (RangeSelectionChanged != null) RangeSelectionChanged(this, new RangeSelectionChangedEventArgs());
                    break;
                case Changement.Activation:
                    if (_grille.IsCurrentCellInEditMode) _grille.EndEdit();
                    break;
                case Changement.Contenu:
                    PlanifierMiseAJour();
                    break;
                case Changement.Fermeture:
                    _jeuParDefaut = _classeur.Jeu; // la vue reste sur le jeu du classeur fermé
                    ActiveWorkbook = null;
                    break;
            }
        }

        internal void PlanifierMiseAJour()
        {
            if (!IsHandleCreated || _majPrevue) return;
            _majPrevue = true;
            BeginInvoke((MethodInvoker)MettreAJour);
        }

        private void MettreAJour()
        {
            _majPrevue = false;
            if (_classeur == null || !_abonne) return;
            if (_classeur.FeuilleActive != _feuilleAffichee)
            {
                SurChangement(Changement.FeuilleActive);
                return;
            }
            AppliquerAffichage();
            _grille.Invalidate();
            MettreAJourBarre();
        }

        /// <summary>Construit la grille de la feuille active : colonnes, lignes, volets, sélection.</summary>
        private void ChargerFeuille()
        {
            _grille.EndEdit();
            _synchro = true;
            try
            {
                _feuilleAffichee = FeuilleActive;
                _grille.CurrentCell = null;
                _grille.RowCount = 0;
                _grille.Columns.Clear();
                _lignes = _colonnes = new int[0];
                _ligneFigee = _colonneFigee = -1;
                _premiereLigneLibre = _premiereColonneLibre = 0;
                if (_feuilleAffichee == null) return;
                AppliquerAffichage();
            }
            finally { _synchro = false; }
            SelectionVersGrille();
        }

        /// <summary>Lignes et colonnes affichées (masquées, volets figés, défilement de la zone libre) et zoom.</summary>
        private void AppliquerAffichage()
        {
            Worksheet f = _feuilleAffichee;
            FenetreFeuille fenetre = f.Fenetre;
            int nbColonnes = Math.Max(26, Math.Max(f.DerniereColonne, fenetre.CelluleActive.C1) + 5);
            int nbLignes = Math.Max(50, Math.Max(f.DerniereLigne, fenetre.CelluleActive.L1) + 20);
            int zoom = Math.Max(10, Math.Min(400, fenetre.Zoom));
            int hauteur = Math.Max(14, _hauteurLigne * zoom / 100); // plus basse, la ligne ne montre plus son texte sous Mono
            int colonneFigee = fenetre.FreezePanes ? Math.Min(fenetre.ScrollColumn + fenetre.SplitColumns, nbColonnes) - 1 : -1;
            int ligneFigee = fenetre.FreezePanes ? Math.Min(fenetre.ScrollRow + fenetre.SplitRows, nbLignes) - 1 : -1;
            bool figer = colonneFigee >= 0 || ligneFigee >= 0;
            _ligneFigee = ligneFigee;
            _colonneFigee = colonneFigee;
            _premiereLigneLibre = Math.Max(ligneFigee + 1, Math.Min(_premiereLigneLibre, nbLignes - 1));
            _premiereColonneLibre = Math.Max(colonneFigee + 1, Math.Min(_premiereColonneLibre, nbColonnes - 1));
            bool synchro = _synchro, restaurer = false;
            _synchro = true;
            try
            {
                _grille.ScrollBars = figer ? ScrollBars.None : ScrollBars.Both;
                _defilLignes.Visible = _defilColonnes.Visible = figer;
                int[] lignes = Affichees(nbLignes, LigneMontree, figer, ligneFigee, _premiereLigneLibre,
                    _grille.ClientSize.Height - _grille.ColumnHeadersHeight - 2, l => hauteur);
                int[] colonnes = Affichees(nbColonnes, ColonneMontree, figer, colonneFigee, _premiereColonneLibre,
                    _grille.ClientSize.Width - _grille.RowHeadersWidth - 2, c => LargeurColonne(c, zoom));
                if (!lignes.SequenceEqual(_lignes) || !colonnes.SequenceEqual(_colonnes) || zoom != _zoom)
                {
                    // La cellule courante ne doit pas être retirée ou déplacée pendant le changement.
                    _grille.CurrentCell = null;
                    if (zoom != _zoom) _grille.RowCount = 0;
                    _zoom = zoom;
                    _lignes = lignes;
                    _colonnes = colonnes;
                    _indexLignes.Clear();
                    _indexColonnes.Clear();
                    for (int i = 0; i < lignes.Length; i++) _indexLignes[lignes[i]] = i;
                    for (int i = 0; i < colonnes.Length; i++) _indexColonnes[colonnes[i]] = i;
                    while (_grille.ColumnCount > colonnes.Length) _grille.Columns.RemoveAt(_grille.ColumnCount - 1);
                    if (_grille.ColumnCount < colonnes.Length)
                        _grille.Columns.AddRange(Enumerable.Range(_grille.ColumnCount, colonnes.Length - _grille.ColumnCount).Select(c => (DataGridViewColumn)new DataGridViewTextBoxColumn
                        {
                            CellTemplate = new CelluleGrille(),
                            FillWeight = 1,
                            SortMode = DataGridViewColumnSortMode.NotSortable
                        }).ToArray());
                    for (int i = 0; i < colonnes.Length; i++)
                    {
                        _grille.Columns[i].HeaderText = Plage.NomColonne(colonnes[i]);
                        _grille.Columns[i].Width = LargeurColonne(colonnes[i], zoom);
                    }
                    _grille.RowTemplate.Height = hauteur;
                    _grille.RowCount = lignes.Length;
                    // Volets figés : toute la grille tient dans la vue, elle ne doit garder aucun défilement propre.
                    if (figer && lignes.Length > 0 && colonnes.Length > 0) _grille.CurrentCell = _grille[0, 0];
                    restaurer = true;
                }
                if (figer)
                {
                    RegleBarre(_defilLignes, ligneFigee + 1, nbLignes - 1, _premiereLigneLibre, lignes.Count(l => l > ligneFigee));
                    RegleBarre(_defilColonnes, colonneFigee + 1, nbColonnes - 1, _premiereColonneLibre, colonnes.Count(c => c > colonneFigee));
                }
                float taille = 8.25f * zoom / 100f;
                if (_grille.DefaultCellStyle.Font == null || _grille.DefaultCellStyle.Font.Size != taille)
                    _grille.DefaultCellStyle.Font = new Font(Font.FontFamily, taille);
            }
            finally { _synchro = synchro; }
            if (restaurer && !synchro) SelectionVersGrille();
        }

        /// <summary>
        /// Lignes (ou colonnes) de la feuille à afficher : celles qu'elle ne masque pas ; avec des volets figés, la zone
        /// figée puis la zone libre à partir de « premiere », tant qu'elle tient dans la place de la grille.
        /// </summary>
        /// <summary>Cellule de la grille : Ctrl+touche (copier, coller…) va à la vue, sans ouvrir la saisie (Mono l'ouvre).</summary>
        private class CelluleGrille : DataGridViewTextBoxCell
        {
            public override bool KeyEntersEditMode(KeyEventArgs e) { return !e.Control && !e.Alt && base.KeyEntersEditMode(e); }
        }

        private static int[] Affichees(int nombre, Func<int, bool> montree, bool figer, int figee, int premiere, int place, Func<int, int> taille)
        {
            List<int> affichees = new List<int>();
            for (int i = 0; i < nombre; i++)
            {
                if (!montree(i) || (figer && i > figee && i < premiere)) continue;
                if (figer)
                {
                    if (i > figee && taille(i) > place) break;
                    place -= taille(i);
                }
                affichees.Add(i);
            }
            return affichees.ToArray();
        }

        private bool LigneMontree(int l) { return l > _feuilleAffichee.DerniereLigne || !_feuilleAffichee.Feuille.Row(l + 1).Hidden; }
        private bool ColonneMontree(int c) { return c > _feuilleAffichee.DerniereColonne || !_feuilleAffichee.Feuille.Column(c + 1).Hidden; }

        private int LargeurColonne(int c, int zoom)
        {
            int largeur = c <= _feuilleAffichee.DerniereColonne ? Math.Max(5, (int)(_feuilleAffichee.Feuille.Column(c + 1).Width * 7 + 5)) : 64;
            return Math.Max(5, largeur * zoom / 100);
        }

        private bool Figee { get { return _ligneFigee >= 0 || _colonneFigee >= 0; } }

        private static void RegleBarre(ScrollBar barre, int minimum, int maximum, int valeur, int page)
        {
            barre.Minimum = minimum;
            barre.Maximum = Math.Max(minimum, maximum);
            barre.LargeChange = Math.Max(1, page);
            barre.Value = Math.Max(minimum, Math.Min(valeur, barre.Maximum));
        }

        /// <summary>Volets figés : fait défiler la zone libre de quelques lignes / colonnes de la feuille.</summary>
        private void Defiler(int lignes, int colonnes)
        {
            if (!Figee || (lignes == 0 && colonnes == 0)) return;
            _premiereLigneLibre += lignes;
            _premiereColonneLibre += colonnes;
            MettreAJour();
        }

        /// <summary>Volets figés : une flèche au bord de la zone libre affichée la fait défiler d'une ligne / colonne.</summary>
        private void DefilerAuClavier(Keys touche)
        {
            DataGridViewCell courante = _grille.CurrentCell;
            if (!Figee || courante == null || _grille.IsCurrentCellInEditMode) return;
            int premiereLigne = Array.FindIndex(_lignes, l => l > _ligneFigee), premiereColonne = Array.FindIndex(_colonnes, c => c > _colonneFigee);
            if (premiereLigne < 0 || premiereColonne < 0) return;
            if (touche == Keys.Down && courante.RowIndex == _lignes.Length - 1)
                Defiler(Suivante(_lignes[premiereLigne], 1, LigneMontree) - _premiereLigneLibre, 0);
            else if (touche == Keys.Up && courante.RowIndex == premiereLigne)
                Defiler(Suivante(_lignes[premiereLigne], -1, l => l > _ligneFigee && LigneMontree(l)) - _premiereLigneLibre, 0);
            else if (touche == Keys.Right && courante.ColumnIndex == _colonnes.Length - 1)
                Defiler(0, Suivante(_colonnes[premiereColonne], 1, ColonneMontree) - _premiereColonneLibre);
            else if (touche == Keys.Left && courante.ColumnIndex == premiereColonne)
                Defiler(0, Suivante(_colonnes[premiereColonne], -1, c => c > _colonneFigee && ColonneMontree(c)) - _premiereColonneLibre);
        }

        private static int Suivante(int depart, int pas, Func<int, bool> montree)
        {
            for (int i = depart + pas; i >= 0; i += pas) if (montree(i)) return i;
            return depart;
        }

        /// <summary>Volets figés : une cellule sélectionnée par le code hors de la zone libre affichée y est amenée.</summary>
        private void AmenerEnVue()
        {
            Worksheet f = _feuilleAffichee;
            if (!Figee || f == null) return;
            Plage active = f.Fenetre.CelluleActive;
            bool ligne = active.L1 > _ligneFigee && LigneMontree(active.L1) && !_indexLignes.ContainsKey(active.L1);
            bool colonne = active.C1 > _colonneFigee && ColonneMontree(active.C1) && !_indexColonnes.ContainsKey(active.C1);
            if (ligne) _premiereLigneLibre = active.L1;
            if (colonne) _premiereColonneLibre = active.C1;
            if (ligne || colonne) AppliquerAffichage();
        }

        #endregion

        #region Saisie et sélection

        private object Cellule(int l, int c, bool enEdition)
        {
            Plage cellule = new Plage(_feuilleAffichee, l, c, l, c);
            return enEdition ? cellule.Entry : cellule.Text;
        }

        private void MettreEnForme(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_feuilleAffichee == null || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= _lignes.Length || e.ColumnIndex >= _colonnes.Length) return;
            int l = _lignes[e.RowIndex], c = _colonnes[e.ColumnIndex];
            Plage cellule = new Plage(_feuilleAffichee, l, c, l, c);
            e.CellStyle.BackColor = cellule.Locked ? Color.FromArgb(240, 240, 240) : Color.White;
            if (cellule.Valeur(l, c) is double) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        /// <summary>Début de saisie : le gestionnaire peut l'annuler ; une cellule verrouillée d'une feuille protégée la refuse.</summary>
        private bool DebuterSaisie(int l, int c)
        {
            Worksheet f = _feuilleAffichee;
            if (f == null) return false;
            f.Fenetre.CelluleActive = new Plage(f, l, c, l, c);
            CellBeginEditEventArgs args = new CellBeginEditEventArgs();
            if (CellBeginEdit != null) CellBeginEdit(this, args);
            if (!args.Cancel && f.ProtectContents && f.Fenetre.CelluleActive.Locked)
            {
                args.Cancel = true;
                SignalerErreur(MESSAGE_VERROU);
            }
            if (!args.Cancel) { _ligneEdition = l; _colonneEdition = c; }
            return !args.Cancel;
        }

        /// <summary>
        /// Fin de saisie : CellEndEdit peut corriger l'entrée ; elle est appliquée au plus tard au premier calcul
        /// demandé par le gestionnaire, sinon à son retour (commande annulable).
        /// </summary>
        private void AppliquerSaisie(int l, int c, string texte)
        {
            Worksheet f = _feuilleAffichee;
            if (f == null) return;
            Plage cellule = new Plage(f, l, c, l, c);
            CellEndEditEventArgs args = new CellEndEditEventArgs(texte ?? "", cellule);
            f.Classeur.Jeu.SaisieEnAttente = () => ActiveCommandManager.Execute(new Command(cellule, () =>
            {
                cellule.Saisir(l, c, args.Entry, true, false);
                f.Classeur.MarquerModifie();
                return true;
            }));
            try { if (CellEndEdit != null) CellEndEdit(this, args); }
            finally { f.Classeur.Jeu.AppliquerSaisieEnAttente(); }
            PlanifierMiseAJour();
        }

        internal void SaisirDepuisBarre(string texte)
        {
            Plage cellule = ActiveCell as Plage;
            if (cellule != null && cellule.Feuille == _feuilleAffichee && DebuterSaisie(cellule.L1, cellule.C1))
            {
                _ligneEdition = _colonneEdition = -1;
                AppliquerSaisie(cellule.L1, cellule.C1, texte);
            }
            _grille.Focus();
        }

        private void SelectionDepuisGrille()
        {
            Worksheet f = _feuilleAffichee;
            if (_synchro || f == null || _grille.CurrentCell == null) return;
            DataGridViewCell courante = _grille.CurrentCell;
            int l = _lignes[courante.RowIndex], c = _colonnes[courante.ColumnIndex];
            f.Fenetre.CelluleActive = new Plage(f, l, c, l, c);
            List<DataGridViewCell> cellules = _grille.SelectedCells.Cast<DataGridViewCell>().ToList();
            f.Fenetre.Selection = cellules.Count == 0 ? f.Fenetre.CelluleActive
                : new Plage(f, cellules.Min(x => _lignes[x.RowIndex]), cellules.Min(x => _colonnes[x.ColumnIndex]),
                    cellules.Max(x => _lignes[x.RowIndex]), cellules.Max(x => _colonnes[x.ColumnIndex]));
            MettreAJourBarre();
            if (RangeSelectionChanged != null) RangeSelectionChanged(this, new RangeSelectionChangedEventArgs());
        }

        private void SelectionVersGrille()
        {
            Worksheet f = _feuilleAffichee;
            if (f == null || _grille.ColumnCount == 0) return;
            Plage selection = f.Fenetre.Selection, active = f.Fenetre.CelluleActive;
            if (!Figee && (_lignes.Length == 0 || active.L1 > _lignes[_lignes.Length - 1] || _colonnes.Length == 0 || active.C1 > _colonnes[_colonnes.Length - 1]))
                AppliquerAffichage();
            _synchro = true;
            try
            {
                int ligne, colonne;
                if (_indexLignes.TryGetValue(active.L1, out ligne) && _indexColonnes.TryGetValue(active.C1, out colonne))
                    _grille.CurrentCell = _grille[colonne, ligne];
                _grille.ClearSelection();
                for (int i = 0; i < _lignes.Length; i++)
                    if (_lignes[i] >= selection.L1 && _lignes[i] <= selection.L2)
                        for (int j = 0; j < _colonnes.Length; j++)
                            if (_colonnes[j] >= selection.C1 && _colonnes[j] <= selection.C2) _grille[j, i].Selected = true;
            }
            finally { _synchro = false; }
            MettreAJourBarre();
        }

        internal void MettreAJourBarre()
        {
            Plage active = ActiveCell as Plage;
            if (_barre != null) _barre.Afficher(active == null ? "" : active.AdresseRelative, active == null ? "" : active.Entry);
        }

        internal void SignalerErreur(string message)
        {
            ShowErrorEventArgs args = new ShowErrorEventArgs(message);
            if (ShowError != null) ShowError(this, args);
            if (!args.Handled) MessageBox.Show(message);
        }

        #endregion

        #region Presse-papiers du système, menu, recherche

        internal bool EcrirePressePapiers(string texte)
        {
            if (!IsHandleCreated || string.IsNullOrEmpty(texte)) return false;
            try { Clipboard.SetText(texte); return true; }
            catch (Exception) { return false; } // presse-papiers du système indisponible : la copie interne suffit
        }

        internal string LirePressePapiers()
        {
            if (!IsHandleCreated) return null;
            try { return Clipboard.ContainsText() ? Clipboard.GetText() : null; }
            catch (Exception) { return null; }
        }

        private ContextMenuStrip MenuParDefaut()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripMenuItem("Couper", null, (s, e) => Copier(true)) { Name = "cutMenuItem" });
            menu.Items.Add(new ToolStripMenuItem("Copier", null, (s, e) => Copier(false)) { Name = "copyMenuItem" });
            menu.Items.Add(new ToolStripMenuItem("Coller", null, (s, e) => Coller()) { Name = "pasteMenuItem" });
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(new ToolStripMenuItem("Rechercher...", null, (s, e) => Rechercher()) { Name = "findReplaceMenuItem" });
            return menu;
        }

        private void Copier(bool couper)
        {
            if (RangeSelection == null) return;
            ActiveCommandManager.Execute(ActiveCommandManager.CreateCommandCopy(RangeSelection));
            _plageCoupee = couper ? RangeSelection : null;
        }

        private void Coller()
        {
            if (RangeSelection == null) return;
            if (ActiveCommandManager.Execute(ActiveCommandManager.CreateCommandPasteSpecial(RangeSelection, PasteType.All, PasteOperation.None, false, false)) && _plageCoupee != null)
                ActiveCommandManager.Execute(ActiveCommandManager.CreateCommandClearContents(_plageCoupee));
            _plageCoupee = null;
        }

        /// <summary>Recherche d'un texte dans la feuille active, à partir de la cellule active.</summary>
        private void Rechercher()
        {
            if (_feuilleAffichee == null) return;
            using (Form dialogue = new Form { Text = "Rechercher", FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(330, 70), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                TextBox texte = new TextBox { Location = new Point(10, 10), Width = 310 };
                Button suivant = new Button { Text = "Suivant", Location = new Point(160, 38) };
                Button fermer = new Button { Text = "Fermer", Location = new Point(245, 38), DialogResult = DialogResult.Cancel };
                suivant.Click += (s, e) => { if (!ChercherSuivant(texte.Text)) MessageBox.Show(dialogue, "Texte introuvable.", "Rechercher"); };
                dialogue.Controls.AddRange(new Control[] { texte, suivant, fermer });
                dialogue.AcceptButton = suivant;
                dialogue.CancelButton = fermer;
                dialogue.ShowDialog(FindForm());
            }
        }

        private bool ChercherSuivant(string texte)
        {
            Worksheet f = _feuilleAffichee;
            if (f == null || string.IsNullOrEmpty(texte)) return false;
            int nbLignes = f.DerniereLigne + 1, nbColonnes = f.DerniereColonne + 1, total = nbLignes * nbColonnes;
            Plage active = f.Fenetre.CelluleActive;
            int depart = active.L1 < nbLignes && active.C1 < nbColonnes ? active.L1 * nbColonnes + active.C1 : -1;
            for (int i = 1; i <= total; i++)
            {
                int n = (depart + i) % total, l = n / nbColonnes, c = n % nbColonnes;
                Plage cellule = new Plage(f, l, c, l, c);
                if (cellule.Text.IndexOf(texte, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    cellule.Select();
                    return true;
                }
            }
            return false;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing) Detacher();
            base.Dispose(disposing);
        }
    }

    /// <summary>Barre de formule : adresse et entrée de la cellule active, modifiable (Entrée valide).</summary>
    public class FormulaBar : Control
    {
        private readonly Label _adresse = new Label { Dock = DockStyle.Left, Width = 70, TextAlign = ContentAlignment.MiddleLeft };
        private readonly TextBox _saisie = new TextBox { Dock = DockStyle.Fill };
        internal WorkbookView Vue;

        public FormulaBar()
        {
            _saisie.KeyDown += (s, e) =>
            {
                if (Vue == null) return;
                if (e.KeyCode == Keys.Enter) Vue.SaisirDepuisBarre(_saisie.Text);
                else if (e.KeyCode == Keys.Escape) Vue.MettreAJourBarre();
                else return;
                e.Handled = e.SuppressKeyPress = true;
            };
            Controls.Add(_saisie);
            Controls.Add(_adresse);
        }

        internal void Afficher(string adresse, string entree)
        {
            _adresse.Text = adresse;
            _saisie.Text = entree;
        }
    }

    /// <summary>Commande de la vue : agit sur une plage (sauvegardée pour pouvoir l'annuler).</summary>
    public class Command
    {
        internal Command(Plage cible, Func<bool> action) { Cible = cible; Action = action; }
        internal readonly Plage Cible;
        internal readonly Func<bool> Action;
    }

    /// <summary>
    /// Commandes de la vue. La copie est figée dans un classeur tampon hors écran (aux mêmes coordonnées que la source),
    /// ce qui permet de coller sur une plage qui chevauche la source ; le texte copié va aussi au presse-papiers du
    /// système, et un texte venu d'une autre application (Excel) y est collé cellule par cellule.
    /// </summary>
    public class CommandManager
    {
        private const int ANNULATIONS_MAXI = 20;
        private readonly WorkbookView _vue;
        private readonly List<KeyValuePair<Plage, Plage>> _annulations = new List<KeyValuePair<Plage, Plage>>();
        private Workbook _tampon;
        private Plage _pressePapiers;
        private string _texteCopie;
        private int _numero;

        internal CommandManager(WorkbookView vue) { _vue = vue; }

        public Command CreateCommandCopy(IRange plage)
        {
            Plage source = (Plage)plage;
            return new Command(null, () =>
            {
                if (_pressePapiers != null) _tampon.Supprimer(_pressePapiers.Feuille);
                _pressePapiers = Dupliquer(source);
                string texte = string.Join("\r\n", Enumerable.Range(source.L1, source.RowCount).Select(l =>
                    string.Join("\t", Enumerable.Range(source.C1, source.NbColonnes).Select(c => source.Texte(l, c)))));
                _texteCopie = _vue.EcrirePressePapiers(texte) ? texte : null;
                return true;
            });
        }

        public Command CreateCommandPasteSpecial(IRange destination, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose)
        {
            Plage cible = (Plage)destination;
            string texte = _vue.LirePressePapiers();
            if (texte != null && (_pressePapiers == null || (_texteCopie != null && Lignes(texte) != Lignes(_texteCopie))))
            {
                string[][] cellules = Lignes(texte).Split('\n').Select(l => l.Split('\t')).ToArray();
                Plage zone = new Plage(cible.Feuille, cible.L1, cible.C1, cible.L1 + cellules.Length - 1, cible.C1 + cellules.Max(l => l.Length) - 1);
                return new Command(zone, () =>
                {
                    if (!Modifiable(zone)) return false;
                    for (int l = 0; l < cellules.Length; l++)
                        for (int c = 0; c < cellules[l].Length; c++)
                            zone.Saisir(zone.L1 + l, zone.C1 + c, cellules[l][c], true, false);
                    zone.Feuille.Classeur.MarquerModifie();
                    return true;
                });
            }
            if (_pressePapiers == null) return new Command(null, () => false);
            Plage source = _pressePapiers;
            int nbLignes = cible.RowCount % source.RowCount == 0 ? cible.RowCount : source.RowCount;
            int nbColonnes = cible.NbColonnes % source.NbColonnes == 0 ? cible.NbColonnes : source.NbColonnes;
            Plage zoneCollage = new Plage(cible.Feuille, cible.L1, cible.C1, cible.L1 + nbLignes - 1, cible.C1 + nbColonnes - 1);
            return new Command(zoneCollage, () =>
            {
                if (!Modifiable(zoneCollage)) return false;
                source.Copy(zoneCollage, pasteType, pasteOperation, skipBlanks, transpose);
                return true;
            });
        }

        public Command CreateCommandClearContents(IRange plage)
        {
            Plage cible = (Plage)plage;
            return new Command(cible, () =>
            {
                if (!Modifiable(cible)) return false;
                cible.ClearContents();
                return true;
            });
        }

        public bool Execute(Command commande)
        {
            Plage sauvegarde = commande.Cible != null ? Dupliquer(commande.Cible) : null;
            if (!commande.Action())
            {
                if (sauvegarde != null) _tampon.Supprimer(sauvegarde.Feuille);
                return false;
            }
            if (sauvegarde != null)
            {
                _annulations.Add(new KeyValuePair<Plage, Plage>(commande.Cible, sauvegarde));
                if (_annulations.Count > ANNULATIONS_MAXI)
                {
                    _tampon.Supprimer(_annulations[0].Value.Feuille);
                    _annulations.RemoveAt(0);
                }
            }
            _vue.PlanifierMiseAJour();
            return true;
        }

        public bool CanUndo { get { return _annulations.Count > 0; } }

        public void Undo()
        {
            if (!CanUndo) return;
            KeyValuePair<Plage, Plage> derniere = _annulations[_annulations.Count - 1];
            _annulations.RemoveAt(_annulations.Count - 1);
            derniere.Value.Copy(derniere.Key, PasteType.All, PasteOperation.None, false, false);
            _tampon.Supprimer(derniere.Value.Feuille);
            _vue.PlanifierMiseAJour();
        }

        private static string Lignes(string texte)
        {
            return texte.Replace("\r\n", "\n").TrimEnd('\n');
        }

        /// <summary>Une plage est modifiable sauf si sa feuille est protégée et qu'elle contient une cellule verrouillée.</summary>
        private bool Modifiable(Plage zone)
        {
            if (!zone.Feuille.ProtectContents || !zone.Cast<Plage>().Any(p => p.Locked)) return true;
            _vue.SignalerErreur(WorkbookView.MESSAGE_VERROU);
            return false;
        }

        /// <summary>Copie une plage dans une feuille neuve du classeur tampon, aux mêmes coordonnées.</summary>
        private Plage Dupliquer(Plage source)
        {
            if (_tampon == null)
                _tampon = new Workbook(new WorkbookSet(source.Feuille.Classeur.Jeu.Culture), new ExcelPackage(), "");
            Worksheet feuille = _tampon.Enveloppe(_tampon.Paquet.Workbook.Worksheets.Add("t" + (++_numero)));
            Plage copie = new Plage(feuille, source.L1, source.C1, source.L2, source.C2);
            source.Copy(copie, PasteType.All, PasteOperation.None, false, false);
            return copie;
        }
    }
}
