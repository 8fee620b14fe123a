/*
 * Manages the SAMT analytic sections of the current establishment: reading them from the Arcanh
 * database, checking and importing them from a semicolon-separated file, saving, deleting and
 * exporting them. Import runs in two passes. ControlerFichierSAMT checks each input line against
 * the official label list and the per-type quotas, records errors in a dsControle report and
 * writes accepted lines, with a normalized UO nature, to a temporary file. ImporterSAMT then
 * bulk-inserts that file inside a transaction. The official label list is loaded once per service
 * instance and shared by reading, lookup and checking, and export turns UO natures back into the
 * numeric keys the import accepts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using System.IO;
using System.Data;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.DAL;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh.Service
{
    public class SAMT_Srv : ControlerSrv
    {
        /// <summary>
        /// Maps the numeric UO nature codes "1" to "10" accepted in import files to their canonical
        /// labels. A new dictionary is built on every access, so changes made to it by a caller are
        /// not kept, and its Count (10) appears in the error messages as the upper bound.
        /// </summary>
        public static Dictionary<string, string> Dico_NaturesUO
        {
            get
            {
                return new Dictionary<string, string>() { 
                    { "1", "Valorisation_Euro" }, 
                    { "2", "B" }, 
                    { "3", "Passage" },
                    { "4", "Demi-heure" }, 
                    { "5", "ICR" }, 
                    { "6", "AMK" }, 
                    { "7", "Minute" },
                    { "8", "Montant_ST" },
                    {"9","Séance"},
                    {"10","Visite"}
                };
            }
        }

        #region Controle

        /// <summary>
        /// Returns an empty string when the suffix is acceptable and an error message otherwise.
        /// Null or empty suffixes are allowed. Any other value must pass controlInteger and be at
        /// most 6 characters long. For example, "12" passes, while "1234567" fails on length.
        /// </summary>
        public string ControlerSuffixeErreur(string suffixeAControler)
        {
            if (suffixeAControler != null && suffixeAControler != string.Empty)
            { 
                if (!controlInteger(suffixeAControler) || suffixeAControler.Length > 6)
                {
                    return "Suffixe SA invalide : entier attendu, 6 caractères maxi.";
                } 
            }
            return "";
        }

        #endregion Controle

        #region Methode

        /// <summary>
        /// Official SA labels, loaded lazily on first use by ObtenirLesSAMT or ObtenirLibellesSA
        /// and then reused for the lifetime of this service instance.
        /// </summary>
        private List<LibelleOfficiel> _listeSAOfficiel;
        private LibelleOfficielSrv _libelleSrv = new LibelleOfficielSrv(SABase.enumTypeSA.SAMT);

        //nb maximum
        public const int NB_MAX_SAMT_STD = 120;
        /// <summary>
        /// Per-type quotas checked during import. The total of 360 equals the sum of the four type
        /// quotas: 120 + 100 + 120 + 20.
        /// </summary>
        public const int NB_MAX_SAMT_RADIO = 100;
        public const int NB_MAX_SAMT_DIALYSE = 120;
        public const int NB_MAX_SAMT_SMUR = 20;
        public const int NB_MAX_TOTAL = 360;
        /// <summary>
        /// Compared with the upper-cased NatureUoENC of the official label to recognize laboratory
        /// sections, which are restricted to the B or euro natures.
        /// </summary>
        public const string CODE_NATURE_UO_SAMT_LABO = "SOIT B,SOIT EURO";

        /// <summary>
        /// Reads the sections of the establishment currently selected in Etat.
        /// </summary>
        public QuateviaList<SAMT> ObtenirLesSAMT()
        {
            return ObtenirLesSAMT(Etat.Etablissement.Id);
        }

        /// <summary>
        /// Creates the SAMT table if it is missing, so a first read returns an empty list instead
        /// of failing. The official labels are loaded beforehand because each row's conversion
        /// looks up its official label. Rows are filtered by the establishment id passed in as the
        /// IdEtab parameter, and any failure is wrapped in an ArcanhException.
        /// </summary>
        public QuateviaList<SAMT> ObtenirLesSAMT(long idEtab)
        {
            QuateviaList<SAMT> liste = null;
            try
            {
                //verification table existe
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                {
                    Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.SAMT_CREATE_TABLE);
                }

                if (_listeSAOfficiel == null)
                {
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
                }

                FormatFichier format = new FormatFichier();
                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, idEtab, null));
                liste = TransformationListObjetMetier(Etat.BaseArcanh.Selection(RequetesArcanh.SAMT_SELECT, format));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesSAMT");
            }
            return liste;
        }

        /// <summary>
        /// Returns the cached official label list, loading it on the first call.
        /// </summary>
        public List<LibelleOfficiel> ObtenirLibellesSA()
        {
            try
            {
                if (_listeSAOfficiel == null)
                {
                    _listeSAOfficiel = _libelleSrv.ObtenirLibellesOfficiels();
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirListeSAOfficiel");
            }
            return _listeSAOfficiel;
        }

        /// <summary>
        /// Finds the official label for a code by trying the whole code and then progressively
        /// shorter prefixes, down to three characters. For example, a 7-character code tries
        /// lengths 7, 6, 5, 4 and 3 in turn and returns the first exact match. If nothing matches,
        /// or the code has two characters or fewer, it returns an empty LibelleOfficiel rather than
        /// null.
        /// </summary>
        public LibelleOfficiel ObtenirLibelleOfficiel(string code)
        {
            string codeEnCours = code;
            for (int i = code.Length; i > 2; i--)
            {
                foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                {
                    if (lib.Code == codeEnCours)
                    {
                        return lib;
                    }
                }
                // Drops the last character so that a root with an appended suffix can still fall
                // back to its official parent code.
                codeEnCours = codeEnCours.Substring(0, codeEnCours.Length - 1);
            }
            return new LibelleOfficiel();
        }

        public LibelleOfficiel ObtenirLibelleOfficiel(long idLib)
        {
            return _libelleSrv.ObtenirLibelleOfficiel(idLib);
        }

        /// <summary>
        /// Reads the current sequence value of the SAMT table and casts the scalar result to Int64.
        /// </summary>
        public Int64 DerniereSequence()
        {
            return (Int64)Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.SAMT_TABLE));
        }

        /// <summary>
        /// Imports a SAMT file for the current establishment. The file is checked and rewritten to
        /// a temporary file first, and only that rewritten file is inserted. When the check returns
        /// no file, nothing is written to the database and only the error report is returned. With
        /// ecraserDonnees, the establishment's existing rows are deleted inside the same
        /// transaction before insertion, so a failed insert also rolls back the deletion.
        /// </summary>
        public ArcanhBase.Service.ImportFichier.dsControle ImporterSAMT(string nomfichier, bool ecraserDonnees, bool importNmoins1)
        {
            dsControle datasetRapport = new dsControle();
            try
            {
                //importe et recupere messages
                FileInfo fichem = ControlerFichierSAMT(ref datasetRapport, nomfichier, ecraserDonnees, importNmoins1);

                if (fichem != null)
                {
                    FormatFichier format = new FormatFichier();
                    int i = 0;
                    // IdEtab is not read from the file (index -1); every inserted row gets the
                    // current establishment id. The other six fields follow the column order
                    // written by ControlerFichierSAMT.
                    format.ChampsFormat.Add(new ChampFormat("IdEtab", -1, 0, DbType.Int64, Etat.Etablissement.Id, null));
                    format.ChampsFormat.Add(new ChampFormat("Code", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("Suffixe", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("Libelle_saisi", i++, 0, DbType.String, null, null));
                    format.ChampsFormat.Add(new ChampFormat("nature_uo", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("TypeSamt", i++, 0, DbType.String));
                    format.ChampsFormat.Add(new ChampFormat("Mode", i++, 0, DbType.String));

                    StreamReader sr = null;
                    bool transInterne = false;
                    try
                    {
                        // A transaction is started and committed here only when the caller has not
                        // already opened one. Otherwise the caller's transaction decides commit or
                        // rollback.
                        transInterne = !Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.TransactionExiste();
                        if (transInterne) Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.DemarrerTransaction();

                        //creation de la table 
                        CreationTable();

                        //Ecraser les donnees
                        if (ecraserDonnees && Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                        {
                            SupprimerSAMTParIdEtablissement(Etat.Etablissement.Id);
                        }

                        // Reads the temporary file produced by the check pass, not the user's
                        // original file.
                        sr = new StreamReader(fichem.FullName, Encoding.Default);

                        if (!Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.InsertionParFichierParFormat(RequetesArcanh.SAMT_INSERT, sr, format))
                        {
                            throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.SAMT_TABLE));
                        }
                        // Commits only when all lines were inserted, because a failed insertion
                        // throws before reaching this point.
                        if (transInterne) Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.ValiderTransaction();
                    }
                    catch (Exception ex)
                    {
                        if (transInterne) Quatevia.ArcanhBase.Domaine.Etat.BaseArcanh.AnnulerTransaction();
                        throw ex;
                    }
                    finally
                    {
                        if (sr != null) sr.Close();
                        // The temporary file is deleted whether the import succeeded or failed, so
                        // it is not reused by a later import.
                        if (fichem.Exists) fichem.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return datasetRapport;
        }

        public const string DELIMITEUR_IMPORT_SAMT = ";";
        /// <summary>
        /// Check pass of the import. It reads the user's file line by line, records every error
        /// with its code and line number in datasetRapport, and writes each accepted line in
        /// normalized form to SAMT_IMPORT_TEMP.txt in the establishment's work directory. That file
        /// is overwritten on each run. It returns null when any line failed, unless importNmoins1
        /// is set. In that case the file holding only the accepted lines is returned, so the valid
        /// lines are still imported.
        /// </summary>
        private FileInfo ControlerFichierSAMT(ref dsControle datasetRapport, string nomfichier, bool ecraserAvantImport, bool importNmoins1)
        {
            datasetRapport = new dsControle();
            datasetRapport.IdFichier = 1;
            bool erreur = false;
            bool erreurFichier = false;
            int nombrelignes = 0;
            StreamReader streamread = null;
            string fichiertemp = Etat.CheminTravailEtab + "SAMT_IMPORT_TEMP.txt";
            if (!Directory.Exists(Etat.CheminTravailEtab))
            {
                Directory.CreateDirectory(Etat.CheminTravailEtab);
            }
            StreamWriter streamwri = new StreamWriter(fichiertemp, false, Encoding.Default);
            //lesindex
            int i = 0;
            // Column positions in the input file: code, suffix, label, UO nature, type, mode. The
            // rewritten file keeps the same order.
            int posCode = i++;
            int posSuffixe = i++;
            int posLibelle = i++;
            int posNatureUO = i++;
            int posType = i++;
            int posMode = i++;
            int nbChampIndiques = 6;

            try
            {
                streamread = new StreamReader(nomfichier, Encoding.Default);
                string ligne = null;
                List<string> listeCode = new List<string>();
                int nbSAMTRadiothérapie = 0;
                int nbSAMTDialyse = 0;
                int nbSAMTSMUR = 0;


                // When existing rows are kept, their codes and type counts are seeded first, so
                // duplicate and quota checks cover the database and the file together. When they
                // will be overwritten, the counts start at zero.
                if (!ecraserAvantImport)
                {
                    //on complete liste du controle des doublons avec les codes deja existants sauf ceux qui seront supprimés lors de l'import
                    foreach (SAMT sa in ObtenirLesSAMT())
                    {
                        listeCode.Add(sa.CodeSASaisi);
                        if (sa.EstSAMT_RadioT) nbSAMTRadiothérapie++;
                        else if (sa.EstSAMT_Dialyse) nbSAMTDialyse++;
                        else if (sa.EstSAMT_SMUR) nbSAMTSMUR++;
                    }
                }

                while ((ligne = streamread.ReadLine()) != null)
                {
                    bool erreurLigne = false;

                    nombrelignes++;

                    // Structural checks: a line with a bad delimiter or a wrong field count is
                    // reported, and all field checks below are skipped for it.
                    if (!controledelimiteur(ligne))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG001", Controle.LIB_CG001 , ligne, true, nombrelignes);
                        erreurLigne = true;
                    }
                    if (!controleNombreChamp(ligne, nbChampIndiques))
                    {
                        AjouterErreurDsControl(ref datasetRapport, "CG002", Controle.LIB_CG002 , ligne, true, nombrelignes);
                        erreurLigne = true;
                    }
                    string[] listeparam = TransformationParametre(ref ligne);

                    if (!erreurLigne)
                    {
                        // Checked before the current line is added, so a line is refused once 360
                        // codes are already counted.
                        if (listeCode.Count >= NB_MAX_TOTAL)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC11", "Nombre maximal de SAMT atteint (" + NB_MAX_TOTAL + " max).", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }
                        if (!controlChampNonNull(listeparam[posCode]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC01", "Code SA manquant", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }
                        bool testCode = false;
                        bool testTypeRadio = false;
                        bool testTypeDialyse = false;
                        bool testTypeSMUR = false;
                        // The code must exactly match an official code here; no prefix fallback is
                        // applied. The official code also decides which quota (radiotherapy,
                        // dialysis, SMUR) the line counts against.
                        foreach (LibelleOfficiel lib in ObtenirLibellesSA())
                        {
                            if (listeparam[posCode] == lib.Code)
                            {
                                testCode = true;
                                if (SAMT.SAMT_Type_RadioT(lib.Code)) testTypeRadio = true;
                                else if (SAMT.SAMT_Type_Dialyse(lib.Code)) testTypeDialyse = true;
                                else if (SAMT.SAMT_Type_SMUR(lib.Code)) testTypeSMUR = true;
                            }
                        }
                        if (!testCode)
                        {
                            // Both branches reject the line; importNmoins1 only changes the
                            // message, which names the year in Etat.Annee.
                            if (importNmoins1)
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC02", "Cette section n'existe plus dans l'arbre analytique " + Etat.Annee, ligne, true, nombrelignes);
                                erreurLigne = true;
                            }
                            else
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC02", "Code SA invalide par rapport à la liste de référence", ligne, true, nombrelignes);
                                erreurLigne = true;
                            }
                        }
                        
                        string codeSuffErreur = ControlerSuffixeErreur(listeparam[posSuffixe]);
                        if (codeSuffErreur != String.Empty)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC03", codeSuffErreur, ligne, true, nombrelignes);
                            erreurLigne = true;
                        }
                        if (!erreurLigne)
                        {
                            // The section identity is the root plus the suffix. For example, root
                            // "9310" with suffix "2" is checked as "93102", both against official
                            // codes and against codes already seen.
                            string codeRecherche = listeparam[posCode] + listeparam[posSuffixe];
                            if (listeparam[posSuffixe] != "")
                            {
                                // A suffix must not turn the root into another official code. If
                                // "93102" were an official code, root "9310" with suffix "2" would
                                // be refused.
                                LibelleOfficiel libAChecker = ObtenirLibellesSA().Find(o => o.Code == codeRecherche);
                                if (libAChecker != null)
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC04b", "Le n° de SA+suffixe correspond à un n° de SA officiel. Ce suffixe n’est pas autorisé.", ligne, true, nombrelignes);
                                    erreurLigne = true;
                                }
                            }
                            if (listeCode.Contains(listeparam[posCode] + listeparam[posSuffixe]))
                            {
                                AjouterErreurDsControl(ref datasetRapport, "CC04", "Code SA déjà existant", ligne, true, nombrelignes);
                                erreurLigne = true;
                            }
                            else
                            {
                                // Only a new, valid code is registered and counted, so a later
                                // duplicate line in the same file is reported as CC04.
                                listeCode.Add(listeparam[posCode] + listeparam[posSuffixe]);
                                if (testTypeRadio) nbSAMTRadiothérapie++;
                                if (testTypeDialyse) nbSAMTDialyse++;
                                if (testTypeSMUR) nbSAMTSMUR++;
                            }
                        }

                        // The counters already include the current line, so the 101st radiotherapy
                        // code is the first to trigger CC05.
                        if (nbSAMTRadiothérapie > NB_MAX_SAMT_RADIO)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC05", "Nombre maximal de SAMT de type « Radiothérapie » atteint (" + NB_MAX_SAMT_RADIO + " max).", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }
                        if (nbSAMTDialyse > NB_MAX_SAMT_DIALYSE)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC05", "Nombre maximal de SAMT de type « Dialyse » atteint (" + NB_MAX_SAMT_DIALYSE + " max).", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }
                        if (nbSAMTSMUR > NB_MAX_SAMT_SMUR)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC05", "Nombre maximal de SAMT de type « SMUR » atteint (" + NB_MAX_SAMT_SMUR + " max).", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }
                        // The standard count is the total minus the three typed counts. For
                        // example, 150 codes with 10 radiotherapy, 15 dialysis and 5 SMUR give 120
                        // standard codes, which is allowed, and one more standard code gives 121
                        // and is refused.
                        if (listeCode.Count - nbSAMTRadiothérapie - nbSAMTDialyse - nbSAMTSMUR > NB_MAX_SAMT_STD)
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC06", "Nombre maximal de SAMT « hors Dialyse / Radiothérapie / SMUR » atteint (" + NB_MAX_SAMT_STD + " max).", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }

                        //libelle saisi obligatoire
                        if (!controlChampNonNull(listeparam[posLibelle]))
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC07", "Libellé SA obligatoire", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }

                        if (listeparam[posType] != "0" && listeparam[posType] != "1" && listeparam[posType] != "2")
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC09", "Type de la SAMT invalide : valeur possible 0, 1 ou 2", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }

                        if (listeparam[posMode] != "1" && listeparam[posMode] != "2" && listeparam[posMode] != "3")
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC10", "Mode de la SAMT invalide : valeur possible 1, 2 ou 3", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }

                        //nature UO
                        string natureUO = listeparam[posNatureUO];
                        // A numeric key is replaced by its label before normalization. For
                        // example, "4" becomes "Demi-heure". Any other text is kept and left to
                        // FormaterNatureUO.
                        if (Dico_NaturesUO.ContainsKey(listeparam[posNatureUO])) natureUO = Dico_NaturesUO[listeparam[posNatureUO]];

                        if (listeparam[posNatureUO] == "")
                        {
                            AjouterErreurDsControl(ref datasetRapport, "CC08-1", "La nature de l'UO est obligatoire. Valeur entre 1 et " + Dico_NaturesUO.Count + " attendue", ligne, true, nombrelignes);
                            erreurLigne = true;
                        }
                        else
                        {
                            // The label is looked up with prefix fallback, so a code without an
                            // exact official match can still get the laboratory rule from its
                            // parent code.
                            LibelleOfficiel libAChecker = ObtenirLibelleOfficiel(listeparam[posCode]);
                            natureUO = FormaterNatureUO(natureUO, libAChecker);
                            // Codes starting with 93299 or 93273 skip every UO nature check below
                            // and keep whatever nature was given.
                            if (!listeparam[posCode].StartsWith("93299") && !listeparam[posCode].StartsWith("93273"))
                            {
                                //Si la SA n'est pas en ST/Groupement
                                if (listeparam[posMode] == "1" && ((natureUO == "Montant_ST") || (natureUO == "8")))
                                {
                                    AjouterErreurDsControl(ref datasetRapport, "CC08-2", "La nature d'UO « Montant_ST » n'est autorisé que pour les SAMT en Sous-traitance et Groupements", ligne, true, nombrelignes);
                                    erreurLigne = true;
                                }
                                else if (libAChecker.NatureUoENC.ToUpper() == CODE_NATURE_UO_SAMT_LABO)
                                {
                                    //Pour pour les sections de laboratoires : B ou « Valorisation_Euro » ou « Montant_ST » si SAMT ST/Groupements 
                                    if (natureUO != "B" && natureUO != "2" && natureUO != "Valorisation_Euro" && natureUO != "1" && natureUO != "Montant_ST" && natureUO != "8")
                                    {
                                        AjouterErreurDsControl(ref datasetRapport, "CC08-3", "Pour les sections de laboratoires, les natures d'UO autorisés sont « B » ou « Valorisation_Euro » ou « Montant_ST » si la SAMT est en Sous-traitance ou Groupements", ligne, true, nombrelignes);
                                        erreurLigne = true;
                                    }
                                }
                                else
                                {
                                    //Pour Les autres sections, 
                                    //on cherche dans le dictionnaire
                                    if (!Dico_NaturesUO.ContainsKey(natureUO))
                                    {
                                        //Si c'est la valeur du Dico qui est donnée, on ne fait rien
                                        if (!Dico_NaturesUO.ContainsValue(natureUO))
                                        {
                                            AjouterErreurDsControl(ref datasetRapport, "CC08-4", "La nature de l'UO n'est pas autorisée. Valeur entre 1 et " + Dico_NaturesUO.Count + " attendue", ligne, true, nombrelignes);
                                            erreurLigne = true;
                                        }
                                    }
                                }
                            }
                        }

                        //multi separation
                        if (!erreurLigne)
                        {
                            // The written nature is the canonical label produced above, not the
                            // raw input. The other fields are copied unchanged, joined with
                            // DELIMITEUR_IMPORT_SAMT.
                            string lignetmfichier = listeparam[posCode] + DELIMITEUR_IMPORT_SAMT + listeparam[posSuffixe]
                                                 + DELIMITEUR_IMPORT_SAMT + listeparam[posLibelle] + DELIMITEUR_IMPORT_SAMT
                                                 + natureUO + DELIMITEUR_IMPORT_SAMT
                                                 + listeparam[posType] + DELIMITEUR_IMPORT_SAMT
                                                 + listeparam[posMode];
                            streamwri.WriteLine(lignetmfichier);
                        }
                    }

                    // One failing line marks the whole file as failed, which decides whether a
                    // file is returned.
                    erreurFichier |= erreurLigne;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The report is saved even when reading fails, with the number of lines read so
                // far.
                EnregistrerDsControl(datasetRapport, erreurFichier, nombrelignes);
                if (streamread != null) streamread.Close();
                if (streamwri != null) streamwri.Close();
            }
            if (erreurFichier && !importNmoins1) return null;
            return new FileInfo(fichiertemp);
        }

        /// <summary>
        /// Normalizes a UO nature typed by a user into a canonical dictionary label. The text is
        /// lower-cased and trailing 's' characters are removed, so "Euros" becomes "euro". A few
        /// synonyms are then mapped, for example "euro" to "Valorisation_Euro" and "bhn" to "B".
        /// Finally the result is compared case-insensitively with the dictionary values. "passages"
        /// therefore returns "Passage". When nothing matches, the input is returned unchanged.
        /// libOff is not read.
        /// </summary>
        public string FormaterNatureUO(string natureUO, LibelleOfficiel libOff)
        {
            string natureFormatee = natureUO.ToLower().TrimEnd('s');

            #region gestion des synonymes, pour faciliter la saisie en import
            if (natureFormatee == "euro")
            {
                natureFormatee = "Valorisation_Euro";
            }
            else if (natureFormatee == "montant") //--> aucun synonyme n'existe, donc utiliser directement Montant_ST
            {
                natureFormatee = "Montant_ST";
            }
            else if (natureFormatee == "nb passage")
            {
                natureFormatee = "Passage";
            }
            else if (natureFormatee == "b/bhn" || natureFormatee == "bhn")
            {
                natureFormatee = "B";
            }
            else if (natureFormatee == "nombre de visite")
            {
                natureFormatee = "Visite";
            }
            #endregion gestion des synonymes, pour faciliter la saisie en import

            // Only a match with a dictionary value replaces the result, so a synonym that is not a
            // dictionary value has no effect.
            foreach (string natFormateeDico in Dico_NaturesUO.Values)
            {
                if (natureFormatee.ToLower() == natFormateeDico.ToLower())
                {
                    natureUO = natFormateeDico;
                }
            }

            return natureUO;
        }

        /// <summary>
        /// Builds an export dataset with one row per section. Type and mode are written as the
        /// numeric text of their enum values.
        /// </summary>
        public dsExport TransformerEnDataSet(QuateviaList<SAMT> _listeSAMT)
        {
            dsExport ds = new dsExport();
            try
            {
                foreach (SAMT donnee in _listeSAMT)
                {
                    dsExport.SAMTRow donneeRow = ds.SAMT.NewSAMTRow();
                    donneeRow.RacineSA = donnee.RacineSA;
                    donneeRow.SuffixeSA = donnee.SuffixeSaisi;
                    donneeRow.LibelleSA = donnee.LibelleSaisi;
                    donneeRow.NatureUO = donnee.NatureUO;
                    donneeRow.TypeSAMT = donnee.TypeSAMT.GetHashCode().ToString();
                    donneeRow.ModeSAMT = donnee.ModeSAMT.GetHashCode().ToString();
                    ds.SAMT.Rows.Add(donneeRow);
                }
                return ds;
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformerEnDataSet");
            }
        }

        /// <summary>
        /// Writes the establishment's sections to nomFicExport in the same six-column layout the
        /// import reads. When swAll is given, it also appends one summary line per section to it.
        /// The per-establishment file is flushed and closed here in every case. swAll stays open
        /// and belongs to the caller.
        /// </summary>
        public void GenererFichierExportParam(string nomFicExport, StreamWriter swAll)
        {
            StreamWriter sw = new StreamWriter(nomFicExport, false, System.Text.Encoding.Default);
            try
            {
                QuateviaList<SAMT> _listeSAMT = ObtenirLesSAMT();
                if (_listeSAMT != null)
                {
                    foreach (SAMT samt in _listeSAMT)
                    {
                        string nature = samt.NatureUO;
                        // Reverse of the import mapping: a label found in the dictionary is
                        // written as its numeric key, so "Demi-heure" is exported as "4" and can
                        // be reimported. A nature not found in the dictionary is written as
                        // stored.
                        foreach (string cle in Dico_NaturesUO.Keys)
                        {
                            if (Dico_NaturesUO[cle].ToLower() == nature.ToLower())
                            {
                                nature = cle;
                            }
                        }
                        sw.WriteLine(samt.RacineSA + ";"
                                        + samt.SuffixeSaisi + ";"
                                        + samt.LibelleSaisi + ";"
                                        + nature + ";"
                                        + samt.TypeSAMT.GetHashCode() + ";"
                                        + samt.ModeSAMT.GetHashCode());

                        if (swAll != null)
                        {
                            // Summary line: establishment FINESS number, root plus suffix, label,
                            // and the SA type name.
                            swAll.WriteLine(Etat.Etablissement.Finess + ";"
                                          + samt.CodeSASaisi + ";"
                                          + samt.LibelleSaisi + ";"
                                          + SABase.enumTypeSA.SAMT.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Saves one section. Id -1 marks a new row and uses the insert query. Any other id updates
        /// the row with that ID, which is added before the other fields. The table is created first
        /// if missing. Text lengths are capped at 20 for the root, 6 for the suffix and 70 for the
        /// label and nature.
        /// </summary>
        public void Enregistrer(SAMT sa)
        {
            try
            {
                CreationTable();

                string requete = "";
                FormatFichier format = new FormatFichier();
                if (sa.Id == -1) requete = RequetesArcanh.SAMT_INSERT;
                else
                {
                    requete = RequetesArcanh.SAMT_UPDATE;
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, sa.Id));
                }

                format.ChampsFormat.Add(new ChampFormat("IdEtab", 0, 0, DbType.Int64, sa.IdEtab));
                format.ChampsFormat.Add(new ChampFormat("Code", 0, 20, DbType.String, sa.RacineSA, null));
                format.ChampsFormat.Add(new ChampFormat("Suffixe", 0, 6, DbType.String, sa.SuffixeSaisi, null));
                format.ChampsFormat.Add(new ChampFormat("libelle_saisi", 0, 70, DbType.String, sa.LibelleSaisi, null));
                format.ChampsFormat.Add(new ChampFormat("nature_uo", 0, 70, DbType.String, sa.NatureUO, null));
                format.ChampsFormat.Add(new ChampFormat("TypeSamt", 0, 2, DbType.String, sa.TypeSAMT.GetHashCode(), null));
                format.ChampsFormat.Add(new ChampFormat("Mode", 0, 2, DbType.String, sa.ModeSAMT.GetHashCode(), null));

                if (!Etat.BaseArcanh.Insertion(requete, format))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.SAMT_UPDATE));
                }
            }

            catch (Exception ex)
            {
                throw new ArcanhException(ex, "Enregistrer.SAMT");
            }
        }

        /// <summary>
        /// Deletes one section by id. It does nothing when the table does not exist yet.
        /// </summary>
        public void SupprimerParId(Int64 id)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                {
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int32, id, null));
                    if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.SAMT_DELETE, format))
                    {
                        throw new Exception(RequetesArcanh.SAMT_DELETE);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerParId");
            }
        }

        /// <summary>
        /// Deletes every section of the given establishment. ImporterSAMT uses it to overwrite data
        /// before insertion. It does nothing when the table does not exist.
        /// </summary>
        public void SupprimerSAMTParIdEtablissement(Int64 idEtab)
        {
            try
            {
                if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                {
                    if (!Etat.BaseArcanh.ExecuterRequete("delete from " + RequetesArcanh.SAMT_TABLE + " where IdEtab=" + idEtab))
                    {
                        throw new Exception(string.Format(MessageErreur.ERR_DROP_TABLE, RequetesArcanh.SAMT_TABLE));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "SupprimerSAMTParIdEtablissement");
            }
        }

        /// <summary>
        /// Creates the SAMT table when missing, and throws if the database reports that the
        /// creation failed.
        /// </summary>
        private void CreationTable()
        {
            try
            {
                if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.SAMT_TABLE))
                {
                    if (!Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.SAMT_CREATE_TABLE))
                    {
                        throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.SAMT_TABLE));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTable");
            }

        }
        #endregion Methode

        #region Transformation

        /// <summary>
        /// Builds a SAMT from one row. Columns are expected in this order: id, establishment id,
        /// root, suffix, label, UO nature, type, mode. A type outside "0" to "2", or a mode outside
        /// "1" to "3", leaves the property at its default value. The official label is attached
        /// through the prefix lookup.
        /// </summary>
        private SAMT TransformationEnObjetMetier(List<object> donnees)
        {
            SAMT sa = new SAMT();
            try
            {
                int i = 0;
                sa.Id = Convert.ToInt64(donnees[i++]);
                sa.IdEtab = Convert.ToInt64(donnees[i++]);
                sa.RacineSA = Convert.ToString(donnees[i++]);
                sa.SuffixeSaisi = Convert.ToString(donnees[i++]);
                sa.LibelleSaisi = Convert.ToString(donnees[i++]);
                sa.NatureUO = Convert.ToString(donnees[i++]);

                string typeSamt = Convert.ToString(donnees[i++]);
                if (typeSamt == "1") sa.TypeSAMT = SAMT.EnumTypeSAMT.Ambulatoire;
                else if (typeSamt == "2") sa.TypeSAMT = SAMT.EnumTypeSAMT.NonAmbulatoire;
                else if (typeSamt == "0") sa.TypeSAMT = SAMT.EnumTypeSAMT.NonConcerne;

                string modeSamt = Convert.ToString(donnees[i++]);
                if (modeSamt == "1") sa.ModeSAMT = SAMT.EnumModeSAMT.Interne;
                else if (modeSamt == "2") sa.ModeSAMT = SAMT.EnumModeSAMT.SousTraitance;
                else if (modeSamt == "3") sa.ModeSAMT = SAMT.EnumModeSAMT.Groupements;

                LibelleOfficiel libOffi = ObtenirLibelleOfficiel(sa.RacineSA);
                if (libOffi != null)
                {
                    sa.LibOfficiel = libOffi;
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationEnObjetMetier");
            }

            return sa;
        }

        /// <summary>
        /// Converts each database row into a SAMT, keeping the row order. The first failing row
        /// aborts the whole list.
        /// </summary>
        private QuateviaList<SAMT> TransformationListObjetMetier(List<List<object>> list)
        {
            QuateviaList<SAMT> liste = new QuateviaList<SAMT>();
            try
            {
                foreach (List<object> data in list)
                {
                    liste.Add(TransformationEnObjetMetier(data));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationListObjetMetier");
            }
            return liste;
        }

        #endregion Transformation
    }
}
