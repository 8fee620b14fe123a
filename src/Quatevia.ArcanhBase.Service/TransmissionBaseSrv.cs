/*
 * Packages exported files into zip archives and either copies them to a folder or sends them
 * through the ePMSI client. TraiterArchiveEPMSI stores the progression routine, then calls the
 * virtual GenererArchiveArcanH with a target path built from the shared Etat state.
 * GenererArchiveEpop, which derived classes can call, builds one archive per ENC field, renames it
 * with the field code and passes it to TransmettreArchive. TransmettreArchive either exports the
 * archive to disk or transmits it over the network. CreerFichierExportAramis separately zips two
 * files together with a manifest that holds their computed version.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text; //utilisé pour le stramWriter
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.Outils.Divers;
using Quatevia.ePMSI;
using Quatevia.ePMSI.Network;
using Quatevia.Outils.ZipLib;
using Quatevia.Outils.Fichiers;
using SpreadsheetGear;
using SpreadsheetGear.Drawing;

namespace Quatevia.ArcanhBase.Service
{
    public class TransmissionBaseSrv
    {
        
        /// <summary>
        /// Gives "&lt;finess&gt;.arc.&lt;annee&gt;.pop.zip". GenererArchiveEpop depends on the
        /// literal ".arc." segment when it renames each built archive per field.
        /// </summary>
        public static string NomFichierArchive
        {
            get { return Etat.Etablissement.Finess + ".arc." + Etat.Annee + ".pop.zip"; }
        }
        protected string _prefixeFichier = "";

        public bool TransmissionEpmsiActive = true;

       
        protected IWorkbook _workBook;

        protected RoutineProgression _progression;

        protected int _nbEtapes;
        protected int _compteurEtapes;


      

       

        /// <summary>
        /// Méthode qui permet de générer l'archive aramis avec les fichiers exports
        /// </summary>
        public FileInfo CreerFichierExportAramis(string cheminArchive, string fichierData, string fichierSA)
        {
            FileInfo finfo = new FileInfo(Path.Combine(cheminArchive, "SA_ARCAnH_" + Etat.Etablissement.Finess + "_" + Etat.Etablissement.Annee + ".zip"));
            // The working folder is concatenated without Path.Combine, so Etat.CheminTravailEtab
            // must already end with a directory separator.
            string nomFichierVersion = Etat.CheminTravailEtab + @"manifeste.mnf";
            StreamWriter leSW = null;
            try
            {
                // The version is computed from both input files, so it is written to the manifest
                // before zipping and travels inside the same zip.
                string leVersion = ControlIntegrite.CalculVersion(new string[] { fichierData, fichierSA });

                leSW = new StreamWriter(nomFichierVersion, false, System.Text.Encoding.Default);
                leSW.WriteLine(leVersion);
                // The writer is closed here so the manifest is fully flushed before it is added to
                // the zip. The finally block closes it again only to cover an exception thrown
                // earlier.
                leSW.Close();

                QuateviaZipNetLib lesFichiersZip = new QuateviaZipNetLib();
                lesFichiersZip.FolderToZip = Etat.CheminTravailEtab;
                lesFichiersZip.ZipFileName = finfo.FullName;
                lesFichiersZip.AddFileToZip(fichierData);
                lesFichiersZip.AddFileToZip(fichierSA);
                lesFichiersZip.AddFileToZip(nomFichierVersion);
                // The zip holds exactly three entries: the data file, the second file and the
                // manifest. The result is written to "SA_ARCAnH_<finess>_<annee>.zip" in
                // cheminArchive.
                lesFichiersZip.Zip();
            }
            catch (Exception err)
            {
                // Every failure, including I/O and zip errors, surfaces as an ArcanhException that
                // wraps the original.
                throw new ArcanhException(err, "Erreur - CreerFichierExportAramis");
            }
            finally
            {
                if (leSW != null)
                    leSW.Close();
            }
            return finfo;
        }


        /// <summary>
        /// The base version always throws, so TraiterArchiveEPMSI only works on a derived class
        /// that overrides this method.
        /// </summary>
        public virtual bool GenererArchiveArcanH(string cheminArchive, string repExportArchive)
        {
            throw new Exception("Méthode à surcharger");
        }

        public bool TraiterArchiveEPMSI(string repArchive, string envEPmsi, RoutineProgression progression)
        {
            try
            {
                // The routine is stored in a field rather than passed on, so an override of
                // GenererArchiveArcanH can read it from _progression.
                this._progression = progression;
                return GenererArchiveArcanH( Etat.CheminEPMSI + NomFichierArchive, repArchive);
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransmissionBaseSrv.TraiterArchiveEPMSI");
            }
        }


        /// <summary>
        /// Méthode de génération de l'archive EPOP.
        /// </summary>
        /// <param name="fichiers">Liste des fichiers à inclure dans l'archive sans le nom du répertoire</param>
        /// <param name="cheminArchive">chemin complet de l'archive à créer</param>
        protected bool GenererArchiveEpop(ArrayList fichiers, string cheminArchive, string repExportArchive)
        {
            // This instance is created before the try block so the finally block can always call
            // razArchive on it, even if the first statement in the try fails.
            ePOPArchive archive = new ePOPArchive();
            bool resEnvoiEPOP = true;
            try
            {
                string envEPmsi = new ParamSrv().ObtenirEnvironnementPMSI();

                // on crée le répertoire qui va bien pour générer l'archive epop
                if (!Directory.Exists(Etat.CheminTravailEtab))
                    Directory.CreateDirectory(Etat.CheminTravailEtab); // on le crée, que s'il n'existe pas, sinon ça plante

                // archive ENC
                foreach (string champPmsi in Etat.Etablissement.ListeChampEnc)
                {
                    // on vide l'archive pour la prochaine génération
                    archive = new ePOPArchive();  
                    
                    // Every property is reset for each field because the archive object is
                    // recreated on every iteration. The period is fixed at "12" and the status
                    // depends only on whether the establishment is public.
                    archive.Annee = Etat.Annee.ToString();
                    archive.Finess = Etat.Etablissement.Finess;
                    archive.Periode = "12";
                    archive.ArchiveFilePath = cheminArchive;
                    archive.Statut = Etat.Etablissement.EtablissementPublic ? "dgf" : "oqn";
                    archive.ApplicationCible = "enc";
                    archive.ChampPMSI = champPmsi.ToLower(); 
                    archive.TypeArchive = "arc";
                    archive.ApplicationGeneratrice = Etat.TitreProduit;
                    archive.SignatureApplicationGeneratrice = Etat.CalculerSignatureProduit(envEPmsi);
                    archive.NbPartiesArchive = "1";
                    archive.NumeroArchive = "0";
                    archive.DatafileName = "Data.zip";
                    
                    //Si le premier fichier n'est pas du bon champ tous les fichiers de la liste ne le sont pas
                    if (!fichiers[0].ToString().Contains("enc" + champPmsi.ToLower()))
                    {
                        ArrayList fichiersTemp = new ArrayList();
                        for (int iFichier = 0; iFichier < fichiers.Count; iFichier++)
                        {
                            FileInfo fichierData = new FileInfo(fichiers[iFichier].ToString());
                            string cheminFichier = fichierData.DirectoryName + Path.DirectorySeparatorChar;
                            // The third dot-separated segment of each file name is replaced with
                            // "enc" plus the field code. For example, with field "SSR",
                            // "123.2020.encmco.txt" becomes "123.2020.encssr.txt" in the same
                            // folder. The other segments are kept, and the trailing dot is trimmed
                            // afterwards.
                            string[] nomFichierSplit = fichierData.Name.ToString().Split('.');
                            for (int iSplit = 0; iSplit < nomFichierSplit.Length; iSplit++)
                            {
                                if(iSplit != 2)
                                    cheminFichier += nomFichierSplit[iSplit] + ".";
                                else
                                    cheminFichier += "enc" + champPmsi.ToLower() + ".";
                            }
                            cheminFichier = cheminFichier.TrimEnd('.');
                            // Files are copied, not moved, so the originals stay in place. An
                            // existing copy with the target name is overwritten.
                            File.Copy(fichiers[iFichier].ToString(), cheminFichier, true);
                            fichiersTemp.Add(cheminFichier);
                        }
                        // The list is replaced, so the next field compares against and renames the
                        // copies made for this field, not the caller's original names.
                        fichiers = fichiersTemp;
                    }

                    foreach (string fichier in fichiers)
                    {
                        archive.ajoutFichier(fichier);
                    }
                    // The archive ID is the version computed over the file set for this field. A
                    // renamed copy therefore gets its own ID.
                    archive.ArchiveID = ControlIntegrite.CalculVersion((string[])fichiers.ToArray(typeof(string)));
                    archive.RepertoireTemporaire = Etat.CheminTravailEtab;
                    archive.construitArchive();
                    archive.verifieArchive(cheminArchive);

                    // The built archive is moved off cheminArchive, for example
                    // "F.arc.2020.pop.zip" becomes "F.arcmco.2020.pop.zip" for field "MCO". This
                    // frees the path for the next field's archive.
                    FileInfo finfo = new FileInfo(cheminArchive.Replace(".arc.",".arc" + champPmsi.ToLower()+ "."));
                    File.Move(cheminArchive, finfo.FullName);
                    string exportArchEpop = "";
                    if (!string.IsNullOrEmpty(repExportArchive))
                    {
                        // An empty repExportArchive leaves exportArchEpop empty, which makes
                        // TransmettreArchive transmit over the network instead of exporting.
                        exportArchEpop = Path.Combine(repExportArchive, finfo.Name);
                    }

                    // The transmission call is placed before && so that every field is sent even
                    // after an earlier one returned false. The overall result is true only if all
                    // fields succeeded.
                    resEnvoiEPOP = TransmettreArchive(finfo.FullName, exportArchEpop, envEPmsi.ToUpper()) && resEnvoiEPOP;
                    archive.razArchive();
                }
                return resEnvoiEPOP;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "TransmissionBaseSrv.GenererArchiveEpop");
            }
            finally
            {
                // par précaution, on s'assure que l'archive a bien été détruite
                archive.razArchive();
            }
        }


        protected bool TransmettreArchive(string cheminArchiveEpop, string cheminArchiveExport, string envEPmsi)
        {
            bool res;
            try
            {
                // The basket holds the single archive file. Its comments are set to an empty
                // string.
                Basket basket = new Basket(String.Empty);
                basket.AddFile(cheminArchiveEpop);
                basket.Comments = String.Empty;

                // export du fichier sur disque, sinon transmission ePOP
                if (!String.IsNullOrEmpty(cheminArchiveExport))
                {
                    if (File.Exists(cheminArchiveEpop))
                    {
                        FileInfo fileInfo = new FileInfo(cheminArchiveExport);
                        // Export writes into the target's directory. The file it produces,
                        // BasketPath plus ".pop.zip", is then moved to the requested name.
                        basket.Export(fileInfo.Directory.FullName);
                        if (File.Exists(cheminArchiveExport))
                        {
                            // File.Move fails when the destination exists, so any previous export
                            // with the same name is deleted first.
                            File.Delete(cheminArchiveExport);
                        }
                        File.Move(basket.BasketPath + ".pop.zip", cheminArchiveExport);
                    }
                    else
                    {
                        throw new ArcanhException("L'archive à exporter n'existe pas : " + cheminArchiveEpop, "TransmissionBaseSrv.TransmettreArchive");
                    }
                    res = true;
                }
                else
                {
                    EPOPClientConfiguration epopConfig = new EPOPClientConfiguration();
                    epopConfig.LoadFromFile();
                    // The environment name is compared case-insensitively. Any value other than
                    // DEVEL or VALID leaves the URL empty.
                    if (envEPmsi.ToUpper() == "DEVEL")
                        epopConfig.EpmsiURL = "https://devel-portal.example/";
                    else if (envEPmsi.ToUpper() == "VALID")
                        epopConfig.EpmsiURL = "https://valid-portal.example/";
                    else
                        epopConfig.EpmsiURL = "";	

                    if (Etat.Etablissement.ListeChampEnc.Count > 1)
                    {
                        MessageEnc.MessageInfo(Etat.TitreProduit, "Vous faites l'ENC sur plusieurs champs. Pour effectuer la transmission sur la plateforme, la fênetre Identification s'affichera autant de fois qu'il y a de champs. Merci de saisir l'utilisateur/mot de passe du champ concerné. ");
                    }
                    // The result comes from the transmitter. The export branch sets true whenever
                    // no exception is thrown.
                    res = Quatevia.ePMSI.UI.ClientTransmitter.TransmitBasket(basket, epopConfig); 
                }
            }
            catch (BasketException err)
            {
                // For a BasketException only its inner exception is wrapped, so the basket-level
                // message is not kept.
                throw new ArcanhException(err.InnerException, "TransmissionBaseSrv.TransmettreArchive");
            }
            catch (Exception err)
            {
                throw new ArcanhException(err, "TransmissionBaseSrv.TransmettreArchive");
            }
            return res;
        }
        /// <summary>
        /// Turns a spreadsheet cell into the text written to an output file. Numbers use their raw
        /// value, and everything else uses the displayed text, trimmed and with line breaks
        /// replaced by spaces.
        /// </summary>
        public static string FormaterValeurFichierSortie(IRange cell)
        {
            string valeurCell = "";
            if (cell.Value is double)
            {
                valeurCell = cell.Value.ToString();
                // double.ToString can give exponent notation, such as "1E-05". The custom format
                // instead prints fixed-point digits with up to 339 decimals, so 0.00001 becomes
                // "0.00001". Cells formatted as scientific keep the exponent form.
                if (cell.NumberFormatType != NumberFormatType.Scientific && valeurCell.Contains("E"))//formatage avec nombre de decimal max
                    valeurCell = ((double)cell.Value).ToString("0." + new string('#', 339));
            }
            else
                valeurCell = cell.Text.ToString().Trim().Replace("\n", " ");

            // Any "#N/A" in the text, whether the whole value or part of it, is written as "0".
            valeurCell = valeurCell.Replace("#N/A", "0");
            return valeurCell;
        }
    }

}
