/*
 * Builds the ENC data-entry workbook with SpreadsheetGear and moves its entries in and out as flat
 * files. GenererClasseur loads the workbook and calls InitVariables, which registers each entry
 * sheet as a FeuilleARC and sorts the reference SA lists into groups. It then runs the phase
 * methods in a fixed order: each phase sizes the variable column blocks to those groups, or shows
 * or hides optional columns copied from the model workbook according to the establishment's flags.
 * Text, workbook and fixed-asset imports all end in ImporterFichierPlat on the active sheet, while
 * exports go through ExporterDonneesSaisies or ExporterImmo. Most methods take the workbook set
 * lock before touching cells and release it in finally. The static _etab holds the current
 * establishment and is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SpreadsheetGear;
using System.IO;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using System.Globalization;
using ImportFichier = Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh.Service
{
    /// <summary>
    /// Workbook service for the ENC workbook. It derives from ClasseurBaseSrv, whose helpers
    /// (UpdateFeuilleTri, ProtegeTout, RepertorierLignes, RepertorierColonnes, CopieModeleColonne
    /// and the rest) do the sheet-level work. This class holds the state that must exist before any
    /// phase runs: the sheet dictionary and the grouped SA lists.
    /// </summary>
    public class ClasseurENCSrv : ClasseurBaseSrv
    {
        #region Déclarations

        #region Constantes : Noms des feuilles du classeur

        /// <summary>
        /// Sheet names, used both as keys of FeuillesARC and as names looked up in the generated
        /// workbook and in the model workbook. If a sheet is renamed in the template, the constant
        /// here must follow, or the lookups by name no longer find it.
        /// </summary>
        public const string F_0_IDENT = "Ident_codes_imports";
        public const string F_1_DA = "1-DA";
        public const string F_2_PCE = "2-PCE";
        public const string F_2_HONO = "2-hono";
        public const string F_2_CB = "2-CB";
        public const string F_3_MIG = "3-MIG";
        public const string F_3_SA = "3-SA";
        public const string F_4_PDT = "4-pdt";
        public const string F_5 = "5";
        public const string F_6_CD = "6-cd";
        public const string F_7_CHAMPS = "7-champs";
        public const string F_7_LOG = "7-LOG";
        /// <summary>
        /// Immo is the only sheet on which BoutonImporterImmoActif_ENC is true, and it is the sheet
        /// whose FeuilleARC ImporterImmo hands to ExporterImmo.
        /// </summary>
        public const string F_IMMO = "Immo";
        public const string F_CONTROLES = "Contrôles";

        #endregion

        #region Constantes : Colonnes variables

        /// <summary>
        /// Keys into FeuilleARC.PlageCols, each naming a block of columns with its Debut, Fin and
        /// NbCol. A phase only looks up the keys it needs for its own sheet, so a sheet's layout
        /// has to provide every key its phase uses.
        /// </summary>
        public const string C_SAC_MCO = "SAC_MCO";
        public const string C_SAC_SSR = "SAC_SSR";
        public const string C_PRR = "PRR";
        public const string C_PRR_BALNEO = "PRR_BALNEO";
        public const string C_MET = "MET";
        public const string C_INTER = "INTER";
        /// <summary>
        /// The transport block, filled from _listeInterTransportBase, whose items copy the ordinary
        /// intervenants with a T appended to their suffix.
        /// </summary>
        public const string C_INTER_TI = "TI";
        public const string C_SAMT = "SAMT";
        public const string C_SAMT_SMUR = "SAMT_SMUR";
        public const string C_SAMT_DIAL = "SAMT_DIAL";
        public const string C_SAMT_RDTH = "SAMT_RDTH";
        public const string C_SPE_SSR_ATEL = "SPE_SSR_ATEL";
        public const string C_SPE_SSR_PARC = "SPE_SSR_PARC";
        public const string C_SPE_SSR_PREP = "SPE_SSR_PREP";
        public const string C_CONSULT = "CONSULT";
        public const string C_CRPA = "CRPA";
        public const string C_REDEV = "REDEV";
        /// <summary>
        /// CDP, BCMSS, CS and LDP name the HAD support blocks that GererColonnesSupportHAD handles
        /// together. BCMSS is only used there with the suffixes _1 to _4, so the keys actually
        /// looked up are BCMSS_1 to BCMSS_4.
        /// </summary>
        public const string C_CDP = "CDP";
        public const string C_BCMSS = "BCMSS";
        public const string C_CS = "CS";
        public const string C_LDP = "LDP";
        public const string C_HADHORSSAMT = "HADHORSSAMT";
        /// <summary>
        /// The four activity-field columns, one per domain, shown or hidden by
        /// GererColonnesActiviteChamps from the Sanitaire flags of the establishment.
        /// </summary>
        public const string C_ACTIVITE_MCO = "ACTIVITE_MCO";
        public const string C_ACTIVITE_SSR = "ACTIVITE_SSR";
        public const string C_ACTIVITE_HAD = "ACTIVITE_HAD";
        public const string C_ACTIVITE_PSY = "ACTIVITE_PSY";
        /// <summary>
        /// Phase3_MIG fills these four blocks: MCO and SSR each have a block with imputation and a
        /// block without, fed by the lists split in InitVariables.
        /// </summary>
        public const string C_MIG_MCO = "MIG";
        public const string C_MIG_MCO_SANSIMPUT = "MIGsans-imput";
        public const string C_MIG_SSR = "MIG_SSR";
        public const string C_MIG_SSR_SANSIMPUT = "MIG_SSRsans-imput";
        public const string C_CTL = "CTL";
        public const string C_IDENT = "IDENT";
        public const string C_CTRL_UO_MCO = "NBUO_MCO";
        public const string C_CTRL_UO_SSR = "NBUO_SSR";
        public const string C_CTRL_UO_HAD = "NBUO_HAD";
        public const string C_CTRL_MIN_SSR = "MIN_SSR";
        public const string C_CTRL_SEJ_SSR = "SEJ_SSR";
        /// <summary>
        /// Substring searched in the upper-cased InfoENC of MCO specific activities and of SSR MIG
        /// items. A match sends the item to the no-imputation list. Its text is the same as the
        /// F_3_SA sheet name.
        /// </summary>
        public const string C_INFO_ENC_MIG_SANS_IMPUT = "3-SA";

        #endregion

        #region Variables de classes

        /// <summary>
        /// Flat-file import and export engine, built with the ENC patcher. Its WorkbookModele is
        /// pointed at the shared model workbook by the constructor and again at the start of
        /// ExporterDonneesSaisies.
        /// </summary>
        ImportFichierClasseurSrv _importSrv = new ImportFichierClasseurSrv(new PatcheurENCSrv());
        /// <summary>
        /// Records each import in the activity log, together with a success flag computed from the
        /// control report.
        /// </summary>
        ActiviteLogicielSrv _actLogSrv = new ActiviteLogicielSrv();

        /// <summary>
        /// These reference lists are loaded through their services as soon as an instance is
        /// created. Each new ClasseurENCSrv therefore queries them again, including the temporary
        /// instances that ImporterClasseur and ImporterImmo build.
        /// </summary>
        QuateviaList<SAC_MCO> _listeSAC_MCO = new SAC_MCOSrv().ObtenirLesSAC();
        QuateviaList<SAC_SSR> _listeSAC_SSR = new SAC_SSRSrv().ObtenirLesSAC_SSR();
        QuateviaList<SAMTPlateaux> _listePRR = new SAMTPlateauxSrv().ObtenirLesSAMTPlateaux();
        /// <summary>
        /// Empty at construction. InitVariables adds the balneo plateaux found in _listePRR to this
        /// list.
        /// </summary>
        QuateviaList<SAMTPlateaux> _listePRRBalneo = new QuateviaList<SAMTPlateaux>();
        QuateviaList<SAMTMetier> _listeMET = new SAMTMetierSrv().ObtenirLesSAMTMetiers();
        QuateviaList<SAIntervenant> _listeINTER = new SAIntervenantSrv().ObtenirLesSAIntervenants();
        QuateviaList<SAIntervenant> _listeINTER_TI = new QuateviaList<SAIntervenant>();
        QuateviaList<SAMT> _listeSAMT = new SAMT_Srv().ObtenirLesSAMT();
        /// <summary>
        /// The radiotherapy, dialysis and SMUR lists start empty and are filled by InitVariables
        /// from the flags of each SAMT.
        /// </summary>
        QuateviaList<SAMT> _listeSamtRadio = new QuateviaList<SAMT>();
        QuateviaList<SAMT> _listeSamtDialyse = new QuateviaList<SAMT>();
        QuateviaList<SAMT> _listeSamtSMUR = new QuateviaList<SAMT>();

        /// <summary>
        /// SABase views of the reference lists. They stay null until InitVariables assigns them,
        /// and every phase reads them, so InitVariables has to run before any phase.
        /// </summary>
        List<SABase> _listeSacMCOBase;
        List<SABase> _listeSacSSRBase;
        List<SABase> _listePRRBase;
        List<SABase> _listePRRBalneoBase;
        List<SABase> _listeMETBase;
        List<SABase> _listeSamtBase;
        List<SABase> _listeSamtRadioBase;
        List<SABase> _listeSamtDialyseBase;
        List<SABase> _listeSamtSMURBase;
        List<SABase> _listeInterBase;
        /// <summary>
        /// Transport copies of the intervenants, one per item of _listeInterBase and in the same
        /// order.
        /// </summary>
        List<SABase> _listeInterTransportBase;

        /// <summary>
        /// MCO and SSR MIG items, split by InitVariables according to whether their InfoENC
        /// contains 3-SA.
        /// </summary>
        List<SABase> _listeMIG_MCOSansImput = new List<SABase>();
        List<SABase> _listeMIG_MCOAvecImput = new List<SABase>();
        List<SABase> _listeMIG_SSRSansImput = new List<SABase>();
        List<SABase> _listeMIG_SSRAvecImput = new List<SABase>();

        /// <summary>
        /// SSR specific activities split by type in InitVariables. An item that is neither atelier
        /// nor parc, and does not have the PREP root, lands in neither list.
        /// </summary>
        List<SABase> _listeActSpecSSR_Parc = new List<SABase>();
        List<SABase> _listeActSpecSSR_Atel = new List<SABase>();

        /// <summary>
        /// Lists queried at construction by SA type. Among them, _listeConsult drives which CONSULT
        /// columns are shown and _listeBudget drives the CRPA columns.
        /// </summary>
        List<SABase> _listeConsult = new SABAseSrv(SABase.enumTypeSA.Consult).ObtenirLesSA();
        List<SABase> _listeLOG = new SABAseSrv(SABase.enumTypeSA.LGG).ObtenirLesSA();
        List<SABase> _listeActSubs = new SABAseSrv(SABase.enumTypeSA.ActSubs).ObtenirLesSA();
        List<LibelleOfficiel> _listeLOGOfficiel = new SABAseSrv(SABase.enumTypeSA.LGG).ObtenirLibellesSAOfficiel();
        List<SABase> _listeBudget = new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes).ObtenirLesSA();

        /// <summary>
        /// Set to true in InitVariables when an SSR specific activity has the PREP root, and false
        /// by default. GererColonneACT_SPE_SUIVI_PREP shows the single PREP column only when it is
        /// true.
        /// </summary>
        bool _ActSpecSSR_PREP;
        #endregion

        #region Dictionnaire des feuilles de saisies

        /// <summary>
        /// Maps a sheet name to its FeuilleARC and is rebuilt by InitVariables. A sheet missing
        /// from this map gets no control, delete or export handling, and the import and delete
        /// buttons stay off while it is active.
        /// </summary>
        public Dictionary<string, FeuilleARC> FeuillesARC = new Dictionary<string, FeuilleARC>();

        #endregion
        /// <summary>
        /// Static, so every instance shares it, including the temporary ones used during imports.
        /// It is read when the type is first used, refreshed at the start of GenererClasseur, and
        /// reloaded by ExporterDonneesSaisies when null. Its flags decide which optional columns
        /// are shown.
        /// </summary>
        private static EtablissementENC _etab = (EtablissementENC)Etat.Etablissement;

        #endregion

        /// <summary>
        /// Replaces the import service created by the field initializer with a fresh one and points
        /// it at the shared model workbook held by ClasseurBaseSrv. _workbook is not set here:
        /// GenererClasseur loads it, and the import methods assign it directly on their temporary
        /// instances.
        /// </summary>
        public ClasseurENCSrv()
        {
            _importSrv = new ImportFichierClasseurSrv(new PatcheurENCSrv());
            _importSrv.WorkbookModele = ClasseurBaseSrv.WorkbookModele;
        }

        #region Propriétes

        /// <summary>
        /// Bouton Importer actif quand on se trouve dans un onglet non du sommaire et avec code import
        /// </summary>
        public override bool BoutonImporterActif
        {
            // True only when the active sheet is registered and has an import-code column
            // (ColCodeImport > 0). Before InitVariables has run, the dictionary is empty, so the
            // button stays off.
            get { return FeuillesARC.ContainsKey(_workbook.ActiveSheet.Name) && FeuillesARC[_workbook.ActiveSheet.Name].ColCodeImport > 0; }
        }

        /// <summary>
        /// Bouton Supprimer actif quand on se trouve dans un onglet non du sommaire et avec code import
        /// </summary>
        public override bool BoutonSupprimerActif
        {
            // Same test as BoutonImporterActif. SupprimerDonneesFeuille looks up the active sheet
            // in FeuillesARC for its table bounds, so the button is only offered on registered
            // sheets.
            get { return FeuillesARC.ContainsKey(_workbook.ActiveSheet.Name) && FeuillesARC[_workbook.ActiveSheet.Name].ColCodeImport > 0; }
        }

        public override bool BoutonImporterImmoActif_ENC
        {
            get
            {
                // An exact comparison with the sheet name, so the fixed-asset import is offered on
                // the Immo sheet and nowhere else.
                return _workbook.ActiveSheet.Name == F_IMMO;
            }
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Must run after _workbook is set, because InitFeuilleARC reads each named sheet from it.
        /// GenererClasseur, ImporterClasseur and ImporterImmo call it on the workbook they are
        /// working with. Any failure, including a missing sheet, comes out as an ArcanhException
        /// tagged InitVariables.
        /// </summary>
        public void InitVariables()
        {
            try
            {

                // A new dictionary on each call, so running InitVariables again does not hit
                // duplicate keys in Add.
                FeuillesARC = new Dictionary<string, FeuilleARC>();

                #region Les onglets des feuilles de saisies

                // Registers all fourteen sheets. MontantNegatifInterdit is set on seven of them
                // (1-DA, 4-pdt, 5, 6-cd, 7-champs, 7-LOG and Immo); the identification, 2-PCE,
                // 2-hono, 2-CB, 3-MIG, 3-SA and Contrôles sheets keep the default from FeuilleARC.
                InitFeuilleARC(F_0_IDENT);
                InitFeuilleARC(F_1_DA);
                FeuillesARC[F_1_DA].MontantNegatifInterdit = true;
                InitFeuilleARC(F_2_PCE);
                InitFeuilleARC(F_2_HONO);
                InitFeuilleARC(F_2_CB);
                InitFeuilleARC(F_3_MIG);
                InitFeuilleARC(F_3_SA);
                InitFeuilleARC(F_4_PDT);
                FeuillesARC[F_4_PDT].MontantNegatifInterdit = true;
                InitFeuilleARC(F_5);
                FeuillesARC[F_5].MontantNegatifInterdit = true;
                InitFeuilleARC(F_6_CD);
                FeuillesARC[F_6_CD].MontantNegatifInterdit = true;
                InitFeuilleARC(F_7_CHAMPS);
                FeuillesARC[F_7_CHAMPS].MontantNegatifInterdit = true;
                InitFeuilleARC(F_7_LOG);
                FeuillesARC[F_7_LOG].MontantNegatifInterdit = true;
                InitFeuilleARC(F_IMMO);
                FeuillesARC[F_IMMO].MontantNegatifInterdit = true;
                InitFeuilleARC(F_CONTROLES);

                #endregion

                #region Les listes des SA

                // Each reference list is converted item by item with SABAseSrv.ConvertirEnSABase,
                // and the converted lists are what the column blocks are built from.
                _listeSacMCOBase = _listeSAC_MCO.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                _listeSacSSRBase = _listeSAC_SSR.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                _listeMETBase = _listeMET.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                _listeInterBase = _listeINTER.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);

                // Each intervenant gets a transport twin. The twin keeps the root, the entered
                // label and the official label, takes the type INTERVENANT, and has a T appended
                // to its entered suffix; for example, suffix 01 becomes 01T.
                _listeInterTransportBase = new List<SABase>();
                foreach (SABase item in _listeInterBase)
                {
                    SABase t = new SABase(item.RacineSA, item.SuffixeSaisi + "T", item.LibelleSaisi);
                    t.TypeSA = SABase.enumTypeSA.INTERVENANT;
                    t.LibOfficiel = item.LibOfficiel;
                    _listeInterTransportBase.Add(t);
                }

                // Each plateau flagged EstSABalneo is passed to Remove on the converted PRR list
                // and added to _listePRRBalneo. That list is then converted for the PRR_BALNEO
                // block.
                _listePRRBase = _listePRR.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);

                foreach (SAMTPlateaux item in _listePRR)
                {
                    if (item.EstSABalneo)
                    {
                        _listePRRBase.Remove(item);
                        _listePRRBalneo.Add(item);
                    }
                }
                _listePRRBalneoBase = _listePRRBalneo.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);

                // Each SAMT is tested in a fixed order: radiotherapy, then dialysis, then SMUR.
                // The first flag that holds decides its list, so an item carrying two flags goes
                // only to the first match. Items with none of these flags are left in
                // _listeSamtBase.
                _listeSamtBase = _listeSAMT.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                foreach (SAMT item in _listeSAMT)
                {
                    if (item.EstSAMT_RadioT)
                    {
                        _listeSamtBase.Remove(item);
                        _listeSamtRadio.Add(item);
                    }
                    else if (item.EstSAMT_Dialyse)
                    {
                        _listeSamtBase.Remove(item);
                        _listeSamtDialyse.Add(item);
                    }
                    else if (item.EstSAMT_SMUR)
                    {
                        _listeSamtBase.Remove(item);
                        _listeSamtSMUR.Add(item);
                    }
                }
                _listeSamtRadioBase = _listeSamtRadio.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                _listeSamtDialyseBase = _listeSamtDialyse.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                _listeSamtSMURBase = _listeSamtSMUR.Convertir<SABase>(SABAseSrv.ConvertirEnSABase);


                // MCO specific activities are split on InfoENC. For example, an InfoENC of "voir
                // 3-sa" becomes "VOIR 3-SA" after ToUpper, contains 3-SA, and goes to the
                // no-imputation list; any other text goes to the list with imputation. Both
                // LibOfficiel and InfoENC must be non-null for ToUpper to run.
                foreach (SABase item in new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO).ObtenirLesSA())
                {
                    if (item.LibOfficiel.InfoENC.ToUpper().Contains(C_INFO_ENC_MIG_SANS_IMPUT))
                    {
                        _listeMIG_MCOSansImput.Add(item);
                    }
                    else
                    {
                        _listeMIG_MCOAvecImput.Add(item);
                    }
                }

                // The same InfoENC test splits the SSR MIG items into their two lists.
                foreach (SABase item in new SABAseSrv(SABase.enumTypeSA.MIG_SSR).ObtenirLesSA())
                {
                    if (item.LibOfficiel.InfoENC.ToUpper().Contains(C_INFO_ENC_MIG_SANS_IMPUT))
                    {
                        _listeMIG_SSRSansImput.Add(item);
                    }
                    else
                    {
                        _listeMIG_SSRAvecImput.Add(item);
                    }
                }

                // Atelier is tested before parc. The PREP root only sets _ActSpecSSR_PREP and is
                // added to no column list, since its block is a single column.
                ActSpe_SSRSrv srv = new ActSpe_SSRSrv();
                foreach (ActSpe_SSR item in srv.ObtenirLesACTSPE_SSR())
                {
                    if (srv.EstActSpe_Type_Atelier(item.RacineSA))
                    {
                        this._listeActSpecSSR_Atel.Add(item);
                    }
                    else if (srv.EstActSpe_Type_Parc(item.RacineSA))
                    {
                        this._listeActSpecSSR_Parc.Add(item);
                    }
                    else if (item.RacineSA == ActSpe_SSRSrv.RACINE_PREPOST)
                    {
                        _ActSpecSSR_PREP = true;
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Wraps any failure, from a service call or a missing sheet in InitFeuilleARC,
                // under the step name InitVariables.
                throw new ArcanhException(ex, "InitVariables");
            }
        }
        /// <summary>
        /// Wraps the named sheet of _workbook in a FeuilleARC and registers it under that name. A
        /// failure here is tagged InitFeuilleARC and, because InitVariables wraps it again, stops
        /// the whole initialization.
        /// </summary>
        private void InitFeuilleARC(string nomOnglet)
        {
            try
            {
                FeuilleARC feuille = new FeuilleARC((IWorksheet)_workbook.Sheets[nomOnglet]);
                FeuillesARC.Add(nomOnglet, feuille);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "InitFeuilleARC");
            }
        }
        /// <summary>
        /// Builds the workbook for the current establishment and returns it. The order of steps
        /// matters: InitVariables needs the loaded workbook, and the phases need its lists.
        /// Protection is restored before the per-sheet flat files in the establishment's working
        /// folder are imported back, and display settings are reapplied last.
        /// </summary>
        public override IWorkbook GenererClasseur(RoutineProgression _progression)
        {

            // Refreshes the static establishment, which may have changed since the type was first
            // used or since the previous generation.
            _etab = (EtablissementENC)Etat.Etablissement;
            try
            {
                _workbook = base.ChargerClasseurPourGeneration();
                // Takes the workbook set lock if it is not already held, then removes protection
                // so that the phases can write to locked cells.
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                base.ProtegeTout(_workbook, false);

                InitVariables();

                // Removes the Evolutions sheet when the loaded workbook has one, so it is not part
                // of the generated file.
                if (_workbook.Worksheets["Evolutions"] != null) { _workbook.Worksheets["Evolutions"].Delete(); }

                // Phases run in this order, mostly one per sheet. Each one reads FeuillesARC and
                // the lists built by InitVariables, and a failure in any phase is wrapped with
                // that phase's own name.
                Phase0_Ident();
                Phase1_DA();
                Phase2_PCE();
                Phase2_Hono();
                Phase3_MIG();
                Phase3_SA();
                Phase4();
                Phase5();
                Phase6();
                Phase7_Champs();
                Phase7_LOG();
                Phase_Immo();
                Phase_Ctrl();

                PositionneAuto((IWorksheet)_workbook.Sheets[F_0_IDENT], 7, 0);

                // Stores the version text of the freshly generated workbook in the base field,
                // before protection is reapplied.
                _versionClasseurCharge = Quatevia.ArcanhBase.Service.ClasseurBaseSrv.GetVersionClasseurTexte(_workbook);
                base.ProtegeTout(_workbook, true);

                // A fresh control report collects the results of reimporting the saved per-sheet
                // files. It is local, so this method does not return it.
                ImportFichier.dsControle dsRapport = new ImportFichier.dsControle();

                ImportToutFicherPlat(Etat.CheminTravailEtab, ref dsRapport);
                Quatevia.ArcanhBase.Service.ClasseurBaseSrv.PurgerFichiersAnciens(Quatevia.ArcanhBase.Domaine.Etat.CheminTravailEtab, "", 0);

                base.ReappliquerInfosAffichageOnglet();
            }



            catch (ArcanhException ex)
            {
                // An ArcanhException from a phase already names its step, so it is passed on as it
                // is; any other exception is wrapped with GenererClasseur.
                throw ex;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GenererClasseur");
            }
            finally
            {
                // Releases the lock on every exit path, but only if it is still held, since
                // ImporterFichierPlat may already have released it.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
            return _workbook;
        }

        /// <summary>
        /// Contrôle la saisie de l'utilisateur
        /// </summary>
        /// <returns></returns>
        public override bool ControleDonneesAvantEnregistrement()
        {
            // The result starts true and can only turn false. Once one sheet fails its check, the
            // && in the loop skips every later sheet, so the first failure decides the outcome.
            bool toutEstOK = true;
            try
            {
                #region Contrôle saisie
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                // Sheets are visited in workbook order, not dictionary order, and sheets that are
                // not registered are ignored.
                foreach (IWorksheet feuille in _workbook.Sheets)
                {
                    if (toutEstOK && FeuillesARC.ContainsKey((feuille.Name)))
                    {
                        FeuilleARC f = FeuillesARC[feuille.Name];
                        // Sheets whose TabColFin is 0 or less have no table and are skipped.
                        // Otherwise the checked range spans rows TabLigneDeb to TabLigneFin and
                        // columns TabColDeb to TabColFin; with rows 10 to 40 and columns 3 to 25,
                        // for example, that is a 31 by 23 block.
                        if (f.TabColFin > 0)
                        {
                            toutEstOK =
                                ControlerDonneesSaisisables(
                                f,
                                feuille.Range[f.TabLigneDeb, f.TabColDeb, f.TabLigneFin, f.TabColFin]);
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            { throw ex; }
            finally
            {
                // The lock is released even when it was held before the call.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
            return toutEstOK;

        }
        /// <summary>
        /// Supprimes les donnée de la feuille courante
        /// </summary>
        /// <returns></returns>
        public override bool SupprimerDonneesFeuille()
        {
            bool r = true;
            // supprLock records whether this call took the lock, so the lock is released only in
            // that case. A caller that already held it, such as ImportToutFicherPlat or
            // ImporterClasseur, keeps it for the import that follows.
            bool supprLock = false;
            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); supprLock = true;}

                IWorksheet activeSheet = (IWorksheet)_workbook.ActiveSheet;
                // The active sheet must be registered, otherwise the lookup throws and the error
                // comes back as an ArcanhException. Data is cleared only within the sheet's table
                // bounds, through the base helper SupprimerDonneesSaisisables.
                FeuilleARC f = FeuillesARC[activeSheet.Name];
                base.SupprimerDonneesSaisisables(activeSheet.Range[f.TabLigneDeb, f.TabColDeb, f.TabLigneFin, f.TabColFin]);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerDonneesFeuille");
            }
            finally
            {
                if (supprLock && _workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
            // Always true when no exception is raised; a failure is reported by throwing, not
            // through the return value.
            return r;
        }

        #region Phases de génération

        /// <summary>
        /// Writes the establishment's identity into column O of the identification sheet: the
        /// company name in O6, the FINESS number in O7, the status in O8, then OUI/NON answers in
        /// O10 to O16.
        /// </summary>
        private void Phase0_Ident()
        {
            try
            {
                IWorksheet feuille = (IWorksheet)_workbook.Sheets[F_0_IDENT];
                feuille.Cells["O6"].Value = Etat.Etablissement.RaisonSociale;
                feuille.Cells["O7"].Value = Etat.Etablissement.Finess;

                string r = "O8";
                // Status text is written for the four listed statuses only. Any other status
                // leaves O8 as it was in the template.
                if (_etab.StatutEtab == EtablissementENC.EnumStatutEtab.EXDG_PRIVE_NON_LUCRATIF) //-DG / DAF
                { feuille.Cells[r].Value = "Privé non lucratif ex-DG / DAF"; }
                else if (_etab.StatutEtab == EtablissementENC.EnumStatutEtab.EXDG_PUBLIC) //-DG / DAF
                { feuille.Cells[r].Value = "Public ex-DG / DAF"; }
                else if (_etab.StatutEtab == EtablissementENC.EnumStatutEtab.OQN_LUCRATIF) //-OQN / OQN
                { feuille.Cells[r].Value = "Privé lucratif ex-OQN / OQN"; }
                else if (_etab.StatutEtab == EtablissementENC.EnumStatutEtab.OQN_PRIVE_NON_LUCRATIF) //-OQN / OQN
                { feuille.Cells[r].Value = "Privé non lucratif ex-OQN / OQN"; }

                // Each flag is compared with == true, so anything other than true writes NON. The
                // order is MCO, SSR, HAD and PSY activity in O10 to O13, then ENC participation
                // for MCO, SSR and HAD in O14 to O16.
                if (_etab.SanitaireMCO == true) { feuille.Cells["O10"].Value = "OUI"; }
                else { feuille.Cells["O10"].Value = "NON"; }

                if (_etab.SanitaireSSR == true) { feuille.Cells["O11"].Value = "OUI"; }
                else { feuille.Cells["O11"].Value = "NON"; }

                if (_etab.SanitaireHAD == true) { feuille.Cells["O12"].Value = "OUI"; }
                else { feuille.Cells["O12"].Value = "NON"; }

                if (_etab.SanitairePSY == true) { feuille.Cells["O13"].Value = "OUI"; }
                else { feuille.Cells["O13"].Value = "NON"; }

                if (_etab.EncMCO == true) { feuille.Cells["O14"].Value = "OUI"; }
                else { feuille.Cells["O14"].Value = "NON"; }

                if (_etab.EncSSR == true) { feuille.Cells["O15"].Value = "OUI"; }
                else { feuille.Cells["O15"].Value = "NON"; }

                if (_etab.EncHAD == true) { feuille.Cells["O16"].Value = "OUI"; }
                else { feuille.Cells["O16"].Value = "NON"; }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase0_Ident");
            }
        }

        /// <summary>
        /// Fills the 1-DA sheet. For each group, GererColonnesVariables first sizes the block from
        /// the model workbook. A loop then writes each item's root, entered suffix and official
        /// label into consecutive columns from the block start, plus rows specific to the group.
        /// The PREP and HAD support blocks get no item rows and are only shown or hidden.
        /// </summary>
        private void Phase1_DA()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_1_DA];
                IWorksheet feuille = (IWorksheet)_workbook.Sheets[F_1_DA];

                // Zero-based row indexes, as taken by SpreadsheetGear's Cells[row, column]. Each
                // one names a header or detail row of the 1-DA layout, so these constants have to
                // move with the template if its rows move.
                const int LIGNE_A_CODESA = 11;
                const int LIGNE_A_CODESAISI = 12;
                const int LIGNE_A_LIBSA = 13;
                const int LIGNE_TYPEA_HOSPIT = 14;
                const int LIGNE_0_REGLES = 15;
                const int LIGNE_TYPEA_MODE = 16;
                const int LIGNE_NATURE_UO = 36;
                const int LIGNE_TYPEINT = 57;
                const int LIGNE_SUIVI_SEJOUR = 58;

                // Cell texts for the SAMT rule row (LIGNE_0_REGLES) and mode row
                // (LIGNE_TYPEA_MODE). The four SAMT loops below write the same texts.
                string SAMT_AMBU = "Ambulatoire";
                string SAMT_NON_AMBU = "Non ambulatoire";
                string SAMT_NON_CONCERNE = "Non concerné";

                string SAMT_INTERNE = "Interne";
                string SAMT_SOUSTRAITANCE = "Sous-Traitance";
                string SAMT_GROUPEMENT = "Groupements";


                #region SAC_MCO

                // Sizing has to come before writing, because the loop places one item per column
                // from Debut. For example, with Debut 20 and three items, columns 20, 21 and 22
                // are filled.
                GererColonnesVariables(f, C_SAC_MCO, _listeSacMCOBase);

                int indexColImportSAC_MCO = f.PlageCols[C_SAC_MCO].Debut;
                // foreach casts each SABase to SAC_MCO, so the list must hold SAC_MCO objects.
                // Another type throws InvalidCastException, which is reported as
                // Phase_DonneesAdmin; the same holds for each typed loop below.
                foreach (SAC_MCO item in _listeSacMCOBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColImportSAC_MCO].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColImportSAC_MCO].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColImportSAC_MCO].Value = item.LibOfficiel.Libelle;
                    // Only the MCO care units also get their hospitalisation type label, in
                    // LIGNE_TYPEA_HOSPIT.
                    feuille.Cells[LIGNE_TYPEA_HOSPIT, indexColImportSAC_MCO].Value = item.TypeHospitLibelle;
                    indexColImportSAC_MCO = indexColImportSAC_MCO + 1;
                }

                #endregion

                #region SAC_SSR

                GererColonnesVariables(f, C_SAC_SSR, _listeSacSSRBase);

                int indexColImportSAC_SSR = f.PlageCols[C_SAC_SSR].Debut;
                foreach (SAC_SSR item in _listeSacSSRBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColImportSAC_SSR].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColImportSAC_SSR].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColImportSAC_SSR].Value = item.LibOfficiel.Libelle;
                    indexColImportSAC_SSR = indexColImportSAC_SSR + 1;
                }

                #endregion

                #region PRR

                GererColonnesVariables(f, C_PRR, _listePRRBase);

                int indexColImportPRR = f.PlageCols[C_PRR].Debut;
                foreach (SAMTPlateaux item in _listePRRBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColImportPRR].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColImportPRR].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColImportPRR].Value = item.LibOfficiel.Libelle;
                    indexColImportPRR = indexColImportPRR + 1;
                }

                #endregion

                #region PRR

                // The balneo plateaux have their own block and loop, kept apart from the ordinary
                // PRR block above.
                GererColonnesVariables(f, C_PRR_BALNEO, _listePRRBalneoBase);

                int indexColImportPRRBalneo = f.PlageCols[C_PRR_BALNEO].Debut;
                foreach (SAMTPlateaux item in _listePRRBalneoBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColImportPRRBalneo].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColImportPRRBalneo].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColImportPRRBalneo].Value = item.LibOfficiel.Libelle;
                    indexColImportPRRBalneo = indexColImportPRRBalneo + 1;
                }
                #endregion

              
                #region Métier

                GererColonnesVariables(f, C_MET, _listeMETBase);

                int indexColImportMET = f.PlageCols[C_MET].Debut;
                foreach (SAMTMetier item in _listeMETBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColImportMET].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColImportMET].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColImportMET].Value = item.LibOfficiel.Libelle;
                    indexColImportMET = indexColImportMET + 1;
                }

                #endregion

                #region Intervenants

                GererColonnesVariables(f, C_INTER, _listeInterBase);

                int indexColImportInter = f.PlageCols[C_INTER].Debut;
                foreach (SAIntervenant item in _listeInterBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColImportInter].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColImportInter].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColImportInter].Value = item.LibOfficiel.Libelle;
                    // Intervenant type codes 1, 2 and 3 map to a label in row LIGNE_TYPEINT, and
                    // follow-up codes 1 and 2 map to a label in row LIGNE_SUIVI_SEJOUR. Any other
                    // value leaves the cell untouched.
                    if (item.TypeIntervenant == 1) { feuille.Cells[LIGNE_TYPEINT, indexColImportInter].Value = "Personnel Salarié"; }
                    if (item.TypeIntervenant == 2) { feuille.Cells[LIGNE_TYPEINT, indexColImportInter].Value = "Personnel extérieur hors intérimaire"; }
                    if (item.TypeIntervenant == 3) { feuille.Cells[LIGNE_TYPEINT, indexColImportInter].Value = "Personnel Intérimaire"; }
                    if (item.SuiviSejour == 1) { feuille.Cells[LIGNE_SUIVI_SEJOUR, indexColImportInter].Value = "Suivi des minutes"; }
                    if (item.SuiviSejour == 2) { feuille.Cells[LIGNE_SUIVI_SEJOUR, indexColImportInter].Value = "Suivi des montants"; }

                    indexColImportInter = indexColImportInter + 1;
                }

                #endregion

                #region Intervenants Transport

                // The transport block is sized from _listeInterTransportBase, but the loop walks
                // _listeInterBase, which has the same order and count. Only the type and follow-up
                // rows are written here; the code and label rows are not.
                GererColonnesVariables(f, C_INTER_TI, _listeInterTransportBase);

                int indexColImportInterTransport = f.PlageCols[C_INTER_TI].Debut;
                foreach (SAIntervenant item in _listeInterBase)
                {
                    if (item.TypeIntervenant == 1) { feuille.Cells[LIGNE_TYPEINT, indexColImportInterTransport].Value = "Personnel Salarié"; }
                    if (item.TypeIntervenant == 2) { feuille.Cells[LIGNE_TYPEINT, indexColImportInterTransport].Value = "Personnel extérieur hors intérimaire"; }
                    if (item.TypeIntervenant == 3) { feuille.Cells[LIGNE_TYPEINT, indexColImportInterTransport].Value = "Personnel Intérimaire"; }
                    if (item.SuiviSejour == 1) { feuille.Cells[LIGNE_SUIVI_SEJOUR, indexColImportInterTransport].Value = "Suivi des minutes"; }
                    if (item.SuiviSejour == 2) { feuille.Cells[LIGNE_SUIVI_SEJOUR, indexColImportInterTransport].Value = "Suivi des montants"; }

                    indexColImportInterTransport = indexColImportInterTransport + 1;
                }

                #endregion

                #region SAMT

                // General SAMT block: radiotherapy, dialysis and SMUR items were moved to their
                // own lists in InitVariables, so they do not appear in this block.
                GererColonnesVariables(f, C_SAMT, _listeSamtBase);

                int indexColImportSAMT = f.PlageCols[C_SAMT].Debut;
       
                foreach (SAMT item in _listeSamtBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColImportSAMT].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColImportSAMT].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColImportSAMT].Value = item.LibOfficiel.Libelle;
                    // In the rule row, TypeSAMT gives Ambulatoire or Non ambulatoire, and any
                    // other value gives Non concerné. In the mode row, ModeSAMT gives Interne or
                    // Sous-Traitance, and any other value gives Groupements.
                    if (item.TypeSAMT == SAMT.EnumTypeSAMT.Ambulatoire) feuille.Cells[LIGNE_0_REGLES, indexColImportSAMT].Value = SAMT_AMBU;
                    else if (item.TypeSAMT == SAMT.EnumTypeSAMT.NonAmbulatoire) feuille.Cells[LIGNE_0_REGLES, indexColImportSAMT].Value = SAMT_NON_AMBU;
                    else feuille.Cells[LIGNE_0_REGLES, indexColImportSAMT].Value = SAMT_NON_CONCERNE;

                    if (item.ModeSAMT == SAMT.EnumModeSAMT.Interne) feuille.Cells[LIGNE_TYPEA_MODE, indexColImportSAMT].Value = SAMT_INTERNE;
                    else if (item.ModeSAMT == SAMT.EnumModeSAMT.SousTraitance) feuille.Cells[LIGNE_TYPEA_MODE, indexColImportSAMT].Value = SAMT_SOUSTRAITANCE;
                    else feuille.Cells[LIGNE_TYPEA_MODE, indexColImportSAMT].Value = SAMT_GROUPEMENT;

                    // The unit-of-work nature is copied as it stands from the SAMT item.
                    feuille.Cells[LIGNE_NATURE_UO, indexColImportSAMT].Value = item.NatureUO;

                    indexColImportSAMT = indexColImportSAMT + 1;
                }

                #endregion

                #region SMUR

                // The SMUR, dialysis and radiotherapy blocks repeat the SAMT writing for their own
                // lists, each in its own block of columns.
                GererColonnesVariables(f, C_SAMT_SMUR, _listeSamtSMURBase);
                int indexColSMUR = f.PlageCols[C_SAMT_SMUR].Debut;

                foreach (SAMT item in _listeSamtSMURBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColSMUR].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColSMUR].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColSMUR].Value = item.LibOfficiel.Libelle;
                    if (item.TypeSAMT == SAMT.EnumTypeSAMT.Ambulatoire) feuille.Cells[LIGNE_0_REGLES, indexColSMUR].Value = SAMT_AMBU;
                    else if (item.TypeSAMT == SAMT.EnumTypeSAMT.NonAmbulatoire) feuille.Cells[LIGNE_0_REGLES, indexColSMUR].Value = SAMT_NON_AMBU;
                    else feuille.Cells[LIGNE_0_REGLES, indexColSMUR].Value = SAMT_NON_CONCERNE;

                    if (item.ModeSAMT == SAMT.EnumModeSAMT.Interne) feuille.Cells[LIGNE_TYPEA_MODE, indexColSMUR].Value = SAMT_INTERNE;
                    else if (item.ModeSAMT == SAMT.EnumModeSAMT.SousTraitance) feuille.Cells[LIGNE_TYPEA_MODE, indexColSMUR].Value = SAMT_SOUSTRAITANCE;
                    else feuille.Cells[LIGNE_TYPEA_MODE, indexColSMUR].Value = SAMT_GROUPEMENT;

                    feuille.Cells[LIGNE_NATURE_UO, indexColSMUR].Value = item.NatureUO;
                    indexColSMUR++;
                }
                #endregion

                #region Dialyse

                GererColonnesVariables(f, C_SAMT_DIAL, _listeSamtDialyseBase);

                int indexColDialyse = f.PlageCols[C_SAMT_DIAL].Debut;
                foreach (SAMT item in _listeSamtDialyseBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColDialyse].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColDialyse].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColDialyse].Value = item.LibOfficiel.Libelle;
                    if (item.TypeSAMT == SAMT.EnumTypeSAMT.Ambulatoire) feuille.Cells[LIGNE_0_REGLES, indexColDialyse].Value = SAMT_AMBU;
                    else if (item.TypeSAMT == SAMT.EnumTypeSAMT.NonAmbulatoire) feuille.Cells[LIGNE_0_REGLES, indexColDialyse].Value = SAMT_NON_AMBU;
                    else feuille.Cells[LIGNE_0_REGLES, indexColDialyse].Value = SAMT_NON_CONCERNE;

                    if (item.ModeSAMT == SAMT.EnumModeSAMT.Interne) feuille.Cells[LIGNE_TYPEA_MODE, indexColDialyse].Value = SAMT_INTERNE;
                    else if (item.ModeSAMT == SAMT.EnumModeSAMT.SousTraitance) feuille.Cells[LIGNE_TYPEA_MODE, indexColDialyse].Value = SAMT_SOUSTRAITANCE;
                    else feuille.Cells[LIGNE_TYPEA_MODE, indexColDialyse].Value = SAMT_GROUPEMENT;

                    feuille.Cells[LIGNE_NATURE_UO, indexColDialyse].Value = item.NatureUO;

                    indexColDialyse = indexColDialyse + 1;
                }

                #endregion

                #region Radio Télé

                GererColonnesVariables(f, C_SAMT_RDTH, _listeSamtRadioBase);
                int indexcolRadioT = f.PlageCols[C_SAMT_RDTH].Debut;

                foreach (SAMT item in _listeSamtRadioBase)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexcolRadioT].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexcolRadioT].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexcolRadioT].Value = item.LibOfficiel.Libelle;
                    if (item.TypeSAMT == SAMT.EnumTypeSAMT.Ambulatoire) feuille.Cells[LIGNE_0_REGLES, indexcolRadioT].Value = SAMT_AMBU;
                    else if (item.TypeSAMT == SAMT.EnumTypeSAMT.NonAmbulatoire) feuille.Cells[LIGNE_0_REGLES, indexcolRadioT].Value = SAMT_NON_AMBU;
                    else feuille.Cells[LIGNE_0_REGLES, indexcolRadioT].Value = SAMT_NON_CONCERNE;

                    if (item.ModeSAMT == SAMT.EnumModeSAMT.Interne) feuille.Cells[LIGNE_TYPEA_MODE, indexcolRadioT].Value = SAMT_INTERNE;
                    else if (item.ModeSAMT == SAMT.EnumModeSAMT.SousTraitance) feuille.Cells[LIGNE_TYPEA_MODE, indexcolRadioT].Value = SAMT_SOUSTRAITANCE;
                    else feuille.Cells[LIGNE_TYPEA_MODE, indexcolRadioT].Value = SAMT_GROUPEMENT;

                    feuille.Cells[LIGNE_NATURE_UO, indexcolRadioT].Value = item.NatureUO;

                    indexcolRadioT = indexcolRadioT + 1;
                }
                #endregion

                #region SpeSSR Atelier
                // SSR specific activities of atelier and parc type each fill their own block with
                // root, suffix and label.
                GererColonnesVariables(f, C_SPE_SSR_ATEL, this._listeActSpecSSR_Atel);
                int indexColSsrAtel = f.PlageCols[C_SPE_SSR_ATEL].Debut;
                foreach (SABase item in this._listeActSpecSSR_Atel)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColSsrAtel].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColSsrAtel].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColSsrAtel].Value = item.LibOfficiel.Libelle;
                    indexColSsrAtel++;
                }
                #endregion

                #region SpeSSR Parc
                GererColonnesVariables(f, C_SPE_SSR_PARC, this._listeActSpecSSR_Parc);
                int indexColSsrParc = f.PlageCols[C_SPE_SSR_PARC].Debut;
                foreach (SABase item in this._listeActSpecSSR_Parc)
                {
                    feuille.Cells[LIGNE_A_CODESA, indexColSsrParc].Value = item.RacineSA;
                    feuille.Cells[LIGNE_A_CODESAISI, indexColSsrParc].Value = item.SuffixeSaisi;
                    feuille.Cells[LIGNE_A_LIBSA, indexColSsrParc].Value = item.LibOfficiel.Libelle;
                    indexColSsrParc++;
                }
                #endregion

                #region SpeSSR PREP
                // The PREP column is a single column, shown only if InitVariables found the PREP
                // root.
                GererColonneACT_SPE_SUIVI_PREP(f);
                #endregion

                // The HAD support columns and the call to GererMasquageLigneChampStatut come last
                // on this sheet, after every block has been sized.
                GererColonnesSupportHAD(f);

                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            {
                // Failures anywhere in this phase are reported under the name Phase_DonneesAdmin.
                throw new ArcanhException(ex, "Phase_DonneesAdmin");
            }
        }

        /// <summary>
        /// 2-PCE and 2-hono have no variable blocks, so only GererMasquageLigneChampStatut applies.
        /// 2-CB is registered in InitVariables but has no phase of its own.
        /// </summary>
        private void Phase2_PCE()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_2_PCE];
                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase2_PCE");
            }
        }
        private void Phase2_Hono()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_2_HONO];
                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase2_Hono");
            }
        }

        /// <summary>
        /// Repeats the body of GererColonnesVariables inline for the four MIG blocks of 3-MIG. Each
        /// block takes as its template the block's first column on the model sheet, from the row
        /// above LigneCodeSA down to TabLigneFin.
        /// </summary>
        private void Phase3_MIG()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_3_MIG];
                IWorksheet modeleSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[F_3_MIG];
                string colVariable;
                List<SABase> listeMigCourante;
                IRange r;

                #region MIG
                colVariable = C_MIG_MCO;
                listeMigCourante = _listeMIG_MCOAvecImput;

                // For example, with LigneCodeSA 12 and TabLigneFin 80, the template spans rows 11
                // to 80 of the block's first column, and the list is laid out over Debut to Fin.
                r = modeleSheet.Range[f.LigneCodeSA - 1, f.PlageCols[colVariable].Debut, f.TabLigneFin, f.PlageCols[colVariable].Debut];
                base.UpdateFeuilleTri(f.Sheet, r, listeMigCourante, f.LigneCodeSA - 1, f.TabLigneFin, f.PlageCols[colVariable].Debut, f.PlageCols[colVariable].Fin);
                #endregion

                #region MIG SANS IMPUT
                colVariable = C_MIG_MCO_SANSIMPUT;
                listeMigCourante = _listeMIG_MCOSansImput;

                r = modeleSheet.Range[f.LigneCodeSA - 1, f.PlageCols[colVariable].Debut, f.TabLigneFin, f.PlageCols[colVariable].Debut];
                // Passes the field directly, which is the same list that was just assigned to
                // listeMigCourante.
                base.UpdateFeuilleTri(f.Sheet, r, _listeMIG_MCOSansImput, f.LigneCodeSA - 1, f.TabLigneFin, f.PlageCols[colVariable].Debut, f.PlageCols[colVariable].Fin);

                #endregion

                #region MIG SSR
                colVariable = C_MIG_SSR;
                listeMigCourante = _listeMIG_SSRAvecImput;

                r = modeleSheet.Range[f.LigneCodeSA - 1, f.PlageCols[colVariable].Debut, f.TabLigneFin, f.PlageCols[colVariable].Debut];
                base.UpdateFeuilleTri(f.Sheet, r, listeMigCourante, f.LigneCodeSA - 1, f.TabLigneFin, f.PlageCols[colVariable].Debut, f.PlageCols[colVariable].Fin);
                #endregion

                #region MIG SSR SANSI IMPUT

                colVariable = C_MIG_SSR_SANSIMPUT;
                listeMigCourante = _listeMIG_SSRSansImput;

                r = modeleSheet.Range[f.LigneCodeSA - 1, f.PlageCols[colVariable].Debut, f.TabLigneFin, f.PlageCols[colVariable].Debut];
                base.UpdateFeuilleTri(f.Sheet, r, listeMigCourante, f.LigneCodeSA - 1, f.TabLigneFin, f.PlageCols[colVariable].Debut, f.PlageCols[colVariable].Fin);
                #endregion

                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase3_MIG");
            }
        }

        /// <summary>
        /// Sizes every SA group on 3-SA in turn. It then shows or hides the HAD support,
        /// activity-field, consultation, REDEV and CRPA columns according to the establishment's
        /// flags and the reference lists.
        /// </summary>
        private void Phase3_SA()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_3_SA];

                #region SAC_MCO

                GererColonnesVariables(f, C_SAC_MCO, _listeSacMCOBase);

                #endregion

                #region SAC_SSR

                GererColonnesVariables(f, C_SAC_SSR, _listeSacSSRBase);

                #endregion

                #region PRR, PRR_BALNEO, MET
     
                 GererColonnesVariables(f, C_PRR, _listePRRBase);
                GererColonnesVariables(f, C_PRR_BALNEO, _listePRRBalneoBase);

                GererColonnesVariables(f, C_MET, _listeMETBase);

                #endregion

                #region SPECSSR

                GererColonnesVariables(f, C_SPE_SSR_PARC, this._listeActSpecSSR_Parc);
                GererColonnesVariables(f, C_SPE_SSR_ATEL, this._listeActSpecSSR_Atel);
                GererColonneACT_SPE_SUIVI_PREP(f);
                #endregion

                #region Inter Normaux / Transport

                GererColonnesVariables(f, C_INTER, _listeInterBase);
                GererColonnesVariables(f, C_INTER_TI, _listeInterTransportBase);

                #endregion

                #region Plateau

                GererColonnesVariables(f, C_SAMT, _listeSamtBase);
                GererColonnesVariables(f, C_SAMT_SMUR, _listeSamtSMURBase);
                GererColonnesVariables(f, C_SAMT_RDTH, _listeSamtRadioBase);
                GererColonnesVariables(f, C_SAMT_DIAL, _listeSamtDialyseBase);
                #endregion

                GererColonnesSupportHAD(f);
                GererColonnesActiviteChamps(f);

                GererColonnesConsultSoinsExternes(f);
                GererColonneREDEV(f);    
                GererColonnesCRPA(f);

                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase3_SA");
            }
        }

        /// <summary>
        /// 4-pdt takes the same groups and optional columns as 3-SA; only the order of the calls
        /// differs.
        /// </summary>
        private void Phase4()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_4_PDT];
                GererColonnesVariables(f, C_SAC_MCO, _listeSacMCOBase);
                GererColonnesVariables(f, C_SAC_SSR, _listeSacSSRBase);
                GererColonnesVariables(f, C_PRR, _listePRRBase);
                GererColonnesVariables(f, C_PRR_BALNEO, _listePRRBalneoBase);
                GererColonnesVariables(f, C_MET, _listeMETBase);
                GererColonnesVariables(f, C_INTER, _listeInterBase);
                GererColonnesVariables(f, C_INTER_TI, _listeInterTransportBase);
                GererColonnesVariables(f, C_SAMT, _listeSamtBase);
                GererColonnesVariables(f, C_SAMT_SMUR, _listeSamtSMURBase);
                GererColonnesVariables(f, C_SAMT_RDTH, _listeSamtRadioBase);
                GererColonnesVariables(f, C_SAMT_DIAL, _listeSamtDialyseBase);
                GererColonnesSupportHAD(f);
                GererColonnesActiviteChamps(f);

                GererColonnesVariables(f, C_SPE_SSR_PARC, this._listeActSpecSSR_Parc);
                GererColonnesVariables(f, C_SPE_SSR_ATEL, this._listeActSpecSSR_Atel);
                GererColonneACT_SPE_SUIVI_PREP(f);
                GererColonnesConsultSoinsExternes(f);
                GererColonneREDEV(f);
                GererColonnesCRPA(f);
              
                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase4");
            }
        }

        /// <summary>
        /// On sheet 5, only the REDEV and CRPA columns depend on the establishment.
        /// </summary>
        private void Phase5()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_5];
                GererColonneREDEV(f);
                GererColonnesCRPA(f);

                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase5");
            }
        }
        /// <summary>
        /// 6-cd takes the care-unit, plateau, SSR specific activity and CDP columns. It has one
        /// special case for establishments in ENC for HAD only.
        /// </summary>
        private void Phase6()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_6_CD];

                #region A_MCO

                GererColonnesVariables(f, C_SAC_MCO, _listeSacMCOBase);

                #endregion

                #region A_SSR

                GererColonnesVariables(f, C_SAC_SSR, _listeSacSSRBase);

                #endregion

                #region A_PRR

                GererColonnesVariables(f, C_PRR, _listePRRBase);
                GererColonnesVariables(f, C_PRR_BALNEO, _listePRRBalneoBase);

                #endregion

                #region A_HAD
                // HAD
                if (Etat.Etablissement.EncHAD == true && Etat.Etablissement.EncMCO == false && Etat.Etablissement.EncSSR == false)
                {
                    // Taken for an establishment in ENC for HAD only (EncHAD true, EncMCO and
                    // EncSSR false): the general SAMT block is sized with an empty list. Any other
                    // combination gets the full list, and the SMUR, radiotherapy and dialysis
                    // blocks are sized in every case.
                    GererColonnesVariables(f, C_SAMT, new List<SABase>());
                }
                else
                {
                    GererColonnesVariables(f, C_SAMT, _listeSamtBase);
                }
                GererColonnesVariables(f, C_SAMT_SMUR, _listeSamtSMURBase);
                GererColonnesVariables(f, C_SAMT_RDTH, _listeSamtRadioBase);
                GererColonnesVariables(f, C_SAMT_DIAL, _listeSamtDialyseBase);

                #endregion

                #region SpeSSR Parc
                GererColonnesVariables(f, C_SPE_SSR_PARC, this._listeActSpecSSR_Parc);
                #endregion

                #region SpeSSR Atelier
                GererColonnesVariables(f, C_SPE_SSR_ATEL, this._listeActSpecSSR_Atel);
                #endregion

                #region SpeSSR PREP
                GererColonneACT_SPE_SUIVI_PREP(f);
                #endregion

                #region CDP
                // The CDP column is shown only for establishments in ENC HAD.
                GererColonneCDP(f);
                #endregion

                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            { throw new ArcanhException(ex, " Phase6"); }
        }

        private void Phase7_Champs()
        {
        }
        /// <summary>
        /// Sizes the SA blocks of 7-LOG and shows or hides the PREP and HADHORSSAMT columns. This
        /// phase has no consultation, REDEV or CRPA columns and does not call
        /// GererMasquageLigneChampStatut.
        /// </summary>
        private void Phase7_LOG()
        {
            FeuilleARC f = FeuillesARC[F_7_LOG];
            try
            {
                #region SAC_MCO

                GererColonnesVariables(f, C_SAC_MCO, _listeSacMCOBase);

                #endregion

                #region SAC_SSR

                GererColonnesVariables(f, C_SAC_SSR, _listeSacSSRBase);

                #endregion

                #region PRR, PRR_BALNEO, MET

                GererColonnesVariables(f, C_PRR, _listePRRBase);
                GererColonnesVariables(f, C_PRR_BALNEO, _listePRRBalneoBase);
                GererColonnesVariables(f, C_MET, _listeMETBase);
                #endregion
                
                #region SpeSSR Parc
                GererColonnesVariables(f, C_SPE_SSR_PARC, this._listeActSpecSSR_Parc);
                #endregion

                #region SpeSSR Atelier
                GererColonnesVariables(f, C_SPE_SSR_ATEL, this._listeActSpecSSR_Atel);
                #endregion

                #region SpeSSR PREP
                GererColonneACT_SPE_SUIVI_PREP(f);
                #endregion

                #region HADHORSSAMT
                GererColonneHADHORSSAMT(f);
                #endregion

                #region Plateau

                GererColonnesVariables(f, C_SAMT, _listeSamtBase);
                GererColonnesVariables(f, C_SAMT_SMUR, _listeSamtSMURBase);
                GererColonnesVariables(f, C_SAMT_RDTH, _listeSamtRadioBase);
                GererColonnesVariables(f, C_SAMT_DIAL, _listeSamtDialyseBase);

                #endregion
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase7_LOG");
            }
        }
        /// <summary>
        /// The Immo sheet takes the same SA groups as the other phases, plus the HAD support and
        /// PREP columns. ExporterImmo later reads its activity codes from the row at LigneCodeSA.
        /// </summary>
        private void Phase_Immo()
        {
            try
            {
                FeuilleARC f = FeuillesARC[F_IMMO];

                #region SAC_MCO

                GererColonnesVariables(f, C_SAC_MCO, _listeSacMCOBase);

                #endregion

                #region SAC_SSR

                GererColonnesVariables(f, C_SAC_SSR, _listeSacSSRBase);

                #endregion

                #region PRR, PRR_BALNEO, MET

                GererColonnesVariables(f, C_PRR, _listePRRBase);
                GererColonnesVariables(f, C_PRR_BALNEO, _listePRRBalneoBase);
                GererColonnesVariables(f, C_MET, _listeMETBase);

                #endregion

                #region Inter Normaux / Transport

                GererColonnesVariables(f, C_INTER, _listeInterBase);
                GererColonnesVariables(f, C_INTER_TI, _listeInterTransportBase);

                #endregion

                GererColonnesSupportHAD(f);

                #region Plateau

                GererColonnesVariables(f, C_SAMT, _listeSamtBase);
                GererColonnesVariables(f, C_SAMT_SMUR, _listeSamtSMURBase);
                GererColonnesVariables(f, C_SAMT_RDTH, _listeSamtRadioBase);
                GererColonnesVariables(f, C_SAMT_DIAL, _listeSamtDialyseBase);

                #endregion

                #region SpeSSR Parc
                GererColonnesVariables(f, C_SPE_SSR_PARC, this._listeActSpecSSR_Parc);
                #endregion

                #region SpeSSR Atelier
                GererColonnesVariables(f, C_SPE_SSR_ATEL, this._listeActSpecSSR_Atel);
                #endregion

                #region SpeSSR PREP
                GererColonneACT_SPE_SUIVI_PREP(f);
                #endregion


                GererMasquageLigneChampStatut(f);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase_Immo");
            }
        }
        /// <summary>
        /// The controls sheet has no variable blocks; only GererMasquageLigneChampStatut applies to
        /// it.
        /// </summary>
        private void Phase_Ctrl()
        {
            try
            {
                GererMasquageLigneChampStatut(FeuillesARC[F_CONTROLES]);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Phase_Controles");
            }
        }
        #endregion

        #region GererColonnesVariables

        /// <summary>
        /// The common step for every variable block. It takes as its template the block's first
        /// column on the model sheet of the same name, from the row above LigneCodeSA to
        /// TabLigneFin. It hands that template, the list and the block's Debut..Fin span to the
        /// base UpdateFeuilleTri. An empty list is passed through as it is, as Phase6 does for
        /// HAD-only establishments.
        /// </summary>
        private void GererColonnesVariables(FeuilleARC feuilleARC, string cleDico, List<SABase> listeSa)
        {
            try
            {
                IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
                IRange r= srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut];
                base.UpdateFeuilleTri(feuilleARC.Sheet, r, listeSa, feuilleARC.LigneCodeSA - 1, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Fin);
            }
            catch (Exception ex)
            {
                // The error text names the sheet, and adds the block key only when the list has
                // items.
                string chaineMessageInfos = "Onglet : " + feuilleARC.Nom;
                if (listeSa != null && listeSa.Count > 0)
                {
                    chaineMessageInfos += " Type colonne : " + cleDico;
                }
                throw new ArcanhException(ex, chaineMessageInfos, "GererColonnesVariables");
            }
        }

        /// <summary>
        /// Shows each column of the CONSULT block whose code cell matches a consultation SA, and
        /// hides the others. The code is read from the generated sheet's LigneCodeSA row before
        /// that column is overwritten from the model.
        /// </summary>
        private void GererColonnesConsultSoinsExternes(FeuilleARC feuilleARC)
        {
            IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
            string cleDico;
            bool afficher;
            string racineSA;

            #region Budgets de Recette pour Consultation et soins externes

            cleDico = C_CONSULT;

            for (int col = 0; col < feuilleARC.PlageCols[cleDico].NbCol; col++)
            {
                afficher = false;
                racineSA = feuilleARC.Sheet.Cells[feuilleARC.LigneCodeSA, feuilleARC.PlageCols[cleDico].Debut + col].Text.Trim();
                foreach (SABase item in this._listeConsult)
                {
                    // A match on either the entered code or the NA correspondence code is enough.
                    // With NbCol 4, for example, columns Debut to Debut+3 are each tested against
                    // the whole list, and the inner loop stops at the first match.
                    if (racineSA == item.CodeSASaisi || racineSA == item.CodeSACorrespNA)
                    {
                        afficher = true;
                        break;
                    }
                }

                if (afficher)
                {
                    // A shown column gets CopieModeleColonne and is unhidden; a hidden one gets
                    // CopieTout and is hidden. Both cover the same rows, from above LigneCodeSA to
                    // TabLigneFin.
                    ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + col], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + col]);
                    ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.PlageCols[cleDico].Debut + col);
                }
                else
                {
                    ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + col], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + col]);
                    ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.PlageCols[cleDico].Debut + col);
                }
            }
            #endregion

        }
        /// <summary>
        /// A single column, shown only when InitVariables found the PREP root and hidden otherwise,
        /// with the same copy helpers as the other optional columns.
        /// </summary>
        private void GererColonneACT_SPE_SUIVI_PREP(FeuilleARC feuilleARC)
        {
            IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
            string cleDico;

            #region SpeSSR PREP
            cleDico = C_SPE_SSR_PREP;
            if (this._ActSpecSSR_PREP)
            {
                ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            #endregion

        }
        /// <summary>
        /// A column is shown only when its code matches a budget SA and the establishment is
        /// public, so a private establishment hides every CRPA column. The copies here start at
        /// TabLigneDeb, so the rows above the table are not copied from the model.
        /// </summary>
        private void GererColonnesCRPA(FeuilleARC feuilleARC)
        {
            IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
            string cleDico;
            bool afficher;

            #region CRPA
            cleDico = C_CRPA;
            for (int col = 0; col < feuilleARC.PlageCols[cleDico].NbCol; col++)
            {
                afficher = false;
                foreach (SABase item in this._listeBudget)
                {
                    if (feuilleARC.Sheet.Cells[feuilleARC.LigneCodeSA, feuilleARC.PlageCols[cleDico].Debut + col].Text.Trim() == item.CodeSASaisi)
                    {
                        afficher = true;
                        break;
                    }
                }

                // The code is compared only with CodeSASaisi, after Trim, unlike the consultation
                // columns, which also accept the NA correspondence code.
                if (afficher && _etab.EtablissementPublic)
                {
                    ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.TabLigneDeb, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + col], feuilleARC.Sheet.Range[feuilleARC.TabLigneDeb, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + col]);
                    ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.PlageCols[cleDico].Debut + col);
                }
                else
                {
                    ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.TabLigneDeb, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + col], feuilleARC.Sheet.Range[feuilleARC.TabLigneDeb, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut + col]);
                    ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut + col, feuilleARC.PlageCols[cleDico].Debut + col);
                }
            }
            #endregion
        }
        /// <summary>
        /// REDEV uses the opposite public test from CRPA: its single column is shown for
        /// establishments that are not public and hidden for public ones.
        /// </summary>
        private void GererColonneREDEV(FeuilleARC feuilleARC)
        {
            IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
            string cleDico = C_REDEV;
          
            if (!_etab.EtablissementPublic)
            {
                ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
        }
        /// <summary>
        /// A single CDP column, shown when EncHAD is true and hidden otherwise.
        /// </summary>
        private void GererColonneCDP(FeuilleARC feuilleARC)
        {
            IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
            string cleDico = C_CDP;
       
            if (_etab.EncHAD == true)
            {
                ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
        }

        /// <summary>
        /// A single HADHORSSAMT column, shown when EncHAD is true and hidden otherwise; only
        /// Phase7_LOG calls it.
        /// </summary>
        private void GererColonneHADHORSSAMT(FeuilleARC feuilleARC)
        {
            IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
            string cleDico = C_HADHORSSAMT;
           
            if (_etab.EncHAD == true)
            {
                ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
        }
        
        /// <summary>
        /// With EncHAD true, each of the seven keys (CDP, BCMSS_1 to BCMSS_4, CS and LDP) has its
        /// first model column copied over its whole Debut..Fin span and unhidden. Otherwise, a
        /// single range from the start of CDP to the end of LDP is copied whole and hidden, so any
        /// column lying between those two is hidden too.
        /// </summary>
        private void GererColonnesSupportHAD(FeuilleARC feuilleARC)
        {
            IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
            string cleDicoRef = C_CDP;
            string cleDicoFin = C_LDP;

            if (_etab.EncHAD == true)
            {
                List<string> listeCleDico = new List<string>();
                listeCleDico.Add(C_CDP);
                listeCleDico.Add(C_BCMSS + "_1");
                listeCleDico.Add(C_BCMSS + "_2");
                listeCleDico.Add(C_BCMSS + "_3");
                listeCleDico.Add(C_BCMSS + "_4");
                listeCleDico.Add(C_CS);
                listeCleDico.Add(C_LDP);

                foreach (string cleDico in listeCleDico)
                {
                    ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Fin]);
                    ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Fin);
                }
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDicoRef].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDicoFin].Fin], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDicoRef].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDicoFin].Fin]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDicoRef].Debut, feuilleARC.PlageCols[cleDicoFin].Fin);
            }

        }
        /// <summary>
        /// One column each for MCO, HAD, SSR and PSY activity, each shown when the matching
        /// Sanitaire flag is true and hidden otherwise.
        /// </summary>
        private void GererColonnesActiviteChamps(FeuilleARC feuilleARC)
        {
            IWorksheet srcSheet = (IWorksheet)ClasseurBaseSrv.WorkbookModele.Sheets[feuilleARC.Nom];
            string cleDico = string.Empty;

            #region Activité en Champs


            cleDico = C_ACTIVITE_MCO;

            if (_etab.SanitaireMCO == true)
            {
                ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut); 
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut); 
            }

            cleDico = C_ACTIVITE_HAD;

            if (_etab.SanitaireHAD == true)
            {
                ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }

            cleDico = C_ACTIVITE_SSR;

            if (_etab.SanitaireSSR == true)
            {
                ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }

            cleDico = C_ACTIVITE_PSY;

            if (_etab.SanitairePSY == true)
            {
                ClasseurBaseSrv.CopieModeleColonne(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.DemasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            else
            {
                ClasseurBaseSrv.CopieTout(srcSheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut], feuilleARC.Sheet.Range[feuilleARC.LigneCodeSA - 1, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.TabLigneFin, feuilleARC.PlageCols[cleDico].Debut]);
                ClasseurBaseSrv.MasquerColonnes(feuilleARC.Sheet, feuilleARC.PlageCols[cleDico].Debut, feuilleARC.PlageCols[cleDico].Debut);
            }
            #endregion
        }


        #endregion

        /// <summary>
        /// Import les donnes d'un fichier A plat
        /// </summary>
        /// <param name="typeImport"></param>
        /// <param name="cheminFichier"></param>
        /// <param name="dsRapport"></param>
        public override void Importer(string typeImport, string cheminFichier, ref ImportFichier.dsControle dsRapport)
        {
            // typeImport is matched case-insensitively against TEXT, EXCEL and IMMO, and any other
            // value throws NotImplementedException. Each branch writes an activity log entry whose
            // success flag is NombreErreurBloquante <= 0 after the import.
            if (typeImport.ToUpper() == "TEXT")
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                string suffixeCleLog = "";
                
                // For TEXT, the log key also carries the active sheet name, for example the
                // ImporterFicPlat name followed by _1-DA.
                suffixeCleLog = "_" + _workbook.ActiveSheet.Name;

                ImporterFichierPlat(cheminFichier, ref dsRapport);
                _actLogSrv.EnregistrerActivite(ActiviteLogicielEnum.ImporterFicPlat.ToString() + suffixeCleLog,dsRapport.NombreErreurBloquante <= 0);
            }
            else if (typeImport.ToUpper() == "EXCEL")
            {

                ImporterClasseur(cheminFichier, ref dsRapport);
                _actLogSrv.EnregistrerActivite(ActiviteLogicielEnum.ImporterClasseur.ToString(), dsRapport.NombreErreurBloquante <= 0);
                
            }//import immo
            else if (typeImport.ToUpper() == "IMMO")
            {
                ImporterImmo(cheminFichier, ref dsRapport);
                _actLogSrv.EnregistrerActivite(ActiviteLogicielEnum.ImporterFicImmo.ToString(), dsRapport.NombreErreurBloquante <= 0);
            }
            else
            {
                throw new NotImplementedException("typeImport non géré : " + typeImport);
            }
        }
        /// <summary>
        /// Reloads saved entries after generation. The folder path first gets exactly one trailing
        /// separator. Then each visible sheet with a file Onglet_&lt;sheet&gt;.txt in the folder is
        /// selected, cleared and imported, and the sheet that was active at the start is selected
        /// again. ControlerSrv.ImportClasseur stays true for the duration.
        /// </summary>
        private void ImportToutFicherPlat(string repFichierPlats, ref ImportFichier.dsControle dsRapport)
        {
            try
            {
                //rep fichier plat

                repFichierPlats = repFichierPlats.TrimEnd(new char[] { '\\', Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar;

                string currentOnglet = _workbook.ActiveSheet.Name;

                ControlerSrv.ImportClasseur = true;
                #region Parcours de chaque feuille code import defini
                foreach (IWorksheet sheet in _workbook.Worksheets)
                {
                    //verrouillage activation
                    if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                    // For example, the 1-DA sheet maps to Onglet_1-DA.txt in that folder. The lock
                    // is taken again on each pass, because ImporterFichierPlat releases it when it
                    // finishes.
                    string cheminNonCLasseurFicherPlat = repFichierPlats + "Onglet_" + sheet.Name + ".txt";

                    if (File.Exists(cheminNonCLasseurFicherPlat) && sheet.Visible == SheetVisibility.Visible)
                    {
                        try
                        {
                            // Select is tried a second time if the first attempt throws; a second
                            // failure propagates to the outer handler.
                            sheet.Select();
                        }
                        catch
                        {
                            sheet.Select();
                        }
                        // SupprimerDonneesFeuille and ImporterFichierPlat both work on the active
                        // sheet, which is why the sheet is selected first. Clearing first means
                        // the file replaces the table's contents instead of adding to them.
                        this.SupprimerDonneesFeuille();
                        this.ImporterFichierPlat(cheminNonCLasseurFicherPlat, ref dsRapport);
                    }
                }
                #endregion
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                // Restores the sheet that was active before the loop, then releases the lock and
                // clears the import flag.
                _workbook.Worksheets[currentOnglet].Select();
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                ControlerSrv.ImportClasseur = false;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Une erreur est survenue sur l'import des données.", "Import Classeur Arcanh");
            }
        }
        /// <summary>
        /// Imports one flat file into the active sheet, which must be registered in FeuillesARC.
        /// The code-to-row and code-to-column maps come from the sheet's layout, and the import
        /// service does the reading and writing.
        /// </summary>
        public void ImporterFichierPlat(string cheminFichier, ref ImportFichier.dsControle dsRapport)
        {
            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                Dictionary<string, int> dicCodeImportLignes;
                Dictionary<string, int> dicCodeImportColonnes = new Dictionary<string, int>();
                IWorksheet sheet = (IWorksheet)_workbook.ActiveSheet;
                // A sheet with an import-code column gets a map from code to row, built from that
                // column over the table rows. A sheet without one uses free codes and starts with
                // an empty map.
                if (FeuillesARC[sheet.Name].ColCodeImport > 0)
                {
                    dicCodeImportLignes = RepertorierLignes(sheet, FeuillesARC[sheet.Name].ColCodeImport, FeuillesARC[sheet.Name].TabLigneDeb, FeuillesARC[sheet.Name].TabLigneFin, null);
                }
                else // Gestion des codes libres
                {
                    dicCodeImportLignes = new Dictionary<string, int>();
                }
                dicCodeImportColonnes = RepertorierColonnes(FeuillesARC[sheet.Name]);
                    
                // The import service reads the file and writes into the sheet through the two
                // maps. The report it returns replaces dsRapport.
                dsRapport = this._importSrv.ImporterFichier(ref dsRapport, FeuillesARC[sheet.Name], cheminFichier, TYPE_FIC.FICHIER_PLAT_ONGLET, dicCodeImportLignes, dicCodeImportColonnes);

            }
            catch (Exception ex)
            { throw new ArcanhException(ex, "ImporterFichierPlat"); }
            finally
            {
                // Releases the lock even when the caller already held it, so loops that import
                // several sheets take it again each time.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }
        /// <summary>
        /// Copies another ENC workbook's entries into the current one by going through flat files.
        /// The source is opened in its own workbook set, wrapped in a temporary ClasseurENCSrv and
        /// exported to Fic_export. Each exported Onglet_ file is then imported into the matching
        /// sheet here.
        /// </summary>
        public void ImporterClasseur(string cheminClasseur, ref ImportFichier.dsControle dsRapport)
        {
            IWorkbook tmpWork = null;
            ClasseurENCSrv srvtmp = new ClasseurENCSrv();

            string repExportTmp = Quatevia.ArcanhBase.Domaine.Etat.CheminFichiersEtab + "Fic_export" + Path.DirectorySeparatorChar;

            try
            {
                #region Création du dossier temporaire d'extraction des onglets
                try
                {
                    if (!System.IO.Directory.Exists(repExportTmp))
                    { System.IO.Directory.CreateDirectory(repExportTmp); }
                    // Files already in the temporary folder are purged first. A locked folder
                    // raises IOException, which becomes a message asking the user to close
                    // whatever uses it.
                    ClasseurBaseSrv.PurgerFichiersAnciens(repExportTmp, "", 0);
                }
                catch (IOException)
                {
                    throw new ArcanhException("Une erreur est survenue sur la suppression du répertoire temporaire : \n" + repExportTmp + "\n\nPour continuer, veuillez fermer les applications ou Explorateur Windows susceptibles d'utiliser ce répertoire.", "Import Classeur Arcanh") { AfficherStackTrace = false };
                }
                #endregion
                #region Ouverture du classeur à importer

                try
                {
                    // A fr-FR culture with comma decimal and percent separators, so numbers in the
                    // source are read as French figures. The workbook that was opened is taken as
                    // the first one of the new set.
                    CultureInfo monCI = new CultureInfo("fr-FR");
                    monCI.NumberFormat.NumberDecimalSeparator = ",";
                    monCI.NumberFormat.PercentDecimalSeparator = ",";
                    IWorkbookSet temoWB = Factory.GetWorkbookSet(monCI);
                    temoWB.Workbooks.Open(cheminClasseur);
                    tmpWork = temoWB.Workbooks[0];


                }
                catch (Exception)
                {
                    throw new ArcanhException("Un problème est survenu à l'ouverture du classeur : le fichier sélectionné ne semble pas être un fichier Excel valide.", "Import Classeur Arcanh") { AfficherStackTrace = false };
                }

                try
                {
                    srvtmp._workbook = tmpWork;
                    // InitVariables on the temporary instance registers every expected sheet. A
                    // workbook lacking one of them fails here, and the user is told it is not a
                    // valid Arcanh workbook.
                    srvtmp.InitVariables();
                }
                catch (Exception)
                {
                    throw new ArcanhException("Chargement impossible : le fichier sélectionné n'est pas un classeur Arcanh valide.", "Import Classeur Arcanh") { AfficherStackTrace = false };
                }
                #endregion

                #region Extraction de l'ensemble des données : onglets non visibles + visibles
                try
                {
                    if (!System.IO.Directory.Exists(repExportTmp))
                    { System.IO.Directory.CreateDirectory(repExportTmp); }
                    ControlerSrv.ImportClasseur = true;
                    // Writes an Onglet_<sheet>.txt file for each registered sheet of the source
                    // that has an import-code column or a CODE_LIBRE column.
                    srvtmp.ExporterDonneesSaisies(repExportTmp);
                    srvtmp = null;
                }
                catch (Exception)
                {
                    throw new ArcanhException("Extraction des données impossible : le fichier sélectionné n'est pas un classeur Arcanh valide.", "Import Classeur Arcanh") { AfficherStackTrace = false };
                }

                #endregion

                #region Import des données dans le classeur actif 
                try
                {
                    if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }



                    // Registers the sheets of the current workbook again before importing into
                    // them.
                    InitVariables();
                    ControlerSrv.ImportClasseur = true;


                    foreach (IWorksheet item in _workbook.Worksheets)
                    {
                        string cheminOngletPLat = repExportTmp + "Onglet_" + item.Name + ".txt";

                        // There is no visibility test here, unlike in ImportToutFicherPlat: every
                        // sheet with an exported file is cleared and reimported, hidden or not.
                        if (File.Exists(cheminOngletPLat))
                        {

                            if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }
                            try { item.Select(); }
                            catch { item.Select(); }
                            this.SupprimerDonneesFeuille();
                            ImporterFichierPlat(cheminOngletPLat, ref dsRapport);
                        }
                    }

                    if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                    ControlerSrv.ImportClasseur = false;
                }
                catch (Exception ex)
                { throw new ArcanhException(ex, "Une erreur est survenue sur l'import des données.", "Import Classeur Arcanh"); }
                #endregion
            }
            catch (ArcanhException ex)
            { throw ex; }
            catch (Exception ex)
            { throw new ArcanhException(ex, "ImporterClasseur"); }
            finally
            {
                // Releases the lock, closes the temporary workbook if it was opened, and clears
                // the import flag on every exit path.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                if (tmpWork != null) { tmpWork.Close(); }

                ControlerSrv.ImportClasseur = false;
            }
        }
        /// <summary>
        /// Imports only the Immo sheet of another workbook. Its figures are turned into a
        /// three-field flat file by ExporterImmo, and that file is then imported into the active
        /// sheet.
        /// </summary>
        public void ImporterImmo(string cheminClasseur, ref ImportFichier.dsControle dsRapport)
        {
            IWorkbook tmpWork = null;

            ClasseurENCSrv srvtmp = new ClasseurENCSrv();

            string repExportTmp = Quatevia.ArcanhBase.Domaine.Etat.CheminFichiersEtab + "Fic_export" + Path.DirectorySeparatorChar;

            string nomFichierPlat = repExportTmp + "immo_import";

            try
            {
                #region Création du dossier temporaire et ouverture du classeur à importer

                try
                {
                    // The folder is deleted with its content and created again, so it holds only
                    // this import's file. An IOException here is reported as the folder being in
                    // use, and any other failure as an invalid workbook.
                    if (System.IO.Directory.Exists(repExportTmp)) { System.IO.Directory.Delete(repExportTmp, true); }
                    System.IO.Directory.CreateDirectory(repExportTmp);
                    if (!System.IO.Directory.Exists(repExportTmp))
                    { System.IO.Directory.CreateDirectory(repExportTmp); }

                    CultureInfo monCI = new CultureInfo("fr-FR");
                    monCI.NumberFormat.NumberDecimalSeparator = ",";
                    monCI.NumberFormat.PercentDecimalSeparator = ",";
                    IWorkbookSet temoWB = Factory.GetWorkbookSet(monCI);
                    temoWB.Workbooks.Open(cheminClasseur);
                    tmpWork = temoWB.Workbooks[0];

                    base.ProtegeTout(tmpWork, false);
                    if (!tmpWork.WorkbookSet.HasLock) { tmpWork.WorkbookSet.GetLock(); }

                    // Older sheet names are renamed to the current ones, so that InitVariables on
                    // the temporary instance finds the F_0_IDENT and F_7_LOG sheets.
                    if (tmpWork.Worksheets["Identification"] != null) { tmpWork.Worksheets["Identification"].Name = F_0_IDENT; }
                    if (tmpWork.Worksheets["7-LM"] != null) { tmpWork.Worksheets["7-LM"].Name = F_7_LOG; }

                    srvtmp._workbook = tmpWork;
                    srvtmp.InitVariables();
                }
                catch (IOException)
                {
                    throw new ArcanhException("Une erreur est survenue sur la suppression du répertoire temporaire : \n" + repExportTmp + "\n\nPour continuer, veuillez fermer les applications ou Explorateur Windows susceptibles d'utiliser ce répertoire.", "Import Classeur Arcanh") { AfficherStackTrace = false };
                }
                catch (Exception)
                {
                    throw new ArcanhException("Chargement impossible : le fichier sélectionné n'est pas un classeur Arcanh valide.", "Import Classeur Arcanh") { AfficherStackTrace = false };
                }
                #endregion
                #region Extraction de l'ensemble des données
                if (!System.IO.Directory.Exists(repExportTmp))
                { System.IO.Directory.CreateDirectory(repExportTmp); }
                // ExporterImmo runs on this instance but reads the temporary workbook's Immo
                // sheet, which is passed in as an argument, and writes the immo_import file.
                ExporterImmo(nomFichierPlat, srvtmp.FeuillesARC[F_IMMO]);
                srvtmp = null;

                #endregion

                #region Import des données dans le classeur actif 
                try
                {
                    if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                    this.InitVariables();
                    // The file is imported into the active sheet. BoutonImporterImmoActif_ENC is
                    // true only when that sheet is Immo.
                    this.ImporterFichierPlat(nomFichierPlat, ref dsRapport);
                    if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                }
                catch (Exception ex)
                { throw new ArcanhException(ex, "Une erreur est survenue sur l'import des données.", "Import Classeur Arcanh"); }
                #endregion
            }
            catch (ArcanhException ex)
            { throw ex; }
            catch (Exception ex)
            { throw new ArcanhException(ex, "ImporterClasseur"); }
            finally
            {
                // Releases the lock on both workbook sets, closes the temporary workbook and
                // clears the import flag, whether the import succeeded or not.
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
                if (tmpWork != null)
                {
                    if (tmpWork.WorkbookSet.HasLock) { tmpWork.WorkbookSet.ReleaseLock(); }
                    tmpWork.Close();
                }
                ControlerSrv.ImportClasseur = false;
            }
        }
        
        /// <summary>
        /// Permet l'exportation de toutes les données du classeur dans le répertoire passé en paramètre
        /// </summary>
        /// <param name="repExport"></param>
        public override void ExporterDonneesSaisies(string repExport)
        {
            try
            {
                // Reloads the static establishment only when it is null, as can happen on a
                // temporary instance.
                if (_etab == null) { _etab = (EtablissementENC)Etat.Etablissement; }
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                if (!Directory.Exists(repExport))
                {
                    Directory.CreateDirectory(repExport);
                }
                Dictionary<string, int> dicCodeImportLignes;
                Dictionary<string, int> dicCodeImportColonnes = new Dictionary<string, int>(); ;

                // Points the export engine at the current shared model workbook before any sheet
                // is written.
                _importSrv.WorkbookModele = ClasseurBaseSrv.WorkbookModele;
                //parcours de chaque feuille 
                foreach (IWorksheet sheet in _workbook.Sheets)
                {
                    
                    if (FeuillesARC.ContainsKey((sheet.Name)))
                    {
                        FeuilleARC f =FeuillesARC[sheet.Name];

                        // A sheet with an import-code column is exported by row code. Here
                        // RepertorierLignes and ExporterSaisiesFichier get a trailing false
                        // argument.
                        if (f.ColCodeImport > 0)
                        {
                            dicCodeImportLignes = RepertorierLignes(sheet, FeuillesARC[sheet.Name].ColCodeImport, FeuillesARC[sheet.Name].TabLigneDeb, FeuillesARC[sheet.Name].TabLigneFin, null, false);
                            dicCodeImportColonnes = RepertorierColonnes(f);
                            _importSrv.ExporterSaisiesFichier(sheet, FeuillesARC[sheet.Name], repExport, TYPE_FIC.FICHIER_PLAT_ONGLET, dicCodeImportLignes, dicCodeImportColonnes, false);
                        }
                        else // Gestion des codes libres
                        {
                            // A sheet without an import-code column is exported only when its
                            // column map has a CODE_LIBRE entry. Other such sheets, and sheets not
                            // registered at all, produce no file.
                            dicCodeImportColonnes = RepertorierColonnes(f);
                            if (dicCodeImportColonnes.ContainsKey("CODE_LIBRE"))
                            {
                                dicCodeImportLignes = new Dictionary<string, int>();
                                _importSrv.ExporterSaisiesFichier(sheet, FeuillesARC[sheet.Name], repExport, TYPE_FIC.FICHIER_PLAT_ONGLET, dicCodeImportLignes, dicCodeImportColonnes, false);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Exporter");
            }
            finally
            {
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }
        /// <summary>
        /// Turns the Immo sheet into lines of the form assetCode;activityCode;value, one for each
        /// non-empty, non-zero cell at the crossing of an asset row and an activity column.
        /// </summary>
        public void ExporterImmo(string nomFichierTmp, FeuilleARC feuilleImmo)
        {
            StreamWriter sw = null;
            try
            {
                if (!_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.GetLock(); }

                Dictionary<string, int> DicCodeActivite = new Dictionary<string, int>();
                Dictionary<string, int> DicCodeImmo = new Dictionary<string, int>();

                // Activity codes come from the LigneCodeSA row, from the column after
                // ColCodeSortie up to TabColFin. The import-code column is skipped unless it is
                // ColCodeSortie itself, and empty cells and 0 are skipped too. A code that appears
                // twice makes Add throw, which ends the extraction with the invalid-workbook
                // message.
                for (int i = feuilleImmo.ColCodeSortie + 1; i <= feuilleImmo.TabColFin; i++)
                {
                    if (i != feuilleImmo.ColCodeImport || feuilleImmo.ColCodeImport == feuilleImmo.ColCodeSortie)
                    {
                        string codeA = feuilleImmo.Sheet.Cells[feuilleImmo.LigneCodeSA, i].Text.Trim();
                        if (codeA != string.Empty && codeA != "0") { DicCodeActivite.Add(codeA, i); }
                    }
                }

                for (int i = feuilleImmo.TabLigneDeb; i <= feuilleImmo.TabLigneFin; i++)
                {
                    IRange r;
                    // Asset codes are read two columns right of ColCodeSortie on each table row.
                    // Merged cells and empty cells are skipped, and a duplicate code throws just
                    // as a duplicate activity code does.
                    r = feuilleImmo.Sheet.Cells[i, feuilleImmo.ColCodeSortie + 2];
                    
                    if (!r.MergeCells)
                    {
                        string codeI = r.Text.Trim();
                        if (codeI != string.Empty) { DicCodeImmo.Add(codeI, i); }
                    }
                
                }
                // Overwrites any existing file, using the system default encoding.
                sw = new StreamWriter(nomFichierTmp, false, Encoding.Default);

                foreach (string codeA in DicCodeActivite.Keys)
                {
                    // TOT_IMMO, compared case-insensitively, and codes containing the Ø character
                    // are not exported.
                    if (codeA.ToUpper() != "TOT_IMMO" && !codeA.Contains("Ø"))
                    {
                        int colCodeActivite = DicCodeActivite[codeA];

                        foreach (string codeI in DicCodeImmo.Keys)
                        {
                            if (codeI.ToUpper() != "CUMA_TOTAL")
                            {
                                // CUMA_TOTAL is skipped, and CUMA becomes AMC in every other asset
                                // code. For example, asset CUMA_BAT, activity SA1 and value 1500
                                // give the line AMC_BAT;SA1;1500, while empty and 0 values produce
                                // no line.
                                string codeI_corrige = codeI.Replace("CUMA", "AMC");

                                int ligneCodeImmo = DicCodeImmo[codeI];

                                string valeurExportee = TransmissionBaseSrv.FormaterValeurFichierSortie(feuilleImmo.Sheet.Cells[ligneCodeImmo, colCodeActivite]);

                                if (!string.IsNullOrEmpty(valeurExportee) && valeurExportee != "0")
                                {
                                    sw.WriteLine(codeI_corrige + ";" + codeA + ";" + valeurExportee);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a duplicate code, is reported as an extraction failure on
                // an invalid Arcanh workbook, without the stack trace.
                throw new ArcanhException("Extraction des données impossible : le fichier sélectionné n'est pas un classeur Arcanh valide.", "Import Classeur Arcanh") { AfficherStackTrace = false };
            }
            finally
            {
                // Closes the file even after a failure, so it is not left open, then releases the
                // lock if it is held.
                if (sw != null) { sw.Close(); }
                if (_workbook.WorkbookSet.HasLock) { _workbook.WorkbookSet.ReleaseLock(); }
            }
        }
        #endregion
    }
}
