/*
 * Brings a local database up to date with the running build of the program and records the new
 * version afterwards. Patcher is the entry point: it calls PatcherBDD, which reads the stored
 * version and runs each migration step that applies to it, then saves the entry assembly's
 * version. The steps drop list tables, or remove correspondence rows for establishments whose
 * FINESS is in a fixed list. PatcherBDD sets MessageEventuelApresPatch when that happens, and
 * Patcher shows it only after the whole database patch has succeeded. The other members handle
 * per-establishment workbook passes and build rows that record the outcome of a workbook patch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quatevia.ArcanhBase.Service;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using System.Reflection;
using System.Security.Principal;
using System.Xml.XPath;

namespace Quatevia.Arcanh.Service
{
	public class PatcheurENCSrv : PatcheurBaseSrv
	{
        /// <summary>
        /// Reads and writes the software version stored in the database; PatcherBDD reads it and
        /// Patcher writes it.
        /// </summary>
        private ParamSrv _srvParam = new ParamSrv();

        /// <summary>
        /// Filled from EtablissementSrv by PatcherBDD and PatcherClasseur, and walked right after
        /// each fill.
        /// </summary>
        public QuateviaList<EtablissementENC> _listeEtab;
        protected ClasseurENCSrv _classeurENCSrv;

        /// <summary>
        /// Migration thresholds: a stored version below one of these runs that step, and the step
        /// then raises the version it works with to the threshold.
        /// </summary>
        public const string VERSION_2017_3_0 = "2017.3.0.1";
        public const string VERSION_2017_4_1 = "2017.4.1.1"; 
        
        /// <summary>
        /// Empty unless a correspondence migration deleted rows; Patcher shows it once PatcherBDD
        /// returns true.
        /// </summary>
        public string MessageEventuelApresPatch = "";

		public PatcheurENCSrv()
		{
            // The base class reads this mapping during patching; it holds one pair of SA codes.
            base.DicoCorrespSAPourPatch = new Dictionary<string, string>();
            base.DicoCorrespSAPourPatch.Add("9366", "9367");

		}

		public override bool Patcher()
		{
            try
            {
                // PatcherBDD as shown returns true or throws, so a failure normally arrives as an
                // exception rather than as false.
                bool resultatPatchBDD = PatcherBDD();
                if (!resultatPatchBDD)
                    throw new ArcanhException("Un problème est survenu au moment de la mise à jour du logiciel. Veuillez contacter l'QUATEVIA", "Mise à jour base de données");
                else
                {
                    if(!string.IsNullOrEmpty(MessageEventuelApresPatch))
                        MessageEnc.MessageInfo("Mise à jour du logiciel - Information", MessageEventuelApresPatch);
                }

                // Runs only after every migration step has passed, so a run that throws leaves the
                // old version stored and the same steps run again next time.
                _srvParam.EnregistrerVersionLogiciel(Assembly.GetEntryAssembly().GetName().Version.ToString());
                
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether patching succeeded or threw, so the model workbook is released on
                // both paths.
                FermerClasseurModele();
            }
		}

        /// <summary>
        /// Méthode pour patcher la base de données
        /// </summary>
        public bool PatcherBDD()
        {
            // Null means no version has been stored yet.
            string resVersionLogiciel = _srvParam.ObtenirVersionLogiciel();

            Version resVersion;
            Version.TryParse(resVersionLogiciel, out resVersion);

            // A database with no stored version gets the current product version and skips all
            // migrations.
            if (resVersionLogiciel == null)
            {
                _srvParam.EnregistrerVersionLogiciel(ArcanhBase.Domaine.Etat.VersionProduit);
                return true;
            }

            // Matches a database made by a test build of the current year (Annee.0.0.x) now opened
            // by a build at or above Annee.0.1.0. The whole base is dropped instead of migrated.
            if (resVersionLogiciel.StartsWith(ArcanhBase.Domaine.Etat.Annee + ".0.0.") && Assembly.GetEntryAssembly().GetName().Version >= new Version(ArcanhBase.Domaine.Etat.Annee + ".0.1.0"))
            {
                MessageEnc.MessageError("Mise à jour en version test", "La base de données en cours a été générée avec une version de test inférieure à celle ci.\nLes classeurs ARCAnH déjà créés vont être supprimés afin de prendre en compte la dernière version.");
                // The base is closed before it is deleted, and the version is then written again
                // so this branch does not fire on the next start.
                ArcanhBase.Domaine.Etat.BaseArcanh.FermetureBase();
                ArcanhBase.Domaine.Etat.BaseArcanh.SuppressionBase();
                _srvParam.EnregistrerVersionLogiciel(ArcanhBase.Domaine.Etat.VersionProduit);
                return true;
            }
            else if (WindowsIdentity.GetCurrent().Name.ToUpper().StartsWith("QUATEVIA") && resVersionLogiciel.StartsWith(ArcanhBase.Domaine.Etat.Annee + ".0.0.") && resVersion < Assembly.GetEntryAssembly().GetName().Version)
            {
                MessageEnc.MessageError("Mise à jour en version " + Assembly.GetEntryAssembly().GetName().Version + " pour RECETTE ENC", "\nMaj des listes + suppression des correspondances\nSuppression des classeurs enregistrés pour prise en compte du dernier modèle\n\nBon test les zamis !");
                // Drops each reference list table; the first drop that reports failure throws.
                SupprimerListeSAPourMAJ();

                ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS CORRESP_AA_NA;");
                if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  ANCIEN_CODE_SA;"))
                    throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "ANCIEN_CODE_SA"));


                ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS DATA_STREAM;");
                // Removes the temporary model so the next workbook is built from the current one.
                _ClasseurBaseSrv.SupprimerModeleTemporaire();

            }

            // Stored versions of the form Annee.1.x have two list tables dropped.
            if (resVersionLogiciel.StartsWith(ArcanhBase.Domaine.Etat.Annee + ".1."))
            {
                if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS LISTE_ACTSPE_MCO;"))
                    throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_ACTSPE_MCO"));

                if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS liste_SAC_MCO;"))
                    throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "liste_SAC_MCO"));
            }

            // For example, a stored 2017.2.0.5 runs this step and the next one, while a stored
            // 2017.3.5.0 runs only the next one.
            if (resVersion < new Version(VERSION_2017_3_0))
            {
                if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS ANCIEN_CODE_SA;"))
                    throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "ANCIEN_CODE_SA"));

                _listeEtab = new EtablissementSrv().ObtenirLesEtablissements();
                bool remplaceCorrespondance = false;
                // Contains below is a substring test on this semicolon-joined text, so an
                // establishment matches when its Finess appears anywhere in it.
                string listeFinessRemplacement = "020004404;290000983;340001064;330781196;370100539;420011728;420014110;430000018;440000289;440046944;590052056;590780193;590780284;590781811;590782280;590797353;590797387;590809703;600100861;660780842;770700011;940000664";
                foreach (EtablissementENC e in _listeEtab)
                {
                    // detecter si etab est concerné par patch 2017.3 et si il a mis a jour a 2017.2 le classeur arcanh
                    if (listeFinessRemplacement.Contains(e.Finess) && ArcanhBase.Domaine.Etat.BaseArcanh.SelectionCount("SELECT count(*) FROM CORRESP_AA_NA WHERE IdEtab=" + e.Id) > 0)
                    {
                        // Removes every correspondence row of that establishment by its Id; the
                        // message asks the user to check that section again.
                        ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("Delete from CORRESP_AA_NA WHERE IdEtab=" + e.Id);
                        remplaceCorrespondance = true;
                    }
                }

                if (remplaceCorrespondance)
                    MessageEventuelApresPatch = "La mise à jour du logiciel a eu un impact sur la « Correspondance des SA ». Merci de contrôler cette rubrique.";

                // Moves the working version up to this step's threshold so the following check is
                // made against it.
                resVersion = new Version(VERSION_2017_3_0);
            }

            // Same sequence as the previous step, with its own FINESS list and threshold.
            if (resVersion < new Version(VERSION_2017_4_1))
            {
                if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS ANCIEN_CODE_SA;"))
                    throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "ANCIEN_CODE_SA"));

                _listeEtab = new EtablissementSrv().ObtenirLesEtablissements();
                bool remplaceCorrespondance = false;
                string listeFinessRemplacement = "310780671;420780033;590048476";
                foreach (EtablissementENC e in _listeEtab)
                {
                    // detecter si etab est concerné par patch 2017.4/2016.1 et si il a mis a jour a 2017.2 le classeur arcanh
                    if (listeFinessRemplacement.Contains(e.Finess) && ArcanhBase.Domaine.Etat.BaseArcanh.SelectionCount("SELECT count(*) FROM CORRESP_AA_NA WHERE IdEtab=" + e.Id) > 0)
                    {
                        ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("Delete from CORRESP_AA_NA WHERE IdEtab=" + e.Id);
                        remplaceCorrespondance = true;
                    }
                }

                if (remplaceCorrespondance)
                    MessageEventuelApresPatch = "La mise à jour du logiciel a eu un impact sur la « Correspondance des SA ». Merci de contrôler cette rubrique.";

                resVersion = new Version(VERSION_2017_4_1);
            }
            return true;
        }

        /// <summary>
        /// Each table is dropped in this order. A false result throws with the table's name, so
        /// tables after the failing one are left in place.
        /// </summary>
        private void SupprimerListeSAPourMAJ()
        {
            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  liste_SAMT;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "liste_SAMT"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_SAMT_MET;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_SAMT_MET"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_SAMT_PRR;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_SAMT_PRR"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  liste_SAC_SSR;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "liste_SAC_SSR"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  liste_SAC_MCO;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "liste_SAC_MCO"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_INTERVENANT;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_INTERVENANT"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS LISTE_ACTSPE_MCO;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_ACTSPE_MCO"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_ACTSPE_SSR;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_ACTSPE_SSR"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS LISTE_MIG_SSR;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_MIG_SSR"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_Consult;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_Consult"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_LGG;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_LGG"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_LM;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_LM"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_Structure;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_Structure"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_ActSubs;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_ActSubs"));

            if (!ArcanhBase.Domaine.Etat.BaseArcanh.ExecuterRequete("DROP TABLE IF EXISTS  LISTE_BudgetsAnnexes;"))
                throw new Exception(string.Format(ArcanhBase.DAL.MessageErreur.ERR_DROP_TABLE, "LISTE_BudgetsAnnexes"));
        }

        /// <summary>
        /// Walks every establishment and makes each one current in turn. It loads the
        /// establishment's workbook version, clears the cached workbook and creates a new
        /// ClasseurENCSrv for it.
        /// </summary>
        public bool PatcherClasseur(EtablissementBase etabSpecifique)
        {
            

            try
            {
                // Saved so that the establishment that was current before the loop is current
                // again on return.
                EtablissementBase etabEncours = Etat.Etablissement;

                _listeEtab = new EtablissementSrv().ObtenirLesEtablissements();
                foreach (EtablissementENC o in _listeEtab)
                {

                    o.VersionClasseur = _ClasseurBaseSrv.ObtenirVersionClasseur(o.Id);
                    _classeurEtab = null;
                    // Etat.Etablissement is shared state, so code that runs during the loop sees
                    // the establishment being processed.
                    Etat.Etablissement = o;
                    //patcher classeur ENC
                    _classeurENCSrv = new ClasseurENCSrv();

                }
                Etat.Etablissement = etabEncours;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                FermerClasseurModele();
            }
        }

        /// <summary>
        /// Builds an unfinished Patch row named after the version; MAJTablePatch completes it.
        /// </summary>
        private Patch InitObjectPATCH(string patchEncours)
        {
            Patch p = new Patch();
            p.NomPatch = "Patch classeur v" + patchEncours;
            p.Version = patchEncours;
            p.Date = DateTime.Now;
            p.Fait = false;
            p.Description = "Patch " + patchEncours;

            return p;
        }

        /// <summary>
        /// With an error, the row is saved as not done with the error appended. Without one it gets
        /// "- finess OK" and Fait true, for example "Patch 2017.4.1.1 - F OK". An empty finess
        /// saves nothing.
        /// </summary>
        private void MAJTablePatch(Patch p, string finess, string erreurPatching)
        {
            try
            {

                if (!string.IsNullOrEmpty(finess))
                {
                    if (!string.IsNullOrEmpty(erreurPatching))
                    {
                        p.Description += " - ERREUR : " + erreurPatching;
                        p.Fait = false;
                    }
                    else
                    {
                        p.Description += " - " + finess + " OK";
                        p.Fait = true;
                    }


                    Enregistrer(p);
                }
            }
            catch (Exception e)
            {
                // Any failure, including one from Enregistrer, is wrapped in an ArcanhException
                // labelled MAJTablePatch.
                throw new ArcanhException(e, "MAJTablePatch");
            }
        }


        /// <summary>
        /// Builds the row itself, with the same fields as InitObjectPATCH, and then applies the
        /// same outcome rules as MAJTablePatch in a single call.
        /// </summary>
        private void EnregistrerInfoTablePatch(string patchEncours, string finess, string erreurPatching)
        {
            try
            {
                Patch p = new Patch();
                p.NomPatch = "Patch classeur v" + patchEncours;
                p.Version = patchEncours;
                p.Date = DateTime.Now;
                p.Fait = false;
                p.Description = "Patch " + patchEncours;

                if (!string.IsNullOrEmpty(finess))
                {
                    if (!string.IsNullOrEmpty(erreurPatching))
                    {
                        p.Description += " - ERREUR : " + erreurPatching;
                        p.Fait = false;
                    }
                    else
                    {
                        p.Description += " - " + finess + " OK";
                        p.Fait = true;
                    }

                    Enregistrer(p);
                }
            }
            catch (Exception e)
            {
                // Uses the same MAJTablePatch label, so a failure here reads the same as one from
                // that method.
                throw new ArcanhException(e, "MAJTablePatch");
            }
        }

    }



}
