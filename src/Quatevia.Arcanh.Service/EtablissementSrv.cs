/*
 * Imports, lists, saves, duplicates and deletes establishment records and their parameter sections
 * in the ArcanH base. The import unzips a package into the establishment's working folder, reads
 * the activity flags, clears the current sections, loads each section file found and returns a
 * dsControle holding a summary report and an error-detail report. Methods share the static Etat
 * context: Etat.Etablissement is the current establishment and Etat.BaseArcanh the database. Most
 * methods open a transaction only when none is active and close only the one they opened, so
 * nested calls such as Enregistrer or SupprimerParametrage join the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Quatevia.Arcanh.Domaine;
using Quatevia.ArcanhBase;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.DAL;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.Outils.ZipLib;

namespace Quatevia.Arcanh.Service
{
  public class EtablissementSrv : ControlerSrv
  {
    /// <summary>
    /// Unzips nomfichierZip and replaces the current establishment's whole parameter setup with its
    /// content, inside one transaction when the caller has none. Returns a dsControle with the
    /// summary report and the error-detail report; any failure rolls back a locally opened
    /// transaction and surfaces as an ArcanhException.
    /// </summary>
    public dsControle ImporterParametrage(string nomfichierZip)
    {
      dsControle dsTotal = new dsControle();
      // Reused for each section import; every section's result is passed to
      // GererRapportsImportParam right after its import call.
      dsControle dsTemp = new dsControle();
      
      QuateviaZipNetLib unZip = new QuateviaZipNetLib();
      bool bTransactionLocal = false;

      // Declared outside the try so the outer finally can close the last reader still open.
      StreamReader lecture = null;
      StreamWriter ecritureActSpeSSR = null;
      StreamWriter ecritureMigSSR = null;

      string ligne = "";

      try
      {
        // The working folder is wiped and recreated so files from an earlier import cannot be
        // mistaken for files of this package.
        string cheminUnzip = Etat.CheminTravailEtab;
        if (Directory.Exists(cheminUnzip))
        {
          Directory.Delete(cheminUnzip, true);
        }
        Directory.CreateDirectory(cheminUnzip );
        

        unZip.ZipFileName = nomfichierZip;
        unZip.OutputFolder = cheminUnzip;
        // Unzip failures are sorted into three messages: access errors propagate unchanged, I/O
        // errors carry their own text, and any other error is reported as a file that does not
        // come from ARCAnH.
        try
        {
          unZip.Unzip();
        }
        catch (UnauthorizedAccessException e)
        {
          throw e;
        }
        catch (IOException e)
        {
          throw new ArcanhException("Un problème est survenue à l'ouverture du fichier : \n" + e.Message, "ImportArcanH - Unzipp");
        }
        catch (Exception)
        {
          throw new ArcanhException("Ce fichier ne provient pas d'ARCAnH", "ImportArcanH - Unzipp");
        }
        // Summary report: one row per section file imported, with its name and result.
        Rapport rapparamImport = new Rapport();
        rapparamImport.NumRapport = "";
        rapparamImport.Description = "Import du paramétrage";
        DataTable dtRapportSynthPara = new DataTable();
        dtRapportSynthPara.Columns.Add("Sections et paramétrage traité");
        dtRapportSynthPara.Columns.Add("Résultat d'import");

        // Detail report: one row per ERREUR row returned by any section import.
        Rapport rapDetailsPara = new Rapport();
        rapDetailsPara.NumRapport = "détaillé";
        rapDetailsPara.Description = "Détails des sections avec erreurs";
        DataTable dtRapportDetailsPara = new DataTable();
        dtRapportDetailsPara.Columns.Add("Erreur");
        dtRapportDetailsPara.Columns.Add("Ligne en erreur");
        dtRapportDetailsPara.Columns.Add("Importée");


        //vérification de la présence du fichier ident.txt pour savoir si c'est un fichier paramétrage ou non
        if (!System.IO.File.Exists(Path.Combine( cheminUnzip,"Param_IDENT.txt")))
        {
          // Param_IDENT.txt is what marks the archive as a parameter package. With Etat.Annee = N,
          // the message names year N-1.
          throw new ArcanhException("Le fichier sélectionné n'est pas valide car il ne contient pas le paramétrage " + (Etat.Annee-1) + ".", "Fichier de paramétrage invalide") { AfficherStackTrace = false };
        }
        try
        {
          lecture = new StreamReader(Path.Combine(cheminUnzip, "Param_IDENT.txt"), System.Text.Encoding.Default);

          // Only exact trimmed lines such as "ACTIVITE_SSR;1" are matched. A flag is only ever set
          // to true here, never cleared, so a flag already true on the establishment stays true
          // even if the file says 0. This is the same format GenererFichierExportParam writes.
          while ((ligne = lecture.ReadLine()) != null)
          {
            if (ligne != string.Empty)
            {
              if (ligne.Trim() == "ACTIVITE_MCO;1")
              {
                Etat.Etablissement.SanitaireMCO = true;
              }
              if (ligne.Trim() == "ACTIVITE_SSR;1")
              {
                Etat.Etablissement.SanitaireSSR = true;
              }
              if (ligne.Trim() == "ACTIVITE_HAD;1")
              {
                Etat.Etablissement.SanitaireHAD = true;
              }
              if (ligne.Trim() == "ACTIVITE_PSY;1")
              {
                Etat.Etablissement.SanitairePSY = true;
              }
            }
          }
        }
        finally
        {
          if (lecture != null)
          {
            lecture.Close();
          }
        }

        // A transaction is opened here only when none exists, and it is committed or rolled back
        // below only in that case.
        bTransactionLocal = Etat.BaseArcanh.TransactionExiste() == false;
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.DemarrerTransaction();
        }
        // With forcerTousChamp set, every section type of the establishment is deleted first, so
        // the import replaces the existing setup rather than merging into it.
        SupprimerParametrage((EtablissementENC)Etat.Etablissement, true);
        // Each section file is optional; when it is present it is imported and, for several types,
        // the matching Enc flag is set so that Enregistrer persists it at the end.
        if (System.IO.File.Exists(Path.Combine( cheminUnzip,"Param_SAC_MCO.txt")))
        {
          dsTemp = new SAC_MCOSrv().ImporterSAC(Path.Combine( cheminUnzip,"Param_SAC_MCO.txt"), true, true);
          Etat.Etablissement.EncMCO = true;
          GererRapportsImportParam("Sections d'hospitalisation MCO", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        if (System.IO.File.Exists(Path.Combine( cheminUnzip,"Param_SAC_SSR.txt")))
        {
          dsTemp = new SAC_SSRSrv().ImporterSAC_SSR(Path.Combine( cheminUnzip,"Param_SAC_SSR.txt"), true);
          Etat.Etablissement.EncSSR = true;
          GererRapportsImportParam("Sections d'hospitalisation SSR", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        if (System.IO.File.Exists(Path.Combine( cheminUnzip,"Param_SAMT.txt")))
        {
          dsTemp = new SAMT_Srv().ImporterSAMT(Path.Combine( cheminUnzip,"Param_SAMT.txt"), true, true);
          GererRapportsImportParam("Sections médico-techniques", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        if (System.IO.File.Exists(Path.Combine( cheminUnzip,"Param_SAMT_METIERS.txt")))
        {
          dsTemp = new SAMTMetierSrv().ImporterSAMT(Path.Combine( cheminUnzip,"Param_SAMT_METIERS.txt"), true);
          // Three different files (SAC SSR, SAMT Métiers, SAMT Plateaux) each set EncSSR to true.
          Etat.Etablissement.EncSSR = true;
          GererRapportsImportParam("SAMT Métiers de RR", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        if (System.IO.File.Exists(Path.Combine( cheminUnzip,"Param_SAMT_PLATEAUX.txt")))
        {
          dsTemp = new SAMTPlateauxSrv().ImporterSAMT(Path.Combine( cheminUnzip,"Param_SAMT_PLATEAUX.txt"), true, true);
          Etat.Etablissement.EncSSR = true;
          GererRapportsImportParam("SAMT Plateaux techniques SSR", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        if (System.IO.File.Exists(Path.Combine( cheminUnzip,"Param_SA_INTERV.txt")))
        {
          dsTemp = new SAIntervenantSrv().ImporterSAIntervenant(Path.Combine( cheminUnzip,"Param_SA_INTERV.txt"), true, true);
          Etat.Etablissement.EncHAD = true;
          GererRapportsImportParam("Sections Intervenants HAD", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        // The SSR specific-activity file is split in two. A line starting with one of the three
        // ActSpe_SSRSrv roots is replaced by a fixed code line. Every other line is appended to
        // Param_MIG_SSR.txt, which is why the MIG SSR import must run after this block.
        if (System.IO.File.Exists(Path.Combine( cheminUnzip,"Param_Act_Spec_SSR.txt")))
        {
          try
          {
            lecture = new StreamReader(Path.Combine(cheminUnzip, "Param_Act_Spec_SSR.txt"), System.Text.Encoding.Default);
            // The rewritten file is opened to overwrite, while the MIG SSR writer opens in append
            // mode so lines already present in a Param_MIG_SSR.txt from the package are kept.
            ecritureActSpeSSR = new StreamWriter(Path.Combine(cheminUnzip, "Param_Act_Spec_SSR_NEW.txt"), false, System.Text.Encoding.Default);
            ecritureMigSSR = new StreamWriter(Path.Combine(cheminUnzip, "Param_MIG_SSR.txt"), true, System.Text.Encoding.Default);
            ligne = "";
            while ((ligne = lecture.ReadLine()) != null)
            {
              if (ligne.StartsWith(ActSpe_SSRSrv.RACINE_ATEL))
              {
                ecritureActSpeSSR.WriteLine("936611;;Ateliers d'appareillage et de confection");
              }
              else if (ligne.StartsWith(ActSpe_SSRSrv.RACINE_PARC))
              {
                ecritureActSpeSSR.WriteLine("936612;;Parc de matériel roulant");
              }
              else if (ligne.StartsWith(ActSpe_SSRSrv.RACINE_PREPOST))
              {
                ecritureActSpeSSR.WriteLine("936613;;Suivi pré ou post hospitalisation");
              }
              else
              {
                ecritureMigSSR.WriteLine(ligne);
              }
            }
            // The writer is closed before the import so the importer reads a fully flushed file.
            if (ecritureActSpeSSR != null)
            {
              ecritureActSpeSSR.Close();
            }
            dsTemp = new ActSpe_SSRSrv().ImporterACTSPE_SSR(Path.Combine( cheminUnzip,"Param_Act_Spec_SSR_NEW.txt"), true, true);
            GererRapportsImportParam("Activités spécifiques SSR", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
          }
          finally
          {
            if (lecture != null)
            {
              lecture.Close();
            }
            if (ecritureActSpeSSR != null)
            {
              ecritureActSpeSSR.Close();
            }
            if (ecritureMigSSR != null)
            {
              ecritureMigSSR.Close();
            }
          }
        }

        // This file may come from the package, from the split above, or from both.
        if (System.IO.File.Exists(Path.Combine( cheminUnzip,@"Param_MIG_SSR.txt")))
        {
          dsTemp = new SABAseSrv(SABase.enumTypeSA.MIG_SSR).ImporterSABaseListCheckBox(Path.Combine( cheminUnzip,@"Param_MIG_SSR.txt"), true);
          GererRapportsImportParam("MIG SSR", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        if (System.IO.File.Exists(Path.Combine( cheminUnzip,@"Param_Act_Spec_MCO.txt")))
        {
          dsTemp = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO).ImporterSABaseListCheckBox(Path.Combine( cheminUnzip,@"Param_Act_Spec_MCO.txt"), true);
          GererRapportsImportParam("Activités spécifiques MCO", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);

        }
        if (System.IO.File.Exists(Path.Combine( cheminUnzip,@"Param_Consult_Externe.txt")))
        {
          dsTemp = new SABAseSrv(SABase.enumTypeSA.Consult).ImporterSABaseListCheckBox(Path.Combine( cheminUnzip,@"Param_Consult_Externe.txt"), true);
          GererRapportsImportParam("Consultations et soins externes", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        // Budget annexes are imported only for a public establishment, even when the file is
        // present.
        if (System.IO.File.Exists(Path.Combine( cheminUnzip,@"Param_Budget_Annexe.txt")) && Etat.Etablissement.EtablissementPublic)
        {
          dsTemp = new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes).ImporterSABaseListCheckBox(Path.Combine( cheminUnzip,@"Param_Budget_Annexe.txt"), true);
          GererRapportsImportParam("Budgets annexes", dsTemp, ref dtRapportSynthPara, ref dtRapportDetailsPara);
        }

        // Saves the activity and Enc flags gathered above. When the establishment's Id is above
        // -1, Enregistrer also calls SupprimerParametrage(etab, false), which drops sections of
        // activities whose Enc flag is false.
        Enregistrer((EtablissementENC)Etat.Etablissement);
        
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.ValiderTransaction();
        }
        // The reports are assembled only after the commit, so dsTotal holds them only when the
        // whole import succeeded.
        rapparamImport.DonneesRapport = dtRapportSynthPara;
        rapparamImport.PiedDePage = "Le paramétrage a été importé. Merci de le vérifier et de l'ajuster si nécessaire";
        AjouterRapportDsControl(ref dsTotal, rapparamImport);

        rapDetailsPara.DonneesRapport = dtRapportDetailsPara;
        AjouterRapportDsControl(ref dsTotal, rapDetailsPara);
      }
      catch (ArcanhException aEx)
      {
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.AnnulerTransaction();
        }
        throw aEx;
      }
      catch (Exception e)
      {
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.AnnulerTransaction();
        }
        throw new ArcanhException(e, "Import du paramétrage");

      }
      finally
      {
        // Runs on success and on failure, calling the purge on the working folder used for the
        // unzip.
        ClasseurBaseSrv.PurgerFichiersAnciens(Etat.CheminTravailEtab, "", 0); 
        if (lecture != null)
        {
          lecture.Close();
        }

      }
      
      return dsTotal;
    }

    /// <summary>
    /// Adds one summary row for a section and one detail row per ERREUR row of its result. For
    /// example, with NombreErreurBloquante = 0 and two non-blocking ERREUR rows, the summary reads
    /// "Importé mais des alertes existent" and two detail rows are added with "Oui" in the last
    /// column. A blocking row gets "Non" there.
    /// </summary>
    private void GererRapportsImportParam(string nomSection, dsControle dsTemp, ref DataTable dtRapportSynth, ref DataTable dtRapportDetails)
    {
      // "Importé" is written only when there are no blocking errors and no ERREUR rows at all.
      dtRapportSynth.Rows.Add(
       nomSection, (dsTemp.NombreErreurBloquante == 0 && dsTemp.ERREUR.Rows.Count == 0 ? "Importé" : "Importé mais des alertes existent")
);

      foreach (dsControle.ERREURRow erreurrow in dsTemp.ERREUR.Rows)
      {
        dtRapportDetails.Rows.Add(nomSection + " - " + erreurrow.NomControle, erreurrow.Erreur, erreurrow.Bloquant ? "Non" : "Oui");
      }
    }
    /// <summary>
    /// Obtenir la liste des établissement en base
    /// </summary>
    /// <returns></returns>
    public QuateviaList<EtablissementENC> ObtenirLesEtablissements()
    {
      QuateviaList<EtablissementENC> lesEtablissements = null;
      try
      {
        // Creates the table on first use so the select always has a table to read.
        if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.ETABLISSEMENT_TABLE))
        {
          Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.ETABLISSEMENT_CREATE_TABLE);
        }
        lesEtablissements = TransformationListObjetMetier(Etat.BaseArcanh.Selection(RequetesArcanh.ETABLISSEMENT_SELECT));
      }
      catch (Exception e)
      {
        throw new ArcanhException(e, "ObtenirLesEtablissements");
      }
      return lesEtablissements ;
    }
    /// <summary>
    /// Recuperer le numéro de la derniere sequence 
    /// </summary>
    /// <returns></returns>
    public long DerniereSequence()
    {
      // The scalar is unboxed straight to long, so the value the database returns must be a boxed
      // long.
      return (long)Etat.BaseArcanh.SelectionScalar(string.Format(Requetes.SELECT_SEQUENCE_TABLE, RequetesArcanh.ETABLISSEMENT_TABLE));
    }
    /// <summary>
    /// Permet d'enregistrer un objet de type EtablissementENC
    /// </summary>
    /// <param name="etab"></param>
    public void Enregistrer(EtablissementENC etab)
    {
      bool bTransactionLocal = false;
      try
      {
        bTransactionLocal = Etat.BaseArcanh.TransactionExiste() == false;
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.DemarrerTransaction();
        }
        // The table is created if missing, so a first save also works on an empty base.
        CreationTable();

        FormatFichier format = new FormatFichier();
        string requete = "";
        // Id -1 marks an unsaved establishment. Only an update needs the ID parameter to target
        // its row.
        if (etab.Id == -1)
        {
          requete = RequetesArcanh.ETABLISSEMENT_INSERT;
        }
        else
        {
          requete = RequetesArcanh.ETABLISSEMENT_UPDATE;
          format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, etab.Id));
        }
        // The parameters are passed by name. FINESS is the only field given a length, 9.
        format.ChampsFormat.Add(new ChampFormat("FINESS", 0, 9, DbType.String, etab.Finess));
        format.ChampsFormat.Add(new ChampFormat("RaisonSociale", 0, 0, DbType.String, etab.RaisonSociale));
        // Status and software type are stored as the integer values of their enums.
        // TransformationEnObjetMetier reads them back with Enum.ToObject on Convert.ToInt32.
        format.ChampsFormat.Add(new ChampFormat("Statut", 0, 0, DbType.String, etab.StatutEtab.GetHashCode()));
        format.ChampsFormat.Add(new ChampFormat("Annee", 0, 0, DbType.String, etab.Annee));
        format.ChampsFormat.Add(new ChampFormat("SanitaireMCO", 0, 0, DbType.Boolean, etab.SanitaireMCO));
        format.ChampsFormat.Add(new ChampFormat("SanitaireSSR", 0, 0, DbType.Boolean, etab.SanitaireSSR));
        format.ChampsFormat.Add(new ChampFormat("SanitaireHAD", 0, 0, DbType.Boolean, etab.SanitaireHAD));
        format.ChampsFormat.Add(new ChampFormat("SanitairePSY", 0, 0, DbType.Boolean, etab.SanitairePSY));
        format.ChampsFormat.Add(new ChampFormat("EncMCO", 0, 0, DbType.Boolean, etab.EncMCO));
        format.ChampsFormat.Add(new ChampFormat("EncSSR", 0, 0, DbType.Boolean, etab.EncSSR));
        format.ChampsFormat.Add(new ChampFormat("EncHAD", 0, 0, DbType.Boolean, etab.EncHAD));
        format.ChampsFormat.Add(new ChampFormat("EnquetePSY", 0, 0, DbType.Boolean, etab.EnquetePsy));
        format.ChampsFormat.Add(new ChampFormat("TypeLogiciel", 0, 0, DbType.String, etab.TypeLogiciel.GetHashCode()));
        // A false return from Insertion is turned into an exception, so the catch below rolls back
        // a locally opened transaction.
        if (!Etat.BaseArcanh.Insertion(requete, format))
        {
          throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, RequetesArcanh.ETABLISSEMENT_UPDATE));
        }
        // Runs after the row is written, so sections are cleared according to the flags just
        // saved. A new establishment (Id -1) has no sections to clear.
        if (etab.Id > -1)
        {
          SupprimerParametrage(etab, false);
        }
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.ValiderTransaction();
        }
      }
      catch (Exception e)
      {
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.AnnulerTransaction();
        }
        throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "Enregistrer");
      }
    }

    /// <summary>
    /// Moves the establishment's working folder from etab_&lt;old FINESS&gt; to etab_&lt;new
    /// FINESS&gt; under CheminTravailArcanh. It returns true on success and throws otherwise, so it
    /// never returns false.
    /// </summary>
    public bool ModifierFiness(string nouveauFiness, EtablissementENC etabEncours)
    {
      bool b = false;
      try
      {
        // With an empty current FINESS no folder is touched and the method still returns true.
        if (etabEncours.Finess != string.Empty)
        {
          // Any folder already named after the new FINESS is deleted first, because Directory.Move
          // fails when the destination exists. For example, renaming "111111111" to "222222222"
          // removes etab_222222222, then renames etab_111111111 to it.
          if (Directory.Exists(Etat.CheminTravailArcanh + "etab_" + nouveauFiness))
          {
            Directory.Delete(Etat.CheminTravailArcanh + "etab_" + nouveauFiness, true);
          }

          if (Directory.Exists(Etat.CheminTravailArcanh + "etab_" + etabEncours.Finess))
          {
            Directory.Move(Etat.CheminTravailArcanh + "etab_" + etabEncours.Finess, Etat.CheminTravailArcanh + "etab_" + nouveauFiness);
          }
        }
        b = true;
      }
      catch (IOException e)
      {
        throw new ArcanhException("Le changement du n° Finess n'a pas abouti car un de ses fichiers est en cours d'utilisation.\n\nErreur : " + e.Message, "ModifierFiness");
      }
      catch (Exception ex)
      {
        throw new ArcanhException(ex, "ModifierFiness");
      }
      return b;
    }
    /// <summary>
    /// supprime le paramétrage de l'établissement
    /// </summary>
    /// <param name="etab"></param>
    private void SupprimerParametrage(EtablissementENC etab, bool forcerTousChamp)
    {
      try
      {
        if (!Etat.BaseArcanh.TransactionExiste())
        {
          Etat.BaseArcanh.DemarrerTransaction();
        }

        // The Enc flags are nullable and compared with == false, so a null flag never triggers a
        // deletion; only an explicit false does.
        if (forcerTousChamp || etab.EncMCO == false)
        {
          new SAC_MCOSrv().SupprimerSACParIdEtablissement(etab.Id);
        }
        if (forcerTousChamp || etab.EncHAD == false)
        {
          new SAIntervenantSrv().SupprimerIntervenantsParIdEtablissement(etab.Id);
        }
        if (forcerTousChamp || etab.EncSSR == false)
        {
          new SAC_SSRSrv().SupprimerParIdEtablissement(etab.Id);
          new SAMTMetierSrv().SupprimerParIdEtablissement(etab.Id);
          new SAMTPlateauxSrv().SupprimerParIdEtablissement(etab.Id);
          new ActSpe_SSRSrv().SupprimerParIdEtablissement(etab.Id);
        }
        // MIG SSR rows are deleted when the labels the establishment filter keeps are fewer than
        // all official MIG SSR labels. The next test applies the same rule to MCO specific
        // activities.
        if (forcerTousChamp || SABAseSrv.ListeMIG_SSRFiltre_ENC((new LibelleOfficielSrv(SABase.enumTypeSA.MIG_SSR)).ObtenirLibellesOfficiels(), etab).Count < new SABAseSrv(SABase.enumTypeSA.MIG_SSR).ObtenirLibellesSAOfficiel().Count)
        {
          new SABAseSrv(SABase.enumTypeSA.MIG_SSR).SupprimerParIdEtablissement(etab.Id);
        }
        if (forcerTousChamp || SABAseSrv.ListeActSpeMCOFiltre_ENC((new LibelleOfficielSrv(SABase.enumTypeSA.ACTSPE_MCO)).ObtenirLibellesOfficiels(), etab).Count < new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO).ObtenirLibellesSAOfficiel().Count)
        {
          new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO).SupprimerParIdEtablissement(etab.Id);
        }
        // The shared SAMT sections go only when MCO, SSR and HAD are all explicitly false.
        if (forcerTousChamp || (etab.EncSSR == false && etab.EncHAD == false && etab.EncMCO == false))
        {
          new SAMT_Srv().SupprimerSAMTParIdEtablissement(etab.Id);
        }
        if (forcerTousChamp || !etab.EtablissementPublic)
        {
          new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes).SupprimerParIdEtablissement(etab.Id);
        }
        // Consultation sections are removed only when a full deletion is forced.
        if (forcerTousChamp)
        {
          new SABAseSrv(SABase.enumTypeSA.Consult).SupprimerParIdEtablissement(etab.Id);
        }
        // Codes are compared between the global Etat.Etablissement and etab. For example, with
        // EncMCO true on the global one and false on etab, the AANA correspondences are deleted.
        if (forcerTousChamp || (Etat.Etablissement.EncMCO == true && etab.EncMCO == false) || (Etat.Etablissement.EncSSR == true && etab.EncSSR == false) || (Etat.Etablissement.EncHAD == true && etab.EncHAD == false))
        {
          new TranscodageSrv().SupprimerCorrespAANA(etab);
        }

      }
      catch (Exception e)
      {
        throw new ArcanhException(e, "SupprimerParametrage");
      }

    }

    /// <summary>
    /// Pemet de dupliquer un établissement
    /// </summary>
    /// <param name="etabSource"></param>
    /// <param name="annee"></param>
    /// <returns></returns>
    public EtablissementENC DupliquerEtablissement(EtablissementENC etabSource, int annee)
    {
      try
      {
        Etat.BaseArcanh.DemarrerTransaction();
        // The source Id is kept first because etabCible refers to the same object as etabSource,
        // so the next two assignments also change the caller's object.
        long idSource = etabSource.Id;
        EtablissementENC etabCible = etabSource;
        etabCible.Id = -1;
        etabCible.Annee = annee;
        // With Id -1, Enregistrer inserts a new row and skips SupprimerParametrage, so no sections
        // are touched at this point.
        Enregistrer(etabCible);
        long derniereSequence = DerniereSequence();

        // Both objects are reloaded from the base: the source by its saved Id, the copy by the
        // last sequence value, which gives etabCible its real new Id.
        foreach (EtablissementENC localEtab in ObtenirLesEtablissements())
        {
          if (localEtab.Id == idSource)
          {
            etabSource = localEtab;
          }
          else if (localEtab.Id == derniereSequence)
          {
            etabCible = localEtab;
          }
        }
        //SAC MCO
        SAC_MCOSrv sac_MCOSrv = new SAC_MCOSrv();
        // Each section type is copied the same way: setting Id to -1 makes Enregistrer insert a
        // new row, and IdEtab points it at the copy.
        foreach (SAC_MCO sac in sac_MCOSrv.ObtenirLesSAC(etabSource.Id))
        {
          sac.Id = -1;
          sac.IdEtab = etabCible.Id;
          sac_MCOSrv.Enregistrer(sac);
        }
        //SAC SSR
        SAC_SSRSrv sac_SSRSrv = new SAC_SSRSrv();
        foreach (SAC_SSR sac_SSR in sac_SSRSrv.ObtenirLesSAC_SSR(etabSource.Id))
        {
          sac_SSR.Id = -1;
          sac_SSR.IdEtab = etabCible.Id;
          sac_SSRSrv.Enregistrer(sac_SSR);
        }
        //SAMT METIERS
        SAMTMetierSrv samt_MetierSrv = new SAMTMetierSrv();
        foreach (SAMTMetier samt in samt_MetierSrv.ObtenirLesSAMTMetiers(etabSource.Id))
        {
          samt.Id = -1;
          samt.IdEtab = etabCible.Id;
          samt_MetierSrv.Enregistrer(samt);
        }
        //SAMT PLATEAUX
        SAMTPlateauxSrv samt_PlateauxSrv = new SAMTPlateauxSrv();
        foreach (SAMTPlateaux samt in samt_PlateauxSrv.ObtenirLesSAMTPlateaux(etabSource.Id))
        {
          samt.Id = -1;
          samt.IdEtab = etabCible.Id;
          samt_PlateauxSrv.Enregistrer(samt);
        }

        //ACTSPE SSR
        ActSpe_SSRSrv actSpe_SSRSrv = new ActSpe_SSRSrv();
        foreach (ActSpe_SSR actspessr in actSpe_SSRSrv.ObtenirLesACTSPE_SSR(etabSource.Id))
        {
          actspessr.Id = -1;
          actspessr.IdEtab = etabCible.Id;
          actSpe_SSRSrv.Enregistrer(actspessr);
        }

        // SAIntervenant
        SAIntervenantSrv sAIntervenantSrv = new SAIntervenantSrv();
        foreach (SAIntervenant saInter in sAIntervenantSrv.ObtenirLesSAIntervenants(etabSource.Id))
        {
          saInter.Id = -1;
          saInter.IdEtab = etabCible.Id;
          sAIntervenantSrv.Enregistrer(saInter);
        }

        // SAMT
        SAMT_Srv sAMTSrv = new SAMT_Srv();
        foreach (SAMT saInter in sAMTSrv.ObtenirLesSAMT(etabSource.Id))
        {
          saInter.Id = -1;
          saInter.IdEtab = etabCible.Id;
          sAMTSrv.Enregistrer(saInter);
        }

        //ACTSPE MCO
        SABAseSrv sABaseSrvActSpeMCO = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO);
        // The SABase types are read by passing the source establishment object rather than its Id.
        foreach (SABase sab in sABaseSrvActSpeMCO.ObtenirLesSA(etabSource))
        {
          sab.Id = -1;
          sab.IdEtab = etabCible.Id;
          sABaseSrvActSpeMCO.Enregistrer(sab);
        }

        //MIG SSR
        SABAseSrv sABaseSrvMIG_SSR = new SABAseSrv(SABase.enumTypeSA.MIG_SSR);
        foreach (SABase sab in sABaseSrvMIG_SSR.ObtenirLesSA(etabSource))
        {
          sab.Id = -1;
          sab.IdEtab = etabCible.Id;
          sABaseSrvMIG_SSR.Enregistrer(sab);
        }

        //CONSULTEXT
        SABAseSrv sABaseSrvConsultExt = new SABAseSrv(SABase.enumTypeSA.Consult);
        foreach (SABase sab in sABaseSrvConsultExt.ObtenirLesSA(etabSource))
        {
          sab.Id = -1;
          sab.IdEtab = etabCible.Id;
          sABaseSrvConsultExt.Enregistrer(sab);
        }

        //BUDGET ANNEXE
        SABAseSrv sABaseSrvBudgetAnnexe = new SABAseSrv(SABase.enumTypeSA.BudgetsAnnexes);
        foreach (SABase sab in sABaseSrvBudgetAnnexe.ObtenirLesSA(etabSource))
        {
          sab.Id = -1;
          sab.IdEtab = etabCible.Id;
          sABaseSrvBudgetAnnexe.Enregistrer(sab);
        }

        // Commits only after every section type has been copied, so a failure in any loop leaves
        // no partial copy.
        Etat.BaseArcanh.ValiderTransaction();
        return etabCible;


      }
      catch (Exception e)
      {
        Etat.BaseArcanh.AnnulerTransaction();
        throw new ArcanhException(e, "DupliquerEtablissement");

      }
    }
    /// <summary>
    /// Supprimer un établissement et toutes les données associées
    /// </summary>
    /// <param name="etab"></param>
    public void SupprimerEtablissement(EtablissementENC etab)
    {
      bool bTransactionLocal = false;
      try
      {
        bTransactionLocal = Etat.BaseArcanh.TransactionExiste() == false;
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.DemarrerTransaction();
        }

        if (Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.ETABLISSEMENT_TABLE))
        {
          SupprimerParametrage(etab, true);
          FormatFichier format = new FormatFichier();
          format.ChampsFormat.Add(new ChampFormat("ID", 0, 0, DbType.Int64, etab.Id));
          //supprimer le classeur associé
          bool isTable = Etat.BaseArcanh.VerificationTableExist("data_stream");
          if (isTable)
          {
            if (!Etat.BaseArcanh.ExecuterRequete("delete from data_stream where IdEtab=@ID", format))
            {
              throw new Exception("Erreur à la suppression du classeur");
            }
          }
          // The establishment row goes last, after all the rows that point to its Id.
          if (!Etat.BaseArcanh.ExecuterRequete(RequetesArcanh.ETABLISSEMENT_DELETE, format))
          {
            throw new Exception(RequetesArcanh.ETABLISSEMENT_DELETE);
          }
         
          if (bTransactionLocal)
          {
            Etat.BaseArcanh.ValiderTransaction();
          }
        }
      }
      catch (Exception e)
      {
        if (bTransactionLocal)
        {
          Etat.BaseArcanh.AnnulerTransaction();
        }
        throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "SupprimerParId");
      }
    }


    /// <summary>
    /// Créer la table des établissements si elle n'existe pas
    /// </summary>
    private void CreationTable()
    {
      try
      {
        if (!Etat.BaseArcanh.VerificationTableExist(RequetesArcanh.ETABLISSEMENT_TABLE))
        {
          if (!Etat.BaseArcanh.CreationNouvelleTable(RequetesArcanh.ETABLISSEMENT_CREATE_TABLE))
          {
            throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, RequetesArcanh.ETABLISSEMENT_TABLE));
          }
        }
      }
      catch (Exception e)
      {
        throw new Quatevia.ArcanhBase.Common.ArcanhException(e, "CreationTable");
      }

    }
    /// <summary>
    /// Transformation des donnees en objet metier
    /// </summary>
    /// <param name="donnees"></param>
    /// <returns></returns>
    private EtablissementENC TransformationEnObjetMetier(List<object> donnees)
    {
      EtablissementENC etablissement = new EtablissementENC();
      try
      {
        etablissement.Id = Convert.ToInt64(donnees[0]);
        etablissement.Finess = Convert.ToString(donnees[1]);
        etablissement.RaisonSociale = Convert.ToString(donnees[2]);
        // Enum.ToObject does not reject an integer that matches no named status, so such a value
        // is kept as is.
        object valeur = Enum.ToObject(typeof(EtablissementENC.EnumStatutEtab), Convert.ToInt32(donnees[3]));
        etablissement.StatutEtab = (EtablissementENC.EnumStatutEtab)valeur;
        etablissement.Annee = Convert.ToInt32(donnees[4]);
        // DBNull becomes null in the nullable flags, which SupprimerParametrage then treats as
        // neither true nor false.
        etablissement.SanitaireMCO = donnees[5].Equals(DBNull.Value) ? ((bool?)null) : Convert.ToBoolean(donnees[5]);
        etablissement.SanitaireSSR = donnees[6].Equals(DBNull.Value) ? ((bool?)null) : Convert.ToBoolean(donnees[6]);
        etablissement.SanitaireHAD = donnees[7].Equals(DBNull.Value) ? ((bool?)null) : Convert.ToBoolean(donnees[7]);
        etablissement.SanitairePSY = donnees[8].Equals(DBNull.Value) ? ((bool?)null) : Convert.ToBoolean(donnees[8]);
        etablissement.EncMCO = donnees[9].Equals(DBNull.Value) ? ((bool?)null) : Convert.ToBoolean(donnees[9]);
        etablissement.EncSSR = donnees[10].Equals(DBNull.Value) ? ((bool?)null) : Convert.ToBoolean(donnees[10]);
        etablissement.EncHAD = donnees[11].Equals(DBNull.Value) ? ((bool?)null) : Convert.ToBoolean(donnees[11]);
        etablissement.EnquetePsy = donnees[12].Equals(DBNull.Value) ? ((bool?)null) : Convert.ToBoolean(donnees[12]);

        object valeur2 = Enum.ToObject(typeof(Quatevia.ArcanhBase.Domaine.Etat.EnumTypeLogicel), Convert.ToInt32(donnees[13]));
        etablissement.TypeLogiciel = (Quatevia.ArcanhBase.Domaine.Etat.EnumTypeLogicel)valeur2;
      }
      catch (Exception ex)
      {
        throw new Quatevia.ArcanhBase.Common.ArcanhException(ex, "TransformationEnObjetMetier");
      }
      return etablissement;
    }
    /// <summary>
    /// Transformation de la liste recuperer en table en liste d'objet metier
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private QuateviaList<EtablissementENC> TransformationListObjetMetier(List<List<object>> list)
    {
      QuateviaList<EtablissementENC> etablissements = new QuateviaList<EtablissementENC>();
      try
      {
        foreach (List<object> etablssement in list)
        {
          etablissements.Add(TransformationEnObjetMetier(etablssement));
        }
      }
      catch (Exception ex)
      {
        throw new Quatevia.ArcanhBase.Common.ArcanhException(ex, "TransformationListObjetMetier");
      }
      return etablissements;
    }

    /// <summary>
    /// Writes the identity lines of the current establishment as KEY;VALUE lines, the format read
    /// by the Param_IDENT.txt check in ImporterParametrage.
    /// </summary>
    internal void GenererFichierExportParam(string nomFicExport)
    {
      // Opened to overwrite, so an existing file of that name is replaced.
      StreamWriter sw = new StreamWriter(nomFicExport,false, Encoding.Default);
      try
      {
        EtablissementENC etab = (EtablissementENC)Quatevia.ArcanhBase.Domaine.Etat.Etablissement;
        // The year comes from Etat.Annee rather than from the establishment object.
        sw.WriteLine("ANNEE;" + Etat.Annee);
        sw.WriteLine("FINESS;" + etab.Finess);
        sw.WriteLine("RAISON_SOCIALE;" + etab.RaisonSociale);
        // STATUT is written as the enum name through string concatenation, while the flags below
        // are written as 1 or 0.
        sw.WriteLine("STATUT;" + etab.StatutEtab);
        // A null flag is written as "0", like an explicit false.
        sw.WriteLine("ACTIVITE_MCO;" + (etab.SanitaireMCO == true ? "1" : "0"));
        sw.WriteLine("ACTIVITE_SSR;" + (etab.SanitaireSSR == true ? "1" : "0"));
        sw.WriteLine("ACTIVITE_HAD;" + (etab.SanitaireHAD == true ? "1" : "0"));
        sw.WriteLine("ACTIVITE_PSY;" + (etab.SanitairePSY == true ? "1" : "0"));
        sw.WriteLine("ENC_MCO;" + (etab.EncMCO == true ? "1" : "0"));
        sw.WriteLine("ENC_SSR;" + (etab.EncSSR == true ? "1" : "0"));
        sw.WriteLine("ENC_HAD;" + (etab.EncHAD == true ? "1" : "0"));
      }
      catch(Exception e)
      {
        throw e;
      }
      finally
      {
        // Flushed and closed even when a write throws.
        sw.Flush();
        sw.Close();
      }
    }

  }
}
