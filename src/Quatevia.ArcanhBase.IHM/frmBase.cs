using System;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.ArcanhBase.IHM
{
    public class frmBase: Form
    {
        #region gestion des erreurs
        /// <summary>
        ///  Méthode d'analyse et de redistribution des erreurs rencontrées
        /// </summary>
        /// <param name="ex"></param>
        public void TraiterErreur(Exception ex)
        {
            // Exact type match, so subclasses of these two exceptions are not rethrown as they are
            // but wrapped below.
            if (ex.GetType() == typeof(ArcanhException) || ex.GetType() == typeof(ArcanhInfoException))
            {
                throw ex;
            }
            else
            {
                // Context reads as "<form name>.<throwing method>", e.g. "frmClient.Charger".
                string context = this.Name + "." + ex.TargetSite.Name;
                throw new ArcanhException(ex,context);
            }
        }
        /// <summary>
        /// Méthode d'analyse et de redistribution des erreurs rencontrées avec contexte
        /// </summary>
        /// <param name="ex">erreur à redistribuer</param>
        /// <param name="context">niveau d'appel de l'erreur</param>
        public void TraiterErreur(Exception ex, string context)
        {
            if (ex.GetType() == typeof(ArcanhException) || ex.GetType() ==typeof(ArcanhInfoException))
            {
                throw ex;
            }
            else
            {
                throw new ArcanhException(ex, context);
            }


        }
        /// <summary>
        /// Méthode d'analyse et de redistribution des erreurs rencontrées avec découpage de l'exception par niveau
        /// </summary>
        /// <param name="ex">exception de type ArcanhException (traitement d'acquisition)</param>
        public void TraiterErreur(ArcanhException ex)
        {
            // The compiler picks this overload only when the argument's static type is
            // ArcanhException.
            throw ex;
        }

        /// <summary>
        /// Méthode d'affichage d'une erreur gérée par l'application
        /// </summary>
        /// <param name="ex">erreur à afficher</param>
        public void AfficherErreur(Exception ex)
        {
            string titre = "";
            // The title stays empty when no throwing method is known, as with an exception that
            // was created but never thrown.
            if (ex != null && ex.TargetSite != null)
            {
                titre = ex.TargetSite.DeclaringType.Name + "." + ex.TargetSite.Name;
            }
            if (ex.GetType() == typeof(ArcanhException))
            {
                // A non-empty window title set on the exception takes precedence over the
                // method-based title.
                if (((ArcanhException)ex).TitreFenetre != "")
                {
                    titre = ((ArcanhException)ex).TitreFenetre;
                }
            }
            this.AfficherErreur(ex, titre);
        }
        /// <summary>
        /// Méthode d'affichage d'une erreur gérée par l'application
        /// </summary>
        /// <param name="ex">erreur à afficher</param>
        /// <param name="titre">titre de la message box</param>
        public void AfficherErreur(Exception ex, string titre)
        {

            if (ex.GetType() == typeof(ArcanhInfoException))
            {
                    MessageEnc.MessageInfo(titre, ex.Message);
            }
            else
            {
                    // Other exceptions always show their stack trace; only ArcanhException can
                    // turn it off.
                    bool aAfficherStackTrace = true;
                    if (ex.GetType() == typeof(ArcanhException))
                    {
                        aAfficherStackTrace = ((ArcanhException)ex).AfficherStackTrace;
                    }
                    // An exception that was never thrown has no stack trace, so only its message
                    // is shown.
                    if (string.IsNullOrEmpty(ex.StackTrace) || !aAfficherStackTrace)
                    {
                        MessageEnc.MessageError(titre, ex.Message.ToString());
                    }
                    else
                    {
                        MessageEnc.MessageError(titre, ex.Message.ToString() + "\n\n" + ex.StackTrace);
                    }
            }

        }

        #endregion
    }
}
