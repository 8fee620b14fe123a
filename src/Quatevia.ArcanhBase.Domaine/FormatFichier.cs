/*
 * Holds the ordered field formats that describe a file layout. The list starts empty, and the
 * setter replaces it outright.
 */
using System.Collections.Generic;

namespace Quatevia.ArcanhBase.Domaine
{
    public class FormatFichier : IFormatFichier
    {
        private List<IChampFormat> _champsFormat = new List<IChampFormat>();

        public List<IChampFormat> ChampsFormat
        {
            get
            {
                return _champsFormat;
            }
            set
            {
                _champsFormat = value;
            }
        }
    }
}
