using System;

namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Information à présenter à l'utilisateur (affichée par MessageInfo, pas comme une erreur).
    /// </summary>
    public class ArcanhInfoException : ArcanhException
    {
        public ArcanhInfoException(string message, string titre)
            : base(message, titre)
        {
            // Later wrappings copy this flag from the inner error, so it stays false.
            AfficherStackTrace = false;
        }
    }
}
