/*
 * Main window: it builds a tree menu from an XML description and, on each selection, builds the
 * screen (a cadreBase) named by the node's tag and shows it in pnContenu. The constructor compares
 * the database version with the running assembly and takes a per-user lock stored through
 * ParamSrv. Load then runs the init/patch routine, fills the tree, greys out entries whose screen
 * cannot be reached, and starts a background check for newer releases. Etat holds the state shared
 * with the rest of the program: current establishment, the ModifEnCours flag for unsaved edits,
 * the open database and its paths. Changing the working folder or the database file releases the
 * lock, reopens the base, takes the lock again and reruns init before refreshing the current
 * screen and the title.
 */
namespace Quatevia.ArcanhBase.IHM
{
    using System.Globalization;
    using Quatevia.ePMSI;
    using Quatevia.ArcanhBase.Service;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using Quatevia.Outils.ParamRep;
    using System.Threading.Tasks;
    using Quatevia.ePMSI.Tools;
    using Quatevia.ArcanhBase.Common;
    using Quatevia.ArcanhBase.Domaine;
    using Quatevia.ArcanhBase.DAL;
    using System.Text.RegularExpressions;
    using Quatevia.ePMSI.ePmsiInfo;
    using System.Diagnostics;
    using System.Collections.Generic;

    public partial class frmPrincipale : frmBase
    {
        /// <summary>
        /// Shared message screens returned by ObtenirEcran: this one when no establishment is
        /// selected, the next one when the establishment is not concerned by the entry. The
        /// CadreCourant setter never disposes either of them, so they can be shown any number of
        /// times.
        /// </summary>
        private cadreBase _cadreInaccessible = new ucMessage("Impossible d'accéder à cette rubrique, vous devez sélectionner un établissement courant"); 
        private cadreBase _cadreEtapeKo = new ucMessage("Impossible d'accéder à cette rubrique, votre établissement n'est pas concerné");
        private PatcheurBaseSrv _patcheur;
        /// <summary>
        /// Init/patch routine. It runs at load, after a working-folder change, and in BasculerBase,
        /// where a false return value is treated as a failed start.
        /// </summary>
        private RoutineInitBase _eventInitEtPatch;
        /// <summary>
        /// Stays null when the constructor found a user conflict, and then Load builds no tree.
        /// </summary>
        private string _menuXML;
        private ParamSrv _srvParam;
        /// <summary>
        /// Kept so that SelectionEtablissement can rebuild the title from the product name and this
        /// version.
        /// </summary>
        public string VersionAfficheeTitre = "";

        /// <summary>
        /// The current screen is the first control of pnContenu. The getter returns null when the
        /// panel is empty or when that control is not a cadreBase.
        /// </summary>
        public cadreBase CadreCourant
        {
            get
            {
                if (this.pnContenu.Controls.Count > 0)
                {
                    return this.pnContenu.Controls[0] as cadreBase;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // The old screen is read before Clear, because once it is detached the getter can
                // no longer return it.
                cadreBase ancienCadre = CadreCourant;
                this.pnContenu.Controls.Clear();
                // l'écran quitté est libéré, sauf les écrans de message partagés
                if (ancienCadre != null && ancienCadre != value && ancienCadre != _cadreInaccessible && ancienCadre != _cadreEtapeKo)
                {
                    // Only the screen being left is disposed. Reassigning the same screen, or
                    // leaving one of the two shared message screens, keeps it alive.
                    ancienCadre.Dispose();
                }

                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    // Setting Parent adds the screen to pnContenu.Controls, which is where the
                    // getter reads it back as Controls[0].
                    value.Parent = this.pnContenu;
                }
            }
        }

