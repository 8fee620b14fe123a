// Remplacement (stub) de Quatevia.Outils.Forms.SpeechBalloon, bibliothèque de Quatevia qui ne peut être obtenue.
// Seuls les membres appelés par ARCAnH (ucGenerationClasseur), écrits d'après leur usage.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quatevia.Outils.Forms
{
    public enum HorizAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VertAlignment
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// Petite fenêtre sans bordure, posée sur sa fenêtre propriétaire, qui affiche un message et un contrôle
    /// (par exemple une barre de progression) pendant un traitement.
    /// </summary>
    public class SpeechBalloon : Form
    {
        private readonly Button _btFermer;
        private HorizAlignment _horizAlign = HorizAlignment.Center;
        private VertAlignment _vertAlign = VertAlignment.Center;

        private SpeechBalloon(string texte, Control contenu)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            Padding = new Padding(8);

            Label message = new Label();
            message.Text = texte;
            message.AutoSize = false;
            message.Dock = DockStyle.Top;
            message.Height = 24;
            message.ForeColor = SystemColors.InfoText;
            message.Font = new Font(Font, FontStyle.Bold);

            _btFermer = new Button();
            _btFermer.Text = "×";
            _btFermer.FlatStyle = FlatStyle.Flat;
            _btFermer.Size = new Size(22, 22);
            _btFermer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btFermer.Click += delegate { Close(); };

            int largeur = Math.Max(300, contenu != null ? contenu.Width : 0) + Padding.Horizontal;
            int hauteur = message.Height + (contenu != null ? contenu.Height : 0) + Padding.Vertical;
            ClientSize = new Size(largeur, hauteur);
            _btFermer.Location = new Point(ClientSize.Width - _btFermer.Width - 2, 2);

            if (contenu != null)
            {
                contenu.Dock = DockStyle.Fill;
                Controls.Add(contenu);
            }
            Controls.Add(message);
            Controls.Add(_btFermer);
            _btFermer.BringToFront();
        }

        /// <summary>Affiche la bulle avec son message et son contenu sur la fenêtre propriétaire.</summary>
        public static SpeechBalloon StartInfo(string texte, Control contenu, Form proprietaire)
        {
            SpeechBalloon bulle = new SpeechBalloon(texte, contenu);
            bulle.Owner = proprietaire;
            bulle.Positionner();
            bulle.Show(proprietaire);
            bulle.Refresh();
            return bulle;
        }

        public HorizAlignment HorizAlign
        {
            set
            {
                _horizAlign = value;
                Positionner();
            }
        }

        public VertAlignment VertAlign
        {
            set
            {
                _vertAlign = value;
                Positionner();
            }
        }

        /// <summary>L'utilisateur peut-il fermer la bulle (bouton de fermeture) ?</summary>
        public bool CanBeClosed
        {
            set { _btFermer.Visible = value; }
        }

        /// <summary>Rend la bulle translucide sur la fenêtre qu'elle recouvre.</summary>
        public void Blend()
        {
            Opacity = 0.9;
            Refresh();
        }

        private void Positionner()
        {
            Rectangle zone = Owner != null ? Owner.Bounds : Screen.PrimaryScreen.WorkingArea;
            int x, y;
            switch (_horizAlign)
            {
                case HorizAlignment.Left: x = zone.Left; break;
                case HorizAlignment.Right: x = zone.Right - Width; break;
                default: x = zone.Left + (zone.Width - Width) / 2; break;
            }
            switch (_vertAlign)
            {
                case VertAlignment.Top: y = zone.Top; break;
                case VertAlignment.Bottom: y = zone.Bottom - Height; break;
                default: y = zone.Top + (zone.Height - Height) / 2; break;
            }
            Location = new Point(x, y);
        }
    }
}
