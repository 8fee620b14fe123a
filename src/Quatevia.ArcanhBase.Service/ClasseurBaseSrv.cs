using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Outils.ZipLib;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace Quatevia.ArcanhBase.Service
{
    /// <summary>
    /// Base of the workbook services. It holds the loaded workbook and the shared cached model,
    /// plus the save, load, protection, masking and copy helpers. Derived classes override the
    /// virtual hooks.
    /// </summary>
    public class ClasseurBaseSrv
    {
        #region Attributs

        protected IWorkbook _workbook;
        /// <summary>
        /// Empty until a workbook is generated or saved. EnregistrerClasseur fills it from the
        /// workbook when it is still empty and stores it with the blob.
        /// </summary>
        protected string _versionClasseurCharge = "";
        #region cell ou afficher la version dans les classeur

        /// <summary>
        /// Each address is "sheet:cell" split on ':', e.g. "Ident_codes_imports:O9" gives sheet
        /// "Ident_codes_imports" and cell "O9". The ENC cells are used when the software type is
        /// ENC, the RTC cells otherwise.
        /// </summary>
        protected const string CELLULE_VERSION_ENC = "Ident_codes_imports:O9";
        protected const string CELLULE_INTEG_MODELE_ENC = "Ident_codes_imports:P9";
        protected const string CELLULE_VERSION_RTC = "Identification:E8";
        protected const string CELLULE_INTEG_MODELE_RTC = "Identification:F8";
        #endregion cell ou afficher la version dans les classeur

        /// <summary>
        /// Shared by all instances. PreparerModele resets it so the next access loads the model
        /// again.
        /// </summary>
        private static IWorkbook _workbookModele = null;
        protected const string MDP_CLASSEUR = "<MDP_CLASSEUR>";
        public const FileFormat FORMAT_CLASSEUR = FileFormat.OpenXMLWorkbook;

        #endregion Attributs

        #region Proprietes
        public string VersionClasseurCharge
        {
            get { return _versionClasseurCharge; }            
        }
        /// <summary>
        /// Retourne le classeur modèle, en le chargeant s'il ne l'est pas encore
        /// </summary>
        public static IWorkbook WorkbookModele
        {
            get
            {
                // Loads again when nothing is cached or the cached workbook no longer exposes
                // sheets.
                if (_workbookModele == null || _workbookModele.Sheets == null)
                    _workbookModele = OuvrirClasseurModele();

                return _workbookModele;
            }
        }
        /// <summary>
        /// Recuperation du chemin du modele
        /// </summary>
        public static string CheminModele
        {
            get { return Etat.CheminRessources + Etat.NomFichierEtapesComptables; }
        }
        /// <summary>
        /// Indique si le bouton 'Importer DGFiP' est actif sur le classeur courant
        /// ou non.
        /// </summary>
        public virtual bool BoutonImporterDGFIPActif_RTC
        {
            get { return false; }
        }
        /// <summary>
        /// Indique si le bouton 'Importer Immo' est actif sur le classeur courant
        /// ou non.
        /// </summary>
        public virtual bool BoutonImporterImmoActif_ENC
        {
            get { return false; }
        }
        /// <summary>
        /// Indique si le bouton 'Importer' est actif sur le classeur courant
        /// ou non.
        /// </summary>
        public virtual bool BoutonImporterActif
        {
            get { return false; }
        }
        /// <summary>
        /// Indique si le bouton 'Supprimer' est actif sur le classeur courant
        /// ou non.
        /// </summary>
        public virtual bool BoutonSupprimerActif
        {
            get { return false; }
        }

        #endregion Proprietes

        #region Methodes

        #region Methodes virtuelles

        /// <summary>
        /// Generation du classeur
        /// </summary>
        /// <param name="progression">Structure progression</param>
        /// <returns>Le classeur généré</returns>
        public virtual IWorkbook GenererClasseur(RoutineProgression progression) { return null; }
        /// <summary>
        /// Verification des données avant l'enregistrement
        /// </summary>
        /// <returns>True si les données sont ok</returns>
        public virtual bool ControleDonneesAvantEnregistrement() { return true; }
        /// <summary>
        /// Traitement après l'enregistrement
        /// </summary>
        /// <returns>True si le traitement s'est env bien passé</returns>
        public virtual bool TraitementsApresEnregistrement() { return true; }
        /// <summary>
        /// Controle la saisie d'une cellule du classeur
        /// </summary>
        /// <param name="e">Evenement</param>
        /// <returns>True si la vérification était wala</returns>
        public virtual bool ControleSaisieCellule(CellEndEditEventArgs e) { return false; }
        /// <summary>
        /// Import basé sur un ou plusieurs fichier.
        /// </summary>
        /// <param name="typeImport">Type de l'import</param>
        /// <param name="cheminFichier">Chemin du fichier à importer</param>
        /// <param name="dsRapport">Rapport de chargement</param>
        public virtual void Importer(string typeImport, string cheminFichier, ref Quatevia.ArcanhBase.Service.ImportFichier.dsControle dsRapport) { }
        /// <summary>
        /// Exporter des onglets si il y a des données dedans
        /// </summary>
        /// <param name="repExport">Repertoire de sortie des fichiers</param>
        public virtual void ExporterDonneesSaisies(string repExport) { }
        /// <summary>
        /// Suppression des données dans les feuilles de saisie courant 
        /// </summary>
        /// <returns>Indique si tout c'est bien passé ou non</returns>
        public virtual bool SupprimerDonneesFeuille() { return false; }

        #endregion Methodes virtuelles

        /// <summary>
        /// Enregistrement du classeur en dur et en base
        /// </summary>
        public bool EnregistrerClasseur() { return EnregistrerClasseur(true); }
        /// <summary>
        /// Surcharge pour la sauvegarde du classeur et de la base sans génération du fichier des libellés non saisi
        /// </summary>
        /// <param name="sauvegarde">Indique si une sauvegarde datée doit être faite</param>
        public bool EnregistrerClasseur(bool sauvegarde)
        {
            // Temporary archive of the working folder. The finally block always deletes it once
            // its bytes are in the base.
            string stringNomArchive = Etat.CheminEtablissement + @"\" + Etat.NomFichierEtapesComptables + ".zip";
            bool returnEnregistrerClasseur;
            try
            {
                //on cree le repertoire de travail de l'etab si inexistant 
                if (!Directory.Exists(Etat.CheminTravailEtab))
                {
                    Directory.CreateDirectory(Etat.CheminTravailEtab);
                }
                //on cree le repertoire de sauvegarde de l'etab si inexistant
                if (!Directory.Exists(Etat.CheminSauvegarde))
                {
                    Directory.CreateDirectory(Etat.CheminSauvegarde);
                }

                // A derived class rejecting the data stops the save before anything is written.
                // The workbook lock is then taken, the version read if still empty, and every
                // sheet protected before SaveAs.
                if (!ControleDonneesAvantEnregistrement())
                    return false;
                //on donne la main au programme si le fichier n'est pas en mode lock
                if (!_workbook.WorkbookSet.HasLock)
                    _workbook.WorkbookSet.GetLock();

                //on en a besoin plus tard pour la sauvegarde de la base
                if (string.IsNullOrEmpty(_versionClasseurCharge))
                    _versionClasseurCharge = GetVersionClasseurTexte(_workbook);

                //On doit protéger le tout avant de sauvegarder
                ProtegeTout(_workbook, true);

                //on sauvegarde le classeur dans le repertoire de travail
                _workbook.SaveAs(Etat.CheminClasseur + ".xlsx", FileFormat.OpenXMLWorkbook);
                _workbook.FullName = "Book1";

                //On exporte les ongles des données saisies, le cas échéant
                ExporterDonneesSaisies(Etat.CheminTravailEtab + Path.DirectorySeparatorChar);

                // Removes an archive left by an interrupted save before a new one is built.
                if (File.Exists(stringNomArchive))
                {
                    File.Delete(stringNomArchive);
                }

                //on effectue une sauvegarde datée des fichiers
                if (sauvegarde)
                {
                    // One folder per save, named Sauve_yyyy-MM-dd-HH-mm-ss from local time. Two
                    // saves within the same second share a folder.
                    string repSauvegardeDate = Etat.CheminSauvegarde + "Sauve_" + DateTime.Now.Year + "-" + DateTime.Now.Month.ToString("00") + "-" + DateTime.Now.Day.ToString("00") + "-" + DateTime.Now.Hour.ToString("00") + "-" + DateTime.Now.Minute.ToString("00") + "-" + DateTime.Now.Second.ToString("00");
                    #region Sauvegarde des fichiers
                    ExporterDonneesSaisies(repSauvegardeDate + Path.DirectorySeparatorChar);
                    System.IO.File.Copy(Etat.CheminClasseur + ".xlsx", repSauvegardeDate + Path.DirectorySeparatorChar + Etat.NomFichierEtapesComptables + ".xlsx", true);
                    ParamSrv paramSrv = new ParamSrv();
                    // The current-user value is blanked while the database file is copied, so the
                    // backup holds an empty value. The finally puts the previous value back even
                    // if the copy fails.
                    string utilEnCours = paramSrv.ObtenirUtilEnCours();
                    paramSrv.EnregistrerUtilEnCours("");
                    try
                    {
                        // Copied without overwrite, so this throws if the backup folder already
                        // holds a file of that name.
                        System.IO.File.Copy(Etat.Ficher_BDD_Arcanh, repSauvegardeDate + Path.DirectorySeparatorChar + new FileInfo(Etat.Ficher_BDD_Arcanh).Name);
                    }
                    finally
                    {
                        paramSrv.EnregistrerUtilEnCours(utilEnCours);
                    }
                    // Keeps the 15 most recently created Sauve_* folders and deletes the older
                    // ones.
                    PurgerSousRepertoireAnciens(Etat.CheminSauvegarde, "Sauve_*", 15);
                    #endregion Sauvegarde des fichiers
                }

                //on crée un zip contenant le classeur Excel ainsi que les fichiers associés (XML)
                QuateviaZipNetLib zipAssemblie = new QuateviaZipNetLib()
                {
                    FolderToZip = Etat.CheminTravailEtab,
                    ZipFileName = stringNomArchive
                };
                // Zips the whole working folder: the saved workbook plus whatever
                // ExporterDonneesSaisies wrote there.
                zipAssemblie.ZipFolder();

                //on met le fichier ainsi composé dans un tableau de bytes pour enregistrement dans la base SQLite
                int n;
                FileStream fs = new FileStream(stringNomArchive, FileMode.Open, FileAccess.Read);
                // Converting the length to int throws for an archive larger than int.MaxValue
                // bytes.
                n = Convert.ToInt32(fs.Length);
                byte[] buffer = new byte[n];
                fs.Read(buffer, 0, n);
                fs.Close();

                //on crée la table si inexistant dans la base
                this.CreationTableClasseur();

                //on enregistre les buffers ainsi que les différentes infos du classeur dans la base SQLite
                FormatFichier fichier = new FormatFichier();
                fichier.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int32, Etat.Etablissement.Id));
                fichier.ChampsFormat.Add(new ChampFormat("stream", 0, 0, DbType.Binary, buffer));
                fichier.ChampsFormat.Add(new ChampFormat("Version", 0, 0, DbType.String, _versionClasseurCharge));

                // idEtab is the primary key, so this replaces the establishment's previous row.
                // Values are positional and follow the column order of CreationTableClasseur
                // (idEtab, stream, Version). VACUUM then shrinks the file after the old blob is
                // replaced.
                Etat.BaseArcanh.Insertion("insert or replace into data_stream values (@IdEtab, @stream, @Version)", fichier);

                //on réduit la taille de la base
                Etat.BaseArcanh.ExecuterRequete("VACUUM");
                // Cleared only once the blob is stored.
                Etat.ClasseurAGenerer = false;


                returnEnregistrerClasseur = true;

                // The hook's return value is not checked; the save already counts as done.
                TraitementsApresEnregistrement();
                // Writes info_onglet.txt, which ReappliquerInfosAffichageOnglet reads back.
                GenererFichierInfosOnglet();
            }
            catch (ArcanhException ex)
            {
                // ArcanhException passes through unchanged; anything else is wrapped below.
                throw ex;
            }
            catch (Exception autreEx)
            {
                throw new ArcanhException(autreEx, "Une erreur s'est produite lors de l'ouverture du classeur courant");
            }
            finally
            {
                // Runs on every exit, including the early return when the data check fails. It
                // releases the lock, removes the archive and deletes every top-level file of the
                // working folder (0 kept). After that the workbook exists only as the blob in the
                // base and in the dated backups.
                if (_workbook.WorkbookSet.HasLock)
                    _workbook.WorkbookSet.ReleaseLock();
                //on effectue systématiquement la suppression du fichier zip, utilisé pour l'enregistrement en base
                if (File.Exists(stringNomArchive))
                {
                    File.Delete(stringNomArchive);
                }
                PurgerFichiersAnciens(Etat.CheminTravailEtab, "", 0);
            }
            return returnEnregistrerClasseur;
        }
        /// <summary>
        /// Fonction permettant la création du fichier de sortie contenant les infos des onglets des fichiers
        /// </summary>
        private void GenererFichierInfosOnglet()
        {
            StreamWriter outputFile = null;
            try
            {
                // One line per sheet, e.g.
                // "Name:Feuil1;SplitColumns:2;FreezePanes:true;ActiveCell:$B$3;". Only positive
                // values and a true freeze are written, so zero or false settings are never
                // restored.
                string cheminSortieInfoOnglet = Etat.CheminFichiersEtab + "info_onglet.txt";

                if (!System.IO.Directory.Exists(Etat.CheminFichiersEtab))
                    System.IO.Directory.CreateDirectory(Etat.CheminFichiersEtab);

                if (!_workbook.WorkbookSet.HasLock)
                    _workbook.WorkbookSet.GetLock();

                // Replaced on each save and written in the system default code page.
                outputFile = new StreamWriter(cheminSortieInfoOnglet, false, Encoding.Default);

                foreach (IWorksheet feuille in _workbook.Worksheets)
                {
                    string tempLigne = "Name:" + feuille.Name + ";";

                    // Information sur les panneaux
                    tempLigne += feuille.WindowInfo.SplitColumns > 0 ? "SplitColumns:" + feuille.WindowInfo.SplitColumns + ";" : "";
                    tempLigne += feuille.WindowInfo.SplitRows > 0 ? "SplitRows:" + feuille.WindowInfo.SplitRows + ";" : "";
                    tempLigne += feuille.WindowInfo.SplitHorizontal > 0 ? "SplitHorizontal:" + feuille.WindowInfo.SplitHorizontal + ";" : "";
                    tempLigne += feuille.WindowInfo.SplitVertical > 0 ? "SplitVertical:" + feuille.WindowInfo.SplitVertical + ";" : "";
                    tempLigne += feuille.WindowInfo.FreezePanes ? "FreezePanes:true;" : "";

                    // Information sur la cellule active
                    tempLigne += feuille.WindowInfo.ActiveCell != null ? "ActiveCell:" + feuille.WindowInfo.ActiveCell.Address + ";" : "";

                    // Information sur le défilement
                    tempLigne += feuille.WindowInfo.ScrollColumn > 0 ? "ScrollColumn:" + feuille.WindowInfo.ScrollColumn + ";" : "";
                    tempLigne += feuille.WindowInfo.ScrollRow > 0 ? "ScrollRow:" + feuille.WindowInfo.ScrollRow + ";" : "";

                    outputFile.WriteLine(tempLigne);
                }

                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (_workbook.WorkbookSet.HasLock)
                    _workbook.WorkbookSet.ReleaseLock();

                if (outputFile != null)
                    outputFile.Close();
            }
        }
        /// <summary>
        /// Fonction permettant la remise en place des infos de vue 
        /// </summary>
        protected void ReappliquerInfosAffichageOnglet()
        {
            StreamReader sr = null;
            // File written by GenererFichierInfosOnglet during the last save.
            string cheminFichierInfoOnglet = Etat.CheminFichiersEtab + "info_onglet.txt";

            try
            {
                if (!_workbook.WorkbookSet.HasLock)
                    _workbook.WorkbookSet.GetLock();

                sr = new StreamReader(cheminFichierInfoOnglet, System.Text.Encoding.Default);

                string ligne = "";
                while ((ligne = sr.ReadLine()) != null)
                {
                    string[] tabInfoOnglet = ligne.Split(';');

                    // Split always returns at least one element. The trailing ';' gives an empty
                    // last entry that matches no key.
                    if (tabInfoOnglet.Length > 0)
                    {
                        string nomOnglet = tabInfoOnglet[0].Replace("Name:", "");

                        // Sheets no longer in the workbook are skipped.
                        if (_workbook.Worksheets[nomOnglet] != null)
                        {
                            for (int i = 1; i < tabInfoOnglet.Length; i++)
                            {
                                int valeur = 0;

                                // Keys are matched with Contains, tested in this order.
                                if (tabInfoOnglet[i].Contains("SplitColumns"))
                                {
                                    if (Int32.TryParse(tabInfoOnglet[i].Replace("SplitColumns:", ""), out valeur))
                                        _workbook.Worksheets[nomOnglet].WindowInfo.SplitColumns = valeur;
                                }
                                else if (tabInfoOnglet[i].Contains("SplitRows"))
                                {
                                    if (Int32.TryParse(tabInfoOnglet[i].Replace("SplitRows:", ""), out valeur))
                                        _workbook.Worksheets[nomOnglet].WindowInfo.SplitRows = valeur;
                                }
                                else if (tabInfoOnglet[i].Contains("ScrollColumn"))
                                {
                                    if (Int32.TryParse(tabInfoOnglet[i].Replace("ScrollColumn:", ""), out valeur))
                                        _workbook.Worksheets[nomOnglet].WindowInfo.ScrollColumn = valeur;
                                }
                                else if (tabInfoOnglet[i].Contains("ScrollRow"))
                                {
                                    if (Int32.TryParse(tabInfoOnglet[i].Replace("ScrollRow:", ""), out valeur))
                                        _workbook.Worksheets[nomOnglet].WindowInfo.ScrollRow = valeur;
                                }
                                else if (tabInfoOnglet[i].Contains("SplitHorizontal"))
                                {
                                    if (Int32.TryParse(tabInfoOnglet[i].Replace("SplitHorizontal:", ""), out valeur))
                                        _workbook.Worksheets[nomOnglet].WindowInfo.SplitHorizontal = valeur;
                                }
                                else if (tabInfoOnglet[i].Contains("SplitVertical"))
                                {
                                    if (Int32.TryParse(tabInfoOnglet[i].Replace("SplitVertical:", ""), out valeur))
                                        _workbook.Worksheets[nomOnglet].WindowInfo.SplitVertical = valeur;
                                }
                                else if (tabInfoOnglet[i].Contains("FreezePanes:true"))
                                {
                                    // FreezePanes is only ever set to true here; a sheet already
                                    // frozen stays frozen.
                                    _workbook.Worksheets[nomOnglet].WindowInfo.FreezePanes = true;
                                }
                                else if (tabInfoOnglet[i].Contains("ActiveCell"))
                                {
                                    // Restores the active cell by selecting the stored address.
                                    _workbook.Worksheets[nomOnglet].Cells[tabInfoOnglet[i].Replace("ActiveCell:", "")].Select();
                                }
                            }
                        }
                    }
                }

                return;
            }
            catch
            {
                // A missing file or any bad entry ends the restore without error. Settings applied
                // before the failure stay.
                return;
            }
            finally
            {
                if (_workbook.WorkbookSet.HasLock)
                    _workbook.WorkbookSet.ReleaseLock();

                if (sr != null)
                    sr.Close();
            }
        }
        /// <summary>
        /// Suppression du classeur dans la base SQLite en fonction d'un établissement (sinon pour tous les établissements)
        /// </summary>
        /// <param name="idEtab">Identifiant de l'établissement</param>
        public bool SupprimerClasseurs(long? idEtab)
        {
            bool resultatSuppressionClasseur = true;
            // A base without the table has nothing to delete, and that counts as success.
            if (Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.VerificationTableExist("DATA_STREAM") == false) return true;
            // null deletes the saved workbooks of every establishment.
            if (!idEtab.HasValue)
            {
                resultatSuppressionClasseur = Etat.BaseArcanh.ExecuterRequete("DELETE FROM DATA_STREAM");
            }
            else
            {
                string requete = "DELETE FROM DATA_STREAM WHERE IdEtab=" + idEtab;
                resultatSuppressionClasseur = Etat.BaseArcanh.ExecuterRequete(requete);
            }

            return resultatSuppressionClasseur;
        }
        /// <summary>
        /// Préparation du classeur MODELE pour génération
        /// </summary>
        /// <returns>Le classeur pour la génération</returns>
        public IWorkbook ChargerClasseurPourGeneration()
        {
            string nomCheminDeTravailPourGen = "";
            try
            {
                // Needs a current establishment. Its saved data is unzipped into the working
                // folder before the model is opened.
                if (Etat.Etablissement == null)
                {
                    throw new Exception("Pas d'établissement courant");
                }
                //on extrait les données saisies précédenment
                ObtenirDonneesClasseurDepuisBase();

                _workbook = OuvrirClasseurModele();

                // The version comes from the freshly opened model, not from the saved data.
                _versionClasseurCharge = GetVersionClasseurTexte(_workbook);

                return _workbook;
            }
            catch (ArcanhException ex)
            {
                throw ex;
            }
            catch (Exception autreEx)
            {
                throw new ArcanhException(autreEx, "Une erreur s'est produite lors de l'ouverture du classeur courant");
            }
            finally
            {
                //on supprime le fichier zip correspondant à l'extratction depuis la base SQLite
                if (File.Exists(nomCheminDeTravailPourGen))
                {
                    try
                    {
                        File.Delete(nomCheminDeTravailPourGen);
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Fonction qui ouvre le classeur modèle utilisé pour la génération d'un nouveau classeur
        /// </summary>
        /// <returns>Le classeur ouvert</returns>
        public static IWorkbook OuvrirClasseurModele()
        {
            string cheminClasseurModele = "";
            try
            {
                // The copy is written under the local application data folder plus the
                // REP_DATA_LOGICIEL setting. The finally block deletes it once loaded.
                string repTravail = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + ConfigurationManager.AppSettings["REP_DATA_LOGICIEL"];

                if (!System.IO.Directory.Exists(repTravail))
                    System.IO.Directory.CreateDirectory(repTravail);

                // When its file exists, an imported temporary model is opened from its own
                // location and no copy is made.
                cheminClasseurModele = repTravail + Etat.NomFichierEtapesComptables;

                // Cas du classeur modèle surchargé
                if (Etat.FichierModeleSurcharge != null && File.Exists(Etat.FichierModeleSurcharge.FullName))
                    return OuvrirClasseur(Etat.FichierModeleSurcharge.FullName);//on utilise pour la génération le classeur modèle temporaire                

                // The shipped model is never opened in place; only the copy has its first bytes
                // rewritten.
                File.Copy(CheminModele, cheminClasseurModele, true);

                CrypteDecrypteClasseur(cheminClasseurModele, false);

                IWorkbook workbookModele = OuvrirClasseur(cheminClasseurModele);
                // The version check runs only with a debugger attached. Otherwise a model with
                // another version is accepted.
                if (System.Diagnostics.Debugger.IsAttached && GetVersionClasseurTexte(workbookModele) != Etat.VersionProduit)
                {
                    throw new ArcanhException("Attention ! Le classeur modèle n'a pas la bonne version", "Message QUATEVIA");
                }
                return workbookModele;
            }
            catch (Exception e)
            {
                // Every failure, including the version ArcanhException, comes out as a plain
                // Exception with the original as inner exception.
                throw new Exception("Une erreur s'est produite lors de l'ouverture du classeur Modèle", e);
            }
            finally
            {
                if (File.Exists(cheminClasseurModele))
                {
                    try
                    {
                        File.Delete(cheminClasseurModele);
                    }
                    catch { }
                }
            }
        }
        public static IWorkbook PreparerModele(string fichierClasseurModele, bool importModeleTemporaire)
        {
            // The prepared model gets the product version and, when importModeleTemporaire is
            // true, the model marker text.
            IWorkbook workbook = OuvrirClasseur(fichierClasseurModele);

            SetVersionClasseur(workbook, Etat.VersionProduit, importModeleTemporaire);

            foreach (IWorksheet sheet in workbook.Worksheets)
            {
                // Resets filter, freeze, split, scroll and zoom on every sheet and selects the
                // cell at zero-based row 1, column 13.
                sheet.AutoFilterMode = false;
                sheet.WindowInfo.FreezePanes = false;
                sheet.WindowInfo.SplitColumns = 0;
                sheet.WindowInfo.SplitRows = 0;
                PositionneAuto(sheet, 1, 13);
                sheet.WindowInfo.ScrollRow = 0;
                sheet.WindowInfo.ScrollColumn = 0;
                sheet.WindowInfo.Zoom = 100;
            }

            // Clears the cache so WorkbookModele reloads the model on next access.
            _workbookModele = null;

            return workbook;
        }
        /// <summary>
        /// Fonction d'ouverture du classeur donné en parametre. Le classeur sera en lecture seule
        /// </summary>
        /// <param name="cheminClasseur">Chemin du classeur</param>
        /// <returns>Le classeur ouvert</returns>
        public static IWorkbook OuvrirClasseur(string cheminClasseur)
        {
            try
            {
                // Checked first so the error message names the missing file.
                if (!File.Exists(cheminClasseur))
                {
                    throw new Exception("Le classeur '" + cheminClasseur + "' est introuvable !");
                }

                // French culture with ',' as decimal separator for both numbers and percentages,
                // used to read and display the workbook.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("fr-FR");
                ci.NumberFormat.NumberDecimalSeparator = ",";
                ci.NumberFormat.PercentDecimalSeparator = ",";

                Factory.GetWorkbookSet(ci);

                // Rewrites the first two bytes of the file before loading, so the file must be
                // writable. This also applies to an imported temporary model.
                CrypteDecrypteClasseur(cheminClasseur, false);

                return Factory.GetWorkbook(cheminClasseur, ci);
            }
            catch (Exception e)
            {
                throw new Exception("Une erreur s'est produite lors de l'ouverture du classeur '" + Path.GetFileName(cheminClasseur) + "' !" + "\n" + e.Message, e);
            }
        }
        /// <summary>
        /// Fonction qui récupère les données saisies dans un stream binaire, pour les stocker dans un environnement temporaire
        /// </summary>
        /// <returns>True si des données ont été trouvées en base</returns>
        private bool ObtenirDonneesClasseurDepuisBase()
        {
            try
            {
                //on supprime les fichiers de travail si existants
                if (Directory.Exists(Etat.CheminTravailEtab))
                {
                    // Deletes top-level files from a previous load so that only the freshly
                    // extracted data is present.
                    PurgerFichiersAnciens(Etat.CheminTravailEtab, "", 0);
                }
                else
                {
                    Directory.CreateDirectory(Etat.CheminTravailEtab);
                }

                //on cree la table si inexistant
                this.CreationTableClasseur();

                //on extrait le buffer de la base
                string requete = "SELECT stream FROM DATA_STREAM WHERE IdEtab=" + Etat.Etablissement.Id;
                byte[] buffer = new byte[] { };
                // No row for the establishment gives null: nothing is extracted and false is
                // returned.
                object bufferObject = Etat.BaseArcanh.SelectionScalar(requete);
                if (bufferObject != null)
                {
                    buffer = (byte[])bufferObject;
                    int taille = buffer.Length;

                    //on supprime le zip si il existe déja
                    if (File.Exists(Etat.CheminClasseur + ".zip"))
                    {
                        // Removes an earlier archive before the blob is written to the same path.
                        File.Delete(Etat.CheminClasseur + ".zip");
                    }

                    //on ecrit le zip dans le repertoire de travail
                    FileStream fs = new FileStream(Etat.CheminClasseur + ".zip", FileMode.Create, FileAccess.Write);
                    fs.Write(buffer, 0, taille);
                    fs.Close();

                    //on unzip le fichier
                    QuateviaZipNetLib zipAssemblie = new QuateviaZipNetLib()
                    {
                        ZipFileName = Etat.CheminClasseur + ".zip",
                        OutputFolder = Etat.CheminTravailEtab
                    };
                    // The archive itself stays on disk after extraction.
                    zipAssemblie.Unzip();

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirClasseurDepuisBase");
            }
        }
        /// <summary>
        /// Creation de la table recevant les streams des fichiers Excel
        /// </summary>
        private void CreationTableClasseur()
        {
            try
            {
                // IF NOT EXISTS makes this a no-op once the table exists. With idEtab as INTEGER
                // PRIMARY KEY, each establishment has at most one workbook.
                Etat.BaseArcanh.ExecuterRequete("CREATE TABLE IF NOT EXISTS main.DATA_STREAM (idEtab INTEGER PRIMARY KEY, stream BLOB, Version VARCHAR(20))");
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTableClasseur");
            }
        }
        /// <summary>
        /// Verifier l'existance d'un fichier pour un établissement passé en parmètre
        /// </summary>
        /// <param name="idEtab">Identifiant de l'établissement</param>
        /// <returns>True si le fichier est présent</returns>
        public bool ClasseurExist(long idEtab)
        {
            int retour = 0;

            try
            {
                // Unlike ObtenirVersionClasseur, this does not create the table.
                if (Etat.BaseArcanh.VerificationTableExist("DATA_STREAM") == false) return false;
                string requete = "SELECT count(*) FROM DATA_STREAM WHERE IdEtab=" + idEtab;
                retour = Etat.BaseArcanh.SelectionCount(requete);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ClasseurExist");
            }

            return retour > 0;
        }
        /// <summary>
        /// Recuperer le numero de version en cours d'un classeur en base de donnée
        /// </summary>
        public string ObtenirVersionClasseur(long idEtab)
        {
            try
            {
                this.CreationTableClasseur();

                string retour = "";
                List<List<object>> tableVersion = Etat.BaseArcanh.Selection("SELECT Version from DATA_STREAM where idEtab=" + idEtab);
                if (tableVersion != null && tableVersion.Count > 0)
                {
                    // Convert.ToString gives "" for a NULL version.
                    retour = Convert.ToString(tableVersion[0][0]);
                }
                return retour;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirVersionClasseur");
            }
        }
        /// <summary>
        /// Section et set de la version en dur dans le classeur en fonction du type de cellule d'affichage
        /// </summary>
        public static void SetVersionClasseur(IWorkbook classeur, string versionMaj, bool importModeleTemporaire)
        {
            // Writes "Version " + versionMaj; GetVersionClasseurTexte removes that prefix when
            // reading it back.
            if (Etat.TypeLogicel == Quatevia.ArcanhBase.Domaine.Etat.EnumTypeLogicel.ENC)
            {
                ((IWorksheet)classeur.Sheets[CELLULE_VERSION_ENC.Split(':')[0]]).Cells[CELLULE_VERSION_ENC.Split(':')[1]].Value = "Version " + versionMaj;
                if (importModeleTemporaire)
                    ((IWorksheet)classeur.Sheets[CELLULE_INTEG_MODELE_ENC.Split(':')[0]]).Cells[CELLULE_INTEG_MODELE_ENC.Split(':')[1]].Value = "Version MODELE QUATEVIA";
            }
            else
            {
                ((IWorksheet)classeur.Sheets[CELLULE_VERSION_RTC.Split(':')[0]]).Cells[CELLULE_VERSION_RTC.Split(':')[1]].Value = "Version " + versionMaj;
                if (importModeleTemporaire)
                    ((IWorksheet)classeur.Sheets[CELLULE_INTEG_MODELE_RTC.Split(':')[0]]).Cells[CELLULE_INTEG_MODELE_RTC.Split(':')[1]].Value = "Version MODELE QUATEVIA";
            }
        }
        /// <summary>
        /// Lecture de la version en dur dans le classeur en fonction du type de cellule d'affichage
        /// </summary>
        public static string GetVersionClasseurTexte(IWorkbook classeur)
        {
            // Returns "" when the sheet or cell is missing or empty, because any exception is
            // swallowed.
            string versionClasseur = "";
            try
            {
                if (Etat.TypeLogicel == Quatevia.ArcanhBase.Domaine.Etat.EnumTypeLogicel.ENC)
                    versionClasseur = ((IWorksheet)classeur.Sheets[CELLULE_VERSION_ENC.Split(':')[0]]).Cells[CELLULE_VERSION_ENC.Split(':')[1]].Value.ToString().Replace("Version ", "");
                else
                    versionClasseur = ((IWorksheet)classeur.Sheets[CELLULE_VERSION_RTC.Split(':')[0]]).Cells[CELLULE_VERSION_RTC.Split(':')[1]].Value.ToString().Replace("Version ", "");
            }
            catch { }
            return versionClasseur;
        }
        /// <summary>
        /// Fonction permettant de crypter ou decrypter un classeur Excel pour le protéger
        /// </summary>
        /// <param name="fichier">Chemin du classeur</param>
        /// <param name="crypter">Objectif de l'opération</param>
        public static void CrypteDecrypteClasseur(string fichier, bool crypter)
        {
            // Only the first two bytes are overwritten in place; the length and the rest of the
            // file are unchanged. Each mode writes its own fixed pair, and the false pair is the
            // one applied before every load.
            byte[] cryptageByte;

            //byte pour cypter un classeur Excel
            if (crypter)
                cryptageByte = new byte[] { 0x00, 0x00 };
            else //byte pour decrypter un classeur Excel
                cryptageByte = new byte[] { 0x50, 0x4B };

            FileStream fs = new FileStream(fichier, FileMode.Open);
            fs.Seek(0, SeekOrigin.Begin);

            for (int i = 0; i < cryptageByte.GetLength(0); i++)
                fs.WriteByte(cryptageByte[i]);

            fs.Close();
        }
        /// <summary>
        /// Fonction qui protège ou déprotège l'intégralité du classeur
        /// </summary>
        /// <param name="workBook">Workbook utilisé</param>
        /// <param name="protection">True pour protéger, false pour déprotéger</param>
        public void ProtegeTout(IWorkbook workBook, bool protection)
        {
            // State is changed only where it differs, so sheets already in the target state are
            // neither protected nor unprotected again. Every sheet uses the same password.
            if (workBook.ProtectStructure != protection)
                workBook.ProtectStructure = protection;

            foreach (IWorksheet iws in workBook.Worksheets)
            {
                if (iws.ProtectContents != protection)
                {
                    if (protection)
                        iws.Protect(MDP_CLASSEUR);
                    else
                        iws.Unprotect(MDP_CLASSEUR);
                }
            }
        }

        /// <summary>
        /// Suppression des données saisissables
        /// </summary>
        /// <param name="cellules">Parmis une liste de cellule</param>
        protected bool SupprimerDonneesSaisisables(IRange cellules)
        {
            try
            {
                // A null range changes nothing and still returns true.
                if (cellules != null)
                {
                    foreach (IRange c in cellules)
                    {
                        //si la cellule est dèverrouillée on reprend l'original du modèle
                        if (!c.Locked)
                        {
                            // Needs a model sheet of the same name. The model's formula or
                            // constant at the same address replaces the unlocked cell.
                            IRange cModele = ((IWorksheet)WorkbookModele.Sheets[c.Worksheet.Name]).Cells[c.Address];
                            c.Formula = cModele.Formula;
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerDonneesSaisisables");
            }
            return true;
        }
        /// <summary>
        /// Controle de la validité des cellules à l'affichage
        /// </summary>
        protected bool ControlerDonneesSaisisables(FeuilleARC feuille, IRange range)
        {
            // Hidden and very hidden sheets are not checked.
            if (range.Worksheet.Visible != SheetVisibility.Visible) return true;
            double resultatConversion = 0;
            foreach (IRange c in range)
            {
                resultatConversion = 0;
                // Only filled, unlocked, non-date cells are checked; locked cells may hold
                // anything.
                if (c.Value != null && !c.Locked && c.NumberFormatType != NumberFormatType.Date)
                {

                    // Parsed with the current thread culture. The first failing cell is selected
                    // so the user lands on it, and the exception stops the whole check.
                    if (!Double.TryParse(c.Value.ToString(), out resultatConversion))
                    {
                        (c.Worksheet).Select();
                        c.Select();
                        throw new ArcanhInfoException("La cellule '" + c.Address.Replace("$", "") + "' de l'onglet '" + c.Worksheet.Name + "' doit être au format numérique.\n Veuillez la corriger dans le classeur afin de continuer le traitement.", "Saisie incorrecte");
                    }

                    // Negatives are refused only when the sheet sets MontantNegatifInterdit. A
                    // typed constant containing a space that parsed is then written back as the
                    // number.
                    if (feuille.MontantNegatifInterdit && resultatConversion < 0)
                    {
                        (c.Worksheet).Select();
                        c.Select();
                        throw new ArcanhInfoException("La cellule '" + c.Address.Replace("$", "") + "' de l'onglet '" + c.Worksheet.Name + "' ne doit pas être négative.\n Veuillez la corriger dans le classeur afin de continuer le traitement.", "Saisie incorrecte");
                    }

                    // Controle si la CELLULE en cours contient une FORMULE ?
                    if (!c.Formula.StartsWith("=") && c.Entry.Contains(" "))
                    {
                        // On rend disponible immédiatement le résultat du contrôle de saisie
                        c.Value = resultatConversion;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Gestion du masquage des lignes\
        /// </summary>
        protected void GererMasquageLigneChampStatut(FeuilleARC feuilleARC)
        {
            try
            {
                IWorksheet sheetModele = WorkbookModele.Sheets[feuilleARC.Nom] as IWorksheet;

                // Zero-based status columns: 2 MCO, 3 SSR, 4 HAD, 5 public, 6 private. Rows from 5
                // up to TabLigneFin + 24 are scanned.
                int idxColMCO = 2;
                int idxColSSR = 3;
                int idxColHAD = 4;
                int idxColPub = 5;
                int idxColPriv = 6;
                for (int i = 5; i < feuilleARC.TabLigneFin + 25; i++)
                {
                    bool metAvoirDesChampsStatutDansLaFeuille = false;
                    //on parcours les zones de statut pour savoir si elles sont présentes dans la ligne de la feuille actuelle
                    foreach (IRange doitContenirUneValeStatut in feuilleARC.Sheet.Cells[i, idxColMCO, i, idxColPriv])
                        if (doitContenirUneValeStatut.Text == "0")
                            metAvoirDesChampsStatutDansLaFeuille = true;
                    // A row is handled only when at least one of its five status cells displays
                    // "0". Other rows are left as they are.
                    if (metAvoirDesChampsStatutDansLaFeuille)
                    {
                        bool masquerLigneStatut = false;
                        //si tous contiennent un statut à = 0 alors on masque la ligne en question
                        if (feuilleARC.Sheet.Cells[i, idxColPub].Text == "0" || feuilleARC.Sheet.Cells[i, idxColPriv].Text == "0")
                        {
                            // A "0" in the column of the establishment's own sector, public or
                            // private, hides the row outright.
                            if (Etat.Etablissement.EtablissementPublic && feuilleARC.Sheet.Cells[i, idxColPub].Text == "0" ||
                                !Etat.Etablissement.EtablissementPublic && feuilleARC.Sheet.Cells[i, idxColPriv].Text == "0")
                            {
                                masquerLigneStatut = true;
                            }
                        }
                        if (!masquerLigneStatut)
                        {
                            // An activity counts as off when the establishment lacks it (flag not
                            // true, null included) or the row shows "0" for it. The row is hidden
                            // only if MCO, SSR and HAD are all off. Example: an establishment with
                            // only MCO and a row whose MCO cell is "0" has all three off, so the
                            // row is hidden.
                            bool desactiverMCO = Etat.Etablissement.EncMCO != true ? true : false;
                            if (Etat.Etablissement.EncMCO == true && feuilleARC.Sheet.Cells[i, idxColMCO].Text == "0")
                                desactiverMCO = true;
                            bool desactiverSSR = Etat.Etablissement.EncSSR != true ? true : false;
                            if (Etat.Etablissement.EncSSR == true && feuilleARC.Sheet.Cells[i, idxColSSR].Text == "0")
                                desactiverSSR = true;
                            bool desactiverHAD = Etat.Etablissement.EncHAD != true ? true : false;
                            if (Etat.Etablissement.EncHAD == true && feuilleARC.Sheet.Cells[i, idxColHAD].Text == "0")
                                desactiverHAD = true;
                            masquerLigneStatut = desactiverMCO && desactiverSSR && desactiverHAD; //si tous contiennent un statut à = 0 alors on masque la ligne en question
                        }

                        // One row at a time: start and end are the same.
                        int iNumLigneFin = i;
                        if (masquerLigneStatut) //on masque la ligne
                        {
                            // A row that was visible, or whose column 0 contains "MASQUER", is
                            // first reset from the model, so its contents do not stay on a hidden
                            // row.
                            if (!feuilleARC.Sheet.Range[i, feuilleARC.TabColDeb, iNumLigneFin, feuilleARC.TabColFin].EntireRow.Hidden || feuilleARC.Sheet.Range[i, 0].Text.ToUpper().Contains("MASQUER"))
                            {
                                CopieTout(sheetModele.Range[i, feuilleARC.TabColDeb, iNumLigneFin, feuilleARC.TabColFin], feuilleARC.Sheet.Range[i, feuilleARC.TabColDeb, iNumLigneFin, feuilleARC.TabColFin]);
                                MasquerLignes(feuilleARC.Sheet, i, iNumLigneFin);
                            }
                            else
                                MasquerLignes(feuilleARC.Sheet, i, iNumLigneFin);
                        }
                        else if (feuilleARC.Sheet.Range[i, 0, iNumLigneFin, feuilleARC.TabColFin].EntireRow.Hidden && !feuilleARC.Sheet.Range[i, 0].Text.ToUpper().Contains("MASQUER"))
                        {
                            //on demasque la ligne en copiant le model (bug appliqué plusieurs fois le masquage)
                            CopieModeleLigne(sheetModele.Range[i, feuilleARC.TabColDeb, iNumLigneFin, feuilleARC.TabColFin], feuilleARC.Sheet.Range[i, feuilleARC.TabColDeb, iNumLigneFin, feuilleARC.TabColFin]);
                            // A hidden row without the MASQUER marker that should now show is
                            // reset from the model (formats and locked formulas) before it is
                            // unhidden.
                            DemasquerLignes(feuilleARC.Sheet, i, iNumLigneFin);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "GererMasquageLigneChampStatut");
            }
        }

        /// <summary>
        /// Gestion du masquage de lignes
        /// </summary>
        /// <param name="feuille">Feuille contenant les lignes</param>
        /// <param name="iNumLigneDeb">Ligne Debut</param>
        /// <param name="iNumLigneFin">Ligne Fin</param>
        /// <param name="effacerZone">Effacer la zone</param>
        public static void MasquerLignes(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin, bool effacerZone)
        {
            // With effacerZone, only column 0 of those rows is cleared; the entire rows are locked
            // and hidden.
            IRange plage = feuille.Range[iNumLigneDeb, 0, iNumLigneFin, 0];
            if (effacerZone)
            {
                plage.ClearContents();
            }

            plage.EntireRow.Locked = true;
            plage.EntireRow.Hidden = true;
        }
        /// <summary>
        /// Gestion du masquage de lignes
        /// </summary>
        /// <param name="feuille">Feuille contenant les lignes</param>
        /// <param name="iNumLigneDeb">Ligne Debut</param>
        /// <param name="iNumLigneFin">Ligne Fin</param>
        public static void MasquerLignes(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin)
        {
            ClasseurBaseSrv.MasquerLignes(feuille, iNumLigneDeb, iNumLigneFin, false);
        }
        /// <summary>
        /// démasquer les lignes
        /// </summary>
        public static void DemasquerLignes(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin)
        {
            // Unhiding does not unlock the rows that MasquerLignes locked.
            IRange plage = feuille.Range[iNumLigneDeb, 0, iNumLigneFin, 0];
            plage.EntireRow.Hidden = false;
        }
        /// <summary>
        /// Masquer les colonnes
        /// </summary>
        /// <param name="feuille">Feuille contenant les colonnes à masquer</param>
        /// <param name="iNumColonneDeb">Colonne debut</param>
        /// <param name="iNumColonneFin">Colonne fin</param>
        /// <param name="effacerZone">L'utilisateur autorise la supression de la zone</param>
        public static void MasquerColonnes(IWorksheet feuille, int iNumColonneDeb, int iNumColonneFin, bool effacerZone)
        {
            try
            {
                // Only row 0 of those columns is cleared and locked as a range; the entire columns
                // are then hidden and locked.
                IRange plage = feuille.Range[0, iNumColonneDeb, 0, iNumColonneFin];

                if (effacerZone)
                {
                    plage.ClearContents();
                }

                plage.Locked = true;

                plage.EntireColumn.Hidden = true;
                plage.EntireColumn.Locked = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Masquer les colonnes
        /// </summary>
        /// <param name="feuille">Feuille contenant les colonnes à masquer</param>
        /// <param name="iNumColonneDeb">Colonne debut</param>
        /// <param name="iNumColonneFin">Colonne fin</param>
        public static void MasquerColonnes(IWorksheet feuille, int iNumColonneDeb, int iNumColonneFin)
        {
            ClasseurBaseSrv.MasquerColonnes(feuille, iNumColonneDeb, iNumColonneFin, false);
        }
        /// <summary>
        /// démasquer les colonnes
        /// </summary>
        /// <param name="feuille">Feuille contenant les colonnes</param>
        /// <param name="iNumColonneDeb">Premiere colonne</param>
        /// <param name="iNumColonneFin">Derniere colonne</param>
        public static void DemasquerColonnes(IWorksheet feuille, int iNumColonneDeb, int iNumColonneFin)
        {
            IRange plage = feuille.Range[0, iNumColonneDeb, 0, iNumColonneFin];
            // The columns stay locked.
            plage.EntireColumn.Hidden = false;
        }
        /// <summary>
        /// Suppression du contenu de la zone 
        /// </summary>
        /// <param name="feuille">Feuille concernée</param>
        /// <param name="iNumLigneDeb">Ligne de départ</param>
        /// <param name="iNumLigneFin">Ligne de fin</param>
        /// <param name="iNumColonneDeb">Colonne de départ</param>
        /// <param name="iNumColonneFin">Colonne de fin</param>
        public static void EffaceZone(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin, int iNumColonneDeb, int iNumColonneFin)
        {
            feuille.Range[iNumLigneDeb, iNumColonneDeb, iNumLigneFin, iNumColonneFin].ClearContents();
        }
        /// <summary>
        /// Suppression du contenu de la zone saisissable passé en paramètre
        /// </summary>
        /// <param name="feuille">Feuille concernée</param>
        /// <param name="iNumLigneDeb">Ligne de départ</param>
        /// <param name="iNumLigneFin">Ligne de fin</param>
        /// <param name="iNumColonneDeb">Colonne de départ</param>
        /// <param name="iNumColonneFin">Colonne de fin</param>
        public void EffaceZoneSaississable(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin, int iNumColonneDeb, int iNumColonneFin)
        {
            // Editability comes from the model's Locked flags, not from the target sheet. The
            // model must have a sheet of the same name.
            IRange plageZone = ((IWorksheet)WorkbookModele.Sheets[feuille.Name]).Range[iNumLigneDeb, iNumColonneDeb, iNumLigneFin, iNumColonneFin];
            foreach (IRange rangeSheetModele in plageZone)
            {
                if (!rangeSheetModele.Locked)
                {
                    // Merged cells are emptied by assigning "" instead of ClearContents.
                    if (!rangeSheetModele.MergeCells)
                    {
                        feuille.Cells[rangeSheetModele.Row, rangeSheetModele.Column].ClearContents();
                    }
                    else
                    {
                        feuille.Cells[rangeSheetModele.Row, rangeSheetModele.Column].Value = "";
                    }
                }
            }
        }
        /// <summary>
        /// Suppression du contenu de la zone saisissable passée en paramètre
        /// </summary>
        /// <param name="feuille">Feuille concernée</param>
        /// <param name="iNumLigneDeb">Ligne de départ</param>
        /// <param name="iNumLigneFin">Ligne de fin</param>
        /// <param name="iNumColonneDeb">Colonne de départ</param>
        /// <param name="iNumColonneFin">Colonne de fin</param>
        public static void EffaceZoneSansFormule(IWorksheet feuille, int iNumLigneDeb, int iNumLigneFin, int iNumColonneDeb, int iNumColonneFin)
        {
            IRange plageZone = feuille.Range[iNumLigneDeb, iNumColonneDeb, iNumLigneFin, iNumColonneFin];
            foreach (IRange rangeSheet in plageZone)
            {
                // Cells holding a formula keep it; constants are cleared.
                if (!rangeSheet.Formula.StartsWith("="))
                {
                    rangeSheet.ClearContents();
                }
            }
        }
        /// <summary>
        /// Copie de la mise en forme des cellules en conservant les formules
        /// </summary>
        /// <param name="r1">Cellule de départ</param>
        /// <param name="r2">Cellule d'arrivée</param>
        public static void CopieFormats(IRange r1, IRange r2)
        {
            // Formats only; destination values and formulas stay.
            r1.Copy(r2, PasteType.Formats, PasteOperation.None, false, false);
        }
        /// <summary>
        /// Copier les valeurs ET les formats de cellules
        /// </summary>
        /// <param name="r1">Cellule de départ</param>
        /// <param name="r2">Cellule d'arrivée</param>
        public static void CopieTout(IRange r1, IRange r2)
        {
            // Values, formulas and formats.
            r1.Copy(r2, PasteType.All, PasteOperation.None, false, false);
        }
        /// <summary>
        /// Copier les valeurs ET les formats de cellules
        /// </summary>
        /// <param name="nomFeuille">Nom de la feuille</param>
        /// <param name="plage">Adresse de la plage</param>
        /// <param name="classeurSource">Classeur de départ</param>
        /// <param name="classeurDest">Classeur d'arrivée</param>
        public static void CopieTout(string nomFeuille, string plage, IWorkbook classeurSource, IWorkbook classeurDest)
        {
            CopieTout(((IWorksheet)classeurSource.Sheets[nomFeuille]).Cells[plage], ((IWorksheet)classeurDest.Sheets[nomFeuille]).Cells[plage]);
        }
        /// <summary>
        /// Copie du modele en conservant les formules
        /// </summary>
        /// <param name="r1Model">Plage du modele</param>
        /// <param name="r2Dest">Plage de la destination</param>
        public static void CopieModeleColonne(IRange r1Model, IRange r2Dest)
        {
            string cellule = "";
            try
            {
                // Formats first, then the formulas of locked model cells with a non-empty formula,
                // written only where the destination differs. R1C1 keeps references relative to
                // the new position. The destination is indexed in column 0 at model row minus
                // destination first row, so both ranges must start on the same row. Example: model
                // rows 10..20 onto destination rows 10..20 sends model row 12 to index 2, i.e. row
                // 12.
                r1Model.Copy(r2Dest, PasteType.Formats, PasteOperation.None, false, false);
                int destRowInit = r2Dest[0, 0].Row;
                foreach (IRange cellModele in r1Model)
                {
                    cellule = cellModele.Address;
                    if (cellModele.Locked && cellModele.FormulaR1C1 != "" && r2Dest.Cells[cellModele.Cells.Row - destRowInit, 0].FormulaR1C1 != cellModele.FormulaR1C1)
                        r2Dest.Cells[cellModele.Cells.Row - destRowInit, 0].FormulaR1C1 = cellModele.FormulaR1C1;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex + "Cellule : " + cellule, "CopieModele");
            }
        }
        /// <summary>
        /// Copie du modele en conservant les formules
        /// </summary>
        /// <param name="r1Model">Plage du modele</param>
        /// <param name="r2Dest">Plage de la destination</param>
        public static void CopieModeleLigne(IRange r1Model, IRange r2Dest)
        {
            string cellule = "";
            try
            {
                r1Model.Copy(r2Dest, PasteType.Formats, PasteOperation.None, false, false);
                int destRowInit = r2Dest[0, 0].Row;
                foreach (IRange cellModele in r1Model)
                {
                    cellule = cellModele.Address;
                    // Same rule, except the formula goes to the same address on the destination's
                    // sheet, so the destination must cover the model's addresses.
                    if (cellModele.Locked && cellModele.FormulaR1C1 != "" && r2Dest.Worksheet.Cells[cellule].FormulaR1C1 != cellModele.FormulaR1C1)
                        r2Dest.Worksheet.Cells[cellule].FormulaR1C1 = cellModele.FormulaR1C1;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex + "Cellule : " + cellule, "CopieModele");
            }
        }
        /// <summary>
        /// Positionner à la cellule mise en parametre
        /// </summary>
        public static void PositionneAuto(IWorksheet feuille, int ligne, int colonne)
        {
            // Selects the sheet, then the cell at the zero-based row and column.
            feuille.Select();
            feuille.Cells[ligne, colonne].Select();
        }
        /// <summary>
        /// Calcul de la plage comprise entre deux cellules
        /// </summary>
        public static IRange CalculerPlage(IWorksheet feuille, string cell1, string cell2)
        {
            try
            {
                return feuille.Cells[feuille.Cells[cell1].Row, feuille.Cells[cell1].Column, feuille.Cells[cell2].Row, feuille.Cells[cell2].Column];
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ClasseurBaseSrv.CalculerPlage");
            }
        }
        /// <summary>
        /// Fonction qui répertorie le numéro des colonnes dans une Dictionary en fonction du code saisi (code SA)
        /// </summary>
        /// <param name="feuilleArc">Feuille concernée</param>
        public static Dictionary<string, int> RepertorierColonnes(FeuilleARC feuilleArc)
        {
            Dictionary<string, int> liste = ClasseurBaseSrv.RepertorierColonnes(feuilleArc.Sheet, feuilleArc.LigneCodeSA,
                                                                                feuilleArc.TabColDeb, feuilleArc.TabColFin, null);
            // The second code row only adds codes missing from the main code row, so the first
            // column found wins.
            if (feuilleArc.LigneCodeSortie2_ENC > 0)
            {
                ClasseurBaseSrv.RepertorierColonnes(feuilleArc.Sheet, feuilleArc.LigneCodeSortie2_ENC,
                                                                                  feuilleArc.TabColDeb, feuilleArc.TabColFin, liste);
            }

            return liste;
        }
        /// <summary>
        /// Fonction qui répertorie le numéro des colonnes dans une Dictionary en fonction du code saisi (code SA)
        /// </summary>
        /// <param name="debut">Colonne de début</param>
        /// <param name="fin">Colonne de fin</param>
        private static Dictionary<string, int> RepertorierColonnes(IWorksheet feuille, int ligne, int debut, int fin,
                                                                   Dictionary<string, int> liste)
        {
            // Fills and returns the caller's dictionary when one is given, a new one otherwise.
            Dictionary<string, int> _liste = liste == null ? new Dictionary<string, int>() : liste;

            for (int numCol = debut; numCol <= fin; numCol++)
            {
                string libelle = feuille.Cells[ligne, numCol].Text.Trim().ToUpper();
                // Labels are trimmed and upper-cased. Empty labels, repeats (the first column is
                // kept) and labels containing Ú or Ø are skipped.
                if (!libelle.Equals(string.Empty) && !_liste.ContainsKey(libelle) && !libelle.Contains("Ú") && !libelle.Contains("Ø"))
                    _liste.Add(libelle, numCol);
            }
            return _liste;
        }
        /// <summary>
        /// Fonction qui répertorie le numéro des lignes dans une Dictionary en fonction du libellé SA
        /// </summary>
        /// <param name="debut">Ligne de début</param>
        /// <param name="fin">Ligne de fin</param>
        /// <param name="liste">Dictionary ou ajouter les lignes</param>
        public static Dictionary<string, int> RepertorierLignes(IWorksheet feuille, int colonne, int debut, int fin, Dictionary<string, int> liste)
        {
            return ClasseurBaseSrv.RepertorierLignes(feuille, colonne, debut, fin, liste, true);
        }
        /// <summary>
        /// Fonction qui répertorie le numéro des lignes dans une Dictionary en fonction du libellé SA
        /// </summary>
        /// <param name="debut">Ligne de début</param>
        /// <param name="fin">Ligne de fin</param>
        /// <param name="liste">Dictionary ou ajouter les lignes</param>
        public static Dictionary<string, int> RepertorierLignes(IWorksheet feuille, int colonne, int debut, int fin, Dictionary<string, int> liste, bool gererPlus)
        {
            // Fills and returns the caller's dictionary when one is given, a new one otherwise.
            Dictionary<string, int> _liste = liste == null ? new Dictionary<string, int>() : liste;

            for (int numLigne = debut; numLigne <= fin; numLigne++)
            {
                string libelle = string.Empty;

                IRange cell = feuille.Cells[numLigne, colonne].MergeArea; //permet de prendre le texte qui correspond à la premiere cellule de toute la zone fusionnée pour eviter d'inverser les lignes ...
                object[,] va = cell.Value as object[,];

                // A single cell has a non-array Value, so its Text is used.
                if (va == null)
                {
                    libelle = cell.Text.Trim().ToUpper();
                }
                else
                {
                    int xBound = va.GetUpperBound(0);
                    int yBound = va.GetUpperBound(1);

                    // seule la première valeur de la zone fusionnée est prise en compte
                    if (va.GetLowerBound(0) <= xBound && va.GetLowerBound(1) <= yBound)
                    {
                        object valeur = va[va.GetLowerBound(0), va.GetLowerBound(1)];
                        if (valeur != null && !valeur.ToString().Equals(string.Empty))
                            libelle = valeur.ToString().Trim().ToUpper();
                    }
                }

                // With gererPlus, "A + B" also maps "A" and "B" to the same row. These parts are
                // not put through the Ú/Ø exclusion applied to whole labels.
                if (gererPlus && libelle.Contains("+"))
                {
                    string[] libellesPlus = libelle.Split('+');
                    for (int i = 0; i < libellesPlus.Length; i++)
                    {
                        string libellePlus = libellesPlus[i].Trim();
                        if (!libellePlus.Equals(string.Empty) && !_liste.ContainsKey(libellePlus))
                            _liste.Add(libellePlus, cell.Row + cell.RowCount / 2);
                    }
                }
                if (!libelle.Equals(string.Empty) && !_liste.ContainsKey(libelle) && !libelle.Contains("Ú") && !libelle.Contains("Ø"))
                {
                    // The stored row is the middle of the merged area: rows 10 to 13 (RowCount 4)
                    // give 10 + 4/2 = 12. A single cell gives its own row.
                    _liste.Add(libelle, cell.Row + cell.RowCount / 2);
                }
            }
            return _liste;
        }

        /// <summary>
        /// Maj de la feuille avec la copie du modele
        /// </summary>
        protected void UpdateFeuilleTri(IWorksheet feuille, IRange modeleCol, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa, int debutLigne, int finLigne, int debutColonne, int finColonne)
        {
            UpdateFeuilleTri(feuille, modeleCol, listeSa, debutLigne, finLigne, debutColonne, finColonne, "");
        }
        /// <summary>
        /// Maj de la feuille avec la copie du modele
        /// </summary>
        protected void UpdateFeuilleTri(IWorksheet feuille, IRange modeleCol, List<Quatevia.ArcanhBase.Domaine.SABase> listeSa, int debutLigne, int finLigne, int debutColonne, int finColonne, string suffixeCodeSA)
        {
            IRange oneR1;
            IRange oneR2;
            // Labels are on debutLigne and codes on the row below.
            int ligCodeSA = debutLigne + 1;
            int ligLibSA = debutLigne;
            WorkbookView workBookView = null;
            try
            {
                ArrayList listeCodeSaPresent = new ArrayList();
                DemasquerColonnes(feuille, debutColonne, finColonne);

                //Depuis le fichier Excel, répertorier les colonnes contenant les code SA
                for (int iCodeSA = debutColonne; iCodeSA <= finColonne; iCodeSA++)
                {
                    // Present codes are read left to right up to the first empty or "0" code cell.
                    // Each gets suffixeCodeSA so it compares directly with the listeSa codes.
                    if (feuille.Range[ligCodeSA, iCodeSA].Text.ToString().Equals(string.Empty) || feuille.Range[ligCodeSA, iCodeSA].Text.ToString().Equals("0"))
                    { break; }
                    listeCodeSaPresent.Add(feuille.Range[ligCodeSA, iCodeSA].Text.ToString() + suffixeCodeSA);
                }

                // The view is locked for the command-manager copy/paste used to insert columns;
                // the finally block releases it.
                workBookView = new WorkbookView();

                workBookView.GetLock();
                workBookView.ActiveWorkbook = _workbook;

                // Counts the filled code columns and grows with each inserted column.
                int idxSaTrouverModele = listeCodeSaPresent.Count;
                int decalage = 0;
                //On effectue la suppression des anciennes colonnes non utilisée !
                for (int i = 0; i < listeCodeSaPresent.Count; i++)
                {


                    bool codeExisteDansSA = false;
                    foreach (Quatevia.ArcanhBase.Domaine.SABase sa in listeSa)
                        if (sa.CodeSASaisi.Trim() + suffixeCodeSA == listeCodeSaPresent[i].ToString())
                            codeExisteDansSA = true;




                    //DECALAGE
                    if (!codeExisteDansSA)
                    {
                        // A code no longer in listeSa is removed by shifting the columns on its
                        // right one step left and clearing the last filled column. This is done
                        // only when the next column's label cell is not empty. decalage counts
                        // removals so later indexes match the shifted layout. Example: codes A, B,
                        // C in columns 5, 6, 7 with B gone, column 7 moves to 6 and column 7 is
                        // cleared.
                        int iColCourant = debutColonne + i;
                        if (feuille.Cells[debutLigne, iColCourant + 1 - decalage, debutLigne, iColCourant + 1 - decalage].Text != "")
                        {
                            oneR1 = _workbook.Worksheets[feuille.Name].Range[debutLigne, iColCourant + 1 - decalage, finLigne, debutColonne + listeCodeSaPresent.Count - decalage];
                            oneR2 = _workbook.Worksheets[feuille.Name].Range[debutLigne, iColCourant - decalage, finLigne, debutColonne + listeCodeSaPresent.Count - 1 - decalage];

                            CopieTout(oneR1, oneR2);

                            _workbook.Worksheets[feuille.Name].Range[debutLigne, debutColonne + listeCodeSaPresent.Count - 1 - decalage, finLigne, debutColonne + listeCodeSaPresent.Count - 1 - decalage].ClearContents();

                            decalage++;
                        }
                    }
                }


                // Entry i of listeSa always ends up in column debutColonne + i. When its code is
                // present, that column gets the model's formats and formulas and the current label
                // and code.
                bool CodeSaNonSupprime = false;
                //On effectue les mises à jour des libellés s'il y a eu une modification sur le code SA correspondant
                for (int i = 0; i < listeSa.Count; i++)
                {
                    CodeSaNonSupprime = false;
                    for (int v = 0; v < listeCodeSaPresent.Count; v++)
                    {
                        if (listeCodeSaPresent[v].ToString() == listeSa[i].CodeSASaisi.Trim() + suffixeCodeSA)
                        {
                            CodeSaNonSupprime = true;
                            CopieModeleColonne(modeleCol, feuille.Range[debutLigne, i + debutColonne, finLigne, i + debutColonne]);
                            feuille.Cells[ligLibSA, i + debutColonne].Value = listeSa[i].LibelleSaisi;
                            feuille.Cells[ligLibSA, i + debutColonne].Formula = listeSa[i].LibelleSaisi;
                            feuille.Cells[ligCodeSA, i + debutColonne].Value = listeSa[i].CodeSASaisi + suffixeCodeSA;
                            feuille.Cells[ligCodeSA, i + debutColonne].Formula = listeSa[i].CodeSASaisi + suffixeCodeSA;

                            break;
                        }
                    }

                    if (!CodeSaNonSupprime)
                    {
                        // A code not present inserts a column: the filled block from position i is
                        // pasted one column right, staying within finColonne. The model column is
                        // then written at position i.
                        if (listeCodeSaPresent.Count > 0 && listeSa.Count > i + 1 && feuille.Cells[ligCodeSA, i + debutColonne + 1].Text != listeSa[i + 1].LibelleSaisi)//ON AJOUTE UNE COLONNE
                        {
                            if (i + debutColonne <= debutColonne + idxSaTrouverModele - 1 && debutColonne + idxSaTrouverModele <= finColonne)
                            {
                                oneR1 = _workbook.Worksheets[feuille.Name].Range[debutLigne, i + debutColonne, finLigne, debutColonne + idxSaTrouverModele - 1];
                                oneR2 = _workbook.Worksheets[feuille.Name].Range[debutLigne, i + debutColonne + 1, finLigne, debutColonne + idxSaTrouverModele];

                                workBookView.ActiveCommandManager.Execute(workBookView.ActiveCommandManager.CreateCommandCopy(oneR1));

                                workBookView.ActiveCommandManager.Execute(workBookView.ActiveCommandManager.CreateCommandPasteSpecial(oneR2, PasteType.All, PasteOperation.None, false, false));
                            }

                            idxSaTrouverModele++;
                        }

                        CopieTout(modeleCol, feuille.Range[debutLigne, i + debutColonne, finLigne, i + debutColonne]);
                        feuille.Cells[debutLigne, i + debutColonne].Value = listeSa[i].LibelleSaisi;
                        feuille.Cells[ligCodeSA, i + debutColonne].Value = listeSa[i].CodeSASaisi + suffixeCodeSA;
                    }
                }
                // Masquer les derniers champs inutilisés
                if (listeSa.Count != ((finColonne - debutColonne) + 1))
                {
                    // Columns after the last listeSa entry, up to finColonne, are reset from the
                    // model and hidden.
                    CopieTout(modeleCol, feuille.Range[debutLigne, listeSa.Count + debutColonne, finLigne, finColonne]);
                    ClasseurBaseSrv.MasquerColonnes(feuille, listeSa.Count + debutColonne, finColonne);
                }

                workBookView.Refresh();
            }
            catch (Exception ex)
            {
                string libelleOnglet = "Onglet : " + feuille.Name;
                if (listeSa != null && listeSa.Count > 0)
                {
                    libelleOnglet += " Type colonne : " + listeSa[0].TypeSA;
                }


                // The sheet name and the first entry's TypeSA are added to locate the failure.
                throw new ArcanhException(ex, libelleOnglet, "ClasseurBaseSrv.UpdateFeuilleTri");
            }
            finally
            {
                if (workBookView != null)
                    workBookView.ReleaseLock();
            }
        }

        /// <summary>
        /// Suprrime les divers fichiers d'un répertoire, excepté un certain nombre des plus récent..
        /// </summary>
        /// <param name="nomRep">nom du dossier contenant la sauvegarde</param>
        /// <param name="filtrePattern">pattern du nom des fichiers</param>
        /// <param name="nbFichierAGarder">Nombre de fichiers à conserver dans le répertoire</param>
        public static string PurgerFichiersAnciens(string nomRep, string filtrePattern, int nbFichierAGarder)
        {
            //si le repertoire est inexistant on quitte la méthode
            if (!Directory.Exists(nomRep))
                return "";
            //on gère l'absence de filtre
            if (String.IsNullOrEmpty(filtrePattern))
            {
                // No filter means every file in the folder.
                filtrePattern = "*.*";
            }

            //on récupère les fichiers triés du plus ancien au plus récent
            //on ne supprime que les plus anciens au-delà du nombre de fichiers à garder
            List<System.IO.FileInfo> list = GetFichiersTriesParDateCreation.Sort(nomRep, filtrePattern);
            // Files are ordered oldest first and the Count - nbFichierAGarder oldest are deleted;
            // 0 keeps none. Example: 20 files with 15 to keep, the 5 oldest go. With fewer files
            // than the number to keep, nothing is deleted. Only top-level files are affected, and
            // a file that cannot be deleted is skipped.
            if (list.Count >= nbFichierAGarder)
            {
                for (int i = 0; i < list.Count - nbFichierAGarder; i++)
                {
                    try
                    {
                        System.IO.File.Delete(list[i].FullName);
                    }
                    catch
                    { }
                }
            }

            return "";
        }
        /// <summary>
        /// Fonction permettant la suppression des sous-répertoires anciens du logiciel
        /// </summary>
        /// <param name="nomRep">Répertoire parent</param>
        /// <param name="filtrePattern">pattern du nom des sous-répertoires</param>
        /// <param name="nbRepAGarder">Nombre de sous-répertoires à conserver</param>
        public static void PurgerSousRepertoireAnciens(string nomRep, string filtrePattern, int nbRepAGarder)
        {
            if (String.IsNullOrEmpty(filtrePattern))
                filtrePattern = "*";

            DirectoryInfo DirInfo = new DirectoryInfo(nomRep);
            // Newest first by creation time, so from index nbRepAGarder on are the oldest folders.
            // Each is deleted with its contents, and failures are ignored.
            var dirs = DirInfo.EnumerateDirectories(filtrePattern, SearchOption.TopDirectoryOnly)
            .OrderByDescending(dir => dir.CreationTimeUtc)
            .ToList();

            if (dirs.Count > nbRepAGarder)
            {
                for (int i = nbRepAGarder; i < dirs.Count; i++)
                {
                    try
                    {
                        System.IO.Directory.Delete(dirs[i].FullName, true);
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Importer un modèle provisoire. L'utilisateur pourra travailler avec.
        /// </summary>
        /// <param name="fichierModele">Chemin du classeur modèle à importer</param>
        public void ImporterModeleTemporaire(string fichierModele)
        {
            try
            {
                string repModele = Etat.RepFichierModeleSurcharge;

                if (!System.IO.Directory.Exists(repModele))
                    System.IO.Directory.CreateDirectory(repModele);

                // Purge des précédents tmp
                string[] fichiersPrecedents = System.IO.Directory.GetFiles(repModele, "*_QUATEVIA");
                // Only one temporary model is kept: earlier files ending in _QUATEVIA are deleted
                // first.
                foreach (string fichierModeleTemporaire in fichiersPrecedents)
                    System.IO.File.Delete(fichierModeleTemporaire);

                // Saved under the imported file's name plus "_QUATEVIA".
                string fichierModeleSurcharge = repModele + new FileInfo(fichierModele).Name + "_QUATEVIA";
                IWorkbook wbTempo = PreparerModele(fichierModele, true);
                wbTempo.SaveAs(fichierModeleSurcharge, FileFormat.OpenXMLWorkbook);

                // Once the new model is registered, every establishment's saved workbook is
                // deleted, so data made on the previous model is dropped.
                Etat.FichierModeleSurcharge = new FileInfo(fichierModeleSurcharge);

                // Suppression des classeurs existants
                // puisqu'on utilise un nouveau modèle
                new ClasseurBaseSrv().SupprimerClasseurs(null);
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "ImporterModeleTemporaire");
            }
        }
        /// <summary>
        /// Supprimer un modèle provisoire.
        /// </summary>
        public void SupprimerModeleTemporaire()
        {
            try
            {
                string repModele = Etat.RepFichierModeleSurcharge;

                if (!System.IO.Directory.Exists(repModele))
                    System.IO.Directory.CreateDirectory(repModele);

                string[] fichiersPrecedents = System.IO.Directory.GetFiles(repModele, "*_QUATEVIA");
                foreach (string fichierModeleTemporaire in fichiersPrecedents)
                    System.IO.File.Delete(fichierModeleTemporaire);

                // With no override the shipped model is used again; saved workbooks are not
                // deleted here.
                Etat.FichierModeleSurcharge = null;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "SupprimerModeleTemporaire");
            }
        }
        #endregion Methodes

        public class GetFichiersTriesParDateCreation
        {
            private class CreationDateComparer : IComparer<FileInfo>
            {
                public int Compare(FileInfo f1, FileInfo f2)
                {
                    // Orders by last write time, oldest first.
                    return DateTime.Compare(f1.LastWriteTime, f2.LastWriteTime);
                }
            }

            public static List<FileInfo> Sort(string path, string filter)
            {
                // Top-level files only.
                FileInfo[] filelist = new DirectoryInfo(path).GetFiles(filter);
                List<FileInfo> lstFiles = new List<FileInfo>();
                foreach (FileInfo file in filelist)
                {
                    lstFiles.Add(file);
                }

                lstFiles.Sort(new CreationDateComparer());

                return lstFiles;
            }
        }
    }
}