        /// <summary>
        /// If the version check fails or a user conflict is found, the form closes and the menu XML
        /// is never stored. An exception anywhere in this block is shown and also closes the form.
        /// </summary>
        public frmPrincipale(string menuXML, RoutineInitBase eventInit, PatcheurBaseSrv Patcheur)
        {
            InitializeComponent();
            _srvParam = new ParamSrv();

            try
            {
                this.Icon = Etat.IconeApplication;
                VersionAfficheeTitre = Etat.VersionProduit;
                this.Text = Etat.NomProduit + " v" + VersionAfficheeTitre;
                // Replaces the splitter distance set in InitializeComponent.
                spSplitter.SplitterDistance = 282;

                //On force le point comme separateur decimal pour obtenir le bon format pour les reels (Sinon avec certains OS le format du separateur est une virgule au lieu du point)
                CultureInfo NewCulture = (CultureInfo)System.Windows.Forms.Application.CurrentCulture.Clone();
                // Example: under a French culture 1.5 formats as "1,5"; after this line it formats
                // as "1.5". The other culture settings are kept because the culture is cloned
                // first.
                NewCulture.NumberFormat.NumberDecimalSeparator = ".";
                System.Windows.Forms.Application.CurrentCulture = NewCulture;

                // Version recorded in the database. Null skips the check; a malformed string makes
                // new Version throw, which the catch below shows before closing.
                string versionBase = _srvParam.ObtenirVersionLogiciel();
                Version assemblyVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
                if (versionBase != null)
                {
                    Version versionBD = new Version(versionBase);
                    if (versionBD > assemblyVersion)
                    {
                        string msg = "La version de vos données est plus récente que la version du logiciel. Vous devez installer la dernière version du logiciel pour continuer.\n" +
                            "Version de la base de données : " + versionBD.ToString() + "\n" +
                            "Version du logiciel : " + assemblyVersion.ToString();
                        MessageEnc.MessageError("Problème de version du logiciel", msg);
                        this.Close();
                        return;
                    }
                }

                // Takes the user lock. On conflict it sets Etat.ConflitUtilisateur and closes the
                // form.
                GererVerrouUtilisateur(true);

                // After a conflict the three fields stay unset, so Load finds no menu XML.
                if (!Etat.ConflitUtilisateur)
                {
                    _eventInitEtPatch = eventInit;
                    _patcheur = Patcheur;
                    _menuXML = menuXML;
                }
            }
            catch (System.Exception excpt)
            {
                AfficherErreur(excpt);
                this.Close();
            }
        }

        private void frmPrincipale_Load(object sender, EventArgs e)
        {
            try
            {
                // Init/patch runs before the tree is filled, because GererAffichageMenu builds
                // real screens to decide which entries are reachable.
                LancerInitEtPatch();

                Cursor.Current = Cursors.WaitCursor;

                if (_menuXML != null)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(_menuXML);
                    // The XPath "descendant::Menu" selects the Menu elements of the document in
                    // document order. Each one becomes a root node, with its XML children added
                    // beneath it.
                    RemplirTreeview(xmlDoc.SelectNodes("descendant::Menu"), null);
                    this.trvMenu.ExpandAll();

                    this.BringToFront();
                    this.Activate();
                    // Owner drawing is switched on only once the tree is filled and expanded; from
                    // here on trvMenu_DrawNode paints node text.
                    this.trvMenu.DrawMode = TreeViewDrawMode.OwnerDrawText;
                    // Selecting the first node fires BeforeSelect and AfterSelect, which show its
                    // screen. If the XML has no Menu element, Nodes[0] throws and the catch shows
                    // the error.
                    trvMenu.SelectedNode = trvMenu.Nodes[0];

                    // The version check runs on a thread-pool task so that its network calls do
                    // not block the window.
                    Task taskVersionLogiciel = new Task(ControlerVersionDispo);
                    taskVersionLogiciel.Start();
                }
            }
            catch (Exception excpt)
            {
                AfficherErreur(excpt);
            }
            finally
            {
                // Restores the cursor whether or not loading failed.
                Cursor.Current = Cursors.Default;
            }
        }

        private void LancerInitEtPatch()
        {
            _eventInitEtPatch.Invoke();
        }


        /// <summary>
        /// Sous Mono, la fermeture de la fenêtre valide tous les contrôles et non le seul contrôle actif : ce n'est pas une saisie
        /// </summary>
        public override bool ValidateChildren()
        {
            // Base validation can set ModifEnCours through data bindings even though the user
            // typed nothing, so the flag is saved before it and restored after it.
            bool modifEnCours = Etat.ModifEnCours;
            bool valide = base.ValidateChildren();
            Etat.ModifEnCours = modifEnCours;
            return valide;
        }

