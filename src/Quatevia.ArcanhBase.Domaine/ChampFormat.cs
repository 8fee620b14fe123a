/*
 * Describes one field of a fixed-layout record: its name, starting position, length, DbType, an
 * optional value and an optional control string. It is exposed through IChampFormat so that a
 * FormatFichier can hold an ordered list of such fields. Every member is a plain read-write
 * property over its backing field, and none of them checks position or length.
 */
using System.Data;

namespace Quatevia.ArcanhBase.Domaine
{
    public class ChampFormat : IChampFormat
    {
        private string _nom;
        private int _position;
        private int _longueur;
        private DbType _typedonnees;
        private string _controle;
        private object _valeur;

        public string Nom
        {
            get
            {
                return _nom;
            }
            set
            {
                _nom = value;
            }
        }

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public int Longueur
        {
            get
            {
                return _longueur;
            }
            set
            {
                _longueur = value;
            }
        }

        public DbType TypeDonnees
        {
            get
            {
                return _typedonnees;
            }
            set
            {
                _typedonnees = value;
            }
        }

        public string Controle
        {
            get
            {
                return _controle;
            }
            set
            {
                _controle = value;
            }
        }

        public object Valeur
        {
            get { return _valeur; }
            set { _valeur = value; }
        }

        /// <summary>
        /// Valeur and controle default to null, so a field can be declared with only its layout and
        /// type. All arguments are stored as given, so negative or overlapping positions are
        /// accepted.
        /// </summary>
        public ChampFormat(string nom, int position, int longueur, DbType typedonnees, object valeur = null, string controle = null)
        {
            this._nom = nom;
            this._position = position;
            this._typedonnees = typedonnees;
            this._longueur = longueur;
            this._controle = controle;
            this._valeur = valeur;
        }
    }
}
