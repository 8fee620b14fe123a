/*
 * Lets the user maintain the list of SAMTMetier records for the current establishment.
 * SAMTMetierSrv loads them into _listeSAMTM, which is bound to grSAMT, and AfficherSAMT copies the
 * current row into the entry fields. EnregistrerSaisie runs VerifierSaisie and then writes the
 * fields back into that record. A new row is a placeholder with Id -1, and a row whose code is
 * still blank is dropped on cancel, delete or leaving the row. The code field's lookup lists
 * official labels filtered by the fixed root in tbRacine plus the typed part. Etat.ModifEnCours
 * tracks unsaved edits between these paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using Quatevia.ArcanhBase.IHM;
using Quatevia.ArcanhBase.Service.ImportFichier;
using Quatevia.Arcanh.Service;
using Quatevia.Outils.Forms;
using Quatevia.Arcanh.Domaine;

namespace Quatevia.Arcanh
{
	/// <summary>
	/// Saisie des stauts SAMT métier
	/// </summary>
	public partial class ucSAMTMetier : cadreBase
	{

		#region "Variables"
		/// <summary>
		/// The code reads this list with grSAMT.CurrentRow.Index, so it relies on grid rows and
		/// list items sharing the same positions.
		/// </summary>
		private QuateviaList<SAMTMetier> _listeSAMTM;
		/// <summary>
		/// Set while grSAMT_RowValidating saves or removes a row, so that a nested RowValidating
		/// raised by those changes returns without prompting again.
		/// </summary>
		private bool _validating;
		/// <summary>
		/// Columns (Code, Libelle) given to the edCodeSA lookup balloon in edCodeSA_RequireData;
		/// InitialiserColonnes fills them once.
		/// </summary>
		private List<DataGridViewColumn> _colonnesRecherche = new List<DataGridViewColumn>();
		private SAMTMetierSrv _saSrv = new SAMTMetierSrv();
		#endregion

		#region "Constructeur"
		public ucSAMTMetier()
		{
			try
			{
				InitializeComponent();
				GererEtatModif(this);

				this.Text = "SAMT Métiers de RR : ENC SSR";
				this.lblTitre.Text = this.Text;

				ToolTip infoBulle = new ToolTip();
				infoBulle.SetToolTip(btValider, "Enregistre les modifications en cours");
				infoBulle.SetToolTip(btAnnuler, "Annule les modifications en cours");
				
				ChargerEcran();

				// ChargerEcran can reach Ajouter and AfficherSAMT, so the flag is cleared
				// afterwards and the freshly loaded screen starts with no pending edit.
				Etat.ModifEnCours = false;
			}
			catch (Exception ex)
			{
				// Errors during construction are shown instead of thrown, so the control is still
				// created.
				AfficherErreur(ex);
			}
		}
		#endregion

		#region "Evenements"

		/// <summary>
		/// ModifEnCours is the flag grSAMT_RowValidating checks before offering to save.
		/// </summary>
		private void controle_Changed(object sender, EventArgs e)
		{
			Etat.ModifEnCours = true;
		}

		#endregion

		#region "Méthodes abstraites surchargées"
		/// <summary>
		/// Charge l'écran : initialise les colonnes et charge la liste des SAMT de l'établissement
		/// </summary>
		public override void ChargerEcran()
		{
			try
			{
				// Runs before the grid is bound; ChargerListeSAMT turns AutoGenerateColumns off,
				// so only the columns added here are shown.
				InitialiserColonnes();

				if (Etat.Etablissement != null)
				{
					// The stored code is always this root text followed by what is typed in
					// edCodeSA, limited here to 15 characters.
					tbRacine.Text = "93272";
					edCodeSA.MaxLength = 15;
				}

				// The list is loaded only with an establishment, because the service call takes
				// its Id.
				if (Etat.Etablissement != null)
				{
					ChargerListeSAMT();
				}
			}
			catch (Exception ex)
			{
				TraiterErreur(ex);
			}
		}

		/// <summary>
		/// Enregistre la saisie en cours si tous les controles sont Ok, passe les modifs, retourne vrai si l'enregistrement s'est déroulé sans erreur
		/// </summary>
		public override bool EnregistrerSaisie()
		{
			try
			{
				// With no current row there is nothing to save, and this counts as success so that
				// callers such as Ajouter carry on.
				if(grSAMT.CurrentRow != null)
				{
					//Verification de la saisie
					if(VerifierSaisie())
					{
						SAMTMetier samt = _listeSAMTM[grSAMT.CurrentRow.Index];
						// Only saved records (Id > 0) ask for confirmation when root+code or
						// suffix changes; declining returns false and leaves the record untouched.
						if (samt.Id > 0)
						{
							//Vérifie si on est en train de modifier le code de la SA
							if (tbRacine.Text + edCodeSA.Text != samt.RacineSA 
								|| edSuffixe.Text.Trim()!=samt.SuffixeSaisi)
							{
								//Demande de confirmation
								if (!MessageEnc.MessageAsk("Modification du code SA", "La modification du code SA entrainera la perte de ses données déjà saisies dans le classeur.\nVoulez-vous continuer ?")) return false;
							}
						}
				

						//Recuperation des valeurs dans les controles
						samt.IdEtab  = Etat.Etablissement.Id;
						// Full code is concatenated, e.g. the root text followed by "12" typed in
						// edCodeSA.
						samt.RacineSA = tbRacine.Text + edCodeSA.Text;
						samt.SuffixeSaisi = edSuffixe.Text.Trim();
						samt.LibelleSaisi = edLibelleSaisi.Text;

						// A new record still has Id -1 after saving, so DerniereSequence supplies
						// its Id; later saves then take the Id > 0 branch.
						_saSrv.Enregistrer(samt);
						
						if (samt.Id == -1)
						{
							samt.Id = _saSrv.DerniereSequence();
						}
						// Repaints so the grid shows the values just written into the bound
						// record.
						grSAMT.Refresh();
						Etat.ModifEnCours = false;
						return true;
					}
					else
						return false;
				}
				else
					return true;
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "EnregistrerSaisie");
			}
		}

		/// <summary>
		/// Controle la saisie d'une SAMT
		/// </summary>
		public override bool VerifierSaisie()
		{
			try
			{
				// Unlike EnregistrerSaisie, a missing current row makes validation fail.
				if (grSAMT.CurrentRow == null) return false;

                // The trimmed code must equal one official Code exactly; the comparison is
                // case-sensitive.
                string code = tbRacine.Text + edCodeSA.Text.Trim();

				if (edCodeSA.Text.Length == 0)
				{
					MessageEnc.MesssageToolTip(string.Empty, "Le code SAMT est manquant", edCodeSA);
					return false;
				}
				else
				{
					// The loop checks every label without stopping; codeOk is true if any of them
					// matches.
					bool codeOk = false;
					foreach (LibelleOfficiel libelle in _saSrv.ObtenirLibellesSA())
					{
						if (code == libelle.Code)
						{
							codeOk = true;
						}
					}

					if (!codeOk)
					{
						MessageEnc.MesssageToolTip(string.Empty, "Le code SAMT est invalide", edCodeSA);
						return false;
					}
				}

				// The service returns an empty string when the suffix is acceptable, otherwise the
				// message to show on edSuffixe.
				string erreur = _saSrv.ControlerSuffixeErreur(edSuffixe.Text);
				if (erreur != string.Empty)
				{
					MessageEnc.MesssageToolTip(string.Empty, erreur, edSuffixe);
					return false;
				}
				else
				{
					// Duplicate check on root+code+suffix against each record's trimmed,
					// lowercased CodeSASaisi; the record at the current row's position is skipped,
					// so re-saving an unchanged record passes.
					int index = 0;
					foreach (SAMTMetier sa in _listeSAMTM)
					{
						code = tbRacine.Text + edCodeSA.Text.Trim()+edSuffixe.Text.Trim();
						if (sa.CodeSASaisi.Trim().ToLower().Equals(code) && grSAMT.CurrentRow.Index != index)
						{
							MessageEnc.MesssageToolTip(string.Empty, "Cette SAMT existe déjà", edCodeSA);
							return false;
						}
						index += 1;
					}
				}

				// A label made only of spaces counts as missing.
				if (edLibelleSaisi.Text.Trim().Length == 0)
				{
					MessageEnc.MesssageToolTip(string.Empty, "Le libellé saisi est obligatoire", edLibelleSaisi);
					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "VerifierSaisie");
			}
		}

		/// <summary>
		/// Ajouter un nouvelle element dans la table grille
		/// </summary>
		public override bool Ajouter()
		{
			try
			{
			
				//Limitation des sections à 40 unités
				if (_listeSAMTM.Count == SAMTMetierSrv.NB_MAX_SA)
				{
					MessageEnc.MessageInfo("Ajout impossible", "Vous avez atteint le nombre maximal autorisé de " + SAMTMetierSrv.NB_MAX_SA + " SAMT Métiers de RR.");
					return false;
				}

				// An empty first cell on the last row means a blank new row is already pending, so
				// no second one is added.
				if (grSAMT.Rows.Count > 0 && grSAMT.Rows[grSAMT.Rows.Count-1].Cells[0].Value.ToString() == string.Empty)
					return false;

				//controle de la saisie si il y a une derniere ligne
				if (!EnregistrerSaisie())
					return false;

				// Id -1 marks an unsaved record: AfficherSAMT clears the fields for it and
				// EnregistrerSaisie replaces the Id after the first save.
				SAMTMetier localMetier = new SAMTMetier { Id = -1 };
				_listeSAMTM.Add(localMetier);

				// Unbinding and rebinding makes the grid rebuild its rows so the new item appears,
				// then the last row becomes current.
				grSAMT.DataSource = null;
				grSAMT.DataSource = _listeSAMTM;
				grSAMT.CurrentCell = grSAMT.Rows[grSAMT.Rows.Count - 1].Cells[0];
				AfficherSAMT();
				edCodeSA.Focus();

			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "Ajouter");
			}
			return true;
		}

		/// <summary>
		/// Supprimer l'element actuellement sélectionné
		/// </summary>
		/// <returns></returns>
		public override bool Supprimer()
		{
			try
			{
				if (grSAMT.CurrentRow != null)
				{
					// An empty code cell means an unsaved blank row, which is removed without
					// asking; a saved row needs confirmation.
					if (grSAMT.CurrentRow.Cells[0].Value.ToString() != string.Empty)
					{
						if (MessageEnc.MessageAsk(this.Text, "Etes vous certain de vouloir supprimer cette SAMT ?"))
						{

							// Deletes in the store by Id, then reloads the list so grid and
							// _listeSAMTM line up again.
							_saSrv.SupprimerParId(_listeSAMTM[grSAMT.CurrentRow.Index].Id);

							//supprime l'élement de la liste
                            grSAMT.Rows.RemoveAt(grSAMT.CurrentRow.Index);
							ChargerListeSAMT();
 							return true;
						}
					}
					else
					{
						// The blank row exists only in memory. If no row is current afterwards,
						// Ajouter creates a fresh blank one so the entry panel always has a row to
						// edit.
						_listeSAMTM.RemoveAt(grSAMT.CurrentRow.Index);
						if (grSAMT.CurrentRow != null)
						{
							grSAMT.CurrentRow.Selected = true;
						}
						else
						{
							Ajouter();
						}
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "Supprimer");
			}
			// Reached when there is no current row or the user declines the deletion.
			return false;
		}

		#endregion

		#region "Méthodes privées"
		/// <summary>
		/// Chargement de la liste en fonction sur la liste des SA chargées
		/// </summary>
		private void ChargerListeSAMT()
		{
			try
			{
				// Replaces the list with a fresh copy from the service and rebinds the grid to it.
				_listeSAMTM = _saSrv.ObtenirLesSAMTMetiers(Etat.Etablissement.Id);
				grSAMT.AutoGenerateColumns = false;
				grSAMT.DataSource = _listeSAMTM;
				if (_listeSAMTM.Count > 0)
				{
					// Sorts on the Code SA column and selects the first row; an empty list gets a
					// blank row through Ajouter so entry can start at once.
					grSAMT.Sort(grSAMT.Columns[0], ListSortDirection.Ascending);
					grSAMT.CurrentCell = grSAMT.Rows[0].Cells[0];
				}
				else
				{
					Ajouter();
				}
			}
			catch (Exception ex)
			{
				TraiterErreur(ex, "ChargerListeSAMT");
			}
		}

		#endregion

		/// <summary>
		/// Paramètre l'affichage des colonnes
		/// </summary>
		private void InitialiserColonnes()
		{

			try
			{    
				// Columns are added only once, so a repeated ChargerEcran does not duplicate them.
				if (grSAMT.Columns.Count == 0)
				{
					DataGridViewTextBoxColumn code = new DataGridViewTextBoxColumn();
					code.HeaderText = "Code SA";
					code.DataPropertyName = "CodeSASaisi";
					// Widths are shares of the grid width: at 738 px, 738*11/100 gives 81, and
					// 738*84.6/100 gives 624.348, rounded by Convert.ToInt16 to 624, plus 1 gives
					// 625.
					code.Width = Convert.ToInt16(grSAMT.Width * 11 / 100);
					code.SortMode = DataGridViewColumnSortMode.Automatic;
					grSAMT.Columns.Add(code);

					DataGridViewTextBoxColumn libelle = new DataGridViewTextBoxColumn();
					libelle.HeaderText = "Libellé ";
					libelle.DataPropertyName = "LibelleSaisi";
					libelle.Width = Convert.ToInt16(grSAMT.Width * 84.6 / 100) + 1;
					libelle.SortMode = DataGridViewColumnSortMode.Automatic;
					grSAMT.Columns.Add(libelle);

					// Widened to 600 to hold the two lookup columns of 80 and 485.
					edCodeSA.BalloonSize = new Size(600, 200);
					DataGridViewTextBoxColumn colonne1Recherche = new DataGridViewTextBoxColumn();
					colonne1Recherche.HeaderText = "Code SA";
					colonne1Recherche.DataPropertyName = "Code";
					colonne1Recherche.Width = 80;
					colonne1Recherche.SortMode = DataGridViewColumnSortMode.NotSortable;

					DataGridViewTextBoxColumn colonne2Recherche = new DataGridViewTextBoxColumn();
					colonne2Recherche.HeaderText = "Libellé";
					colonne2Recherche.DataPropertyName = "Libelle";
					colonne2Recherche.Width = 485;
					colonne2Recherche.SortMode = DataGridViewColumnSortMode.NotSortable;

					_colonnesRecherche.Add(colonne1Recherche);
					_colonnesRecherche.Add(colonne2Recherche);
				}
			}
			catch (Exception ex)
			{
				TraiterErreur(ex, "InitialiserColonnes");
			}

		}

		/// <summary>
		/// Affiche dans l'écran la SAMT sélectionée dans la grille
		/// </summary>
		private void AfficherSAMT()
		{
			try
			{
				SAMTMetier localSAMT = null;
				
				if (grSAMT.CurrentRow != null && _listeSAMTM.Count!=0)
				{
					//Protection pour éviter une IndexOutOfRangeException inexplicable sur le _listeSAMTM[grSAMT.CurrentRow.Index]
					if (grSAMT.CurrentRow.Index >= _listeSAMTM.Count)
					{
						// A row index past the end of the list falls back to the first record.
						localSAMT = _listeSAMTM[0];
					}
					else
					{
						localSAMT = _listeSAMTM[grSAMT.CurrentRow.Index];
					}
				}

				// No record, or an unsaved one, shows empty fields.
				if (localSAMT == null || localSAMT.Id == -1)
				{
					this.edCodeSA.Text = "";
					this.edSuffixe.Text = "";
					this.edLibelleSaisi.Text = "";
					this.edLibelleOfficiel.Text = "";
				}
				else
				{
					// Drops the root's length from the start of RacineSA to get the editable part;
					// a RacineSA shorter than the root text would make Remove throw.
					this.edCodeSA.Text = localSAMT.RacineSA.Remove(0,tbRacine.Text.Length);
					this.edSuffixe.Text = localSAMT.SuffixeSaisi;
					this.edLibelleSaisi.Text = localSAMT.LibelleSaisi;
					// RechercherLibelleOfficiel reads edCodeSA, so it must come after the code
					// field has been filled above.
					this.edLibelleOfficiel.Text = RechercherLibelleOfficiel().Libelle;
				}

				// Showing a record is not an edit, so the pending-change flag is cleared.
				Etat.ModifEnCours = false;
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "AfficherSAMT");
			}
		}

		/// <summary>
		/// Vérifie que la SA saisie est bien dans les SA métiers référencées
		/// </summary>
		/// <param name="afficheMsgErreur"></param>
		/// <returns></returns>
		private bool VerifierCodeSA(bool afficheMsgErreur)
		{
			// Same membership test as in VerifierSaisie but on the untrimmed code, with the
			// message shown only when asked.
			bool ok = false;
			try
			{
				foreach (LibelleOfficiel libelle in _saSrv.ObtenirLibellesSA())
				{
					if (tbRacine.Text + edCodeSA.Text == libelle.Code)
					{
						ok = true;
					}
				}

				if (!ok)
				{
					if (afficheMsgErreur)
					{
						MessageEnc.MesssageToolTip(string.Empty, "Le code de SAMT n'est pas valide", edCodeSA);
					}

					return false;
				}
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "VerifierCodeSA");
			}

			return ok;
		}

		/// <summary>
		/// Donne le libellé officiel d'une SA
		/// </summary>
		/// <returns>une chaine de caractère</returns>
        private LibelleOfficiel RechercherLibelleOfficiel()
        {
            try
            {
                // Looks up by root plus the typed code.
                return _saSrv.ObtenirLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "RechercherLibelleOfficiel");
            }          
        }

		/// <summary>
		/// Renvoi la liste des SA métier correspondante au code recherché
		/// </summary>
		/// <param name="codeRecherche">la paramètre à chercher</param>
		/// <returns>une liste de SA métier</returns>
		private List<LibelleOfficiel> RechercherListeLibelleOfficiel(string codeRecherche)
		{
			// Prefix match with StartsWith; with nothing typed the prefix is the root alone, so
			// every label starting with it is returned.
			List<LibelleOfficiel> localResult = new List<LibelleOfficiel>();
			foreach (LibelleOfficiel libelle in _saSrv.ObtenirLibellesSA())
			{
				if (libelle.Code.StartsWith(codeRecherche))
				{
					localResult.Add(libelle);
				}
			}

			return localResult;
		}



		#region "Evenements"

		private void btAjouter_Click(object sender, EventArgs e)
		{
			try
			{
				Ajouter();
				// The focus moves to the code field whether or not Ajouter added a row.
				edCodeSA.Focus();
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}	
		}

		private void btSupprimer_Click(object sender, EventArgs e)
		{
			try
			{
				Supprimer();
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}	
		}

		private void btImporter_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			// A pending blank row is removed first so it is not left behind by the reload after
			// import.
			if (grSAMT.CurrentRow != null && grSAMT.CurrentRow.Cells[0].Value.ToString() == string.Empty)
			{
				Supprimer();
			}

			try
			{
				dsControle retour = null;
				OpenFileDialog localFileDialog = new OpenFileDialog();
				if (localFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					// No, meaning append, is the default and is used without asking when the grid
					// has no rows.
					DialogResult reponse = DialogResult.No;

					//en saisi on demande si vider les codes déjà saisis ou ajouter les nouveaux codes
					if (grSAMT.Rows.Count > 0)
						reponse = MessageBox.Show("Voulez vous effacer les SAMT déjà saisies ou les ajouter ?\n\"Oui\" pour effacer, \"Non\" pour ajouter.", "Import des SAMT Métiers", MessageBoxButtons.YesNoCancel);

					if (reponse == DialogResult.Cancel)
						return;

					// Passes true only when the user chose to erase the records already entered.
					if (reponse == DialogResult.Yes)
						retour = _saSrv.ImporterSAMT(localFileDialog.FileName, true);
					else
						retour = _saSrv.ImporterSAMT(localFileDialog.FileName, false);

					// c counts blocking errors: errors with c = 0 mean success with warnings, c >
					// 0 means failure, and either way the error report is shown.
					int c = 0;
					foreach (dsControle.ERREURRow erreur in retour.Tables["ERREUR"].Rows)
					{
						if (erreur.Bloquant) 
							c++;
					}

					if (retour.Tables["ERREUR"].Rows.Count > 0)
					{
						if (c == 0)
						{
							MessageEnc.MessageInfo("Information", "Import réussi avec erreurs non bloquantes");
						}
						else
						{
							MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");
						}
						// Renders the ERREUR table to ErreurImportSAMTMetier.html in the
						// establishment folder.
						frmReportView formReport = new frmReportView {ModuleRapport = frmReportView.Module.XML,
																	  RepertoireTravail = Etat.CheminEtablissement + "\\",
																	  DataSetXml= retour,
																	  Nomfichierhtml = "ErreurImportSAMTMetier.html",
																	  NomDataTable = "ERREUR",
																	  TitreFenetre = "Résultat de l'import des SAMT métiers"
																};

						formReport.ShowDialog();
						formReport.Dispose();
					}
					else
					{
						MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
					}

					// Unbinds before reloading so the grid picks up the imported records.
					grSAMT.DataSource = null;
					ChargerListeSAMT();
				}
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void btnImprimer_Click(object sender, EventArgs e)
		{
			try
			{
				// Printing converts the current list to dsExport and renders it with SAMTM.xslt
				// from the application startup folder.
				dsExport ds = _saSrv.TransformerEnDataSet(_listeSAMTM);

				string localDossier = Etat.CheminEtablissement + "\\" + ConfigurationManager.AppSettings["REP_FICHIERS"];
				if (!Directory.Exists(localDossier))
				{
					// The REP_FICHIERS folder under the establishment path is created if it is
					// missing.
					Directory.CreateDirectory(localDossier);
				}

				string nomFichier = "SAMTM";

				frmReportView formReport = new frmReportView { TitreFenetre = "Liste des SAMT Métiers", ModuleRapport = frmReportView.Module.UTILISATEUR, Nomfichierhtml = nomFichier + ".html", RepertoireTravail = Etat.CheminEtablissement + "\\", NomfichierXsltPerso = (Application.StartupPath + (@"\" + (nomFichier + ".xslt"))), DataSetXml = ds, NomDataTable = "SAMTM" };
				formReport.ShowDialog();
				formReport.Dispose();
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		private void btValider_Click(object sender, EventArgs e)
		{
			try
			{
				if (EnregistrerSaisie())
				{
					Etat.ModifEnCours = false;
					// The hidden lblInfoBulle only serves as the anchor for the success tooltip.
					MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", this.lblInfoBulle);
				}
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}	
		}

		private void btAnnuler_Click(object sender, EventArgs e)
		{
			try
			{
				// On a saved row, cancel redisplays the stored values and discards the edits; on a
				// blank new row it removes the row through Supprimer.
				if (grSAMT.CurrentRow != null && grSAMT.CurrentRow.Cells[0].Value.ToString() != string.Empty)
				{
					AfficherSAMT();
				}
				else
				{
					Supprimer();
				}
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}	
		}

		private void grSAMT_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				// Each selection change reloads the fields from the newly current record.
				AfficherSAMT();
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
			
		}

		private void grSAMT_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
			try
			{
				// Acts only when the control is visible and the grid has focus, that is when the
				// user moves between rows, not on changes made from code.
				if (!_validating && Visible)
				{
					if (grSAMT.Focused)
					{
						_validating = true;
						try
						{
							if (Etat.ModifEnCours)
							{
								// Yes saves, and a failed save cancels the row change; No removes
								// a record whose RacineSA is empty and cancels the row change.
								if (MessageEnc.MessageAsk("Confirmation", "Voulez vous enregistrer la saisie en cours ?"))
								{
									e.Cancel = !EnregistrerSaisie();
								}
								else
								{
									if (_listeSAMTM[grSAMT.CurrentRow.Index].RacineSA == string.Empty)
									{
										_listeSAMTM.RemoveAt(grSAMT.CurrentRow.Index);
										e.Cancel = true;
									}
								}
							}
							else
							{
								//on vire une ligne vide si on clique sur un libelle vide
								if (_listeSAMTM[grSAMT.CurrentRow.Index].RacineSA == string.Empty)
								{
									_listeSAMTM.RemoveAt(grSAMT.CurrentRow.Index);
									e.Cancel = true;
								}
							}
						}
						finally
						{
							// Runs even when the save throws, so the guard never stays set.
							_validating = false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		private void edCodeSA_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				// Only digits, '.' and control characters are accepted; any other key is
				// swallowed.
				if (!Char.IsDigit(e.KeyChar)
					&& !Char.IsControl(e.KeyChar) && e.KeyChar != '.')
				{
					e.Handled = true;
				}
				else //gère l'appui sur la touche Entrer'
					if (e.KeyChar == 13)
						e.KeyChar = '\0';
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		void edCodeSA_RequireData(object sender, Quatevia.Outils.Forms.LookupEditRequireDataEventArgs e)
		{
			try
			{
				// Lookup rows are the official labels starting with the root plus the typed
				// digits.
				e.Datasource = RechercherListeLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
				e.Columns = _colonnesRecherche;
				e.Grid.Refresh();
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		void edCodeSA_RequireSelection(object sender, Quatevia.Outils.Forms.LookupEditRequireSelectionEventArgs e)
		{
			try
			{
				if (e.Grid.CurrentRow == null) return;
				
				// The chosen Code minus the root prefix goes into the code field, then the
				// validating handler is called directly to fill the labels.
				edCodeSA.Text = e.Grid.CurrentRow.Cells[0].Value.ToString().Remove(0, tbRacine.Text.Length);
				edLibelleOfficiel.Text = e.Grid.CurrentRow.Cells[1].Value.ToString();
				edCodeSA_Validating(sender, new CancelEventArgs());

				e.SelectedValue = null;
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		private void edCodeSA_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// When no official label is found, the fields are left as they are.
				var libelle = RechercherLibelleOfficiel();
                
                if(libelle!=null)
                {
                    //Affichage du libellé officiel
                    this.edLibelleOfficiel.Text = libelle.Libelle;

                    //Recopie du libelle officiel dans le champ saisi
                    var saSelectionnee = _listeSAMTM[grSAMT.CurrentRow.Index];
                    // The official label is copied into the typed label only when the record has
                    // none yet or the code differs from the stored one, so a custom label survives
                    // while the code stays the same.
                    if (string.IsNullOrEmpty(saSelectionnee.LibelleSaisi)
                        || saSelectionnee.RacineSA != tbRacine.Text + edCodeSA.Text)
                    {
                        this.edLibelleSaisi.Text = libelle.Libelle;
                    }
                }
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		#endregion

        private void edCodeSA_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				// Adding and then removing a space leaves the text as it was but assigns Text
				// twice, so whatever reacts to a change of Text runs again.
				edCodeSA.Text = edCodeSA.Text + " ";
				edCodeSA.Text = edCodeSA.Text.Remove(edCodeSA.Text.Length - 1);
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}
	}
}
