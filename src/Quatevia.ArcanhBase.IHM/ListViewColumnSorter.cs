using System.Collections;
using System.Windows.Forms;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Tri d'une ListView sur le texte d'une colonne (croissant / décroissant)
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Comparaison des textes sans tenir compte de la casse
        /// </summary>
        private CaseInsensitiveComparer _comparateur = new CaseInsensitiveComparer();

        /// <summary>
        /// Until Order is set, Compare returns 0 for every pair, so sorting leaves the items in
        /// their current order.
        /// </summary>
        private int _sortColumn = 0;
        private SortOrder _order = SortOrder.None;

        /// <summary>
        /// Colonne sur laquelle le tri est fait
        /// </summary>
        public int SortColumn
        {
            get { return _sortColumn; }
            set { _sortColumn = value; }
        }

        /// <summary>
        /// Ordre du tri (None : pas de tri)
        /// </summary>
        public SortOrder Order
        {
            get { return _order; }
            set { _order = value; }
        }

        /// <summary>
        /// Compare deux éléments de la liste sur la colonne de tri
        /// </summary>
        public int Compare(object x, object y)
        {
            ListViewItem elementX = (ListViewItem)x;
            ListViewItem elementY = (ListViewItem)y;

            // An item with fewer subitems than the sort column compares as empty text, so in
            // ascending order it comes before any item with text in that column.
            int resultat = _comparateur.Compare(TexteColonne(elementX), TexteColonne(elementY));

            if (_order == SortOrder.Ascending)
            {
                return resultat;
            }
            else if (_order == SortOrder.Descending)
            {
                // Negating the result reverses the order for a descending sort.
                return -resultat;
            }
            return 0;
        }

        private string TexteColonne(ListViewItem element)
        {
            return _sortColumn < element.SubItems.Count ? element.SubItems[_sortColumn].Text : "";
        }
    }
}
