using System;

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Erreur gérée par l'application. Elle est ré-encapsulée à chaque niveau d'appel (contexte) :
    /// le message reste celui de l'erreur d'origine, le titre et l'affichage de la pile suivent l'erreur d'origine.
    /// </summary>
    public class ArcanhException : Exception
    {
        private string _titreFenetre = "";
        /// <summary>
        /// Defaults to true; when wrapping, only an inner ArcanhException can replace it, so a
        /// wrapped system error always shows its stack.
        /// </summary>
        private bool _afficherStackTrace = true;

        public string TitreFenetre
        {
            get { return _titreFenetre; }
            set { _titreFenetre = value; }
        }

        public bool AfficherStackTrace
        {
            get { return _afficherStackTrace; }
            set { _afficherStackTrace = value; }
        }

        /// <summary>
        /// Erreur survenue dans le contexte donné (nom de la méthode).
        /// </summary>
        public ArcanhException(Exception inner, string contexte)
            : base(inner != null ? inner.Message : contexte, inner)
        {
            // Source keeps the name of the wrapping method. The message stays the inner one, or is
            // the context itself when inner is null.
            Source = contexte;
            ReprendreInfos(inner);
        }

        /// <summary>
        /// Erreur avec un complément d'information et un titre de fenêtre.
        /// </summary>
        public ArcanhException(Exception inner, string info, string titreFenetre)
            : base(info + (inner != null ? "\n" + inner.Message : ""), inner)
        {
            ReprendreInfos(inner);
            // Set after ReprendreInfos so the given title replaces the inherited one, even when it
            // is empty or null.
            _titreFenetre = titreFenetre;
        }

        /// <summary>
        /// Erreur fonctionnelle : message et titre de la fenêtre.
        /// </summary>
        public ArcanhException(string message, string titreFenetre)
            : base(message)
        {
            _titreFenetre = titreFenetre;
        }

        /// <summary>
        /// Copies title and stack flag from an inner ArcanhException only. Any other or null inner
        /// keeps the defaults, so these settings travel outward through every wrapping.
        /// </summary>
        private void ReprendreInfos(Exception inner)
        {
            ArcanhException arcanhEx = inner as ArcanhException;
            if (arcanhEx != null)
            {
                _titreFenetre = arcanhEx.TitreFenetre;
                _afficherStackTrace = arcanhEx.AfficherStackTrace;
            }
        }
    }
}
