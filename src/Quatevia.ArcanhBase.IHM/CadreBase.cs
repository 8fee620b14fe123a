/*
 * Serves as the base user control for data-entry screens. The constructor flags a display scaled
 * above 100%. When a subclass calls GererEtatModif, it hooks child control events so that user
 * edits set the shared Domaine.Etat.ModifEnCours flag. Virtual screen operations (load, save,
 * cancel, verify, add, delete, import, print) have default bodies for subclasses to override.
 * Error handling goes to one static frmBase shared by every instance, which rethrows or displays
 * the exception.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Common;

namespace Quatevia.ArcanhBase.IHM
{
    public class cadreBase : UserControl
    {
        public bool TexteWindowsSup100;
        /// <summary>
        /// A single instance is created when the type is initialised and shared by all screens; it
        /// is used only to reach frmBase's error methods.
        /// </summary>
        private static frmBase _formulaireBase = new frmBase();
        private bool _boutonsActionsVisible = true;
        private bool _inactif;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// nouveau constructeur - dans lequel doivent être forcèment déclarées les propriétés contrôlées par le pilote
        /// </summary>
        public cadreBase()
        {
            InitializeComponent();
            using (Label label = new Label())
            using (Graphics graphics = label.CreateGraphics())
            {
                // 96 dpi is the Windows 100% scale, so 120 dpi (125%) sets the flag. The throwaway
                // Label exists only to obtain a Graphics, and both are disposed by the using
                // blocks.
                if (graphics.DpiX > 96)
                {
                    TexteWindowsSup100 = true;
                }
            }
        }
        /// <summary>
        /// Visits only the direct children of uc; nesting is handled in GererControles. Call it
        /// after the controls exist, and call it once, since each call attaches the handlers again.
        /// </summary>
        protected void GererEtatModif(UserControl uc)
        {
            foreach (System.Windows.Forms.Control control in uc.Controls)
            {
                GererControles(control);
            }
        }
        private void GererControles(System.Windows.Forms.Control c)
        {
            // Types are compared exactly with GetType(), so a subclass of TextBox or ComboBox does
            // not match and is not tracked.
            if (c.GetType() == typeof(TextBox) ||  c.GetType() == typeof(Outils.Forms.LookupEdit) || c.GetType() == typeof(ComboBox))
            {
                c.TextChanged += new System.EventHandler(this.controle_TextChanged);
            }
            else if (c.GetType() == typeof(CheckBox) || c.GetType() == typeof(RadioButton))
            {
                c.Validated += new System.EventHandler(this.controle_Validated);
            }
            else
            {
                // Only GroupBox and Panel are descended into; controls inside any other container
                // type stay unhooked.
                if (c.GetType() == typeof(GroupBox) || c.GetType() == typeof(Panel))
                {
                    foreach (System.Windows.Forms.Control c2 in c.Controls)
                    {

                        if (c2.GetType() == typeof(TextBox) ||  c.GetType() == typeof(Outils.Forms.LookupEdit) || c2.GetType() == typeof(Outils.Forms.LookupEdit) || c.GetType() == typeof(ComboBox))
                        {
                            c2.TextChanged += new System.EventHandler(this.controle_TextChanged);
                        }
                        else if (c2.GetType() == typeof(CheckBox) || c2.GetType() == typeof(RadioButton))
                        {
                            c2.Validated += new System.EventHandler(this.controle_Validated);
                        }
                        else if (c.GetType() == typeof(GroupBox) || c.GetType() == typeof(Panel))
                        {
                            GererControles(c2);
                        }
                    }
                }
            }
        }
        private void controle_Validated(object sender, EventArgs e)
        {
            // For a text box the flag only becomes true when Modified is set. The OR keeps it true
            // once set, until EnregistrerSaisie or AnnulerSaisie clears it.
            if (sender.GetType() == typeof(TextBox) || sender.GetType() == typeof(Outils.Forms.LookupEdit))
            {
                Domaine.Etat.ModifEnCours = Domaine.Etat.ModifEnCours || ((TextBoxBase)sender).Modified;
            } else {
                Domaine.Etat.ModifEnCours = true;
            }
        }
        private void controle_TextChanged(object sender, EventArgs e)
        {
            // TextChanged also fires when code assigns Text; Modified tells a user edit from a
            // programmatic one for TextBox. Every other sender, such as a ComboBox, sets the flag
            // unconditionally.
            if (sender.GetType() ==  typeof(TextBox))
            {
                Domaine.Etat.ModifEnCours = Domaine.Etat.ModifEnCours || ((TextBoxBase)sender).Modified;
            } else {
                Domaine.Etat.ModifEnCours = true;
            }
        }
        #region propriétés
        public bool BoutonsActionsVisibles
        {
            get { return _boutonsActionsVisible; }
            set { _boutonsActionsVisible = value; }
        }
        public bool CadreInactif 
        {
            get { return _inactif; }
            set { _inactif = value; }
        }
        #endregion propriétés
        #region public methods
        /// <summary>
        /// Chargement du cadre contenant les données du dossier
        /// </summary>
        public virtual void ChargerEcran(){}

        /// <summary>
        ///  enregistrement de l'écran
        /// </summary>
        /// <returns></returns>
        public virtual bool EnregistrerSaisie()
        {
            // Clears the pending-change flag after a save; an override that does not call the base
            // must clear it itself.
            Domaine.Etat.ModifEnCours = false;
            return true;
        }
        public virtual bool AnnulerSaisie()
        {
            Domaine.Etat.ModifEnCours = false;
            return true;
        }
        public virtual bool VerifierSaisie()
        {
            return true;
        }

        public virtual bool Ajouter()
        {
            // By default marks the screen as modified and reports false; subclasses supply the
            // real behaviour.
            Domaine.Etat.ModifEnCours = true;
            return false;
        }
        public virtual bool Supprimer()
        {
            Domaine.Etat.ModifEnCours = true;
            return false;
        }
        public virtual bool Importer()
        {
            return false;
        }
        public virtual void Imprimer(){}
        /// <summary>
        /// Enveloppe les erreurs remontées et les envoi en tête du processus d'afficchage des erreurs
        /// </summary>
        /// <param name="ex">exception survenued ans le contrôle</param>
        public void TraiterErreur(Exception ex)
        {
           // frmBase.TraiterErreur always throws, so this never returns normally. Arcanh
           // exceptions are rethrown as they are, and any other exception is wrapped in an
           // ArcanhException.
           _formulaireBase.TraiterErreur(ex);
        }
        /// <summary>
        /// Enveloppe les erreurs remontées et les envoi en tête du processus d'afficchage des erreurs
        /// </summary>
        /// <param name="ex">exception survenued ans le contrôle</param>
        public void TraiterErreur(Exception ex, string  context)
        {
            _formulaireBase.TraiterErreur(ex,context);
        }

        public void AfficherErreur( Exception ex)
        {
            // The title comes from the exception's TargetSite, or from TitreFenetre when that is
            // non-empty. ArcanhInfoException is shown as information; other exceptions are shown
            // as errors, with the stack trace unless it is suppressed.
            _formulaireBase.AfficherErreur(ex);
        }

        public void AfficherErreur(Exception ex, string titre)
        {
            _formulaireBase.AfficherErreur(ex, titre);
        }

        protected void PositionneListeParLibelle(ComboBox liste, string lib)
        {
            for (int c = 0; c < liste.Items.Count; c ++)
            {
                // Matching is exact and case-sensitive on ToString(). The first match is selected,
                // and if nothing matches the current selection is left unchanged.
                if (liste.Items[c].ToString()==lib)
                {
                    liste.SelectedItem = liste.Items[c];
                    break;
                }
            }
        }

        #endregion public methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoScaleMode.Font with a 6×13 base rescales the layout when the system font differs
        /// from Tahoma 8.25.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CadreBase";
            this.ResumeLayout(false);
        }

    }
}
