namespace Quatevia.Arcanh.Service {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RequetesArcanh {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RequetesArcanh() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quatevia.Arcanh.Service.RequetesArcanh", typeof(RequetesArcanh).Assembly);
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
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;ACTES_SPECIALISEES_SSR&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL ,
        ///	&quot;TypeCodeActeSpe&quot;	TEXT,
        ///	&quot;ActeSpeReel&quot;	TEXT,
        ///	&quot;ActeCataloguePrincMCO&quot;	TEXT,
        ///	&quot;ActeCatalogueConnexeMCO&quot;	TEXT,
        ///	&quot;ActeCatalogueAssocieMCO&quot;	TEXT,
        ///	&quot;ActeCataloguePrincSSR&quot;	TEXT,
        ///	&quot;ActeCatalogueConnexeSSR&quot;	TEXT,
        ///	&quot;ActeCatalogueAssocieSSR&quot;	TEXT,
        ///	&quot;ActeCataloguePrincPSY&quot;	TEXT,
        ///	&quot;ActeCatalogueConnexePSY&quot;	TEXT,
        ///	&quot;ActeCatalogueAssociePSY&quot;	TEXT,
        ///	&quot;ActePrestationInclueSSR&quot;	TEXT,
        ///	&quot;Libelle&quot;	TEXT
        ///);
        /// 
        ///INSERT INTO ACTES_SPECIALISEES_SSR SELECT * FROM actes_sp [le reste de la chaîne a été tronqué]&quot;;
        /// </summary>
        internal static string CREATION_TABLE_ACTSPE_SSR {
            get {
                return ResourceManager.GetString("CREATION_TABLE_ACTSPE_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SAC_PSY&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL,
        ///	&quot;CodeSA&quot;	TEXT,
        ///	&quot;CodeSpecialite&quot;	TEXT
        ///);
        ///
        ///INSERT INTO SAC_PSY SELECT * from SPECIALITES_ACTEURS_COMPETENCES WHERE TypeCodeSA = &apos;04&apos;
        /// .
        /// </summary>
        internal static string CREATION_TABLE_SAC_PSY {
            get {
                return ResourceManager.GetString("CREATION_TABLE_SAC_PSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SAC_SSR&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL,
        ///	&quot;CodeSA&quot;	TEXT,
        ///	&quot;CodeSpecialite&quot;	TEXT
        ///);
        ///
        ///INSERT INTO SAC_SSR SELECT * from SPECIALITES_ACTEURS_COMPETENCES WHERE TypeCodeSA = &apos;01&apos;
        /// .
        /// </summary>
        internal static string CREATION_TABLE_SAC_SSR {
            get {
                return ResourceManager.GetString("CREATION_TABLE_SAC_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SA_METIERS&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL ,
        ///	&quot;CodeMIG&quot;	TEXT,
        ///	&quot;Profession&quot;	TEXT,
        ///	&quot;LibelleCourt&quot;	TEXT,
        ///	&quot;CodeSA&quot;	TEXT
        ///)
        ///
        ///INSERT INTO &quot;SA_METIERS&quot; SELECT * FROM SA_METIERS_TARIF [le reste de la chaîne a été tronqué]&quot;;
        /// </summary>
        internal static string CREATION_TABLE_SAMTMetiers {
            get {
                return ResourceManager.GetString("CREATION_TABLE_SAMTMetiers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SA_METIERS_PRR&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL ,
        ///	&quot;CodeMIG&quot;	TEXT,
        ///	&quot;Profession&quot;	TEXT,
        ///	&quot;LibelleCourt&quot;	TEXT,
        ///	&quot;CodeSA&quot;	TEXT
        ///)
        ///
        ///INSERT INTO &quot;SA_METIERS_PRR&quot; SELECT * FROM SA_METIERS_TARIF WHERE TypeCodeSA=&apos;03&apos;;.
        /// </summary>
        internal static string CREATION_TABLE_SAMTPRR {
            get {
                return ResourceManager.GetString("CREATION_TABLE_SAMTPRR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;ETABLISSEMENT&quot; (&quot;ID&quot; INTEGER PRIMARY KEY  NOT NULL ,
        ///	&quot;FINESS&quot; TEXT, 
        ///	&quot;RaisonSociale&quot; TEXT,
        ///	&quot;ObPMSIId&quot; INTEGER,
        ///	&quot;APIVersion&quot; TEXT,
        ///	&quot;ENC Version&quot; TEXT,
        ///	&quot;Mon-ENC Version&quot; TEXT,
        ///	&quot;SIAPSliste 1 Version&quot; TEXT,
        ///	&quot;SiccolSsrVersion&quot; TEXT,
        ///	&quot;SiccolPsyVersion&quot; TEXT);.
        /// </summary>
        internal static string ETABLISSEMENT_CREATE_TABLE {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_CREATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM ETABLISSEMENT;
        ///.
        /// </summary>
        internal static string ETABLISSEMENT_DELETE {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;ETABLISSEMENT&quot; (&quot;ID&quot;, &quot;FINESS&quot;, &quot;RaisonSociale&quot;, &quot;ObPMSIId&quot;, &quot;APIVersion&quot;,&quot;ENC Version&quot;, &quot;Mon-ENC Version&quot;, &quot;SIAPSliste 1 Version&quot;, &quot;SiccolSsrVersion&quot;, &quot;SiccolPsyVersion&quot;) 
        ///VALUES (@id, @finess, @raisonSociale, @obpmsiId, @apiVersion,@encVersion, @monencVersion, @siapVersion, @siccolSsrVersion, @siccolPsyVersion);.
        /// </summary>
        internal static string ETABLISSEMENT_INSERT {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT ID, FINESS, RaisonSociale, ObPMSIId, APIVersion, &quot;ENC Version&quot;, &quot;Mon-ENC Version&quot;,&quot;SIAPSliste 1 Version&quot;, SiccolSsrVersion, SiccolPsyVersion -- VersionClasseur 
        ///FROM ETABLISSEMENT;.
        /// </summary>
        internal static string ETABLISSEMENT_SELECT {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT ID FROM ETABLISSEMENT WHERE FINESS=@finess
        ///.
        /// </summary>
        internal static string ETABLISSEMENT_SELECT_PAR_FINESS {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_SELECT_PAR_FINESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE [ETABLISSEMENT] (
        ///	[ID] INTEGER PRIMARY KEY  NOT NULL, 
        ///	[FINESS] TEXT, 
        ///	[RaisonSociale] TEXT, 
        ///	[ObPMSIId] INTEGER, 
        ///	[APIVersion] TEXT, 
        ///	[ENC Version] TEXT, 
        ///	[Mon-ENC Version] TEXT, 
        ///	[SIAPSliste 1 Version] TEXT, 
        ///	[SiccolSsrVersion] TEXT, 
        ///	[SiccolPsyVersion] TEXT
        ///	);.
        /// </summary>
        internal static string ETABLISSEMENT_TABLE {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [ETABLISSEMENT] SET [FINESS] = @finess, [RaisonSociale] = @raisonSociale,[ObPMSIId] = @obpmsiId,[APIVersion] = @apiVersion,[ENC Version] = @encVersion,[Mon-ENC Version] = @monencVersion,[SIAPSliste 1 Version] = @siapVersion,[SiccolSsrVersion] = @siccolSsrVersion,[SiccolPsyVersion] = @siccolPsyVersion WHERE [ID] = @id;.
        /// </summary>
        internal static string ETABLISSEMENT_UPDATE {
            get {
                return ResourceManager.GetString("ETABLISSEMENT_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;ACTES_SPECIALISEES_SSR&quot; (TypeCodeActeSpe,ActeSpeReel,ActeCataloguePrincMCO,ActeCatalogueConnexeMCO,ActeCatalogueAssocieMCO,ActeCataloguePrincSSR,ActeCatalogueConnexeSSR,
        ///	ActeCatalogueAssocieSSR ,ActePrestationInclueSSR)
        ///	VALUES
        ///	(
        ///	@TypeCodeActeSpe,
        ///	@ActeSpeReel,
        ///	@ActeCataloguePrincMCO,
        ///	@ActeCatalogueConnexeMCO,
        ///	@ActeCatalogueAssocieMCO,
        ///	@ActeCataloguePrincSSR,
        ///	@ActeCatalogueConnexeSSR,
        ///	@ActeCatalogueAssocieSSR,
        ///	@ActePrestationInclueSSR
        ///	);.
        /// </summary>
        internal static string INSERTION_ACTSPE_SSR {
            get {
                return ResourceManager.GetString("INSERTION_ACTSPE_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;SAC_PSY&quot; (CodeSA,CodeSpecialite)
        ///	VALUES
        ///	(
        ///	@codeSA,
        ///	@codesp
        ///	);.
        /// </summary>
        internal static string INSERTION_SAC_PSY {
            get {
                return ResourceManager.GetString("INSERTION_SAC_PSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;SAC_SSR&quot; (CodeSA,CodeSpecialite)
        ///	VALUES
        ///	(
        ///	@codeSA,
        ///	@codesp
        ///	);.
        /// </summary>
        internal static string INSERTION_SAC_SSR {
            get {
                return ResourceManager.GetString("INSERTION_SAC_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;SA_METIERS&quot; (CodeMIG,LibelleCourt,CodeSA,Profession)
        ///	VALUES
        ///	(
        ///	@CodeMIG,
        ///	@LibelleCourt,
        ///	@CodeSA,
        ///	@Profession
        ///	);.
        /// </summary>
        internal static string INSERTION_SAMTM {
            get {
                return ResourceManager.GetString("INSERTION_SAMTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;SA_METIERS_PRR&quot; (CodeMIG,LibelleCourt,CodeSA,Profession)
        ///	VALUES
        ///	(
        ///	@CodeMIG,
        ///	@LibelleCourt,
        ///	@CodeSA,
        ///	@Profession
        ///	);.
        /// </summary>
        internal static string INSERTION_SAMTPRR {
            get {
                return ResourceManager.GetString("INSERTION_SAMTPRR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;Intervenants&quot; (&quot;ID&quot; INTEGER PRIMARY KEY  NOT NULL ,
        ///	&quot;NomPrenom&quot; TEXT,
        ///	&quot;AdeliRPPS&quot; TEXT,
        ///	&quot;QualiteFormation&quot; TEXT);.
        /// </summary>
        internal static string INTERVENANT_CREATE_TABLE {
            get {
                return ResourceManager.GetString("INTERVENANT_CREATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM Intervenants;
        ///.
        /// </summary>
        internal static string INTERVENANT_DELETE {
            get {
                return ResourceManager.GetString("INTERVENANT_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;{0}&quot; (NomPrenom,AdeliRPPS,QualiteFormation)
        ///	VALUES
        ///	(
        ///	@NomPrenom,
        ///	@AdeliRPPS,
        ///	@QualiteFormation
        ///	);.
        /// </summary>
        internal static string INTERVENANT_INSERT {
            get {
                return ResourceManager.GetString("INTERVENANT_INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT ID, NomPrenom,AdeliRPPS,QualiteFormation FROM Intervenants;.
        /// </summary>
        internal static string INTERVENANT_SELECT {
            get {
                return ResourceManager.GetString("INTERVENANT_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE [Intervenants] (
        ///	[ID] INTEGER PRIMARY KEY  NOT NULL, [NomPrenom] TEXT, 	[AdeliRPPS] TEXT, 	[QualiteFormation] TEXT
        ///	);.
        /// </summary>
        internal static string INTERVENANT_TABLE {
            get {
                return ResourceManager.GetString("INTERVENANT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [Intervenants] SET [NomPrenom] = @NomPrenom,[AdeliRPPS] = @AdeliRPPS,[QualiteFormation] = @QualiteFormation WHERE [ID] = @id;
        ///.
        /// </summary>
        internal static string INTERVENANT_UPDATE {
            get {
                return ResourceManager.GetString("INTERVENANT_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SpecialiteAuxActeursCompetences&quot;(&quot;ID&quot; INTEGER PRIMARY KEY  NOT NULL,
        ///	&quot;CodeSA&quot; TEXT, 
        ///	&quot;CodeSpecialite&quot; TEXT, 
        ///	&quot;TypeCodeSA&quot; TEXT)
        ///.
        /// </summary>
        internal static string SAC_CREATE_TABLE {
            get {
                return ResourceManager.GetString("SAC_CREATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM SpecialiteAuxActeursCompetences;
        ///.
        /// </summary>
        internal static string SAC_DELETE {
            get {
                return ResourceManager.GetString("SAC_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;SpecialiteAuxActeursCompetences&quot; (CodeSA,CodeSpecialite,TypeCodeSA)
        ///	VALUES
        ///	(
        ///	@codeSA,
        ///	@codesp,
        ///	@trig
        ///	)
        ///.
        /// </summary>
        internal static string SAC_INSERT {
            get {
                return ResourceManager.GetString("SAC_INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT ID, CodeSA,CodeSpecialite, TypeCodeSA FROM SpecialiteAuxActeursCompetences;
        ///.
        /// </summary>
        internal static string SAC_SELECT {
            get {
                return ResourceManager.GetString("SAC_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE [SAC_MCO] (
        ///	[ID] INTEGER PRIMARY KEY  NOT NULL, [CodeSA] TEXT, 	[CodeSpecialite] TEXT, [TypeCodeSA] TEXT
        ///	);.
        /// </summary>
        internal static string SAC_TABLE {
            get {
                return ResourceManager.GetString("SAC_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [SpecialiteAuxActeursCompetences] SET [CodeSA] = @codeSA,[CodeSpecialite] = @codesp,[TypeCodeSA] = @trig WHERE [id] = @id
        ///.
        /// </summary>
        internal static string SAC_UPDATE {
            get {
                return ResourceManager.GetString("SAC_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;sa_metiers&quot;(&quot;ID&quot; INTEGER PRIMARY KEY  NOT NULL,
        ///	&quot;CodeMIG&quot; TEXT, 
        ///	&quot;Profession&quot; TEXT, 
        ///	&quot;LibelleCourt&quot; TEXT,
        ///	&quot;CodeSA&quot; TEXT
        ///);
        ///.
        /// </summary>
        internal static string SAMT_CREATE_TABLE {
            get {
                return ResourceManager.GetString("SAMT_CREATE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM &quot;SA_METIERS&quot;;
        ///.
        /// </summary>
        internal static string SAMT_DELETE {
            get {
                return ResourceManager.GetString("SAMT_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INSERT INTO &quot;SA_METIERS&quot; (CodeMIG,LibelleCourt,CodeSA,Profession)
        ///	VALUES
        ///	(
        ///	@CodeMIG,
        ///	@LibelleCourt,
        ///	@CodeSA,
        ///	@Profession
        ///	)
        ///.
        /// </summary>
        internal static string SAMT_INSERT {
            get {
                return ResourceManager.GetString("SAMT_INSERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT CodeMIG, LibelleCourt,CodeSA, Profession FROM &quot;SA_METIERS&quot; ORDER BY &quot;CodeMIG&quot; ASC;
        ///.
        /// </summary>
        internal static string SAMT_SELECT {
            get {
                return ResourceManager.GetString("SAMT_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SA_METIERS&quot;(&quot;ID&quot; INTEGER PRIMARY KEY  NOT NULL,
        ///	&quot;CodeMIG&quot; TEXT, 
        ///	&quot;Profession&quot; TEXT, 
        ///	&quot;LibelleCourt&quot; TEXT, 
        ///	&quot;CodeSA&quot; TEXT);
        ///.
        /// </summary>
        internal static string SAMT_TABLE {
            get {
                return ResourceManager.GetString("SAMT_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [SA_METIERS] SET [CodeMIG] = @CodeMIG,[LibelleCourt] = @LibelleCourt,[CodeSA] = @CodeSA,[Profession] = @Profession WHERE [ID] = @id;.
        /// </summary>
        internal static string SAMT_UPDATE {
            get {
                return ResourceManager.GetString("SAMT_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT * FROM ACTES_SPECIALISEES_SSR;
        ///.
        /// </summary>
        internal static string SELECTION_ACTSPE_SSR {
            get {
                return ResourceManager.GetString("SELECTION_ACTSPE_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT distinct CodeSpecialite FROM SpecialiteAuxActeursCompetences where TypeCodeSA=&apos;04&apos;;
        ///.
        /// </summary>
        internal static string SELECTION_SAC_CODESAC {
            get {
                return ResourceManager.GetString("SELECTION_SAC_CODESAC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT * FROM SAC_PSY
        ///.
        /// </summary>
        internal static string SELECTION_SAC_PSY {
            get {
                return ResourceManager.GetString("SELECTION_SAC_PSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT * FROM SAC_SSr;
        ///.
        /// </summary>
        internal static string SELECTION_SAC_SSR {
            get {
                return ResourceManager.GetString("SELECTION_SAC_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT * FROM SA_METIERS ORDER BY CodeMIG ASC;
        ///.
        /// </summary>
        internal static string SELECTION_SAMTM {
            get {
                return ResourceManager.GetString("SELECTION_SAMTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT * FROM SA_METIERS where CodeMIG=@codemig ORDER BY CodeMIG ASC;
        ///.
        /// </summary>
        internal static string SELECTION_SAMTM_PARCODE {
            get {
                return ResourceManager.GetString("SELECTION_SAMTM_PARCODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT * FROM SA_METIERS_PRR;
        ///.
        /// </summary>
        internal static string SELECTION_SAMTPRR {
            get {
                return ResourceManager.GetString("SELECTION_SAMTPRR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SELECT * FROM SA_METIERS_PRR where CodeMIG=@codemig;
        ///.
        /// </summary>
        internal static string SELECTION_SAMTPRR_PARCODE {
            get {
                return ResourceManager.GetString("SELECTION_SAMTPRR_PARCODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM ACTES_SPECIALISEES_SSR;
        ///.
        /// </summary>
        internal static string SUPPRIMER_ACTSPE_SSR {
            get {
                return ResourceManager.GetString("SUPPRIMER_ACTSPE_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM SAC_PSY;
        ///.
        /// </summary>
        internal static string SUPPRIMER_SAC_PSY {
            get {
                return ResourceManager.GetString("SUPPRIMER_SAC_PSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM &quot;SAC_SSR&quot;;
        ///.
        /// </summary>
        internal static string SUPPRIMER_SAC_SSR {
            get {
                return ResourceManager.GetString("SUPPRIMER_SAC_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM &quot;SA_METIERS&quot;;
        ///.
        /// </summary>
        internal static string SUPPRIMER_SAMTM {
            get {
                return ResourceManager.GetString("SUPPRIMER_SAMTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DELETE FROM SA_METIERS_PRR;
        ///.
        /// </summary>
        internal static string SUPPRIMER_SAMTPRR {
            get {
                return ResourceManager.GetString("SUPPRIMER_SAMTPRR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;ACTES_SPECIALISEES_SSR&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL ,
        ///	&quot;TypeCodeActeSpe&quot;	TEXT,
        ///	&quot;ActeSpeReel&quot;	TEXT,
        ///	&quot;ActeCataloguePrincMCO&quot;	TEXT,
        ///	&quot;ActeCatalogueConnexeMCO&quot;	TEXT,
        ///	&quot;ActeCatalogueAssocieMCO&quot;	TEXT,
        ///	&quot;ActeCataloguePrincSSR&quot;	TEXT,
        ///	&quot;ActeCatalogueConnexeSSR&quot;	TEXT,
        ///	&quot;ActeCatalogueAssocieSSR&quot;	TEXT,
        ///	&quot;ActeCataloguePrincPSY&quot;	TEXT,
        ///	&quot;ActeCatalogueConnexePSY&quot;	TEXT,
        ///	&quot;ActeCatalogueAssociePSY&quot;	TEXT,
        ///	&quot;ActePrestationInclueSSR&quot;	TEXT,
        ///	&quot;Libelle&quot;	TEXT
        ///);.
        /// </summary>
        internal static string TABLE_ACTSPE_SSR {
            get {
                return ResourceManager.GetString("TABLE_ACTSPE_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SAC_PSY&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL,
        ///	&quot;CodeSA&quot;	TEXT,
        ///	&quot;CodeSpecialite&quot;	TEXT
        ///);.
        /// </summary>
        internal static string TABLE_SAC_PSY {
            get {
                return ResourceManager.GetString("TABLE_SAC_PSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SAC_SSR&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL,
        ///	&quot;CodeSA&quot;	TEXT,
        ///	&quot;CodeSpecialite&quot;	TEXT
        ///);.
        /// </summary>
        internal static string TABLE_SAC_SSR {
            get {
                return ResourceManager.GetString("TABLE_SAC_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SA_METIERS&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL ,
        ///	&quot;CodeMIG&quot;	TEXT,
        ///	&quot;Profession&quot;	TEXT,
        ///	&quot;LibelleCourt&quot;	TEXT,
        ///	&quot;CodeSA&quot;	TEXT
        ///);.
        /// </summary>
        internal static string TABLE_SAMTM {
            get {
                return ResourceManager.GetString("TABLE_SAMTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CREATE TABLE &quot;SA_METIERS_PRR&quot; (
        ///	&quot;ID&quot;	INTEGER PRIMARY KEY  NOT NULL ,
        ///	&quot;CodeMIG&quot;	TEXT,
        ///	&quot;Profession&quot;	TEXT,
        ///	&quot;LibelleCourt&quot;	TEXT,
        ///	&quot;CodeSA&quot;	TEXT
        ///);.
        /// </summary>
        internal static string TABLE_SAMTRR {
            get {
                return ResourceManager.GetString("TABLE_SAMTRR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [ACTES_SPECIALISEES_SSR] SET TypeCodeActeSpe=@TypeCodeActeSpe,
        ///ActeSpeReel=@ActeSpeReel,
        ///	ActeCataloguePrincMCO=@ActeCataloguePrincMCO,
        ///	ActeCatalogueConnexeMCO=@ActeCatalogueConnexeMCO,
        ///	 ActeCatalogueAssocieMCO=@ActeCatalogueAssocieMCO,
        ///	 ActeCataloguePrincSSR=@ActeCataloguePrincSSR,
        ///	 ActeCatalogueConnexeSSR=@ActeCatalogueConnexeSSR,
        ///	 ActeCatalogueAssocieSSR=@ActeCatalogueAssocieSSR ,
        ///	 ActePrestationInclueSSR=@ActePrestationInclueSSR
        ///	WHERE ID=@idactesprinc
        ///	;.
        /// </summary>
        internal static string UPDATE_ACTSPE_SSR {
            get {
                return ResourceManager.GetString("UPDATE_ACTSPE_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [SAC_PSY] SET [CodeSA] = @codeSA,[CodeSpecialite] = @codesp WHERE [id] = @id
        ///.
        /// </summary>
        internal static string UPDATE_SAC_PSY {
            get {
                return ResourceManager.GetString("UPDATE_SAC_PSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [SAC_SSR] SET [CodeSA] = @codeSA,[CodeSpecialite] = @codesp WHERE [id] = @id
        ///.
        /// </summary>
        internal static string UPDATE_SAC_SSR {
            get {
                return ResourceManager.GetString("UPDATE_SAC_SSR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [SA_METIERS] SET [CodeMIG] = @codeMIG,[LibelleCourt] = @LibelleCourt,[CodeSA] = @CodeSA,[Profession] = @Profession WHERE [ID] = @id;.
        /// </summary>
        internal static string UPDATE_SAMTM {
            get {
                return ResourceManager.GetString("UPDATE_SAMTM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à UPDATE [SA_METIERS_PRR] SET [CodeMIG] = @codeMIG,[LibelleCourt] = @LibelleCourt,[CodeSA] = @CodeSA,[Profession] = @Profession WHERE [ID] = @id;.
        /// </summary>
        internal static string UPDATE_SAMTPRR {
            get {
                return ResourceManager.GetString("UPDATE_SAMTPRR", resourceCulture);
            }
        }
    }
}
