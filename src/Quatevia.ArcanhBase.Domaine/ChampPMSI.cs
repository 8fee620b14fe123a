/*
 * Wraps a single champPMSI code as a read-write property behind IChampPMSI.
 */
namespace Quatevia.ArcanhBase.Domaine
{
    public class ChampPMSI : IChampPMSI
    {
        private champPMSI _code;

        public champPMSI Code
        {
            get { return _code; }
            set { _code = value; }
        }

    }
}
