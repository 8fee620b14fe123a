/*
 * Shows each official label from the service as a checkable row in a list view, ticks the rows
 * whose Id matches an IdLibelle already linked to the open establishment, and saves the ticked
 * rows back through the same service. On load, the titles are set, then ChargerEcran sizes the
 * group box, fills the list through ChargerListe and applies the button flags set by the host. The
 * service is built lazily from NomTableSAGere, so that value must be set before loading. Ticking a
 * row calls the optional MethodeClickCoche callback and raises the shared Etat.ModifEnCours flag,
 * which loading, cancelling, saving and a successful import clear again. Two extra buttons import
 * a file through the service and print the saved structures through frmReportView.
 */
using System;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Service;
using System.Collections.Generic;
using Quatevia.ArcanhBase.Service.ImportFichier;


namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Utilisé pour la saisie des structures publiques/privé
    /// </summary>
    public partial class ucSAListCheckBox : Quatevia.ArcanhBase.IHM.cadreBase
    {
        #region Variables privées

        /// <summary>
        /// Service utilisé pour les données de la table de struct. publiques/privés
        /// </summary>
        private SABAseSrv _sabaseSrv;

        /// <summary>
        /// Liste des structures actuellement associées
        /// à l'établissement
        /// </summary>
        private List<Quatevia.ArcanhBase.Domaine.SABase> _listeSA;
        /// <summary>
        /// Liste des libéllés officiel (Référentiel officiel)
        /// avec les informations
        /// </summary>
        private List<Quatevia.ArcanhBase.Domaine.LibelleOfficiel> _listeLibOfficiel;

        /// <summary>
        /// Classe assurant le tri sur les colonnes de la liste
        /// </summary>
        private ListViewColumnSorter _lvwColumnSorter;

        /// <summary>
        /// Read only by the Load handler, which copies it trimmed onto Text, lblTitre and gbListe,
        /// so changing it after Load does not update the displayed titles.
        /// </summary>
        private string _titreEcran = "";
        /// <summary>
        /// ChargerEcran applies this flag to the Enabled state of the print, validate, cancel and
        /// tick-all controls; it has no effect on btImporter.
        /// </summary>
        private bool _boutonsActionsEnabled = true;

        /// <summary>
        /// Le bouton valider / annuler est il visible ?
        /// </summary>
        private bool _boutonEnregistementDispo = true;

        /// <summary>
        /// Nom de la table des structures associées gérée
        /// </summary>
        Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA _nomTableSA;

        /// <summary>
        /// Méthode de rappel à executer
        /// Lors de l'action de l'utilisateur
        /// </summary>
        private DelegClickCoche _methodeClickCoche;

        /// <summary>
        /// Le bouton importer est il disponible
        /// </summary>
        private bool _boutonImporterDispo;

        /// <summary>
        /// Trier les valeurs cochées en premiers
        /// </summary>
        private bool _trierSelectionEnPremier; 
        #endregion

        #region Variables publiques

        /// <summary>
        /// Faut-il afficher les colonnes information
        /// (cas des libellés SA privés officiels)
        /// </summary>
        public bool AfficherColonneInfo;

        /// <summary>
        /// Message à afficher à l'utilisateur
        /// </summary>
        public string TexteMessageInfo; 
        #endregion

        #region Propriétés publiques

        /// <summary>
        /// Called with no arguments each time a row's check state changes, before ModifEnCours is
        /// raised; null means no callback is made.
        /// </summary>
        public DelegClickCoche MethodeClickCoche
        {
            get { return _methodeClickCoche; }
            set { _methodeClickCoche = value; }
        }

    
        /// <summary>
        /// Service pour la table des structures associées
        /// </summary>
        protected SABAseSrv ServiceSABase
        {
            get
            {
                if (_sabaseSrv == null)
                {
                    // Built once, with the table type current at first access. Changing
                    // NomTableSAGere later keeps the existing service, so the type must be set
                    // before Load or before any button uses the service.
                    _sabaseSrv = new SABAseSrv(_nomTableSA);
                }
                return _sabaseSrv;
            }
        }

        /// <summary>
        /// nom de la table SA gérée
        /// </summary>
        public Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA NomTableSAGere
        {
            // Read when the service is first built and when naming the import error report file.
            get { return _nomTableSA; }
            set { _nomTableSA = value; }
        }

        /// <summary>
        /// Titre de l'écran à afficher à l'utilisateur
        /// </summary>
        public  string TitreEcran
        {
            get { return _titreEcran; }
            set { _titreEcran = value; }
        }

        /// <summary>
        /// Liste View executant l'affichage
        /// </summary>
        public ListView ListeViewSAPublic
        {
            // Exposes the list itself, so a host, for example inside a MethodeClickCoche callback,
            // can read CheckedItems.
            get { return this.ListViewSA; }
        }

        /// <summary>
        /// Les boutons actions
        /// (imprimer / valider / annuler) sont disponibles
        /// </summary>
        public bool BoutonsActionsEnabled
        {
            get { return _boutonsActionsEnabled; }
            set { _boutonsActionsEnabled = value; }
        }

        /// <summary>
        /// Le bouton importer est disponible
        /// </summary>
        public bool BoutonImporterDispo
        {
            get { return _boutonImporterDispo; }
            set { _boutonImporterDispo = value; }
        }

        /// <summary>
        /// Le bouton valider / annuler est il visible ?
        /// </summary>
        public bool BoutonEnregistementDispo
        {
            get { return _boutonEnregistementDispo; }
            set { _boutonEnregistementDispo = value; }
        }

        /// <summary>
        /// Trier les valeurs cochées en premiers
        /// </summary>
        public bool TrierSelectionEnPremier
        {
            get { return _trierSelectionEnPremier; }
            // When true, ChargerListe places ticked rows above unticked ones; clicking a column
            // header re-sorts the list and loses that grouping.
            set { _trierSelectionEnPremier = value; }
        }

        #endregion

        #region Délégates

        /// <summary>
        /// Signature of the callback raised from ListViewSA_ItemChecked; it receives nothing, so
        /// the host has to read the list itself, for instance through ListeViewSAPublic.
        /// </summary>
        public delegate void DelegClickCoche();
        #endregion


        #region Constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        public ucSAListCheckBox()
        {
            InitializeComponent();

            _lvwColumnSorter = new ListViewColumnSorter();
            // The sorter is attached only once, here; ListViewSA_ColumnClick merely changes its
            // column and order and then calls Sort.
            this.ListViewSA.ListViewItemSorter = _lvwColumnSorter;
        }
        /// <summary>
        /// Constructeur
        /// </summary>
        public ucSAListCheckBox(Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA nomTableSA, string titreEcran)
        {
            // Unlike the parameterless constructor, this one sets the table type and the title, so
            // the Load handler fills the list without further setup.
            InitializeComponent();

            _lvwColumnSorter = new ListViewColumnSorter();
            this.ListViewSA.ListViewItemSorter = _lvwColumnSorter;

            try
            {
                _titreEcran = titreEcran;
                _nomTableSA = nomTableSA;
            }
            catch (Exception ex)
            {
                this.TraiterErreur(ex);
            }
        } 
        #endregion


        #region Gestion des evenements

        /// <summary>
        /// Chargement de l'écran
        /// </summary>
        private void ucSAListCheckBox_Load(object sender, EventArgs e)
        {
            try
            {
                // Titles are applied before loading, so they show even when loading is skipped or
                // fails.
                this.Text = _titreEcran.Trim();
                lblTitre.Text = _titreEcran.Trim();
                gbListe.Text = _titreEcran.Trim();
                               

                // Loading needs a real table type because the service is built from it; in the
                // designer or with NULL, the list stays empty.
                if (!this.DesignMode && _nomTableSA != Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.NULL)
                {
                    this.ChargerEcran();
                }
            }
            catch (Exception ex)
            {
                this.AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Renvoie la liste des libellés SA Officiel
        /// (virtuel à surcharger dans la classe enfant)
        /// </summary>
        protected virtual List<Quatevia.ArcanhBase.Domaine.LibelleOfficiel> ObtenirLibelleOfficielAAfficher()
        {
            // Default source is every official label from the service. A subclass can override it,
            // and ChargerListe builds exactly one row per returned entry.
            return this.ServiceSABase.ObtenirLibellesSAOfficiel();
        }
        #endregion

        #region Méthodes HEritées
        /// <summary>
        /// Charger l'écran
        /// </summary>
        public override void ChargerEcran()
        {
            try
            {
                // With no establishment open, the control is disabled but the group box is still
                // sized from the labels; ChargerListe is skipped further down, so no rows appear.
                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement==null)
                {
                    this.Enabled = false;
                }
                else if (_nomTableSA == Quatevia.ArcanhBase.Domaine.SABase.enumTypeSA.BudgetsAnnexes
                    && !Quatevia.ArcanhBase.Domaine.Etat.Etablissement.EtablissementPublic)
                {
                    // Budgets annexes are only editable for a public establishment. The list is
                    // still filled, but every row stays unticked because existing links are
                    // matched only while the control is enabled.
                    this.Enabled = false;
                }


                // Fetched before sizing because the row count drives the group box height;
                // ChargerListe and chkToutCocher reuse this same list.
                _listeLibOfficiel = ObtenirLibelleOfficielAAfficher();

                int HauteurMaxAffichage = 30; // en nb d'enregistrements affichées
                int NbItems = this._listeLibOfficiel.Count + 1;
                int HauteurItemList=17;
                if (this.TexteWindowsSup100)
                {
                    // Taller rows when TexteWindowsSup100 is set, in step with the wider
                    // per-character factor used for the code column in ChargerListe.
                    HauteurItemList=22;
                }

                // Height in rows is the entry count plus one, capped at 30. For example, 10 labels
                // at 17 px give 120 + 11 × 17 = 307 px, while 40 labels give 120 + 30 × 17 = 630
                // px and the list scrolls.
                if (NbItems <= HauteurMaxAffichage)
                {
                    gbListe.Height = 120 + NbItems * HauteurItemList;
                }
                else
                {
                    gbListe.Height = 120 + HauteurMaxAffichage * HauteurItemList;
                }

                if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement != null)
                {
                    this.ChargerListe();
                }

                // Cleared after filling so the screen opens with no pending change; only later
                // ticks through ListViewSA_ItemChecked raise it again.
                Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;

                // A child's Enabled reads false while its parent is disabled, so the checkboxes
                // disappear whenever the earlier checks disabled this control.
                ListViewSA.CheckBoxes = this.ListViewSA.Enabled;


                //cacher les controles
                this.lblInfo.Visible = false;

                //afficher les controles
                if (!string.IsNullOrEmpty(TexteMessageInfo))
                {
                    this.lblInfo.Visible = true;
                    this.lblInfo.Text = this.TexteMessageInfo;
                    // Pushes the group box down by the label's height so the message sits between
                    // the title and the list; without a message, the box starts just under the
                    // title at 45 px.
                    gbListe.Location = new System.Drawing.Point(0, lblInfo.Height + 45);
                }
                else
                {
                    gbListe.Location = new System.Drawing.Point(0, 45);
                }

                this.btnImprimer.Enabled = this.BoutonsActionsEnabled;
                this.btValider.Enabled = this.BoutonsActionsEnabled;
                this.btAnnuler.Enabled = this.BoutonsActionsEnabled;
                this.chkToutCocher.Enabled = this.BoutonsActionsEnabled;

                // Importer visibility and validate/cancel visibility are set separately from
                // BoutonsActionsEnabled, which only greys controls out.
                this.btImporter.Visible = this._boutonImporterDispo;
                this.btAnnuler.Visible = this._boutonEnregistementDispo;
                this.btValider.Visible = this._boutonEnregistementDispo;
            }
            catch (Exception ex)
            {
                this.TraiterErreur(ex);
            }
        }

        /// <summary>
        /// Charge dans la liste les SA d'un établissement
        /// </summary>
        private void ChargerListe()
        {

            try
            {
                // Reloaded from the service on every call, so cancel and import show the persisted
                // links rather than the current ticks.
                this._listeSA = this.ServiceSABase.ObtenirLesSA();
                InitialiserColonnes();
                this.ListViewSA.Items.Clear();

                // Dimension par défaut de colonne
                int LarMax = 80;

                // Number of ticked rows already inserted at the top. Each ticked row goes in at
                // this index, so ticked rows keep their original relative order above the rest.
                int IndexItem = 0;

                // Afficher la liste des structures publiques
                for (int i = 0; i < _listeLibOfficiel.Count; i++)
                {
                    ListViewItem item = new ListViewItem(_listeLibOfficiel[i].Code);
                    // Tag holds the label Id; EnregistrerSaisie reads it back with Convert.ToInt64
                    // to build the links it saves.
                    item.Tag = _listeLibOfficiel[i].Id;
                    item.SubItems.Add(_listeLibOfficiel[i].Libelle);
                    item.SubItems.Add(_listeLibOfficiel[i].InfoENC);
                    item.SubItems.Add(_listeLibOfficiel[i].InfoRTC);



                    // Estimates the code column width from the code length: 10 px per character,
                    // or 14 px with TexteWindowsSup100. Only estimates up to 140 px raise the 80
                    // px default; for example, a 12-character code gives 120 px, while a
                    // 15-character one gives 150 px and is ignored.
                    int LarColonne = _listeLibOfficiel[i].Code.Length * (this.TexteWindowsSup100 ? 14 : 10);
                    if (LarColonne <= 140 && LarColonne > LarMax)
                    {
                        LarMax = LarColonne;
                    }

                    //************************************************
                    //verification si  SA est deja selectionné
                    //
                    item.Checked = false;
                    // Existing links are matched only while the control is enabled; a disabled
                    // control shows every row unticked.
                    if (this.Enabled)
                    {
                        foreach (Quatevia.ArcanhBase.Domaine.SABase olist in _listeSA)
                        {
                            // Linear search of the saved links for this label Id; the first match
                            // ticks the row and ends the search.
                            if (olist.IdLibelle == _listeLibOfficiel[i].Id)
                            {
                                item.Checked = true;
                                break;
                            }
                        }
                    }


                    //ajouter les items
                    if (this._trierSelectionEnPremier)
                    {
                        if (item.Checked)
                        {
                            ListViewSA.Items.Insert(IndexItem, item);
                            IndexItem += 1;
                        }
                        else
                        {
                            ListViewSA.Items.Add(item);
                        }
                    }
                    else
                    {
                        ListViewSA.Items.Add(item);
                    }
                }

                //Gerer les couleur
                foreach (ListViewItem olist in this.ListViewSA.Items)
                {
                    // Only even rows are painted here, and odd rows keep their current colour;
                    // ListViewSA_ColumnClick repaints both kinds after sorting changes positions.
                    if ((olist.Index % 2) == 0)
                    {
                        olist.BackColor = System.Drawing.Color.PowderBlue;
                    }
                }


                // Dimension maximale des colonnes
                if (LarMax > 120)
                {
                    // Final cap on the code column: with the 14 px factor, a 9-character code
                    // gives 126 px, which passes the 140 px test but is cut back to 120 px, so the
                    // width always ends between 80 and 120 px.
                    LarMax = 120;
                }

                // Largeur colonne code modifiée
                this.ListViewSA.Columns[0].Width = LarMax;

                // The columns fill the list width. Take a 1100 px list with a 120 px code column:
                // for the ENC software type, the label column gets 1100 - 22 - 200 - 120 = 758 px,
                // the Arcanh column 195 px and the RTC column 0. Otherwise, the label column gets
                // 708 px, the Arcanh column 0 and the RTC column 245 px.
                if (AfficherColonneInfo)
                {
                    //
                    // Affichage colonne détail I/S pour le paramétrage privé
                    //

                    if (Quatevia.ArcanhBase.Domaine.Etat.Etablissement.TypeLogiciel == Quatevia.ArcanhBase.Domaine.Etat.EnumTypeLogicel.ENC)
                    {
                        this.ListViewSA.Columns[1].Width = this.ListViewSA.Width - 22 - 200 - this.ListViewSA.Columns[0].Width;
                        this.ListViewSA.Columns[2].Width = 195;
                        // A zero width hides the column, and ListViewSA_ColumnWidthChanging then
                        // stops the user from widening it.
                        this.ListViewSA.Columns[3].Width = 0;
                    }
                    else
                    {
                        this.ListViewSA.Columns[1].Width = this.ListViewSA.Width - 22 - 250 - this.ListViewSA.Columns[0].Width;
                        this.ListViewSA.Columns[2].Width = 0;
                        this.ListViewSA.Columns[3].Width = 245;
                    }

                }
                else
                {
                    //
                    // Pas de colonne Info/Produit
                    //

                    this.ListViewSA.Columns[1].Width = this.ListViewSA.Width - (this.TexteWindowsSup100 ? 26 : 22) - this.ListViewSA.Columns[0].Width;

                    //supprimer les colonnes
                    if (this.ListViewSA.Columns.Count > 3)
                    {
                        // Column 3 is removed before column 2, so that index 2 still designates
                        // the Arcanh column. The Count checks let ChargerListe run again, after
                        // cancel or import, once the columns are already gone.
                        this.ListViewSA.Columns.RemoveAt(3);
                    }
                    if (this.ListViewSA.Columns.Count > 2)
                    {
                        this.ListViewSA.Columns.RemoveAt(2);
                    }
                }
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }

        }

        /// <summary>
        /// Initialiser pour le tri des colonnes
        /// </summary>
        private void InitialiserColonnes()
        {
            try
            {
                // On défini le triage pour la colonne demandée (colCode)
                if (ListViewSA == null)
                {
                    ListViewSA = colCode.ListView;
                }
            }
            catch (Exception e)
            {
                // Wraps any failure in an ArcanhException naming this method; ChargerListe's catch
                // then passes it to TraiterErreur.
                throw new ArcanhException(e, "InitialiserColonnes");
            }
        }

        /// <summary>
        /// Enregistrer les modifications
        /// </summary>
        /// <returns></returns>
        public override bool EnregistrerSaisie()
        {
            try
            {
                //Récupérer les codes des structures ajoutées
                this._listeSA = new List<Quatevia.ArcanhBase.Domaine.SABase>();
                // Rebuilds the link list from scratch, one SABase per ticked row, with the open
                // establishment's Id and the label Id from Tag. Unticked rows are simply absent,
                // and an empty selection gives an empty list.
                foreach (ListViewItem item in this.ListViewSA.CheckedItems)
                {
                    Quatevia.ArcanhBase.Domaine.SABase SA = new Quatevia.ArcanhBase.Domaine.SABase();
                    SA.IdEtab = Quatevia.ArcanhBase.Domaine.Etat.Etablissement.Id;
                    SA.IdLibelle = Convert.ToInt64(item.Tag);
                    this._listeSA.Add(SA);
                }

                // Appel du service de persistence
                this.ServiceSABase.Enregistrer(_listeSA, true);

                // Cleared only when Enregistrer returns without throwing.
                Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
            }
            catch (Exception te)
            {
                TraiterErreur(te);
            }
            // The result is true in every case, including after a caught failure has been passed
            // to TraiterErreur.
            return true;
        }

        /// <summary>
        /// Vérifier les saisies 
        /// </summary>
        /// <returns></returns>
        public override bool VerifierSaisie()
        {
            // No validation: any combination of ticks, including none, is accepted.
            return true;
        } 
        #endregion

        #region Gestion des evenements
        /// <summary>
        /// Action sur le bouton valider
        /// </summary>
        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                EnregistrerSaisie();
                // The confirmation is anchored to lblInfoBulle, the small hidden label placed
                // between the validate and cancel buttons.
                Quatevia.ArcanhBase.Common.MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", lblInfoBulle);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Action sur le bouton annuler
        /// </summary>
        private void btAnnuler_Click(object sender, EventArgs e)
        {
            // Discards unsaved ticks by reloading the rows from the service, then clears the
            // pending-change flag.
            this.ChargerListe();
            Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
        }

        /// <summary>
        /// Importer un fichier dans le contenu de la grille
        /// </summary>
        private void btImporter_Click(object sender, EventArgs e)
        {

            try
            {
                //
                // Controle de conformité du fichier par le dataset d'import
                //
                dsControle DsImport = null;

                OpenFileDialog dlgOpen = new OpenFileDialog();
                // Cancelling either the file dialog or the replace confirmation leaves the list
                // and the saved links untouched.
                if (dlgOpen.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                if (MessageBox.Show("L'import annule et remplace les sections déjà paramétrées. Voulez-vous continuez l'import du fichier ?", "Import " + lblTitre.Text.Trim(), MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                // The service checks the file and returns a dsControle whose ERREUR table lists
                // each problem, each one flagged as Bloquant or not.
                DsImport = this.ServiceSABase.ImporterSABaseListCheckBox(dlgOpen.FileName, false);

                int NbErreurBloquante = 0;
                foreach (dsControle.ERREURRow rowErr in DsImport.Tables["ERREUR"].Rows)
                {
                    if (rowErr.Bloquant == true)
                    {
                        NbErreurBloquante++;
                    }
                }

                // Three outcomes: no error rows means a clean success, error rows with none
                // blocking mean success with warnings, and any blocking row means failure. For
                // example, 3 rows of which 1 is blocking give the failure message and no reload.
                if (DsImport.Tables["ERREUR"].Rows.Count > 0)
                {
                    if (NbErreurBloquante == 0)
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Import réussi avec erreurs non bloquantes");
                    }
                    else if (DsImport.Tables["ERREUR"].Rows.Count > 0)
                    {
                        Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");
                    }
                }
                else
                {
                    Quatevia.ArcanhBase.Common.MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
                }

                if (DsImport.Tables["ERREUR"].Rows.Count > 0)
                {
                    // The report is shown for any error row, blocking or not, in a file named
                    // ErreurImport followed by the table type's name, for example
                    // ErreurImportBudgetsAnnexes.html, in the establishment folder.
                    frmReportView f = new frmReportView();
                    f.ModuleRapport = frmReportView.Module.Erreur;
                    f.RepertoireTravail = Quatevia.ArcanhBase.Domaine.Etat.CheminEtablissement + "\\";
                    f.DataSetXml = DsImport;

                    f.Nomfichierhtml = "ErreurImport" + this._nomTableSA + ".html";
                    f.NomDataTable = "ERREUR";
                    f.TitreFenetre = "Résultat de l'import";

                    f.ShowDialog();
                    // Disposed explicitly because a form shown with ShowDialog is not disposed
                    // when it closes.
                    f.Dispose();
                }

                // The list is reloaded only when nothing blocking was found, so a failed import
                // leaves the displayed ticks as they were.
                if (NbErreurBloquante == 0)
                {
                    //recharger la liste
                    this.ChargerListe();
                    Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
                }


            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        /// <summary>
        /// Action sur le bouton imprimer
        /// </summary>
        private void btnImprimer_Click(object sender, EventArgs e)
        {
            dsSA ds = new dsSA();
            try
            {
                // Prints the links as saved by the service, not the current ticks, so unsaved
                // changes do not appear in the report.
                foreach (Quatevia.ArcanhBase.Domaine.SABase sa in this.ServiceSABase.ObtenirLesSA())
                {
                    dsSA.SARow rowSA = ds.SA.NewSARow();
                    rowSA.Code = sa.CodeSASaisi;
                    rowSA.Libelle = sa.LibelleLong;
                    ds.SA.Rows.Add(rowSA);
                }


                dsSA.PARAMRow rowPARAM = ds.PARAM.NewPARAMRow();
                // The report title comes from the control's Text, which Load sets to the trimmed
                // screen title.
                rowPARAM.TitreTypeSA = Text;
                ds.PARAM.Rows.Add(rowPARAM);

                frmReportView f = new frmReportView();
                f.DataSetXml = ds;
                f.ModuleRapport = frmReportView.Module.Personnalise;
                f.RepertoireTravail = Quatevia.ArcanhBase.Domaine.Etat.CheminEtablissement;
                f.Nomfichierhtml = "RAPPORT_SA.HTML";
                // The layout comes from SA.xslt in the application's IHM folder; the report window
                // is shown modeless, so the user can keep working meanwhile.
                f.NomfichierXsltPerso = Application.StartupPath + "\\IHM\\SA.xslt";
                f.NomDataTable = "SA";

                f.TitreFenetre = string.Format("Rapport {0}", lblTitre.Text);
                f.Show();

            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Evenement sur le clic d'une entête de colonne de la liste
        /// => déclenchera le tri de colonne
        /// </summary>
        private void ListViewSA_ColumnClick(object sender, ColumnClickEventArgs e)
        {

            // On défini le triage pour la colonne demandée (colCode)
            if (e.Column == _lvwColumnSorter.SortColumn)
            {
                // On inverse le triage
                if (_lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    // Clicking the current sort column flips its direction; clicking any other
                    // column makes it the sort column in ascending order.
                    _lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    _lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                _lvwColumnSorter.SortColumn = e.Column;
                _lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Sort uses the ListViewColumnSorter attached in the constructors. Rows move as a
            // result, so the banding below is recomputed from each row's new Index.
            this.ListViewSA.Sort();

            foreach (ListViewItem olist in this.ListViewSA.Items)
            {
                if ((olist.Index % 2) == 0)
                {
                    olist.BackColor = System.Drawing.Color.PowderBlue;
                }
                else
                {
                    olist.BackColor = System.Drawing.Color.Lavender;
                }
            }
        }

        /// <summary>
        /// Empecher le redimentionnement de la colonne 2 si non affichée
        /// </summary>
        private void ListViewSA_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Columns that ChargerListe hid at zero width stay hidden: the drag is cancelled and
            // the width is forced back to 0.
            if (this.ListViewSA.Columns[e.ColumnIndex].Width == 0)
            {
                e.Cancel = true;
                e.NewWidth = 0;
            }
        }

        /// <summary>
        /// Evenement sur la coche d'un item pour detection de modification
        /// </summary>
        private void ListViewSA_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Raised for each item whose check state changes, including changes made by
            // chkToutCocher, which fires this once per row.
            if (_methodeClickCoche != null)
            {
                _methodeClickCoche();
            }

            Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = true;
        }

        /// <summary>
        /// Cocher la totalité des SA
        /// </summary>
        private void chkToutCocher_CheckedChanged(object sender, EventArgs e)
        {
            // Indexes rows by position and relies on ChargerListe having built one row per entry
            // of _listeLibOfficiel. Each change raises ListViewSA_ItemChecked, so tick-all both
            // flags a pending change and runs the callback once per row.
            for (int i = 0; i < _listeLibOfficiel.Count; i++)
            {
                ListViewSA.Items[i].Checked = this.chkToutCocher.Checked;
            }
        } 
        #endregion

    }
}