        private void frmPrincipale_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The user is only asked when a screen is shown and has unsaved edits. Choosing Cancel
            // keeps the application open.
            if (this.CadreCourant != null)
            {
                if (Etat.ModifEnCours)
                {
                    if (MessageEnc.MessageAskCancel("Fermeture de l'application", "Des modifications en cours n'ont pas été validées.\nVoulez-vous réellement quitter l'application ?") == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        private void frmPrincipale_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The lock entry is cleared only when this instance owns it; after a conflict it names
            // the other user and is left untouched.
            if (!Etat.ConflitUtilisateur)
            {
                _srvParam.EnregistrerUtilEnCours("");
            }
            // The database is closed on every close path, including after a conflict.
            Etat.BaseArcanh.FermetureBase();
        }




        /// <summary>
        /// One root node per XML element. The "nom" attribute gives the display text (padded with
        /// four spaces) and "control" gives the tag naming the screen type. A missing attribute
        /// throws and is handled by TraiterErreur, so menu building stops at that element.
        /// </summary>
        private void RemplirTreeview(XmlNodeList xmlNodeList, TreeNode node)
        {
            try
            {
                foreach (XmlNode x in xmlNodeList)
                {
                    node = new TreeNode();
                    node.Text = x.Attributes["nom"].Value + "    ";
                    node.Tag = x.Attributes["control"].Value;

                    if (x.HasChildNodes) RemplirChildNodes(x.ChildNodes, node);

                    trvMenu.Nodes.Add(node);
                }

                // Access icons are computed once the whole tree exists.
                GererAffichageMenu();
            }
            catch (System.Exception excpt)
            {
                TraiterErreur(excpt);
            }
        }

        /// <summary>
        /// Handles at most three levels: roots, their children and their grandchildren. A parent
        /// counts as reachable when any child is. A node counts as reachable only when ObtenirEcran
        /// returns a real screen, not null and not a ucMessage.
        /// </summary>
        public void GererAffichageMenu()
        {
            try
            {
                // Les écrans construits ici pour tester leur accès ne sont pas des saisies (sous Mono, leur liaison de données remplit déjà leurs champs)
                bool modifEnCours = Etat.ModifEnCours;
                foreach (TreeNode node in trvMenu.Nodes)
                {
                    cadreBase ecran = null;
                    // Example: a level-2 node with three children, only one of which gives a real
                    // screen, gets the blue icon, and so does its root.
                    if (node.Nodes.Count > 0)
                    {
                        bool bNodeGrAccessible = false;
                        foreach (TreeNode nodeL2 in node.Nodes)
                        {
                            bool bNodeL2Accessible = false;
                            foreach (TreeNode nodeL3 in nodeL2.Nodes)
                            {
                                ecran = ObtenirEcran(nodeL3);
                                if (ecran == null || (ecran.GetType() == typeof(ucMessage)))
                                {
                                    GererImageMenu(nodeL3, false);
                                }
                                else
                                {
                                    GererImageMenu(nodeL3, true);
                                    bNodeL2Accessible = true;
                                }
                            }
                            if (bNodeL2Accessible)
                            {
                                GererImageMenu(nodeL2, true);
                                bNodeGrAccessible = true;
                            }
                            else
                            {
                                // A level-2 node with no reachable child is judged by its own
                                // screen.
                                ecran = ObtenirEcran(nodeL2);
                                if (ecran == null || (ecran.GetType() == typeof(ucMessage)))
                                {
                                    GererImageMenu(nodeL2, false);
                                }
                                else
                                {
                                    GererImageMenu(nodeL2, true);
                                    bNodeGrAccessible = true;
                                }
                            }
                        }
                        GererImageMenu(node, bNodeGrAccessible);
                    }
                    else
                    {
                        ecran = ObtenirEcran(node);
                        // A root without children is reachable only through its own screen.
                        GererImageMenu(node, ecran != null && ecran.GetType() != typeof(ucMessage));
                    }
                }
                // Restores the flag saved before the screens were built.
                Etat.ModifEnCours = modifEnCours;
            }
            catch (System.Exception excpt)
            {
                TraiterErreur(excpt);
            }
        }

        /// <summary>
        /// Recurses to any depth. GererAffichageMenu only sets icons on the first three levels;
        /// deeper nodes keep the tree's default images.
        /// </summary>
        private void RemplirChildNodes(XmlNodeList xmlNodeList, TreeNode node)
        {
            foreach (XmlNode x in xmlNodeList)
            {
                TreeNode newNode = new TreeNode();
                newNode.Text = x.Attributes["nom"].Value + "    ";
                newNode.Tag = x.Attributes["control"].Value;
                int index = node.Nodes.Add(newNode);
                if (x.HasChildNodes) RemplirChildNodes(x.ChildNodes, node.Nodes[index]);
            }
        }

        /// <summary>
        /// Image indexes refer to ilImagesArbre: 0 blue and 1 yellow when selected for a reachable
        /// node, 2 grey in both states for an unreachable one.
        /// </summary>
        private void GererImageMenu(TreeNode node, bool accessible)
        {
            if (accessible)
            {
                node.ImageIndex = 0;
                node.SelectedImageIndex = 1;
            }
            else
            {
                node.ImageIndex = 2;
                node.SelectedImageIndex = 2;
            }
        }

        /// <summary>
        /// Before leaving a screen with unsaved edits: answering yes saves, and a failed save
        /// cancels the move; answering no discards the edits. If an exception occurs it is shown
        /// and the selection goes ahead.
        /// </summary>
        private void trvMenu_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (CadreCourant != null && Etat.ModifEnCours)
                {
                    if (MessageEnc.MessageAsk("Information", "Voulez vous enregistrer les dernières modifications ?"))
                    {
                        if (!CadreCourant.EnregistrerSaisie())
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        CadreCourant.AnnulerSaisie();
                    }
                }
            }
            catch (System.Exception excpt)
            {
                AfficherErreur(excpt, "Erreur sur la sélection du menu (BeforeSelect) : " + excpt.Message);
            }
        }

