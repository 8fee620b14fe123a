/*
 * Holds the fixed messages for the general checks CG001 to CG004; TranscodageSrv attaches CG001
 * and CG002 to a correspondence line that lacks the delimiter or has the wrong field count.
 */
namespace Quatevia.ArcanhBase.Service.ImportFichier
{
    /// <summary>
    /// Libellés des contrôles généraux (CGxxx) des fichiers importés.
    /// </summary>
    public static class Controle
    {
        public const string LIB_CG001 = "Le délimiteur « ; » est absent de la ligne";
        public const string LIB_CG002 = "Le nombre de champs de la ligne est incorrect";
        public const string LIB_CG003 = "Le code n'existe pas dans la liste de référence";
        public const string LIB_CG004 = "Le code est présent plusieurs fois dans le fichier";
    }
}
