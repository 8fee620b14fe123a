// Remplacement (stub) de Quatevia.ePMSI.Tools.Library, bibliothèque de Quatevia qui ne peut être obtenue.
// Seul le membre appelé par ARCAnH (CreateProxy).
using System.Net;

namespace Quatevia.ePMSI.Tools
{
    public static class Library
    {
        /// <summary>Proxy web d'après les réglages de connexion ; null quand le proxy n'est pas utilisé.</summary>
        public static IWebProxy CreateProxy(bool useProxy, string host, int port, bool authentification, string user, string password)
        {
            if (!useProxy)
                return null;
            WebProxy proxy = new WebProxy(host, port);
            if (authentification)
                proxy.Credentials = new NetworkCredential(user, password);
            return proxy;
        }
    }
}
