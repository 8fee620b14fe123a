/*
 * Check-box list of MIG SSR sections, built on ucSAListCheckBox with the MIG_SSR type, an import
 * button and an info column. Its rows are the official MIG SSR labels, fetched from a new service
 * on each request.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;

namespace Quatevia.Arcanh
{
    public partial class ucMIG_SSR : ucSAListCheckBox
    {
        #region Constructeurs

        public ucMIG_SSR()
            : base(SABase.enumTypeSA.MIG_SSR, "MIG SSR")
        {
            TexteMessageInfo = "Cocher les MIG SSR de votre établissement.";
            BoutonImporterDispo = true;
            AfficherColonneInfo = true;
        }

        #endregion

        #region Méthodes

        protected override List<LibelleOfficiel> ObtenirLibelleOfficielAAfficher()
        {
            SABAseSrv _srvLibOff = new SABAseSrv(SABase.enumTypeSA.MIG_SSR);
            return _srvLibOff.ObtenirLibellesSAOfficiel();
        }

        #endregion

    }
}
