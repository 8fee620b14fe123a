/*
 * Lists establishments in a grid and edits the selected one in the form below it. The grid is
 * bound to the list loaded from EtablissementSrv. Each selection change calls
 * AfficherEtablissement, which copies the bound item into the controls and clears
 * Etat.ModifEnCours. Saving runs through EnregistrerSaisie or EnregistrerEtablissement:
 * VerifierSaisie checks the form, the values go back into _etabEnCours, the service stores it, and
 * SelectionnerEtablissement can then make it the shared Etat.Etablissement. An item with an empty
 * Finess stands for a new, unsaved row. Adding, cancelling, deleting and row validation all test
 * for it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Quatevia.Arcanh.Domaine;
using Quatevia.Arcanh.Service;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service;
using Quatevia.ArcanhBase.Service.ImportFichier;

namespace Quatevia.Arcanh
{
    public partial class ucIdentification : cadreBase
    {
        /// <summary>
        /// Serves as the grid's DataSource and is replaced on every ChargerListeEtab. Several
        /// methods index it with CurrentRow.Index, so they expect grid row order to match list
        /// order.
        /// </summary>
        private QuateviaList<EtablissementENC> _listeEtab;
        /// <summary>
        /// Holds the bound item of the grid's current row, as read by AfficherEtablissement; it is
        /// null when there is no current row. EnregistrerEtablissement writes the form values into
        /// this object before saving.
        /// </summary>
        private EtablissementENC _etabEnCours;
        private EtablissementSrv _etabSrv = new EtablissementSrv();
        /// <summary>
        /// Guards against re-entry while grEtablissements_RowValidating shows a question or saves.
        /// </summary>
        private bool _validating = false;
        private bool _affichageEtablissement;
        /// <summary>
        /// Gives tooltips to the buttons and the help image; picAide_Click reads the help text back
        /// from it.
        /// </summary>
        private ToolTip bulle = new ToolTip();

        public ucIdentification()
        {
            InitializeComponent();

			try
            {
                GererEtatModif(this);  
                this.Text = "Identification et gestion des établissements";
                lblTitre.Text = this.Text;
                bulle.SetToolTip(btValider, "Enregistre les modifications en cours");
                bulle.SetToolTip(btAnnuler, "Annule les modifications en cours");
                // The year is computed once, here, from Etat.Annee - 1. For example, Etat.Annee
                // 2016 gives text about 2015. A later change to Etat.Annee does not update this
                // text.
                bulle.SetToolTip(picAide, "\nVous pouvez importer ici votre paramétrage effectué en " + (Etat.Annee - 1) + " à l'aide du fichier \n"
                    + "téléchargeable depuis la plateforme e-ENC dans la partie \n"
                    + "« Restitutions \\ ENC [CHAMP] \\ " + (Etat.Annee - 1) + " \\ Restitutions propres à l'ES » \n");
                btnImporterParam.Text = "Import du paramétrage de l'année " + (Etat.Annee - 1);
                // Any failure while filling the screen goes to TraiterErreur, so it does not
                // escape the constructor.
                ChargerEcran(); 
            }
            catch (Exception ex)
            {
                TraiterErreur(ex);
            }
        }

        /// <summary>
        /// With no current establishment, this calls the selection handler with a null sender. That
        /// path skips saving and makes the grid's current row the current establishment.
        /// </summary>
        private void ucIdentification_Load(object sender, EventArgs e)
        {
            if (Etat.Etablissement == null)
            {
                btSelection_Click(null, null);
            }
        }

        /// <summary>
        /// The order of the status items matters. AfficherEtablissement maps the stored status to
        /// an index with GetHashCode() - 1, and EnregistrerEtablissement maps the index back by
        /// position in the enum values. VerifierSaisie treats indices 2 and 3 as the two OQN
        /// statuses. The year list holds only Etat.Annee and the year after, for example 2016 and
        /// 2017.
        /// </summary>
        public override void ChargerEcran()
        {
            cbStatut.Items.Clear();
            cbStatut.Items.Add("Public ex-DG / DAF");
            cbStatut.Items.Add("Privé non lucratif ex-DG / DAF");
            cbStatut.Items.Add("Privé lucratif ex-OQN / OQN");
            cbStatut.Items.Add("Privé non lucratif ex-OQN / OQN");
            cbStatut.Text = "";

            cbAnnee.Items.Clear();
            cbAnnee.Items.Add(Etat.Annee);
            cbAnnee.Items.Add(Etat.Annee + 1);
            
            // Columns must exist before binding, because ChargerListeEtab turns
            // AutoGenerateColumns off.
            InitialiserColonnes();

            ChargerListeEtab();
        }


        #region Methodes Publiques ucBase

        /// <summary>
        /// With no current row there is nothing to save, so it reports success and callers go on.
        /// Otherwise it saves with selectEtabCourant true, so a successful save also makes the row
        /// the current establishment.
        /// </summary>
        public override bool EnregistrerSaisie()
        {
            bool retour;
            if (grEtablissements != null && grEtablissements.CurrentRow != null)
            {
                retour = EnregistrerEtablissement(true);
            }
            else
            {
                retour = true;
            }
            return retour;
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, showing a tooltip on the
        /// control at fault. With no current row it returns false without a message. It also
        /// changes the form: it trims the Finess box and ticks the activity boxes that match the
        /// ticked ENC boxes.
        /// </summary>
        public override bool VerifierSaisie()
        {
            if (grEtablissements.CurrentRow == null)
            {
                return false;
            }

            if (edFiness.Text.Trim() == String.Empty)
            {
                MessageEnc.MesssageToolTip(string.Empty, "Finess manquant", edFiness);
                return false;
            }

            // The trimmed text is what VerifFiness checks and what EnregistrerEtablissement later
            // stores.
            edFiness.Text = edFiness.Text.Trim();

            if (!_etabSrv.VerifFiness(edFiness.Text))
            {
                MessageEnc.MesssageToolTip(string.Empty, "Finess invalide", edFiness);
                return false;
            }
            
            if (edRaisonSociale.Text.Trim().Length == 0)
            {
                MessageEnc.MesssageToolTip(string.Empty, "Raison sociale obligatoire", edRaisonSociale);
                return false;
            }

            // The textbox already limits typing to 200 characters; this checks the trimmed text.
            if (edRaisonSociale.Text.Trim().Length > 200)
            {
                MessageEnc.MesssageToolTip(string.Empty, "Raison sociale supérieure à 200 caractères", edRaisonSociale);
                return false;
            }
            
            if (cbStatut.SelectedIndex < 0)
            {
                MessageEnc.MesssageToolTip(string.Empty, "Le statut de l'établissement est obligatoire", cbStatut);
                return false;
            }

            // A psychiatry answer is required only while the group is visible and the status is
            // one of the two OQN entries (index 2 or 3). A null EnquetePsy leaves both radios
            // unchecked, and that case triggers the message.
            if (gbPsy.Visible)
            {
                if (cbStatut.SelectedIndex == 2 || cbStatut.SelectedIndex == 3)
                {
                    if(!rdbPsyOui.Checked && !rdbPsyNon.Checked)
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Préciser votre participation ou non à l'enquête de coûts sur la psychiatrie", rdbPsyOui);
                        return false;
                    }
                }
            }
      
            
            if (!cbMCO.Checked  && !cbSSR.Checked  && !cbHAD.Checked && !cbPSY.Checked)
            {
                MessageEnc.MesssageToolTip(string.Empty, "Préciser vos activités sanitaires exercées dans votre établissement", cbMCO);
                return false;
            }
            
            if (!cbEncMCO.Checked && !cbEncSSR.Checked && !cbEncHAD.Checked)
            {
                MessageEnc.MesssageToolTip(string.Empty, "Préciser l'ENC à laquelle vous participez", cbEncMCO);
                return false;
            }

            // ENC participation implies the matching activity. The CheckedChanged handlers apply
            // the same rule, and it is reapplied here so the saved values agree.
            if (cbEncMCO.Checked)
            {
                cbMCO.Checked = true;
            }

            if (cbEncSSR.Checked)
            {
                cbSSR.Checked = true;
            }

            if (cbEncHAD.Checked)
            {
                cbHAD.Checked = true;
            }

            // Rejects a Finess that already exists for the year in the year combo, compared
            // without regard to case. A new item (empty Finess) is rejected on any match. An
            // existing item is rejected only when its Finess was changed, so it never clashes with
            // itself. Example: an item with Finess A for 2016, saved unchanged, passes. The same
            // item renamed to B, while B exists for 2016, fails.
            foreach (EtablissementENC et in _listeEtab)
            {
                if (_etabEnCours.Finess == string.Empty)
                {
                    if (edFiness.Text.Trim().ToUpper() == et.Finess.ToUpper() && et.Annee.ToString() == cbAnnee.Text)
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Un établissement avec ce Finess existe déjà", edFiness);
                        return false;
                    }
                }
                else
                {
                    if (_etabEnCours.Finess != edFiness.Text.Trim() && edFiness.Text.Trim().ToUpper() == et.Finess.ToUpper() && et.Annee.ToString() == cbAnnee.Text)
                    {
                        MessageEnc.MesssageToolTip(string.Empty, "Un établissement avec ce Finess existe déjà", edFiness);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Refuses when the last row's first (Finess) cell is empty, because a blank row is already
        /// waiting. If edits are pending and the user chooses to save, a failed save aborts. If the
        /// user declines, the edits are dropped when the form is refilled.
        /// </summary>
        public override bool Ajouter()
        {
            if (grEtablissements.Rows.Count > 0 && grEtablissements.Rows[grEtablissements.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty)
            {
                return false;
            }

            if (Etat.ModifEnCours && MessageEnc.MessageAsk(string.Empty, "Voulez vous enregistrer la saisie en cours") && !EnregistrerSaisie())
            {
                return false;
            }

            // Id -1 marks an item that has never been stored. EnregistrerEtablissement replaces it
            // with the service's last sequence after the first save.
            EtablissementENC e = new EtablissementENC() {Id = -1};
            _listeEtab.Add(e);

            // Moves to the last grid row, where the code expects the added item, then refills the
            // form with blank values.
            grEtablissements.CurrentCell = grEtablissements.Rows[grEtablissements.Rows.Count - 1].Cells[0];
            AfficherEtablissement();
            return true;
        }

        /// <summary>
        /// A row with a Finess is deleted through the service after confirmation. The list is then
        /// reloaded, and if the deleted item was the current establishment, the current
        /// establishment is cleared and reselected from the grid. A blank row is only removed when
        /// another row exists, so this path never empties the grid.
        /// </summary>
        public override bool Supprimer()
        {
            bool retour = false;
            if (grEtablissements.CurrentRow != null)
            {
                if (grEtablissements.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                {
                    if (MessageEnc.MessageAsk(this.Text, "Etes-vous certain de vouloir supprimer cet établissement ?\nLes saisies dans le classeur Excel seront définitivement perdues."))
                    {
                        _etabSrv.SupprimerEtablissement(_etabEnCours);
                        // The Id is captured before the row is removed and the list reloaded,
                        // because _etabEnCours changes when the selection moves.
                        long id = _etabEnCours.Id;
                        grEtablissements.Rows.RemoveAt(grEtablissements.CurrentRow.Index);
                        ChargerListeEtab();
                        if (Etat.Etablissement != null && Etat.Etablissement.Id == id)
                        {
                            Etat.Etablissement = null;
                            SelectionnerEtablissement();
                        }
                        Etat.ModifEnCours = false;
                        return retour;
                    }
                }
                else if (grEtablissements.Rows.Count > 1)
                {
                    grEtablissements.Rows.RemoveAt(grEtablissements.CurrentRow.Index);
                    if (grEtablissements.CurrentRow != null)
                    {
                        grEtablissements.CurrentRow.Selected = true;
                    }
                    Etat.ModifEnCours = false;
                }
            }
            return retour;
        }

        /// <summary>
        /// Saves pending edits without changing the current establishment, then reports that
        /// printing is not available.
        /// </summary>
        public override void Imprimer()
        {
            if (EnregistrerEtablissement(false))
            {
                MessageEnc.MessageInfo(this.Text, "Cette fonctionnalité n'est pas disponible");
            }
        }

        #endregion


        #region Methodes Differées


        /// <summary>
        /// Loads a fresh list and binds it. The row selected is the one matching the current
        /// establishment by Finess and year, or the first row if none matches. If several match,
        /// the last one wins. An empty list gets a blank new item through Ajouter. Setting
        /// CurrentCell raises SelectionChanged, which refills the form. Errors are wrapped in
        /// ArcanhException tagged with the method name.
        /// </summary>
        private void ChargerListeEtab()
        {
            try
            {
                _listeEtab = _etabSrv.ObtenirLesEtablissements();
                grEtablissements.AutoGenerateColumns = false ;                
                grEtablissements.DataSource = _listeEtab;

                if (_listeEtab.Count > 0)
                {
                    int indexEtab = 0;
                    if (Etat.Etablissement != null)
                    {
                        for (int i = 0; i < _listeEtab.Count; i++)
                        {
                            if (_listeEtab[i].Finess == Etat.Etablissement.Finess && _listeEtab[i].Annee == Etat.Etablissement.Annee)
                            {
                                indexEtab = i;
                            }
                        }
                    }
                    grEtablissements.CurrentCell = grEtablissements.Rows[indexEtab].Cells[0];
                }
                else
                {
                    Ajouter();
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "ChargerListeEtab");
            }

        }

        /// <summary>
        /// Reads the current row's bound item. A non-empty Finess fills every control from it;
        /// otherwise the form is blanked. ModifEnCours is cleared only after all controls are set,
        /// so the form counts as matching the stored item.
        /// </summary>
        private void AfficherEtablissement()
        {
            try
            {
                _affichageEtablissement = true;
                _etabEnCours = grEtablissements.CurrentRow == null ? null : (EtablissementENC)grEtablissements.Rows[grEtablissements.CurrentRow.Index].DataBoundItem;

                if (_etabEnCours != null && _etabEnCours.Finess != string.Empty)
                {
                    edFiness.Text = _etabEnCours.Finess;
                    edRaisonSociale.Text = _etabEnCours.RaisonSociale;
                    cbAnnee.Text = _etabEnCours.Annee.ToString();
                    // For an int-based enum, GetHashCode returns the underlying value. So the enum
                    // values must start at 1 and follow the combo order; for example, value 3
                    // selects index 2.
                    cbStatut.SelectedIndex = _etabEnCours.StatutEtab.GetHashCode() - 1;
                    cbMCO.Checked = _etabEnCours.SanitaireMCO ?? false;
                    cbSSR.Checked = _etabEnCours.SanitaireSSR ?? false;
                    cbHAD.Checked = _etabEnCours.SanitaireHAD ?? false;
                    cbPSY.Checked = _etabEnCours.SanitairePSY ?? false;
                    cbEncMCO.Checked = _etabEnCours.EncMCO ?? false;
                    cbEncSSR.Checked = _etabEnCours.EncSSR ?? false;
                    cbEncHAD.Checked = _etabEnCours.EncHAD ?? false;
                    // EnquetePsy is nullable. True checks OUI, false checks NON, and null leaves
                    // both unchecked.
                    rdbPsyOui.Checked = _etabEnCours.EnquetePsy == true;
                    rdbPsyNon.Checked = _etabEnCours.EnquetePsy == false;

                    cbAnnee.Text = _etabEnCours.Annee.ToString();
                    // Picks the year a copy would get: the year after Etat.Annee when the item is
                    // in Etat.Annee, otherwise Etat.Annee. With Etat.Annee 2016, an item for 2016
                    // gives 2017 and an item for 2017 gives 2016. If another item (different Id)
                    // has the same Finess, anDupli becomes 0. That disables both the link and the
                    // year combo.
                    int anDupli = _etabEnCours.Annee == Etat.Annee ? Etat.Annee + 1 : Etat.Annee;
                    lnkDuplicAnnee.Text = "Créer l'année " + anDupli;
                    foreach (EtablissementENC et in _listeEtab)
                    {
                        if (et.Finess == _etabEnCours.Finess && et.Id != _etabEnCours.Id)
                        {
                            anDupli = 0;
                        }
                    }
                    lnkDuplicAnnee.Enabled = anDupli != 0;
                    lnkDuplicAnnee.Visible = true;
                    cbAnnee.Enabled = anDupli != 0;
                    // The report link is enabled only when an import error report exists under the
                    // working path, in the "etab_" + Finess folder's Fichiers subfolder.
                    lnkRapportIdent.Enabled = File.Exists(Path.Combine(Etat.CheminTravailArcanh + "etab_" + _etabEnCours.Finess, "Fichiers", "ErreurImportParam.html"));
                }
                else
                {
                    edFiness.Text = "";
                    edRaisonSociale.Text = "";
                    cbAnnee.Text = Etat.Annee.ToString();
                    cbStatut.SelectedIndex = -1;
                    cbStatut.Text = "";
                    cbMCO.Checked = false;
                    cbSSR.Checked = false;
                    cbHAD.Checked = false;
                    cbPSY.Checked = false;
                    cbEncMCO.Checked = false;
                    cbEncSSR.Checked = false;
                    cbEncHAD.Checked = false;
                    rdbPsyNon.Checked = false;
                    rdbPsyOui.Checked = false;
                    lnkDuplicAnnee.Text = "Dupliquer l'établissement ...";
                    lnkDuplicAnnee.Visible = false;
                    cbAnnee.Enabled = true;
                    lnkRapportIdent.Enabled = false;
                }
                Etat.ModifEnCours = false;
                _affichageEtablissement = false;
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "AfficherEtablissement");
            }
        }

        /// <summary>
        /// Builds the columns only when the grid has none, so a repeated ChargerEcran does not
        /// duplicate them. Each DataPropertyName must match an EtablissementENC property. Widths
        /// are a percentage of grid width, using integer division, plus 1. For the 666-pixel grid
        /// that gives 80, 427, 60 and 74.
        /// </summary>
        private void InitialiserColonnes()
        {
            try
            {
                if (grEtablissements.Columns.Count == 0)
                {
                    DataGridViewTextBoxColumn cFiness = new DataGridViewTextBoxColumn
                                                            {
                                                                DataPropertyName = "Finess",
                                                                HeaderText = "Finess",
                                                                ReadOnly = true,
                                                                Width = Convert.ToInt16((grEtablissements.Width * 12) / 100) + 1,
                                                                SortMode = DataGridViewColumnSortMode.Automatic
                                                            };
                    grEtablissements.Columns.Add(cFiness);

                    DataGridViewTextBoxColumn cRaisonSociale = new DataGridViewTextBoxColumn
                                                                   {
                                                                       DataPropertyName = "RaisonSociale",
                                                                       HeaderText = "Raison sociale",
                                                                       ReadOnly = true,
                                                                       Width = Convert.ToInt16((grEtablissements.Width * 64) / 100) + 1,
                                                                       SortMode = DataGridViewColumnSortMode.Automatic
                                                                   };
                    grEtablissements.Columns.Add(cRaisonSociale);

                    DataGridViewTextBoxColumn cAnnee = new DataGridViewTextBoxColumn
                                                           {
                                                               DataPropertyName = "Annee",
                                                               HeaderText = "Année",
                                                               ReadOnly = true,
                                                               Width = Convert.ToInt16((grEtablissements.Width * 9) / 100) + 1,
                                                               SortMode = DataGridViewColumnSortMode.Automatic
                                                           };
                    grEtablissements.Columns.Add(cAnnee);

                    DataGridViewCheckBoxColumn cEtabCourant = new DataGridViewCheckBoxColumn
                                                                  {
                                                                      DataPropertyName = "EtabCourant",
                                                                      HeaderText = "Etablissement en cours",
                                                                      ReadOnly = true,
                                                                      Width = Convert.ToInt16((grEtablissements.Width * 11) / 100) + 1,
                                                                      SortMode = DataGridViewColumnSortMode.Automatic
                                                                  };
                    grEtablissements.Columns.Add(cEtabCourant);
                }
            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "InitialiserColonnes");
            }

        }

        /// <summary>
        /// Does the work only when edits are pending or there is no current item; otherwise it
        /// returns true at once. A failed VerifierSaisie returns false and nothing is stored. For
        /// an existing item whose Finess changed, ModifierFiness must succeed first; if it does
        /// not, focus returns to the Finess box. After saving, it can make the row the current
        /// establishment, then refills the form from the grid.
        /// </summary>
        private bool EnregistrerEtablissement(bool selectEtabCourant)
        {
            bool retour = false;
            try
            {
                if (Etat.ModifEnCours || _etabEnCours == null)
                {
                    if (VerifierSaisie())
                    {
                        if (_etabEnCours == null)
                        {
                            _etabEnCours = new EtablissementENC();
                        }
                        else 
                        {
                            if (!edFiness.Text.Equals(_etabEnCours.Finess))
                            {
                                if (!_etabSrv.ModifierFiness(edFiness.Text, _etabEnCours))
                                {
                                    edFiness.Focus();
                                    return false;
                                }
                            }
                        }

                        _etabEnCours.Finess = edFiness.Text;
                        _etabEnCours.RaisonSociale = edRaisonSociale.Text;
                        // The year combo holds only the two years set in ChargerEcran.
                        _etabEnCours.Annee = Convert.ToInt32(cbAnnee.Text);
                        // Enum.GetValues returns values ordered by underlying value, so combo
                        // index i picks the i-th status. This must stay aligned with the item
                        // order in ChargerEcran and the -1 in AfficherEtablissement.
                        _etabEnCours.StatutEtab = ((EtablissementENC.EnumStatutEtab[])Enum.GetValues(typeof(EtablissementENC.EnumStatutEtab)))[cbStatut.SelectedIndex];
                        _etabEnCours.SanitaireMCO = cbMCO.Checked;
                        _etabEnCours.SanitaireSSR = cbSSR.Checked;
                        _etabEnCours.SanitaireHAD = cbHAD.Checked;
                        _etabEnCours.SanitairePSY = cbPSY.Checked;
                        _etabEnCours.EncMCO = cbEncMCO.Checked;
                        _etabEnCours.EncSSR = cbEncSSR.Checked;
                        _etabEnCours.EncHAD = cbEncHAD.Checked;

                        // The psychiatry answer is written only while the group is visible;
                        // otherwise the item keeps its previous EnquetePsy.
                        if (gbPsy.Visible)
                        {
                            if (rdbPsyNon.Checked)
                            {
                                _etabEnCours.EnquetePsy = false;
                            }
                            if (rdbPsyOui.Checked)
                            {
                                _etabEnCours.EnquetePsy = true;
                            }
                        }

                        _etabEnCours.TypeLogiciel = Etat.EnumTypeLogicel.Alimentation;

                        _etabSrv.Enregistrer(_etabEnCours);
                        Etat.ModifEnCours = false;

                        // An item created by Ajouter has no stored Id yet. It takes the service's
                        // last sequence so later saves and deletes address the stored record.
                        if (_etabEnCours.Id == -1)
                        {
                            _etabEnCours.Id = _etabSrv.DerniereSequence();
                        }

                        grEtablissements.Refresh();

                        if (selectEtabCourant)
                        {
                            SelectionnerEtablissement();
                        }
                        AfficherEtablissement();
                        retour = true;
                    }
                }
                else
                {
                    retour = true;
                }


            }
            catch (Exception e)
            {
                throw new ArcanhException(e, "EnregistrerEtablissement");
            }
            return retour;
        }

        /// <summary>
        /// Acts only when the current row exists and falls inside the list. A row with a Finess
        /// becomes Etat.Etablissement, and the key Finess + "_" + Annee is stored through ParamSrv,
        /// for example "123456789_2016". The main form is then told of the selection and its menu
        /// is updated. The ParentForm casts require this control to sit inside frmPrincipale.
        /// </summary>
        private void SelectionnerEtablissement()
        {
            bool aEteCharge = false;
            if (grEtablissements.CurrentRow != null && grEtablissements.CurrentRow.Index < _listeEtab.Count)
            {
                if (grEtablissements.CurrentRow == null)
                {
                    Etat.Etablissement = null;
                }
                else if (grEtablissements.CurrentRow.Index < _listeEtab.Count)
                {

                    if (_listeEtab[grEtablissements.CurrentRow.Index].Finess != "")
                    {
                        Etat.Etablissement = _listeEtab[grEtablissements.CurrentRow.Index];

                        //Enregistrement de l'établissement comme étant le courant
                        new ParamSrv().EnregistrerFinessEtabCourant(Etat.Etablissement.Finess + "_" + Etat.Etablissement.Annee);

                        aEteCharge = true;
                    }
                    aEteCharge = true;
                }

                if (aEteCharge)
                {
                    ((frmPrincipale)ParentForm).SelectionEtablissement(true);
                    grEtablissements.Refresh();
                }

                ((frmPrincipale) ParentForm).GererAffichageMenu();
            }
        }

        #endregion


        #region Evenements

        /// <summary>
        /// Each event handler catches exceptions, including the ArcanhException wrappers from the
        /// private methods, and shows them as an error message.
        /// </summary>
        private void btAjouter_Click(object sender, EventArgs e)
        {
            try
            {
                Ajouter();
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        private void btSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                Supprimer();
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        /// <summary>
        /// Saves only when edits are pending. The success tooltip is anchored on the hidden
        /// asterisk label next to the buttons.
        /// </summary>
        private void btValider_Click(object sender, EventArgs e)
        {
            try
            {
                if (Etat.ModifEnCours && EnregistrerSaisie())
                {
                    Etat.ModifEnCours = false;
                    MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", lblInfoBulle);
                }
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        /// <summary>
        /// For a stored item, this refills the form from the object and discards the edits. For a
        /// blank row, it goes through Supprimer, which removes the row only if another row exists.
        /// </summary>
        private void btAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                if (_etabEnCours != null && grEtablissements.CurrentRow.Cells[0].Value.ToString() != String.Empty)
                {
                    AfficherEtablissement();
                }
                else
                {
                    Supprimer();
                }
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        /// <summary>
        /// Fires when the user leaves a row. It acts only for user moves: the control is visible,
        /// the grid has focus, and no validation is already running. If the user agrees to save, a
        /// failed save cancels the move and keeps them on the row. A blank row the user leaves is
        /// removed from the list, and the move is cancelled. If the user declines on a stored row,
        /// the move goes ahead and the edits are lost when the next row is displayed.
        /// </summary>
        private void grEtablissements_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                if (!_validating && this.Visible && grEtablissements.Focused)
                {
                    _validating = true;
                    try
                    {
                        if (Etat.ModifEnCours)
                        {
                            if (MessageEnc.MessageAsk(string.Empty, "Voulez vous enregistrer la saisie en cours"))
                            {
                                e.Cancel = !EnregistrerSaisie();
                            }
                            else if (_listeEtab[grEtablissements.CurrentRow.Index].Finess == string.Empty)
                            {
                                _listeEtab.RemoveAt(grEtablissements.CurrentRow.Index);
                                e.Cancel = true;
                            }
                        }
                        else if (_listeEtab[grEtablissements.CurrentRow.Index].Finess == string.Empty)
                        {
                            _listeEtab.RemoveAt(grEtablissements.CurrentRow.Index);
                            e.Cancel = true;
                        }

                    }
                    finally
                    {
                        // Reset in finally so that an exception during the save does not leave the
                        // guard set.
                        _validating = false;
                    }
                }
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        /// <summary>
        /// Every selection change, including those set from code, refills the form from the new
        /// row.
        /// </summary>
        private void grEtablissements_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                AfficherEtablissement();
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        /// <summary>
        /// Passes a null sender, so double-clicking makes the row current without saving pending
        /// edits.
        /// </summary>
        private void grEtablissements_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (grEtablissements.CurrentRow != null)
                {
                    btSelection_Click(null, null);
                }
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        /// <summary>
        /// Uses the grid's SortOrder as it stands when the handler runs. Ascending re-sorts
        /// ascending; anything else sorts descending by the clicked column.
        /// </summary>
        private void grEtablissements_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (grEtablissements.SortOrder != SortOrder.Ascending)
                {
                    grEtablissements.Sort(grEtablissements.Columns[e.ColumnIndex], ListSortDirection.Descending);
                }
                else
                {
                    grEtablissements.Sort(grEtablissements.Columns[e.ColumnIndex], ListSortDirection.Ascending);
                }
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        /// <summary>
        /// A null sender means a call from code (Load or double-click): select only. A real button
        /// click first saves without selecting, then selects only if the save succeeded.
        /// </summary>
        private void btSelection_Click(object sender, EventArgs e)
        {
            try
            {
                //ne pas enregistrer si l'evenement appelé dans le Form_Load
                
                if (sender != null)
                {
                    if (EnregistrerEtablissement(false))
                    {
                        SelectionnerEtablissement();
                    }
                }
                else
                {
                    SelectionnerEtablissement();
                }
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }

        }

        private void lnkDuplicAnnee_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Same year rule as in AfficherEtablissement. The returned copy becomes the
                // current establishment, so after the reload ChargerListeEtab selects its row, and
                // SelectionnerEtablissement stores it as current.
                int anDupli = _etabEnCours.Annee == Etat.Annee ? Etat.Annee + 1 : Etat.Annee;
                Etat.Etablissement = _etabSrv.DupliquerEtablissement(_etabEnCours, anDupli);
                MessageEnc.MessageInfo("Dupliquer l'établissement", "La copie de l'établissement pour l'année " + anDupli + " a été réalisé avec succès.");
                ChargerListeEtab();
                SelectionnerEtablissement();
                grEtablissements.Refresh();
                Etat.ModifEnCours = false;
            }
            catch (Exception ee)
            {
                MessageEnc.MessageError(this.Text, ee.Message);
            }
        }

        /// <summary>
        /// Changing the year disables duplication. AfficherEtablissement sets the year before it
        /// computes the link's state, so its refill overrides this again.
        /// </summary>
        private void cbAnnee_SelectedIndexChanged(object sender, EventArgs e)
        {
            lnkDuplicAnnee.Enabled = false;
        }

        /// <summary>
        /// Saves first, requires a stored Finess, and makes sure Etat.Etablissement is this item.
        /// It then asks for the zip file, confirms, imports, reloads the list and menus, logs the
        /// activity and shows the error report. Any exception logs a failed import before the error
        /// is shown.
        /// </summary>
        private void btnImporterParam_Click(object sender, EventArgs e)
        {
            dsControle ds = null;
            try
            {
                if (!EnregistrerEtablissement(false))
                {
                    return;
                }

                if (_etabEnCours.Finess == String.Empty)
                {
                    MessageEnc.MessageInfo("Identification", "Il faut créér un établissement avant de lancer l'import du paramétrage de l'année précédente.");
                    return;
                }
                    //Attention le finess de l'établissement en cours doit correspondre à l'établissement sélectionné à l'écran
                if (Etat.Etablissement != null && Etat.Etablissement.Finess == _etabEnCours.Finess)
                {
                    Etat.Etablissement = _etabEnCours;
                }
                else
                {
                    SelectionnerEtablissement();
                }

                OpenFileDialog f = new OpenFileDialog
                {
                    Title = "Sélectionner le fichier Import_data.zip qui contient le paramétrage de l'année dernière",
                    Filter = "Fichier Import_data.zip |*.zip"
                };
                if (f.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // confirm starts as No. When the last row is blank, the import stops without a
                // prompt; otherwise only Yes lets it go on.
                DialogResult confirm = DialogResult.No;
                if (grEtablissements.Rows.Count > 0 && grEtablissements.Rows[grEtablissements.Rows.Count - 1].Cells[0].Value.ToString() != string.Empty)
                {
                    confirm = MessageBox.Show("L'import du du fichier de paramétrage entraîne la suppression du paramétrage déjà existant. Voulez-vous continuer ?", "Import du paramétrage", MessageBoxButtons.YesNo);
                }

                if (confirm == DialogResult.No)
                {
                    return;
                }

                // The wait cursor is set after the dialogs, and the finally block restores it on
                // every exit, including the early returns.
                Cursor.Current = Cursors.WaitCursor;

                ds = _etabSrv.ImporterParametrage(f.FileName);
                ChargerListeEtab();
                AfficherEtablissement();
                ((frmPrincipale)ParentForm).GererAffichageMenu();
                new ActiviteLogicielSrv().EnregistrerActivite(ActiviteLogicielEnum.ImportParametrage.ToString(), true);

                // The report gets the dataset returned by the import and the file name
                // ErreurImportParam.html. AfficherEtablissement looks for the same file name to
                // enable the report link.
                frmReportView frm = new frmReportView
                {
                    ModuleRapport = frmReportView.Module.AlimNonDefini,
                    RepertoireTravail = Etat.CheminEtablissement + "\\",
                    DataSetXml = ds,
                    Nomfichierhtml = "ErreurImportParam.html",
                    NomDataTable = "ERREUR",
                    TitreFenetre = "Résultat de l'import du paramétrage"
                };
                frm.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here.
                frm.Dispose();
            }
            catch (Exception ex)
            {
                new ActiviteLogicielSrv().EnregistrerActivite(ActiviteLogicielEnum.ImportParametrage.ToString(), false);
                AfficherErreur(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cbStatut_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ticking an ENC box ticks the matching activity box; unticking leaves the activity as it
        /// is. The SSR and HAD handlers follow the same rule.
        /// </summary>
        private void cbEncMCO_CheckedChanged(object sender, EventArgs e)
        {
            if (cbEncMCO.Checked)
            {
                cbMCO.Checked = true;
            }
        }

        private void cbEncSSR_CheckedChanged(object sender, EventArgs e)
        {
            if (cbEncSSR.Checked)
            {
                cbSSR.Checked = true;
            }
        }

        private void cbEncHAD_CheckedChanged(object sender, EventArgs e)
        {
            if (cbEncHAD.Checked)
            {
                cbHAD.Checked = true;
            }
        }

        private void lnkRapportIdent_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                frmReportView frm = new frmReportView();
                frm.ModuleRapport = frmReportView.Module.Identification;
                frm.RepertoireTravail = Etat.CheminEtablissement + "\\";
                // Builds the same location that AfficherEtablissement checks before enabling this
                // link.
                frm.Nomfichierhtml = Etat.CheminTravailArcanh + "etab_" + _etabEnCours.Finess + "\\Fichiers\\ErreurImportParam.html";
                frm.NomDataTable = "ERREUR";
                frm.TitreFenetre = "Résultat de l'import du paramétrage";
                frm.ShowDialog();
                frm.Dispose();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }


        private void picAide_Click(object sender, EventArgs e)
        {
            // The text was built in the constructor, but the title uses the current Etat.Annee -
            // 1.
            MessageBox.Show(bulle.GetToolTip(picAide), "Import du paramétrage " + (Etat.Annee - 1));
        }

        #endregion
    }
 }
