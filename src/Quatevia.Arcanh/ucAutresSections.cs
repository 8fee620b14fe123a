/*
 * Shows four read-only lists of official section labels: structure, subsidiary activities, medical
 * logistics, and general logistics and management. On load, one SABAseSrv is built per section
 * type, and its official labels are fetched. ChargerListe then fills the matching ListView with
 * code and label, keeps the Id on each row, stripes the rows and sizes both columns. An exception
 * from building a service or fetching labels stops the remaining lists and goes to AfficherErreur.
 * An exception while filling one list goes to TraiterErreur and does not stop the next list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Quatevia.Outils.Forms;

namespace Quatevia.Arcanh
{
    public partial class ucAutresSections : Quatevia.ArcanhBase.IHM.cadreBase
    {
        #region Attributs
        /// <summary>
        /// One service per section type, created in the load handler and kept in these fields
        /// afterwards.
        /// </summary>
        SABAseSrv _sabaseStructSrv;
        SABAseSrv _sabaseActSubsSrv;
        SABAseSrv _sabaseLMSrv;
        SABAseSrv _sabaseLGGSrv;
        #endregion

        #region Constructeurs
        public ucAutresSections()
        {
            InitializeComponent();
        }
        #endregion

        #region Evenements
        private void ucAutresSections_Load(object sender, EventArgs e)
        {
            try
            {
                lblTitre.Text = "Autres sections";

                // Structure
                _sabaseStructSrv = new SABAseSrv(SABase.enumTypeSA.Structure);
                ChargerListe(_sabaseStructSrv.ObtenirLibellesSAOfficiel(), lvStruct);

                // Activités subsidiaires
                _sabaseActSubsSrv = new SABAseSrv(SABase.enumTypeSA.ActSubs);
                ChargerListe(_sabaseActSubsSrv.ObtenirLibellesSAOfficiel(), lvActSubs);

                // Logistiques médicales
                _sabaseLMSrv = new SABAseSrv(SABase.enumTypeSA.LM);
                ChargerListe(_sabaseLMSrv.ObtenirLibellesSAOfficiel(), lvLM);

                // Logistiques et gestion générale
                _sabaseLGGSrv = new SABAseSrv(SABase.enumTypeSA.LGG);
                ChargerListe(_sabaseLGGSrv.ObtenirLibellesSAOfficiel(), lvLGG);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }
        #endregion

        #region Méthodes

        /// <summary>
        /// Permet de charger les informations dans la liste
        /// </summary>
        /// <param name="lstLibOff">Liste des libellés officiels</param>
        /// <param name="listView">Liste à charger</param>
        private void ChargerListe(List<LibelleOfficiel> lstLibOff, ListView listView)
        {
            try
            {
                int listColLargeur = 80;
                // The designer turns check boxes on for these lists, but they are switched off
                // here, so the rows are shown without check boxes.
                listView.CheckBoxes = false;
                for (int i = 0; i < lstLibOff.Count; i++)
                {
                    ListViewItem lvi = new ListViewItem(lstLibOff[i].Code);
                    // The Id rides in Tag, so code that reads a row can find its record; only code
                    // and label are visible.
                    lvi.Tag = lstLibOff[i].Id;
                    lvi.SubItems.Add(lstLibOff[i].Libelle);
                    listView.Items.Add(lvi);

                    // The code column is 10 pixels per character, between 80 and 120. Codes of 6
                    // characters give 60, so it stays 80. Codes of 9 give 90. A code of 11 gives
                    // 110, which is 101 or more, so the width is fixed at 120. After that, no
                    // shorter code can exceed 120.
                    int nbCharColumn = (lstLibOff[i].Code.Length) * 10;
                    if (nbCharColumn < 101)
                    {
                        if (nbCharColumn > listColLargeur)
                        {
                            listColLargeur = nbCharColumn;
                        }
                    }
                    else
                    {
                        listColLargeur = 120;
                    }
                }

                foreach (ListViewItem ligne in listView.Items)
                {
                    // Rows at even indexes (0, 2, 4…) are tinted, so every other row is striped.
                    if (ligne.Index % 2 == 0)
                    {
                        ligne.BackColor = Color.PowderBlue;
                    }
                }

                listView.Columns[0].Width = listColLargeur;
                // The label column takes the list width minus the code column and a 50-pixel
                // margin. With the designer width of 826 and a code column of 80, it gets 696.
                listView.Columns[1].Width = listView.Width - listColLargeur - 50;
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        #endregion
    }
}
