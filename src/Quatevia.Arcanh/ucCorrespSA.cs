/*
 * Builds the full list of section codes offered for correspondence, then hands it to the base
 * screen. Which groups are gathered depends on the current establishment's MCO, SSR and HAD flags.
 * Some groups are always included: SAMT, MIG MCO, MIG SSR and specific SSR acts. Most groups are
 * sorted by entered code before being appended, and the final list keeps the order in which the
 * groups are added. Nothing is loaded when no establishment is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Quatevia.Arcanh.Service;
using Quatevia.Arcanh.Domaine;
using SpreadsheetGear;

namespace Quatevia.Arcanh
{
    public partial class ucCorrespSA : ucCorrespSABase
    {
        public ucCorrespSA()
        {
            InitializeComponent();
        }

        public override void ChargerEcran()
        {
            // A new list is created on each call, so reloading the screen does not pile up codes
            // from an earlier load.
            ListeNouveauCodesSA = new List<SABase>();

            // With no establishment, the list stays empty and base.ChargerEcran is never called.
            if (Etat.Etablissement != null)
            {
                if (Etat.Etablissement.EncMCO == true)
                {
                    List<SABase> listeSA = new SAC_MCOSrv().ObtenirLesSAC().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                    // Codes that are null or empty sort first; the rest use a culture-sensitive
                    // string comparison. For example, "B2", "", "A1" becomes "", "A1", "B2".
                    listeSA.Sort(delegate(SABase x, SABase y) { if (string.IsNullOrEmpty(x.CodeSASaisi) && string.IsNullOrEmpty(y.CodeSASaisi)) return 0; else if (string.IsNullOrEmpty(x.CodeSASaisi)) return -1; else if (string.IsNullOrEmpty(y.CodeSASaisi)) return 1; else return x.CodeSASaisi.CompareTo(y.CodeSASaisi); });
                    // The foreach casts each converted element to SAC_MCO, so ConvertirEnSABase
                    // must return that runtime type here or the loop throws.
                    foreach (SAC_MCO elt in listeSA)
                    {
                        ListeNouveauCodesSA.Add(elt);
                    }
                }

                // SAMT codes are added whatever the establishment flags are.
                List<SABase> listeSAMT = new SAMT_Srv().ObtenirLesSAMT().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                listeSAMT.Sort(delegate(SABase x, SABase y) { if (string.IsNullOrEmpty(x.CodeSASaisi) && string.IsNullOrEmpty(y.CodeSASaisi)) return 0; else if (string.IsNullOrEmpty(x.CodeSASaisi)) return -1; else if (string.IsNullOrEmpty(y.CodeSASaisi)) return 1; else return x.CodeSASaisi.CompareTo(y.CodeSASaisi); });
                foreach (SAMT elt in listeSAMT)
                {
                    ListeNouveauCodesSA.Add(elt);
                }

                // An SSR establishment adds three groups in this order: SAC SSR, then SAMT
                // métiers, then SAMT plateaux.
                if (Etat.Etablissement.EncSSR == true)
                {
                    List<SABase> listeSA = new SAC_SSRSrv().ObtenirLesSAC_SSR().Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                    listeSA.Sort(delegate(SABase x, SABase y) { if (string.IsNullOrEmpty(x.CodeSASaisi) && string.IsNullOrEmpty(y.CodeSASaisi)) return 0; else if (string.IsNullOrEmpty(x.CodeSASaisi)) return -1; else if (string.IsNullOrEmpty(y.CodeSASaisi)) return 1; else return x.CodeSASaisi.CompareTo(y.CodeSASaisi); });
                    foreach (SAC_SSR elt in listeSA)
                    {
                        ListeNouveauCodesSA.Add(elt);
                    }

                    // Métiers and plateaux are fetched for the current establishment's Id, unlike
                    // the other groups.
                    listeSA = new SAMTMetierSrv().ObtenirLesSAMTMetiers(Etat.Etablissement.Id).Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                    listeSA.Sort(delegate(SABase x, SABase y) { if (string.IsNullOrEmpty(x.CodeSASaisi) && string.IsNullOrEmpty(y.CodeSASaisi)) return 0; else if (string.IsNullOrEmpty(x.CodeSASaisi)) return -1; else if (string.IsNullOrEmpty(y.CodeSASaisi)) return 1; else return x.CodeSASaisi.CompareTo(y.CodeSASaisi); });
                    foreach (SAMTMetier elt in listeSA)
                    {
                        ListeNouveauCodesSA.Add(elt);
                    }

                    listeSA = new SAMTPlateauxSrv().ObtenirLesSAMTPlateaux(Etat.Etablissement.Id).Convertir<SABase>(SABAseSrv.ConvertirEnSABase);
                    listeSA.Sort(delegate(SABase x, SABase y) { if (string.IsNullOrEmpty(x.CodeSASaisi) && string.IsNullOrEmpty(y.CodeSASaisi)) return 0; else if (string.IsNullOrEmpty(x.CodeSASaisi)) return -1; else if (string.IsNullOrEmpty(y.CodeSASaisi)) return 1; else return x.CodeSASaisi.CompareTo(y.CodeSASaisi); });
                    foreach (SAMTPlateaux elt in listeSA)
                    {
                        ListeNouveauCodesSA.Add(elt);
                    }
                }

                if (Etat.Etablissement.EncHAD == true)
                {
                    // HAD intervenant codes are appended in the order the service returns them,
                    // without sorting.
                    Collection<SAIntervenant> listeSAInterv = new SAIntervenantSrv().ObtenirLesSAIntervenants();
                    foreach (SAIntervenant elt in listeSAInterv)
                    {
                        ListeNouveauCodesSA.Add(elt);
                    }
                }

                // MIG MCO
                List<SABase> listeSABAse = new SABAseSrv(SABase.enumTypeSA.ACTSPE_MCO).ObtenirLesSA();
                // The MIG MCO codes come from the ACTSPE_MCO type and, like the two groups after
                // them, are appended unsorted.
                foreach (SABase elt in listeSABAse)
                {
                    ListeNouveauCodesSA.Add(elt);
                }

                // MIG SSR
                listeSABAse = new SABAseSrv(SABase.enumTypeSA.MIG_SSR).ObtenirLesSA();
                foreach (SABase elt in listeSABAse)
                {
                    ListeNouveauCodesSA.Add(elt);
                }

                // Actes SSR Spécifiques
                Collection<ActSpe_SSR> listeActSpeSSR = new ActSpe_SSRSrv().ObtenirLesACTSPE_SSR();
                foreach (ActSpe_SSR elt in listeActSpeSSR)
                {
                    ListeNouveauCodesSA.Add(elt);
                }

                // Called last, so the base screen works on the complete list.
                base.ChargerEcran();
            }
        }
    }
}
