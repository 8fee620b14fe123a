using System.Windows.Forms;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Contrôle à afficher au centre de l'écran pour informer
    /// qu'il n'y a pas d'établissement ouvert
    /// </summary>
    public partial class ucMessage : cadreBase 
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="_message">texte à afficher</param>
        public ucMessage(string _message)
        {
            InitializeComponent();
            this.Text = null;
            // Must follow InitializeComponent, which sets the label to its "label1" placeholder;
            // the label fills the control, centred.
            this.laMessage.Text =_message ;
		}
          
    }
}
