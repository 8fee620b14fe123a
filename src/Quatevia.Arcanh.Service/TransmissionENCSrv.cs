namespace Quatevia.Arcanh.Service
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	using Quatevia.Arcanh.Domaine;
	using Quatevia.ArcanhBase.Common;
	using Quatevia.ArcanhBase.Domaine;
	using Quatevia.ArcanhBase.Service;
	using Quatevia.Outils.ZipLib;

	using SpreadsheetGear;

	/// <summary>
	/// Cette classe est l'implémentation du service de transmission des données destiné au médicale
	/// </summary>
	public class TransmissionENCSrv : TransmissionBaseSrv
	{
		#region "Attributs"

		/// <summary>
		/// Le service relatif au classeur
		/// </summary>
		private ClasseurENCSrv _classeurSrv;

		/// <summary>
		/// La constante de l'extention du fichier Excel
		/// </summary>
		private const string EXT_FIC_EXCEL = "13ec.xlsx";

		/// <summary>
		/// la constante de l'extention du fichier de correspondance html
		/// </summary>
		private const string EXT_CORRESP_HTML = "00adnd.html";

		/// <summary>
		/// La constante de l'extention du fichier de correspondance
		/// </summary>
		private const string EXT_CORREP = "00adnd.txt";

		/// <summary>
		/// La constante de l'extention du fichier de d'import des données
		/// </summary>
		private const string EXT_IMPORT_DATA_ZIP = "import_data.zip";

		/// <summary>
		/// La constante de l'extention du fichier Param_SA
		/// </summary>
		private const string EXT_IMPORT_PARAM_SA = "param_sa.txt";

		/// <summary>
		/// La constante de l'extention du fichier Act_Log
		/// </summary>
		private const string EXT_ACT_LOG = "actlog.txt";

		/// <summary>
		/// l'établissement 
		/// </summary>
		private EtablissementENC _etab = (EtablissementENC)Etat.Etablissement;

		/// <summary>
		/// Le service pour l'établissement
		/// </summary>
		private EtablissementSrv _etabSrv = new EtablissementSrv();

		/// <summary>
		/// Le service des SAC MCO
		/// </summary>
		private SAC_MCOSrv _sacMCO_Srv = new SAC_MCOSrv();

		/// <summary>
		/// Le service des sac SSR
		/// </summary>
		private SAC_SSRSrv _sacSSR_Srv = new SAC_SSRSrv();

		/// <summary>
		/// Le service des SAMT
		/// </summary>
		private SAMT_Srv _samtSrv = new SAMT_Srv();

		/// <summary>
		/// Le service relatif au SAMTMetierSrv
		/// </summary>
		private SAMTMetierSrv _samtMetierSrv = new SAMTMetierSrv();

		/// <summary>
		/// Le service relatif au SAMTPlateauxSrv
		/// </summary>
		private SAMTPlateauxSrv _samtPlateauxSrv = new SAMTPlateauxSrv();

		/// <summary>
		/// le service des SA intervenants
		/// </summary>
		private SAIntervenantSrv _saIntervSrv = new SAIntervenantSrv();

		/// <summary>
		/// Le service relatif au ActSpe_SSRSrv
		/// </summary>
		private ActSpe_SSRSrv _actSpeSSR_Srv = new ActSpe_SSRSrv();

		#endregion

		#region "Constructeur"

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="TransmissionENCSrv"/>.
		/// </summary>
		public TransmissionENCSrv()
		{
			if (Etat.Etablissement != null)
			{
				// Prefix layout: Finess "F", year "A" and first ENC field "MCO" give
				// "F.A.encmco.". ListeChampEnc must hold at least one entry. Without an
				// establishment the prefix stays unset.
				_prefixeFichier = Etat.Etablissement.Finess + "." + Etat.Annee + ".enc" + Etat.Etablissement.ListeChampEnc[0].ToLower () + ".";
			}
		}

		#endregion "Constructeur"

		#region "Méthodes"

		/// <summary>
		/// Exporter les données des SA vers Aramis
		/// </summary>
		/// <param name="cheminExportUtil">Le chemin d'exportation choisi par l'utilisateur.</param>
		/// <param name="progresssion">le service de progression.</param>
		/// <returns>le fichier exporté.</returns>
		public FileInfo ExporterVersAramis (string cheminExportUtil, RoutineProgression progresssion)
		{
			StreamWriter streamW = null;

			try
			{
				if (!Directory.Exists (Etat.CheminExportAramis))
				{
					Directory.CreateDirectory (Etat.CheminExportAramis);
				}

				if (Directory.Exists (Etat.CheminTravailEtab))
				{
					// The working directory is purged when it exists, so no earlier export file
					// stays in it.
					ClasseurBaseSrv.PurgerFichiersAnciens (Etat.CheminTravailEtab, string.Empty, 0);
				}
				else
				{
					Directory.CreateDirectory (Etat.CheminTravailEtab);
				}

				if (!Directory.Exists (Etat.CheminTravailEtab))
				{
					Directory.CreateDirectory (Etat.CheminTravailEtab);
				}

				string cheminFichierExport = Etat.CheminTravailEtab + "SA_ARCANH.txt";

				_classeurSrv = new ClasseurENCSrv ();
				// The check runs before generation, so an establishment with no saved workbook
				// never reaches the scans.
				if (!_classeurSrv.ClasseurExist (Etat.Etablissement.Id))
				{
					throw new ArcanhInfoException ("La création du fichier « Export vers Aramis » ne peut aboutir car il n'y a pas de classeur enregistré.", "Export vers Aramis");
				}

				_workBook = _classeurSrv.GenererClasseur (null);
				// ouvert après la génération du classeur, qui vide CheminTravailEtab (sous Linux, un fichier ouvert y serait supprimé)
				streamW = new StreamWriter (cheminFichierExport, false, Encoding.Default);
				_workBook.WorkbookSet.GetLock();

				IWorksheet wsDA = (IWorksheet)_workBook.Sheets["1-DA"];
				FeuilleARC feuilleARC = _classeurSrv.FeuillesARC["1-DA"];
				Dictionary<string, int> repLigneTab = ClasseurBaseSrv.RepertorierLignes(wsDA, feuilleARC.ColCodeImport, feuilleARC.TabLigneDeb, feuilleARC.TabLigneFin, null);
				QuateviaList<SAMT> listeSAMT = _samtSrv.ObtenirLesSAMT();

				// recherche les SA remplies dans le classeur
				bool isNbUOValid = true;
				// The upper bound is exclusive: SAMT_RDTH.Fin itself is not scanned.
				for (int i = feuilleARC.PlageCols["SAMT"].Debut; i < feuilleARC.PlageCols["SAMT_RDTH"].Fin; i++)
				{
					double nbUOMCO = 0;
					// A column counts as an SA only when its code cell is filled. Empty columns
					// are neither validated nor written.
					if (!string.IsNullOrEmpty(wsDA.Cells[_classeurSrv.FeuillesARC["1-DA"].LigneCodeSA, i].Text))
					{
						// The check reads the row just above NBUO_MCO. SpreadsheetGear indexes
						// rows from zero, so this is the row the user sees numbered
						// repLigneTab["NBUO_MCO"], the number quoted in msgNbUO. The first filled
						// column with an empty, unparsable or non-positive total stops the whole
						// scan.
						if (!double.TryParse(wsDA.Cells[repLigneTab["NBUO_MCO"] - 1, i].Text.Replace(",", "."), out nbUOMCO) || nbUOMCO <= 0)
						{
							isNbUOValid = false;
							break;
						}

						// Only the first SAMT with a matching code is used. A filled code with no
						// matching SAMT is still validated but writes nothing.
						foreach (SAMT samt in listeSAMT)
						{
							if (wsDA.Cells[_classeurSrv.FeuillesARC["1-DA"].LigneCodeSA, i].Text == samt.CodeSASaisi)
							{
								// positionne le code de SA dans le fichier pour activer l'affectation de ressource par le PMSI
								nbUOMCO = 0;
								// nbUOMCO is reused for the MCO, SSR and HAD rows. Each test is
								// independent, so one SAMT can give up to three lines. A SAMT
								// whose NatureUO is "montant_st", in any letter case, never gets a
								// line here.
								if (double.TryParse(wsDA.Cells[repLigneTab["NBUO_MCO"], i].Text.Replace(",", "."), out nbUOMCO) && nbUOMCO > 0 && samt.NatureUO.ToLower () != "montant_st")
								{
									streamW.WriteLine(samt.CodeSASaisi + ";SAMT_MCO;;" + samt.LibelleSaisi);
								}

								// positionne le code de SA dans le fichier pour activer l'affectation de ressource par le PMSI
								if (double.TryParse(wsDA.Cells[repLigneTab["NBUO_SSR"], i].Text.Replace(",", "."), out nbUOMCO) && nbUOMCO > 0 && samt.NatureUO.ToLower() != "montant_st")
								{
									streamW.WriteLine(samt.CodeSASaisi + ";SAMT_SSR;;" + samt.LibelleSaisi);
								}

								// positionne le code de SA dans le fichier pour activer l'affectation de ressource par le PMSI
								if (double.TryParse(wsDA.Cells[repLigneTab["NBUO_HAD"], i].Text.Replace(",", "."), out nbUOMCO) && nbUOMCO > 0 && samt.NatureUO.ToLower() != "montant_st")
								{
									streamW.WriteLine(samt.CodeSASaisi + ";SAMT_HAD;;" + samt.LibelleSaisi);
								}

								break;
							}
						}
					}
				}

				// récupère les SA remplies dans le classeur pour SSR spé
				bool isMINOrSEJ_SSR = true;
				Dictionary<string, decimal> dicoACTSPE_SSR = new Dictionary<string, decimal>();
				// The upper bound is exclusive: SPE_SSR_ATEL.Fin itself is not scanned.
				for (int i = feuilleARC.PlageCols["PRR"].Debut; i < feuilleARC.PlageCols["SPE_SSR_ATEL"].Fin; i++)
				{
					string codeSAPrise = wsDA.Cells[_classeurSrv.FeuillesARC["1-DA"].LigneCodeSA, i].Text;
					if (!string.IsNullOrEmpty(codeSAPrise))
					{
						decimal minOrSej;

						// As with NBUO_MCO, this checks the row just above MIN_SSR, the row number
						// quoted in msgMINOrSEJ. The first invalid column stops the scan.
						if (!decimal.TryParse(wsDA.Cells[repLigneTab["MIN_SSR"] - 1, i].Text.Replace(",", "."), out minOrSej) || minOrSej <= 0)
						{
							isMINOrSEJ_SSR = false;
							break;
						}

						if (decimal.TryParse(wsDA.Cells[repLigneTab["MIN_SSR"], i].Text.Replace(",", "."), out minOrSej) && minOrSej > 0)
						{
							// Add throws if the same SA code appears in two columns. That
							// exception is wrapped as an ArcanhException below.
							dicoACTSPE_SSR.Add(codeSAPrise, minOrSej);
						}

						if (decimal.TryParse(wsDA.Cells[repLigneTab["SEJ_SSR"], i].Text.Replace(",", "."), out minOrSej) && minOrSej > 0)
						{
							// A positive stay count replaces the minutes value, or adds the code
							// when minutes were absent. Later steps only check for the key, so the
							// stored value is not read in this method.
							dicoACTSPE_SSR[codeSAPrise] = minOrSej;
						}
					}
				}

				// The lock is released before validation can throw. The finally block releases it
				// only if it is still held.
				_workBook.WorkbookSet.ReleaseLock();

				string msg = "La création du fichier « Export vers Aramis » ne peut aboutir :\n\n";
				string msgNbUO = " - Le total de « nombre d’unité d’œuvre » ne doit pas être nul dans le classeur pour toutes les SAMT (ligne " + repLigneTab["NBUO_MCO"] + " onglet 1-DA)\n";
				string msgMINOrSEJ = " - Le « total d'unités d'oeuvre produites (minutes ou séjours) » doit être renseigné dans le classeur pour toutes les « SAMT spécifiques SSR » et « Activités spécifiques SSR » (ligne " + repLigneTab["MIN_SSR"] + " onglet 1-DA)\n";

				// Both failures are reported together before either single message, so the user
				// sees every missing total at once.
				if (!isNbUOValid && !isMINOrSEJ_SSR)
				{
					throw new ArcanhInfoException(msg + msgNbUO + msgMINOrSEJ, "Export vers Aramis");
				}

				if (!isNbUOValid)
				{
					throw new ArcanhInfoException(msg + msgNbUO, "Export vers Aramis");
				}

				if (!isMINOrSEJ_SSR)
				{
					throw new ArcanhInfoException(msg + msgMINOrSEJ, "Export vers Aramis");
				}

				// Every SAC MCO and SAC SSR is written, with no filter. The empty third field
				// keeps the four-field layout "code;type;;label".
				foreach (SAC_MCO sacMCO in _sacMCO_Srv.ObtenirLesSAC())
				{
					streamW.WriteLine(sacMCO.CodeSASaisi + ";SAC_MCO;;" + sacMCO.LibelleSaisi);
				}

				foreach (SAC_SSR sacSSR in _sacSSR_Srv.ObtenirLesSAC_SSR())
				{
					streamW.WriteLine(sacSSR.CodeSASaisi + ";SAC_SSR;;" + sacSSR.LibelleSaisi);
				}

				SAMTPlateauxSrv samtP_Srv = new SAMTPlateauxSrv ();				
				foreach (SAMTPlateaux samt in samtP_Srv.ObtenirLesSAMTPlateaux(Etat.Etablissement.Id))
				{
					// filtre les SAMTp que l'on traite
					if (dicoACTSPE_SSR.ContainsKey(samt.CodeSASaisi))
					{
						streamW.WriteLine(samt.CodeSASaisi + ";SAMTP;;" + samt.LibelleSaisi);
					}
				}

				SAMTMetierSrv samtM_Srv = new SAMTMetierSrv();
				foreach (SAMTMetier samt in samtM_Srv.ObtenirLesSAMTMetiers(Etat.Etablissement.Id))
				{
					// filtre les SAMTm que l'on traite
					if (dicoACTSPE_SSR.ContainsKey(samt.CodeSASaisi))
					{
						streamW.WriteLine(samt.CodeSASaisi + ";SAMTM;;" + samt.LibelleSaisi);
					}
				}

				ActSpe_SSRSrv asSSR_Srv = new ActSpe_SSRSrv();
				foreach (ActSpe_SSR actSSR in asSSR_Srv.ObtenirLesACTSPE_SSR(Etat.Etablissement.Id))
				{
					// filtre les actSSR que l'on traite
					if (dicoACTSPE_SSR.ContainsKey(actSSR.CodeSASaisi))
					{
						streamW.WriteLine(actSSR.CodeSASaisi + ";SA_SPECIFIQUE;;" + actSSR.LibelleSaisi);
					}
				}

				foreach (SAIntervenant saIntervenant in _saIntervSrv.ObtenirLesSAIntervenants())
				{
					string ligne = saIntervenant.CodeSASaisi;

					// Any type other than salaried or external staff is written as interim.
					if (saIntervenant.TypeIntervenant == (int)enumTypeSAInterv.PersonnelSalarie)
					{
						ligne += ";SA_INTERVENANT_SALARIE;";
					}
					else if (saIntervenant.TypeIntervenant == (int)enumTypeSAInterv.PersonnelExt)
					{
						ligne += ";SA_INTERVENANT_PERS_EXT;";
					}
					else
					{
						ligne += ";SA_INTERVENANT_INTERIM;";
					}

					// Only SuiviSejour == 1 means minutes. Every other value is written as
					// amounts.
					if (saIntervenant.SuiviSejour == 1)
					{
						ligne += "SUIVI_MINUTES;";
					}
					else
					{
						ligne += "SUIVI_MONTANTS;";
					}

					// Line layout: "code;SA_INTERVENANT_x;SUIVI_y;label".
					streamW.WriteLine(ligne + saIntervenant.LibelleSaisi);
				}

				// The file must be closed, and so flushed, before it is zipped. Closing it again
				// in finally has no further effect.
				if (streamW != null)
				{
					streamW.Close();
				}

				// créer un fichier data.txt avec les données de l'établissement
				string cheminDataTxt = Etat.CheminTravailEtab + "data.txt";
				StreamWriter streamW2 = new StreamWriter(cheminDataTxt, false, Encoding.Default);
				DateTime dt = DateTime.Now;
				// Local time, 24-hour clock, day first.
				streamW2.WriteLine(dt.ToString("dd-MM-yyyy HH:mm:ss"));
				streamW2.WriteLine(_etab.Finess);
				streamW2.WriteLine(_etab.RaisonSociale);
				streamW2.WriteLine(_etab.EtablissementPublic ? "public" : "prive");

				streamW2.Close();

				// The zip is built in CheminExportAramis and then copied over any file of the same
				// name in the user's folder. The returned FileInfo points to the copy.
				FileInfo zipFile = CreerFichierExportAramis(Etat.CheminExportAramis, cheminDataTxt, cheminFichierExport);
				zipFile.CopyTo(Path.Combine(cheminExportUtil, zipFile.Name), true);
				return new FileInfo(Path.Combine(cheminExportUtil, zipFile.Name));
			}
			catch (ArcanhException ex)
			{
				// ArcanhExceptions, including the user-facing messages above, pass through as they
				// are. Any other error is wrapped with the method name.
				throw ex;
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "ExporterVersAramis");
			}
			finally
			{
				if (streamW != null)
					streamW.Close();
				// The lock is checked first because it may already have been released after the
				// scans.
				if (_workBook != null && _workBook.WorkbookSet.HasLock)
					_workBook.WorkbookSet.ReleaseLock();
			}
		}

		/// <summary>
		/// Générer l'archive pour ARCANH
		/// </summary>
		/// <param name="cheminArchive">Le chemin sur lequel sera généré l'archive.</param>
		/// <param name="repExportArchive">Le répertoire ou sera généré le fichier compresser avant le cryptage .</param>       
		/// <returns>Un booléen d'état.</returns>
		public override bool GenererArchiveArcanH(string cheminArchive, string repExportArchive)
		{
			// One shared exception serves every failed generation step below.
			Exception ex = new Exception("Problème de synchronisation entre votre classeur et vos données paramètrées");

			try
			{
				// Calcul du nb d'étapes
				_nbEtapes = 5;
				_compteurEtapes = 0;
				if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Génération du classeur");

				// Suppression du répertoire EPMSI.C si il existe
				if (Directory.Exists(Etat.CheminEPMSI))
				{
					// One retry, because a directory still in use often cannot be deleted on the
					// first attempt. A second failure becomes the user message about open files.
					try
					{
						Directory.Delete(Etat.CheminEPMSI, true);
					}
					catch (Exception)
					{
						try
						{
							Directory.Delete(Etat.CheminEPMSI, true);
						}
						catch (Exception)
						{
							throw new ArcanhException("Erreur sur la suppression du répertoire temporaire '" + Etat.CheminEPMSI + "'\nVeuillez vérifier qu'aucun Explorateur Windows pointe sur ce répertoire et qu'aucun de ses fichiers ne soit ouvert.", "TransmissionMCOSrv.GenererArchive");
						}
					}
				}

				// Création du répertoire EPMSI.C
				Directory.CreateDirectory(Etat.CheminEPMSI);

				_classeurSrv = new ClasseurENCSrv();
				// Both branches generate the workbook. Only a workbook that must be generated is
				// also saved, and that save fails if the file is already open.
				if (Etat.ClasseurAGenerer)
				{   // On génère le classeur														
					_workBook = _classeurSrv.GenererClasseur(null);
					try
					{   // On enregistre le classeur pour vérifier qu'il ne soit pas déjà ouvert			
						_classeurSrv.EnregistrerClasseur ();
					}
					catch (ArcanhException commonEx)
					{
						throw commonEx;
					}
				}
				else
				{ // On charge le fichier Excel							
					_workBook = _classeurSrv.GenererClasseur(null);
				}
				
				// Bloque le classeur, impossible de passer la main pendant la génération
				_workBook.WorkbookSet.GetLock();														

				// si EPMSI.C n'existe pas on le crée 
				if (!Directory.Exists(Etat.CheminEPMSI))
					Directory.CreateDirectory(Etat.CheminEPMSI);

				// 1 - Sauvegarde du fichier réel dans EPMSI.C
				_workBook.SaveAs(Etat.CheminEPMSI + _prefixeFichier + EXT_FIC_EXCEL, FileFormat.OpenXMLWorkbook);

				ClasseurBaseSrv.CrypteDecrypteClasseur(Etat.CheminEPMSI + _prefixeFichier + EXT_FIC_EXCEL, false);
				
				TranscodageSrv transcodageSrv = new TranscodageSrv ();

				// 3 - Génération du Fichier ADND avec requête SQL simple - 00adnd.txt
				if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Génération du fichier 00adnd.txt");

				if (!transcodageSrv.Fichier_ADND (Etat.CheminEPMSI + _prefixeFichier + EXT_CORREP))
				{
					throw ex;
				}

				// 4 - Génération du Fichier html ADND avec requête SQL simple - 00adnd.html
				if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Génération du fichier 00adnd.html");

				if (!transcodageSrv.Fichier_ADND_HTML (Etat.CheminEPMSI + _prefixeFichier + EXT_CORRESP_HTML))
				{
					throw ex;
				}

				// The result is not checked. Failures arrive only as exceptions.
				GenererFichiersSortie_SAS (Etat.CheminEPMSI);

				// 3 - Fichier DATA envoyé sur le serveur
				if (!FichierImportDATA_ZIP())
				{
					throw ex;
				}

				// 3 - Génération de le fichier activite.log - activite.log
				new ActiviteLogicielSrv ().GenererFichierExportActivite (Etat.CheminEPMSI + _prefixeFichier + EXT_ACT_LOG);

				// 4 - Sauvegarde dans le zip
				if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Préparation de l'archive pour e-POP");

				// These names must match the files written by GenererFichiersSortie_SAS and the
				// constants above, because the archive is built from exactly this list.
				ArrayList listFic = new ArrayList();
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "etab");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "da");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "pce");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "hono");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "cb");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "mig");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "phase3");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "phase4");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "phase5_1");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "phase5_2");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "phase6");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "phase7_champs");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "phase7_log");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "immo_1");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "immo_2");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "immo_3");
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + "ctl_arc");

				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_FIC_EXCEL);
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_CORREP);
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_CORRESP_HTML);
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_IMPORT_DATA_ZIP);
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_IMPORT_PARAM_SA);
				listFic.Add(Etat.CheminEPMSI + _prefixeFichier + EXT_ACT_LOG);

				// The archive can only be built after every listed file has been written above.
				bool etat = GenererArchiveEpop(listFic, cheminArchive, repExportArchive);

				// Effacer la barre de progression
				if (_progression != null) _progression(0, 0, null);

				return etat;
			}
			catch (ArcanhException commonEx)
			{
				throw commonEx;
			}
			catch (Exception e)
			{
				throw new ArcanhException("Une erreur s'est produite à la génération de l'archive : " + e.Message, "TransmissionMCOSrv.GenererArchive");
			}
			finally
			{
				// The workbook is closed on every path, including failures.
				if (_workBook != null)
				{
					// ferme le fichier excel.
					_workBook.Close();
				}
			}
		}

		/// <summary>
		/// Fichier import data qui contient les données saisie à ARCANH à importer chez le RTC.
		/// </summary>
		/// <returns>Retourne un boolean.</returns>
		private bool FichierImportDATA_ZIP()
		{
			StreamWriter streamW = null;

			try
			{
				if (_progression != null) _progression(_nbEtapes, ++_compteurEtapes, "Génération du fichier " + EXT_IMPORT_DATA_ZIP);

				FileInfo zippedFile = new FileInfo(Etat.CheminEPMSI + _prefixeFichier + EXT_IMPORT_DATA_ZIP);
				// One param_sa.txt writer is shared by every GenererFichierExportParam call below.
				// Its lines follow the call order.
				streamW = new StreamWriter(Etat.CheminEPMSI + _prefixeFichier + EXT_IMPORT_PARAM_SA, false, Encoding.Default);

				string repFic = Etat.CheminEPMSI + "Fic_import" + Path.DirectorySeparatorChar;

				// supprimer le répertoire s'il existe
				if (Directory.Exists(repFic))
				{
					Directory.Delete(repFic);
				}

				// création du répertoire s'il n'existe pas
				Directory.CreateDirectory(repFic);

				// Fichier ident
				_etabSrv.GenererFichierExportParam(repFic + "Param_IDENT.txt");

				// Fichier sac_mco
				if (Etat.Etablissement.EncMCO == true)
				{
					_sacMCO_Srv.GenererFichierExportParam(repFic + "Param_SAC_MCO.txt", streamW);
				}

				// Fichier Act_Spe_MCO
				if (Etat.Etablissement.EncMCO == true || Etat.Etablissement.EncHAD == true)
				{
					SABAseSrv saBaseSrv = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO);
					saBaseSrv.GenererFichierExportParam(repFic + "Param_Act_Spec_MCO.txt", streamW);
				}				

				// Fichier ssr
				if (Etat.Etablissement.EncSSR == true)
				{
					_sacSSR_Srv.GenererFichierExportParam(repFic + "Param_SAC_SSR.txt", streamW);
					_samtMetierSrv.GenererFichierExportParam(repFic + "Param_SAMT_METIERS.txt", streamW);
					_samtPlateauxSrv.GenererFichierExportParam(repFic + "Param_SAMT_PLATEAUX.txt", streamW);
					_actSpeSSR_Srv.GenererFichierExportParam(repFic + "Param_Act_Spec_SSR.txt", streamW);
				}

				// Fichier de migration SSR
				if (Etat.Etablissement.SanitaireSSR == true)
				{
					SABAseSrv saBaseSrv = new SABAseSrv(SABase.enumTypeSA.MIG_SSR);
					saBaseSrv.GenererFichierExportParam(repFic + "Param_MIG_SSR.txt", streamW);
				}

				// Fichier des SA intervenants
				if (Etat.Etablissement.EncHAD == true)
                {
                    _saIntervSrv.GenererFichierExportParam(repFic + "Param_SA_INTERV.txt", streamW);
                }

				// SAMT, annex budgets and external consultations are exported whatever the
				// establishment flags.
				_samtSrv.GenererFichierExportParam(repFic + "Param_SAMT.txt", streamW);
				SABAseSrv saBasesSrv = new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes);
				saBasesSrv.GenererFichierExportParam(repFic + "Param_Budget_Annexe.txt", streamW);
                saBasesSrv = new SABAseSrv(SABase.enumTypeSA.Consult);
				saBasesSrv.GenererFichierExportParam(repFic + "Param_Consult_Externe.txt", streamW);

				// Fichier des données saisies dans le classeur
				_classeurSrv.ExporterDonneesSaisies(repFic);

				// Fichier CUMA
				_classeurSrv.ExporterImmo(repFic + "Import_Immo_CUMA.txt", _classeurSrv.FeuillesARC["Immo"]);

				// Zipping runs last so the folder holds every parameter and entry file.
				QuateviaZipNetLib zipHelper = new QuateviaZipNetLib();
				zipHelper.FolderToZip = repFic;
				zipHelper.ZipFileName = zippedFile.FullName;
				zipHelper.ZipFolder();

				if (streamW != null)
				{
					streamW.Close();
				}

				// Success always returns true. Any failure is thrown instead.
				return true;
			}
			catch (Exception e)
			{
				throw new ArcanhException(e, "FichierImportDATA_ZIP");
			}
			finally
			{
				if (streamW != null)
				{
					streamW.Close();
				}
			}
		}

		/// <summary>
		/// Génère les fichiers de sortie pour les SAS.
		/// </summary>
		/// <param name="repFic">le repertoire temporaire.</param>
		/// <returns>true si ok.</returns>
		private bool GenererFichiersSortie_SAS (string repFic)
		{
			try
			{
				// onglet ident
				FeuilleARC feuilleARCIdent = _classeurSrv.FeuillesARC["Ident_codes_imports"];
				// Ident and Contrôles pass a single column, so their files hold "rowcode;value"
				// lines.
				FichierSortieCodeSAS(feuilleARCIdent, repFic + _prefixeFichier + "etab", null, feuilleARCIdent.LigneCodeSA, feuilleARCIdent.ColCodeSortie, feuilleARCIdent.PlageCols["IDENT"].Debut);

				// onglet da
				FeuilleARC feuilleARCDa = _classeurSrv.FeuillesARC["1-DA"];
				FichierSortieCodeSAS(feuilleARCDa, repFic + _prefixeFichier + "da", feuilleARCDa.LigneTypeSASortie, feuilleARCDa.LigneCodeSA, feuilleARCDa.ColCodeSortie, null);

				// onglet pce
				FeuilleARC feuilleARCPce = _classeurSrv.FeuillesARC["2-PCE"];
				FichierSortieCodeSAS(feuilleARCPce, repFic + _prefixeFichier + "pce", null, feuilleARCPce.LigneCodeSA, feuilleARCPce.ColCodeSortie, null);

				// onglet hono
				FeuilleARC feuilleARChono = _classeurSrv.FeuillesARC["2-hono"];
				FichierSortieCodeSAS(feuilleARChono, repFic + _prefixeFichier + "hono", null, feuilleARChono.LigneCodeSA, feuilleARChono.ColCodeSortie, null);

				// onglet cb
				FeuilleARC feuilleARCcb = _classeurSrv.FeuillesARC["2-CB"];
				// This sheet takes its column codes from LigneTypeSA and has no type row.
				FichierSortieCodeSAS(feuilleARCcb, repFic + _prefixeFichier + "cb", null, feuilleARCcb.LigneTypeSA, feuilleARCcb.ColCodeSortie, null);

				// onglet migration
				FeuilleARC feuilleARCMig = _classeurSrv.FeuillesARC["3-MIG"];
				FichierSortieCodeSAS(feuilleARCMig, repFic + _prefixeFichier + "mig", null, feuilleARCMig.LigneCodeSA, feuilleARCMig.ColCodeSortie, null);

				// onglet 3
				FeuilleARC feuilleARC3 = _classeurSrv.FeuillesARC["3-SA"];
				FichierSortieCodeSAS(feuilleARC3, repFic + _prefixeFichier + "phase3", null, feuilleARC3.LigneCodeSA, feuilleARC3.ColCodeSortie, null);

				// onglet 4
				FeuilleARC feuilleARC4 = _classeurSrv.FeuillesARC["4-pdt"];
				FichierSortieCodeSAS(feuilleARC4, repFic + _prefixeFichier + "phase4", feuilleARC4.LigneTypeSASortie, feuilleARC4.LigneCodeSA, feuilleARC4.ColCodeSortie, null);

				// onglet 5
				FeuilleARC feuilleARC5 = _classeurSrv.FeuillesARC["5"];
				FichierSortieCodeSAS(feuilleARC5, repFic + _prefixeFichier + "phase5_1", null, feuilleARC5.LigneCodeSA, feuilleARC5.ColCodeSortie, null);
				// The second file reads its row codes from the column after ColCodeSortie, against
				// the same data columns.
				FichierSortieCodeSAS(feuilleARC5, repFic + _prefixeFichier + "phase5_2", null, feuilleARC5.LigneCodeSA, feuilleARC5.ColCodeSortie + 1, null);

				// onglet 6
				FeuilleARC feuilleARC6 = _classeurSrv.FeuillesARC["6-cd"];
				FichierSortieCodeSAS(feuilleARC6, repFic + _prefixeFichier + "phase6", feuilleARC6.LigneTypeSASortie, feuilleARC6.LigneCodeSA, feuilleARC6.ColCodeSortie, null);

				// onglet 7 - onglet champs
				FeuilleARC feuilleARC7 = _classeurSrv.FeuillesARC["7-champs"];
				// This sheet's column codes come from its type row, and no separate type row is
				// passed.
				FichierSortieCodeSAS(feuilleARC7, repFic + _prefixeFichier + "phase7_champs", null, feuilleARC7.LigneTypeSASortie, feuilleARC7.ColCodeSortie, null);

				// onglet 7 - onglet LOG
				FeuilleARC feuilleARC7LOG = _classeurSrv.FeuillesARC["7-LOG"];
				FichierSortieCodeSAS(feuilleARC7LOG, repFic + _prefixeFichier + "phase7_log", feuilleARC7LOG.LigneTypeSASortie, feuilleARC7LOG.LigneCodeSA, feuilleARC7LOG.ColCodeSortie, null);

				// Onglet Immo CUMA
				FeuilleARC feuilleARCImmo = _classeurSrv.FeuillesARC["Immo"];
				// immo_1 takes column codes from LigneCodeSortie2_ENC. immo_2 and immo_3 shift the
				// row-code column by 1 and 2.
				FichierSortieCodeSAS(feuilleARCImmo, repFic + _prefixeFichier + "immo_1", null, feuilleARCImmo.LigneCodeSortie2_ENC, feuilleARCImmo.ColCodeSortie, null);
				FichierSortieCodeSAS(feuilleARCImmo, repFic + _prefixeFichier + "immo_2", null, feuilleARCImmo.LigneCodeSA, feuilleARCImmo.ColCodeSortie + 1, null);
				FichierSortieCodeSAS(feuilleARCImmo, repFic + _prefixeFichier + "immo_3", null, feuilleARCImmo.LigneCodeSA, feuilleARCImmo.ColCodeSortie + 2, null);

				// Onglet Contrôles
				FeuilleARC feuilleARCCTL = _classeurSrv.FeuillesARC["Contrôles"];
				FichierSortieCodeSAS(feuilleARCCTL, repFic + _prefixeFichier + "ctl_arc", null, feuilleARCCTL.LigneCodeSA, feuilleARCCTL.ColCodeSortie, feuilleARCCTL.PlageCols["CTL"].Debut);

				return true;
			}
			catch (Exception e)
			{
				throw new ArcanhException(e, "FichierSortie_SAS");
			}
		}

		/// <summary>
		/// Généré un fichier qui contient les bonnes infos pour les Code des sortie SAS.
		/// </summary>
		/// <param name="feuilleARC">La feuille du classeur que l'on as selectionnée.</param>
		/// <param name="nomFichierExport">le chemin du fichier export.</param>
		/// <param name="ligneTypeSASortie">le numero de la ligne des types de SA (null si une seule ligne d'entete).</param>
		/// <param name="LigneCodeSA">le numero de la ligne des codes des SAs (même numero si une seule ligne d'entete).</param>
		/// <param name="ColCodeSortie">le numero de la colonne des code de sortie.</param>
		/// <param name="indexUneSeuleColonne">index de la colonne si une seule.</param>
		/// <returns>true si tout est ok.</returns>
		public bool FichierSortieCodeSAS(FeuilleARC feuilleARC, string nomFichierExport, int? ligneTypeSASortie, int LigneCodeSA, int ColCodeSortie, int? indexUneSeuleColonne)
		{
			try
			{
				// The lock is taken only if not already held. The finally block releases it
				// whenever it is held on exit.
				if (feuilleARC.Sheet.Workbook.WorkbookSet.HasLock == false)
				{
					feuilleARC.Sheet.Workbook.WorkbookSet.GetLock();
				}

				// Rows are limited to the sheet's TabLigneDeb..TabLigneFin range, both inclusive.
				return FichierSortieCodeSAS(feuilleARC, nomFichierExport, ligneTypeSASortie, LigneCodeSA, ColCodeSortie, indexUneSeuleColonne, feuilleARC.TabLigneDeb, feuilleARC.TabLigneFin);
			}
			catch (Exception e)
			{
				throw new ArcanhException(e.Message, "FichierSortieCodeSAS - " + feuilleARC.Nom);
			}
			finally
			{
				if (feuilleARC.Sheet.Workbook.WorkbookSet.HasLock == true)
				{
					feuilleARC.Sheet.Workbook.WorkbookSet.ReleaseLock();
				}
			}
		}

		/// <summary>
		/// Généré un fichier qui contient les bonnes infos pour les Code des sortie SAS.
		/// </summary>
		/// <param name="feuilleARC">La feuille du classeur que l'on as selectionnée.</param>
		/// <param name="nomFichierExport">le chemin du fichier export.</param>
		/// <param name="ligneTypeSASortie">le numero de la ligne des types de SA (null si une seule ligne d'entete).</param>
		/// <param name="LigneCodeSA">le numero de la ligne des codes des SAs (même numero si une seule ligne d'entete).</param>
		/// <param name="ColCodeSortie">le numero de la colonne des code de sortie.</param>
		/// <param name="indexUneSeuleColonne">index de la colonne si une seule.</param>
		/// <param name="ligneDebut">le debut de la plage des packs.</param>
		/// <param name="ligneFin">la fin de la plage des packs.</param>
		/// <returns>true si tout est ok.</returns>
		protected bool FichierSortieCodeSAS(FeuilleARC feuilleARC, string nomFichierExport, int? ligneTypeSASortie, int LigneCodeSA, int ColCodeSortie, int? indexUneSeuleColonne, int ligneDebut, int ligneFin)
		{
			StreamWriter fichierExport = null;

			try
			{
				if (feuilleARC.Sheet.Workbook.WorkbookSet.HasLock == false)
				{
					feuilleARC.Sheet.Workbook.WorkbookSet.GetLock();
				}

				fichierExport = new StreamWriter(nomFichierExport, false, Encoding.Default);
				IWorksheet workSheet = feuilleARC.Sheet;

				Dictionary<string, int> repertorierColonnesEnTop = new Dictionary<string, int>();
				Dictionary<string, int> repertorierColonnesEnLeft = new Dictionary<string, int>();
				Dictionary<string, int> repertorierLigne = new Dictionary<string, int>();

				// Single-column mode uses one pseudo column "UnCode" and writes "rowcode;value"
				// lines.
				if (indexUneSeuleColonne != null)
				{
					repertorierColonnesEnLeft.Add("UnCode", (int)indexUneSeuleColonne);
				}
				else
				{
					if (ligneTypeSASortie != null)
					{
						// Column scans start from the sheet's own ColCodeSortie, not from the
						// ColCodeSortie argument. Callers that shift the row-code column by 1 or 2
						// still scan the same columns.
						for (int j = feuilleARC.ColCodeSortie + 1; j <= feuilleARC.TabColFin; j++)
						{
							// The import-code column is skipped unless it is also the output-code
							// column.
							if (j != feuilleARC.ColCodeImport || feuilleARC.ColCodeImport == feuilleARC.ColCodeSortie)
							{
								string rTypeC = feuilleARC.Sheet.Cells[(int)ligneTypeSASortie, j].Text.Trim();

								if (rTypeC != string.Empty && !repertorierColonnesEnTop.ContainsKey(rTypeC))
								{
									repertorierColonnesEnTop.Add(rTypeC, j);
								}
							}
						}
					}

					for (int j = feuilleARC.ColCodeSortie + 1; j <= feuilleARC.TabColFin; j++)
					{
						if (j != feuilleARC.ColCodeImport || feuilleARC.ColCodeImport == feuilleARC.ColCodeSortie)
						{
							string rCode = feuilleARC.Sheet.Cells[LigneCodeSA, j].Text.Trim();

							// A column becomes a data column only if its code is non-empty, not
							// "0", not hidden, and does not start with "commentaire" or "libre" in
							// any letter case. A second column with the same code aborts the file
							// and reports that cell's address.
							if (rCode != string.Empty && rCode != "0" && feuilleARC.Sheet.Cells[LigneCodeSA, j].Columns.Hidden == false && !rCode.ToLower().StartsWith("commentaire") && !rCode.ToLower().StartsWith("libre"))
							{
								if (!repertorierColonnesEnLeft.ContainsKey(rCode))
								{
									repertorierColonnesEnLeft.Add(rCode, j);
								}
								else
								{
									throw new ArcanhException("Code de sortie en double : " + workSheet.Name + "." + feuilleARC.Sheet.Cells[LigneCodeSA, j].Address, "Génération fichier de sortie");
								}
							}
						}
					}
				}

				for (int j = ligneDebut; j <= ligneFin; j++)
				{
					// Merged cells in the row-code column are ignored. A repeated row code aborts
					// the file and reports the cell address.
					if (feuilleARC.Sheet.Cells[j, ColCodeSortie].MergeCells == false)
					{
						string rLigne = feuilleARC.Sheet.Cells[j, ColCodeSortie].Text.Trim();

						if (rLigne != string.Empty)
						{
							if (!repertorierLigne.ContainsKey(rLigne))
							{
								repertorierLigne.Add(rLigne, j);
							}
							else
							{
								throw new ArcanhException("Code de sortie en double : " + workSheet.Name + "." + feuilleARC.Sheet.Cells[j, ColCodeSortie].Address, "Génération fichier de sortie");
							}
						}
					}
				}

				foreach (string nomColL in repertorierColonnesEnLeft.Keys)
				{
					// Column codes containing Ø or Ú are kept for the duplicate check above, but
					// no line is ever written for them.
					if (!nomColL.Contains("Ø") && !nomColL.Contains("Ú"))
					{
						int colCodePack = repertorierColonnesEnLeft[nomColL];

						foreach (string nomLigne in repertorierLigne.Keys)
						{
							if (indexUneSeuleColonne != null)
							{
								string valeur = TransmissionBaseSrv.FormaterValeurFichierSortie(workSheet.Cells[repertorierLigne[nomLigne], repertorierColonnesEnLeft[nomColL]]);
								if (!string.IsNullOrEmpty(valeur))
								{
									fichierExport.WriteLine(nomLigne + ";" + valeur);
								}
							}
							else
							{
								string valeurParam = TransmissionBaseSrv.FormaterValeurFichierSortie(workSheet.Cells[repertorierLigne[nomLigne], repertorierColonnesEnLeft[nomColL]]);
								if (!string.IsNullOrEmpty(valeurParam))
								{
									// Output layouts, with row code "L1", column code "C2" and
									// value "12": "C2;L1;12" without a type row, "L1;C2;12" for
									// sheet 2-PCE only, and "T;C2;L1;12" when the column's type
									// cell holds "T".
									if (ligneTypeSASortie == null)
									{
										if (feuilleARC.Nom == "2-PCE")
											fichierExport.WriteLine(nomLigne + ";" + nomColL + ";" + valeurParam);
										else
											fichierExport.WriteLine(nomColL + ";" + nomLigne + ";" + valeurParam);
									}
									else
									{
										string typeSa = workSheet.Cells[(int)ligneTypeSASortie, colCodePack].Text;

										// The type cell is read untrimmed here, unlike in the
										// header scan. Columns whose type is empty or "MASQUER"
										// produce no line.
										if (typeSa != string.Empty && typeSa != "MASQUER")
										{
											fichierExport.WriteLine(typeSa + ";" + nomColL + ";" + nomLigne + ";" + valeurParam);
										}
									}
								}
							}
						}
					}
				}

				return true;
			}
			catch (Exception e)
			{
				// Errors, including the duplicate-code exceptions above, are rewrapped keeping
				// only their message, with the sheet name added.
				throw new ArcanhException(e.Message, "FichierSortieCodeSAS - " + feuilleARC.Nom);
			}
			finally
			{
				if (fichierExport != null)
				{
					fichierExport.Close();
				}

				if (feuilleARC.Sheet.Workbook.WorkbookSet.HasLock == true)
				{
					feuilleARC.Sheet.Workbook.WorkbookSet.ReleaseLock();
				}
			}
		}
		#endregion
	}
}
