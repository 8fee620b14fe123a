namespace Quatevia.ArcanhBase.Service {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Message {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null unless Culture is set. A null culture makes every GetString call use the
        /// calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and no instance state exists; all members are static.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Message() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // There is no lock, so two threads can both see null and each build a manager. The
                // later assignment wins, and both read the same embedded resources, so callers see
                // the same strings.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name exactly (namespace plus
                    // "Message"); if no resource set is found in any culture, GetString throws
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quatevia.ArcanhBase.Service.Message", typeof(Message).Assembly);
                    // The field is assigned only after construction finishes, so a reader never
                    // gets a partly built manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // This field is static, so setting it changes lookups for every thread in the process,
            // not just the caller. Setting it back to null restores the per-thread UI culture.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur dans l'importation des archives : une archive doit être importée dans le sens chronologique.
        /// </summary>
        internal static string ARCHIVE_INTROUVABLE {
            get {
                // The key string must match the .resx entry name exactly. A key missing from the
                // requested culture falls back through parent cultures to the neutral resources.
                // If it is absent there too, the result is null, not an exception.
                return ResourceManager.GetString("ARCHIVE_INTROUVABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur dans l&apos;importation des archives : aucun fichier n&apos;a été désarchivé.
        /// </summary>
        internal static string AUCUN_FICHIER {
            get {
                return ResourceManager.GetString("AUCUN_FICHIER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la signature du fichier, engendrée par une valeur nulle pour l&apos;id du fichier à signer..
        /// </summary>
        internal static string ERR_SIGNATURE_NULL {
            get {
                return ResourceManager.GetString("ERR_SIGNATURE_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreurs bloquantes empêchant l&apos;import.
        /// </summary>
        internal static string ERREUR_BLOQUANTE {
            get {
                return ResourceManager.GetString("ERREUR_BLOQUANTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la création de la table {0}..
        /// </summary>
        internal static string ERREUR_CREATION_TABLE {
            get {
                // The text holds a {0} placeholder for the table name, so callers are expected to
                // pass it through string.Format. Formatting it with no argument throws
                // FormatException.
                return ResourceManager.GetString("ERREUR_CREATION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la suppression de la table {0}..
        /// </summary>
        internal static string ERREUR_DROP_TABLE {
            get {
                return ResourceManager.GetString("ERREUR_DROP_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur dans l&apos;importation de fichiers : le fichier spécifié n&apos;a pas été trouvé..
        /// </summary>
        internal static string ERREUR_FICHIER_IMPORT_INTROUVABLE {
            get {
                return ResourceManager.GetString("ERREUR_FICHIER_IMPORT_INTROUVABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur dans l&apos;identification des fichiers : impossible d&apos;identifier le fichier..
        /// </summary>
        internal static string ERREUR_IDENTIFICATION_INTROUVABLE {
            get {
                return ResourceManager.GetString("ERREUR_IDENTIFICATION_INTROUVABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de l&apos;insertion de données dans la table {0}..
        /// </summary>
        internal static string ERREUR_INSERTION_TABLE {
            get {
                return ResourceManager.GetString("ERREUR_INSERTION_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur dans l&apos;importation des fichiers : requête d&apos;insertion des données incorrecte..
        /// </summary>
        internal static string ERREUR_INSERTION_UMSA {
            get {
                return ResourceManager.GetString("ERREUR_INSERTION_UMSA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la suppression des étapes d&apos;import dans la table ARCHIVE_FICHIER, aucune ligne supprimée. id_archive = {0}..
        /// </summary>
        internal static string ERREUR_SUPP_ETAPE {
            // {0} receives the archive id. ERREUR_SUPP_FICHIER and ERREUR_SUPP_IDENT use the same
            // single placeholder.
            get {
                return ResourceManager.GetString("ERREUR_SUPP_ETAPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la suppression du fichier de la table ARCHIVE_FICHIER, aucune ligne supprimée. id_archive = {0}..
        /// </summary>
        internal static string ERREUR_SUPP_FICHIER {
            get {
                return ResourceManager.GetString("ERREUR_SUPP_FICHIER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la suppression de l&apos;archive de la table IDENTIFICATION_ARCHIVE, aucune ligne supprimée. id_archive = {0}..
        /// </summary>
        internal static string ERREUR_SUPP_IDENT {
            get {
                return ResourceManager.GetString("ERREUR_SUPP_IDENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de l&apos;enregistrement des UMSA.
        /// </summary>
        internal static string ERREUR_UMSA {
            get {
                return ResourceManager.GetString("ERREUR_UMSA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la mise à jour de la table ARCHIVE_FICHIER, aucune ligne mise à jour (id-fichier={0}, id-archive={1}).
        /// </summary>
        internal static string ERREUR_UPDATE_ETAPE {
            get {
                // This text takes two placeholders: {0} is the file id and {1} is the archive id.
                // For example, formatting with 12 and 7 yields "(id-fichier=12, id-archive=7)", so
                // the argument order matters.
                return ResourceManager.GetString("ERREUR_UPDATE_ETAPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la mise à jour des informations d&apos;identification, nombre de lignes mises à jour égal à {0}..
        /// </summary>
        internal static string ERREUR_UPDATE_IDENT {
            // {0} is the number of rows actually updated, reported when that count is not the
            // expected one.
            get {
                return ResourceManager.GetString("ERREUR_UPDATE_IDENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la mise à jour du RHS associé au fichier id={0}..
        /// </summary>
        internal static string ERREUR_UPDATE_RHS {
            get {
                return ResourceManager.GetString("ERREUR_UPDATE_RHS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur dans l&apos;importation des archives : échec du traitement du fichier &lt;{0}&gt;.
        /// </summary>
        internal static string IMPOSSIBLE_DEZIPPER {
            get {
                // {0} is set between angle brackets in the text, for example <archive.zip>, so
                // pass the bare file name.
                return ResourceManager.GetString("IMPOSSIBLE_DEZIPPER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible d&apos;acquitter car la transmission vers Hospidiag est indisponible. L&apos;établissement ne correspond pas.
        /// </summary>
        internal static string TRANSMISSION_INDISPO_HAD {
            get {
                return ResourceManager.GetString("TRANSMISSION_INDISPO_HAD", resourceCulture);
            }
        }
    }
}
