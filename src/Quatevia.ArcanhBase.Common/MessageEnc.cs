using System.Windows.Forms;

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Affichage des messages de l'application (boîtes de dialogue et infobulles).
    /// </summary>
    public static class MessageEnc
    {
        public static void MessageInfo(string titre, string message)
        {
            MessageBox.Show(message, titre, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void MessageError(string titre, string message)
        {
            MessageBox.Show(message, titre, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void MessageError(string titre, System.Exception erreur)
        {
            // Only the message is shown. For an ArcanhException this is the innermost message,
            // preceded by any added info.
            MessageError(titre, erreur.Message);
        }

        /// <summary>
        /// Question Oui / Non : retourne true pour Oui.
        /// </summary>
        public static bool MessageAsk(string titre, string message)
        {
            return MessageBox.Show(message, titre, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Question OK / Annuler : retourne le bouton choisi.
        /// </summary>
        public static DialogResult MessageAskCancel(string titre, string message)
        {
            return MessageBox.Show(message, titre, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Last bubble shown, shared by every control; at most one is alive at a time.
        /// </summary>
        private static ToolTip _infoBulle;

        /// <summary>
        /// Infobulle affichée quelques secondes sur le contrôle concerné (erreur de saisie, confirmation).
        /// Une infobulle neuve à chaque message : sous Mono, la fenêtre d'une infobulle déjà montrée reste sous les fenêtres ouvertes depuis.
        /// </summary>
        public static void MesssageToolTip(string titre, string message, Control controle)
        {
            // The previous bubble is hidden and released before a new one is built, so bubbles
            // never pile up.
            if (_infoBulle != null)
            {
                _infoBulle.Hide(controle);
                _infoBulle.Dispose();
            }
            _infoBulle = new ToolTip();
            _infoBulle.IsBalloon = true;
            _infoBulle.ToolTipTitle = titre;
            // Anchored at the centre of the control: a 200×30 control shows it at (100, 15). It
            // closes after 4000 ms.
            _infoBulle.Show(message, controle, controle.Width / 2, controle.Height / 2, 4000);
        }
    }
}