        private void trvMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            cadreBase ecran = null;
            try
            {
                if (e.Node == null)
                {
                    return;
                }
                // Affichage du frame (usercontrol) sélectionné
                string tag = e.Node.Tag.ToString();
                // ObtenirEcran returns null for an empty tag, so nothing is built for group nodes.
                ecran = ObtenirEcran(e.Node);

                // A group node with an empty tag passes the selection to its first child when that
                // child has a tag. This fires AfterSelect again for the child; the group itself
                // never shows a screen.
                if (string.IsNullOrEmpty(tag))
                {
                    if (!string.IsNullOrEmpty(e.Node.Nodes[0].Tag.ToString()))
                    {
                        trvMenu.SelectedNode = e.Node.Nodes[0];
                    }
                    return;
                }
                // Assigning the new screen disposes the previous one unless it is a shared message
                // screen.
                CadreCourant = ecran;
            }
            catch (System.Exception excpt)
            {
                AfficherErreur(excpt, "Erreur sur la sélection du menu (AfterSelect) : " + excpt.Message);
            }
        }

        /// <summary>
        /// Builds a new screen on each call. Tags that do not contain "ArcanhBase" are created by
        /// reflection. Tags in this namespace map to ucSAListCheckBox or ucCorrespSABase, and need
        /// a current establishment. Per-domain tags are shown only when the establishment has the
        /// matching flag set.
        /// </summary>
        private cadreBase ObtenirEcran(TreeNode noeud)
        {
            cadreBase ecran = null;
            bool etabCourantSelec = Etat.Etablissement != null;
            string tag = noeud.Tag.ToString();

            if (!string.IsNullOrEmpty(tag))
            {
                Control control = null;
                // CreateInstance looks up the type by its full name in the entry assembly and
                // returns null when no such type exists. The cast throws when the object is not a
                // Control.
                if (tag.IndexOf("ArcanhBase") < 0)
                {//Control de l'application chargé dynamiquement
                    control = (Control)Assembly.GetEntryAssembly().CreateInstance(tag);
                }
                // The node's text (with its padding) is passed as the list screen's title; without
                // an establishment the shared message screen is returned instead.
                if (tag == "Quatevia.ArcanhBase.IHM.ucLogistMedicale")
                {
                    return !etabCourantSelec ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.LM, noeud.Text);
                }
                else if (tag == "Quatevia.ArcanhBase.IHM.ucLGG")
                {
                    return !etabCourantSelec ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.LGG, noeud.Text);
                }
                else if (tag == "Quatevia.ArcanhBase.IHM.ucActSubs")
                {
                    return !etabCourantSelec ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.ActSubs, noeud.Text);

                }
                else if (tag == "Quatevia.ArcanhBase.IHM.ucStructure")
                {
                    return !etabCourantSelec ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.Structure, noeud.Text);

                }
                else if (tag == "Quatevia.ArcanhBase.IHM.ucBudgetsAnnexes")
                {
                    return !etabCourantSelec ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.BudgetsAnnexes, noeud.Text);
                }
                else if (tag == "Quatevia.ArcanhBase.IHM.ucCorrespSABase")
                {
                    return !etabCourantSelec ? _cadreInaccessible : new ucCorrespSABase();
                }
                else if (tag == "Quatevia.ArcanhBase.IHM.ucConsultSoinsExt")
                {
                    return !etabCourantSelec ? _cadreInaccessible : new ucSAListCheckBox(SABase.enumTypeSA.Consult, noeud.Text);
                }
                else if (tag == "Quatevia.Arcanh.ucSAC_MCO")
                {
                    if (!etabCourantSelec && control != null)
                    {
                        return _cadreInaccessible;
                    }
                    // Only a value of true grants access. Example: an establishment with EncMCO
                    // false gets _cadreEtapeKo instead of the MCO screen.
                    return (Etat.Etablissement.EncMCO == true ? (cadreBase)control : _cadreEtapeKo);
                }
                else if (tag == "Quatevia.Arcanh.ucActivitesSpecifiques_MCO")
                {
                    if (!etabCourantSelec && control != null)
                    {
                        return _cadreInaccessible;
                    }
                    // This entry opens when either the MCO or the HAD sanitary flag is true.
                    return (Etat.Etablissement.SanitaireMCO == true || Etat.Etablissement.SanitaireHAD == true) ? (cadreBase)control : _cadreEtapeKo;
                }
                else if (tag == "Quatevia.Arcanh.ucSAIntervenants")
                {
                    if (!etabCourantSelec && control != null)
                    {
                        return _cadreInaccessible;
                    }
                    return (Etat.Etablissement.EncHAD == true) ? (cadreBase)control : _cadreEtapeKo;
                }
                else if (tag == "Quatevia.Arcanh.ucSAC_SSR")
                {
                    if (!etabCourantSelec && control != null)
                    {
                        return _cadreInaccessible;
                    }
                    return (Etat.Etablissement.EncSSR == true) ? (cadreBase)control : _cadreEtapeKo;
                }
                else if (tag == "Quatevia.Arcanh.ucSAMTMetier" || tag == "Quatevia.Arcanh.ucSAMTPlateaux" || tag == "Quatevia.Arcanh.ucActSpe_SSR")
                {
                    if (!etabCourantSelec && control != null)
                    {
                        return _cadreInaccessible;
                    }
                    return (Etat.Etablissement.EncSSR == true) ? (cadreBase)control : _cadreEtapeKo;
                }
                else if (tag == "Quatevia.Arcanh.ucMIG_SSR")
                {
                    if (!etabCourantSelec && control != null)
                    {
                        return _cadreInaccessible;
                    }
                    return (Etat.Etablissement.SanitaireSSR == true) ? (cadreBase)control : _cadreEtapeKo;
                }
                else
                {
                    // For any other tag, with an establishment selected, the reflected screen is
                    // returned, or the message screen if reflection gave nothing. This is always
                    // the message screen for an ArcanhBase tag not listed above, since those are
                    // never reflected.
                    if (etabCourantSelec)
                    {
                        return (control != null) ? ((cadreBase)control) : _cadreInaccessible;
                    }

                    // Without an establishment, only a tag containing ucIdentification opens.
                    // SelectionEtablissement(true) refreshes the title first; it shows no message
                    // because no establishment exists yet. This also runs while GererAffichageMenu
                    // tests access.
                    if (tag.Contains("ucIdentification"))
                    {
                        SelectionEtablissement(true);
                        return (control != null) ? ((cadreBase)control) : _cadreInaccessible;
                    }

                    return _cadreInaccessible;
                }
            }
            // Reached only for an empty tag, so the result is null.
            return ecran;
        }

        private void trvMenu_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
        }

        private void trvMenu_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Brush fontColor = Brushes.Black;
            // Text turns white only for the selected node while the tree has focus; otherwise it
            // stays black.
            if (this.trvMenu.Focused && trvMenu.SelectedNode == e.Node)
            {
                fontColor = Brushes.White;
            }

            // Multi-line text gets a smaller vertical inset. Example: with ItemHeight 28, an inset
            // of 5 on each side leaves an 18-pixel band, while an inset of 3 leaves 22 pixels for
            // the extra line.
            if (e.Node.Text.Contains(System.Environment.NewLine))
            {
                e.Graphics.DrawString(e.Node.Text, trvMenu.Font, fontColor, Rectangle.Inflate(e.Bounds, 0, -3));
            }
            else
            {
                e.Graphics.DrawString(e.Node.Text, trvMenu.Font, fontColor, Rectangle.Inflate(e.Bounds, 0, -5));
            }
        }

        private void miAPropos_Click(object sender, EventArgs e)
        {
            frmAPropos frmApropos = new frmAPropos();
            frmApropos.ShowDialog();
        }

        private void miQuitter_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void miManuel_Click(object sender, EventArgs e)
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(Application.ExecutablePath);
            // The manual is looked for next to the executable; if it is missing, nothing happens.
            string filePath = Path.Combine(fileInfo.DirectoryName, "Manuel_ARCANH_ENC.pdf");
            if (File.Exists(filePath))
            {
                // Mono sous Linux n'ouvre pas un document par Process.Start(chemin) : xdg-open s'en charge
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + filePath + "\"");
                else
                Process.Start(filePath);
            }
        }

        private void miParametrage_Click(object sender, EventArgs e)
        {
            try
            {
                this.AfficherEcranParam(false);
            }
            catch (System.Exception excpt)
            {
                AfficherErreur(excpt);
            }
        }

        private void miAccueil_Click(object sender, EventArgs e)
        {
            try
            {
                frmAccueil frmAccueil = new frmAccueil();
                frmAccueil.ShowDialog();


            }
            catch (System.Exception excpt)
            {
                AfficherErreur(excpt);
            }
        }

        public void AfficherEcranParam(bool afficherParamReseau)
        {
            try
            {
                // Registers EnregistrerModifRepertoire as ParamRepertoire's save delegate before
                // opening the modal settings dialog.
                ParamRepertoire.MethodeDelegEnregistrer = new ParamRepertoire.DelegEnregistrer(EnregistrerModifRepertoire);
                frmParam frmParam2 = new frmParam(this, afficherParamReseau);
                frmParam2.ShowDialog();
            }
            catch (System.Exception excpt)
            {
                TraiterErreur(excpt);
            }
        }

        /// <summary>
        /// An empty stored user means the lock is free. When another Windows user holds it, a
        /// message is shown. With Ctrl and Shift held and the warning accepted, this user takes the
        /// lock over; otherwise the conflict flag is set and the form closes.
        /// </summary>
        public void GererVerrouUtilisateur(bool deverouillageAutorise)
        {
            string utilisteurWindows = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            _srvParam = new ParamSrv();
            string utilisateurCourant = _srvParam.ObtenirUtilEnCours();

            if (utilisateurCourant != "")
            {
                if (utilisteurWindows != utilisateurCourant)
                {
                    string msg = "L'application est en cours de modification par un autre utilisateur : " + utilisateurCourant + "\n" +
                    "Nous vous invitons à lui demander de quitter l'application pour pouvoir continuer.\n" +
                    "Si toutefois le problème persiste, vous devrez contacter l'QUATEVIA et transférer le fichier de la base de données : " + Etat.Ficher_BDD_Arcanh;
                    MessageEnc.MessageInfo("Conflit utilisateur", msg);
                    // Deverouillage du conflit utilisateur grâce a la combinaison de touche SHIFT + CTRL
                    if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control &&
                        (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
                    {
                        // Declining the warning leaves the other user's lock in place and closes;
                        // accepting falls through and overwrites it.
                        if (!MessageEnc.MessageAsk("Suppression du conflit utilisateur", "ATTENTION : la suppression du conflit utilisateur est a utiliser seulement si vous avez la certitude que la personne concernée ne travaille plus sur les données du logiciel.\nSinon des incohérences et des écrasements de données pourraient survenir.\n\nEtes vous certains de vouloir continuer ?"))
                        {
                            Etat.ConflitUtilisateur = true;
                            this.Close();
                            return;
                        }
                    }
                    else
                    {
                        Etat.ConflitUtilisateur = true;
                        this.Close();
                        return;
                    }
                }
            }
            // Also runs when the lock already names this user, writing the same value again.
            _srvParam.EnregistrerUtilEnCours(utilisteurWindows);
        }

        public void EnregistrerModifRepertoire()
        {
            ParamRepertoire paramRepertoire = new ParamRepertoire();

            // Both paths are compared with exactly one trailing separator. Example: "C:\data" and
            // "C:\data\" both become "C:\data\", so nothing is switched.
            if (Etat.CheminTravailArcanh.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar != paramRepertoire.RepertoireTravail.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar)
            {
                // The lock is released in the old base before the switch.
                _srvParam.EnregistrerUtilEnCours("");
                Etat.CheminTravailArcanh = paramRepertoire.RepertoireTravail.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                Etat.BaseArcanh = null;

                Etat.BaseArcanh.CreationBase();
                // Lock, init, screen reload and title refresh follow in this order, so the screen
                // reads data from the new base.
                GererVerrouUtilisateur(false);
                LancerInitEtPatch();

                if (this.CadreCourant != null)
                {
                    this.CadreCourant.ChargerEcran();
                }
                this.SelectionEtablissement(false);
            }
        }

        public void SelectionEtablissement(bool AfficherMessage)
        {
            try
            {
                bool existeEtab = Etat.Etablissement != null;
                this.Text = Etat.NomProduit + " v" + VersionAfficheeTitre;
                if (existeEtab)
                {
                    this.Text += " - " + Etat.Etablissement.Finess + " " + Etat.Etablissement.RaisonSociale;
                    if (Etat.Etablissement.Annee == (Etat.Annee + 1))
                    {
                        this.Text += "     ~ ~ ~ ~ ~ ~ ~ ~      ANNÉE " + Etat.Etablissement.Annee + "       ~ ~ ~ ~ ~ ~ ~ ~";
                    }

                    if (AfficherMessage)
                    {
                        throw new ArcanhInfoException("L'établissement '" + Etat.Etablissement.RaisonSociale + "' a été sélectionné en tant qu'établissement courant.", "Etablissement courant");
                    }
                }
            }
            catch (ArcanhInfoException excpt)
            {
                AfficherErreur(excpt, "Etablissement courant");
            }
            catch (System.Exception excpt)
            {
                TraiterErreur(excpt);
            }
        }

        /// <summary>
        /// Switches the application to another database file. The current file is named in the ini
        /// file under CONFIG/DONNEES_ARCANH. The lock is released and the base closed before any
        /// file operation; then the new base is opened, locked and initialised.
        /// </summary>
        public void BasculerBase(string nomBaseNouvelle, EnummodeBasculeBDD modeBascule)
        {
            try
            {
                //Enregistrement et chargement des parametres dans le fichier ini
                FichierIni fichierIni = new FichierIni(Etat.CheminTravailArcanh + Etat.Nom_Fic_INI);
                string nomFichierBDD = fichierIni.GetSetting("CONFIG", "DONNEES_ARCANH");

                //On relache l'utilisateur
                ParamSrv paramSrv = new ParamSrv();
                paramSrv.EnregistrerUtilEnCours("");


                // The base is closed before copying or deleting so that its file is no longer in
                // use.
                Etat.BaseArcanh.FermetureBase();

                if (modeBascule == EnummodeBasculeBDD.IMPORT)
                {
                    // IMPORT: the current file is kept with the suffix "backup", then replaced by
                    // a copy of the chosen file. The original path stays the one in use.
                    File.Copy(nomFichierBDD, nomFichierBDD + "backup", true);
                    File.Delete(nomFichierBDD);
                    File.Copy(nomBaseNouvelle, nomFichierBDD, true);

                    nomBaseNouvelle = nomFichierBDD;
                }
                else if (modeBascule == EnummodeBasculeBDD.DEPLACEMENT)
                {
                    // DEPLACEMENT: the current file is copied to the new location, which becomes
                    // the one in use; the original file remains. BASE_EXISTANTE copies nothing and
                    // opens the chosen file directly.
                    File.Copy(nomFichierBDD, nomBaseNouvelle, true);
                }

                Etat.Ficher_BDD_Arcanh = nomBaseNouvelle;

                Etat.BaseArcanh = new GestionBase(new FileInfo(Etat.Ficher_BDD_Arcanh));

                Etat.BaseArcanh.CreationBase();

                GererVerrouUtilisateur(false);

                // If init fails, the settings dialog is opened once and init is retried; a second
                // failure closes the application.
                if (_eventInitEtPatch != null && !_eventInitEtPatch.Invoke())
                {
                    this.miParametrage_Click(this, new System.EventArgs());

                    if (!_eventInitEtPatch.Invoke())
                    {
                        MessageEnc.MessageError("Problème d'initialisation", "L'application ne peut démarrer correctement et doit se fermer.");
                        this.Close();
                    }
                }

                if (this.CadreCourant != null)
                {
                    // AfterSelect rebuilds the current screen from the selected node, then
                    // ChargerEcran loads data into it.
                    this.trvMenu_AfterSelect(this, new TreeViewEventArgs(this.trvMenu.SelectedNode));
                    this.CadreCourant.ChargerEcran();
                }

                this.SelectionEtablissement(false);

                //On enregistre les nouveau parametre pour la prochaine fois
                fichierIni.AddSetting("CONFIG", "DONNEES_ARCANH", nomBaseNouvelle);
                fichierIni.AddSetting("CONFIG", "SAVE_PERSO", "OUI");
                fichierIni.SaveSettings();
            }
            catch (System.Exception excpt)
            {
                TraiterErreur(excpt);
            }
        }

        public enum EnummodeBasculeBDD
        {
            BASE_EXISTANTE = 0,
            DEPLACEMENT = 1,
            IMPORT = 2
        }

        /// <summary>
        /// Controlle si une version plus récente du logiciel existe
        /// </summary>
        private void ControlerVersionDispo()
        {
            try
            {
                //Version de l'exe
                Version assemblyVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;

                //Récuperation des versions
                string codeFonction = "arcanh";
                EnumParamEpmsi.StatutEtab statutEtab = EnumParamEpmsi.StatutEtab.Defaut;
                EnumParamEpmsi.ChampPMSI champPMSI = EnumParamEpmsi.ChampPMSI.Defaut;
                int anneeSelectionnee = Etat.Annee;

                GetVersions getVersions = new GetVersions(codeFonction, statutEtab, champPMSI, anneeSelectionnee);

                //Récuperation des paramètres de connexion au service Web
                EPOPClientConfiguration evalConfigFile = new EPOPClientConfiguration();
                evalConfigFile.LoadFromFile();

                //Basket de transmission : connexion au service Web
                Basket basket = new Basket(string.Empty);
                if (evalConfigFile.DirectConnect)
                {
                    basket.Connect(evalConfigFile.EpmsiURL, evalConfigFile.EpmsiUser, evalConfigFile.EpmsiPassword,  evalConfigFile.UseProxy, 
                                   evalConfigFile.ProxyHost, 
                                   evalConfigFile.ProxyPort,
                                   evalConfigFile.UseProxyAutentification, 
                                   evalConfigFile.ProxyUser, 
                                   evalConfigFile.ProxyPassword);
                }
                else
                {
                    basket.Connect(evalConfigFile.EpopServerIP, evalConfigFile.EpopServerPort, evalConfigFile.EpmsiUser, evalConfigFile.EpmsiPassword, evalConfigFile.EncryptTransmission);
                }

                // Tests the connection; if it throws, the check stops in the catch.
                basket.Transmitter.TestURL();

                //Spécification des objets de connexion avec Internet
                if (evalConfigFile.UseProxy)
                {
                    getVersions.Proxy = Library.CreateProxy(evalConfigFile.UseProxy, 
                                                            evalConfigFile.ProxyHost,
                                                            evalConfigFile.ProxyPort, 
                                                            evalConfigFile.UseProxyAutentification, 
                                                            evalConfigFile.ProxyUser, 
                                                            evalConfigFile.ProxyPassword);
                }

                //Liste des versions disponibles
                List<VersionLogiciel> listeversion = getVersions.ListeVersionsLogiciel;
                if (listeversion.Count > 0)//S'il existe au moins une version disponible
                {
                    // The last entry of the list is taken as the latest release.
                    VersionLogiciel dernVersWeb = listeversion[listeversion.Count - 1];

                    Version dernVersionWeb;
                    // Every character that is not a digit or a dot is removed before parsing.
                    // Example: "v2.3.1 beta" becomes "2.3.1". If the result does not parse, the
                    // check stops.
                    if (!Version.TryParse( Regex.Replace(dernVersWeb.Version, "[^0-9.]", ""),out dernVersionWeb))
                    {
                        return;
                    }

                    // The offer is not shown when the running version appears anywhere in the
                    // list. Version equality compares all four parts: "2.3" parses with Build and
                    // Revision -1, so it does not equal an executable at 2.3.0.0.
                    bool listeComporteVersionCourante = false;
                    foreach (VersionLogiciel versActu in listeversion)
                    {
                        Version versionActuVall;
                        if (Version.TryParse(Regex.Replace(versActu.Version, "[^0-9.]", ""), out versionActuVall))
                        {
                            if (assemblyVersion == versionActuVall)
                            {
                                listeComporteVersionCourante = true;
                            }
                        }
                    }

                    if ( assemblyVersion < dernVersionWeb && (!listeComporteVersionCourante))
                    {
                        string strMessage = "Une nouvelle version du logiciel est disponible sur le site de téléchargement \n Version : " + dernVersWeb.Version + "\n\n" +
                                             "Si vous souhaitez être redirigé sur l'espace de téléchargement pour procéder à la mise à jour du logiciel maintenant, cliquez sur « OK »";
                        string strNomMessage = "Nouvelle version disponible";
                        MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                        MessageBoxIcon icon = MessageBoxIcon.Information;

                        DialogResult resultat = MessageBox.Show(strMessage, strNomMessage, buttons, icon);
                        if (resultat == DialogResult.OK)
                        {
                            // Mono sous Linux n'ouvre pas une adresse par Process.Start(url) : xdg-open s'en charge
                            if (Environment.OSVersion.Platform == PlatformID.Unix)
                                Process.Start("xdg-open", "\"http://www.editeur.example/plateformes-de-transmission-et-logiciels/logiciels-espace-de-telechargement#A\"");
                            else
                            Process.Start("http://www.editeur.example/plateformes-de-transmission-et-logiciels/logiciels-espace-de-telechargement#A");
                            // Close is marshalled to the UI thread with BeginInvoke because this
                            // code runs on a pool thread. The application closes after the
                            // download page opens.
                            this.BeginInvoke(new MethodInvoker(this.Close));
                        }   
                    }
                }
            }
            catch
            {
            }
        }
    }
}
