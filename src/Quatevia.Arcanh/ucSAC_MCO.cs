/*
 * Edits an establishment's list of MCO hospitalisation sections: the grid above shows the records
 * and the panel below edits the current one. Selecting a row copies `_listeSAC[row index]` into
 * the panel through `AfficherSAC`. Valider runs `EnregistrerSaisie`, which runs `VerifierSaisie`
 * and then saves through `SAC_MCOSrv`. Ajouter appends an unsaved record marked `Id = -1`.
 * Supprimer and Annuler either delete a saved record or drop that pending row. Grid row indexes
 * are used directly as list indexes, so grid order and `_listeSAC` order have to match. The shared
 * `Etat.ModifEnCours` flag tracks unsaved edits and is cleared whenever the panel is reloaded or
 * saved.
 */
namespace Quatevia.Arcanh
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Quatevia.Arcanh.Domaine;
	using Quatevia.Arcanh.Service;
	using Quatevia.ArcanhBase.IHM;
	using Quatevia.ArcanhBase.Common;
	using Quatevia.ArcanhBase.Domaine;
	using Quatevia.ArcanhBase.Service.ImportFichier;
	using Quatevia.Outils.Forms;
	using Quatevia.ArcanhBase.Service;

	public class ucSAC_MCO : cadreBase
	{
		/// <summary>
		/// Columns for the `edCodeSA` lookup grid, bound to `CODE` and `LIBELLE`; they are built in
		/// `InitialiserColonnes` but never added to `grSAC`.
		/// </summary>
		private List<DataGridViewColumn> _colonnesRecherche = new List<DataGridViewColumn>();
		/// <summary>
		/// Records bound to `grSAC`; replaced each time `ChargerListeSAC` reloads from the service.
		/// </summary>
		private QuateviaList<SAC_MCO> _listeSAC;
		private SAC_MCOSrv _saSrv = new SAC_MCOSrv();

		/// <summary>
		/// Re-entrancy guard for `grSAC_RowValidating`, since the confirmation box it shows can
		/// raise row validation again.
		/// </summary>
		private bool _validating = false;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox gbSA;
		private System.Windows.Forms.Panel pnSaisie;
		private System.Windows.Forms.Button btValider;
		private System.Windows.Forms.Button btAnnuler;
		private System.Windows.Forms.Button btnImprimer;
		private System.Windows.Forms.GroupBox gbListe;
		private System.Windows.Forms.Button btImporter;
		private System.Windows.Forms.Button btAjouter;
		private System.Windows.Forms.Button btSupprimer;
		private System.Windows.Forms.DataGridView grSAC;
		private System.Windows.Forms.Label lblTitre;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbRacine;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox edLibelleOfficiel;
		private System.Windows.Forms.Label label1;
		private Quatevia.Outils.Forms.LookupEdit edLibelleSaisi;
		private System.Windows.Forms.Label label2;
		private Quatevia.Outils.Forms.LookupEdit edCodeSA;
		private Quatevia.Outils.Forms.LookupEdit edSuffixe;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ComboBox cbTypeHospit;
		private System.Windows.Forms.Label lblInfoBulle;

		public ucSAC_MCO()
		{
			try
			{
				InitializeComponent();
				GererEtatModif(this);
				Text = "Sections d'hospitalisation MCO";
				lblTitre.Text = Text;

				//Info bulle on leave des boutons
				ToolTip tip = new ToolTip();
				tip.SetToolTip(btValider, "Enregistre les modifications en cours");
				tip.SetToolTip(btAnnuler, "Annule les modifications en cours");

				// Loading fills the panel controls, so the modification flag is cleared afterwards
				// to start in a clean state.
				ChargerEcran();
				Etat.ModifEnCours = false;
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		public override void ChargerEcran()
		{
			try
			{
				// Combo item positions are used as indexes into the `EnumTypeHospit` values when
				// saving, so this order must stay aligned with the enum. Index 0 is the blank "not
				// chosen" entry.
				cbTypeHospit.Items.Clear();
				cbTypeHospit.Items.Add("");
				cbTypeHospit.Items.Add("Hospitalisation complète");
				cbTypeHospit.Items.Add("Hospitalisation complète de semaine");
				cbTypeHospit.Items.Add("Hospitalisation de Jour-Nuit (Bilan compris)");
				cbTypeHospit.Items.Add("Séances");
				cbTypeHospit.Text = "";
				// Columns must exist before `ChargerListeSAC` binds the list, because
				// `AutoGenerateColumns` is switched off there.
				InitialiserColonnes();

				if (Etat.Etablissement != null)
				{
					// The fixed root is prefixed to every entered code. For example, root "93"
					// with code "123" is stored as `RacineSA` "93123".
					tbRacine.Text = "93";
					if (Etat.Etablissement != null)
					{
						ChargerListeSAC();
					}
				}
			}
			catch (Exception ex)
			{
				TraiterErreur(ex);
			}
		}

		public override bool EnregistrerSaisie()
		{
			try
			{
				if (grSAC.CurrentRow != null)
				{
					if (VerifierSaisie())
					{
						// Relies on row index and list index naming the same record.
						SAC_MCO curSac = _listeSAC[grSAC.CurrentRow.Index];
						if (curSac.Id > 0)
						{
							// Only records already in the database (`Id > 0`) get this warning;
							// changing their code or suffix loses data already entered for them.
							if (tbRacine.Text + edCodeSA.Text != curSac.RacineSA || edSuffixe.Text.Trim() != curSac.SuffixeSaisi)
							{
								//Avertir n'est-ce pas ?
								if (!MessageEnc.MessageAsk("Modification du code SA", "La modification du code SA entrainera la perte de ses données déjà saisies dans le classeur.\nVoulez-vous continuer ?"))
								{
									return false;
								}
							}
						}
						curSac.IdEtab = Etat.Etablissement.Id;
						curSac.RacineSA = tbRacine.Text + edCodeSA.Text;
						curSac.SuffixeSaisi = edSuffixe.Text.Trim();
						curSac.LibelleSaisi = edLibelleSaisi.Text;
						// Maps combo position to the enum value at that position. For example,
						// selecting item 2 takes the third enum value. `VerifierSaisie` has
						// already rejected index 0.
						curSac.TypeHospit = ((SAC_MCO.EnumTypeHospit[])Enum.GetValues(typeof(SAC_MCO.EnumTypeHospit)))[cbTypeHospit.SelectedIndex];

						_saSrv.Enregistrer(curSac);
						// A record still marked -1 after saving was new, so its Id is read back
						// from the last generated sequence.
						if (curSac.Id == -1)
						{
							curSac.Id = _saSrv.DerniereSequence();
						}
						grSAC.Refresh();

						Etat.ModifEnCours = false;
						return true;
					}
					return false;
				}
				else
				{
					// With no current row there is nothing to save, and that counts as success so
					// callers such as `Ajouter` can go on.
					return true;
				}
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "EnregistrerSaisie");
			}
		}

		public override bool VerifierSaisie()
		{
			try
			{
				if (grSAC.CurrentRow == null)
				{
					return false;
				}

				#region verifs code monsieur

				// The trimmed values are written back to the controls, so every check below and
				// the later save use the trimmed text.
				edCodeSA.Text = edCodeSA.Text.Trim();
				edSuffixe.Text = edSuffixe.Text.Trim();

				// Code SA manquant
				if (edCodeSA.Text.Length == 0)
				{
					MessageEnc.MesssageToolTip(string.Empty, "Le code SA est manquant", edCodeSA);
					return false;
				}

				// Code bon selon liste monsieur ?
				List<LibelleOfficiel> listeLibellesSA = _saSrv.ObtenirLibellesSA();
				// The full code, root plus entered part, must appear in the official list.
				// Example: "93" + "123" must match an official `Code` of "93123".
				LibelleOfficiel loTmp = listeLibellesSA.Find(o => o.Code == tbRacine.Text + edCodeSA.Text);
				if (loTmp == null)
				{
					MessageEnc.MesssageToolTip(string.Empty, "Le code SA est invalide", edCodeSA);
					return false;
				}

				// Vérification du suffixe
				string erreurSuffixe = _saSrv.ControlerSuffixeErreur(edSuffixe.Text);
				if (erreurSuffixe != string.Empty)
				{
					MessageEnc.MesssageToolTip(string.Empty, erreurSuffixe, edSuffixe);
					return false;
				}

				// Suffixe+SA existant dans la liste monsieur ?
				string codeRecherche = tbRacine.Text + edCodeSA.Text + edSuffixe.Text;
				if (edSuffixe.Text != "" && _saSrv.ObtenirLibellesSA().Find(o => o.Code == codeRecherche) != null)
				{
					MessageEnc.MesssageToolTip(string.Empty, "Le n° de SA+suffixe correspond à un n° de SA officiel. Ce suffixe n’est pas autorisé.", edCodeSA);
					return false;
				}

				// Code fonction déjà existant ?
				int nCpt = 0;
				foreach (SAC_MCO sac in _listeSAC)
				{
					// Compares each stored code, trimmed and lower-cased, with the combined code,
					// skipping the row being edited. This way re-saving a record does not count as
					// a duplicate of itself.
					if (sac.CodeSASaisi.Trim().ToLower().Equals(codeRecherche) && (grSAC.CurrentRow.Index != nCpt))
					{
						MessageEnc.MesssageToolTip(string.Empty, "Le code SA est en double : cette section d'hospitalisation existe déjà ", edCodeSA);
						return false;
					}
					nCpt++;
				}
				#endregion verifs code monsieur

				#region verifs libellé saisi

				// Libellé de la SA manquant
				if (edLibelleSaisi.Text.Trim().Length == 0)
				{
					MessageEnc.MesssageToolTip(string.Empty, "Le libellé saisi est obligatoire", edLibelleSaisi);
					return false;
				}

				// Libellé de la SA trop long
				if (edLibelleSaisi.Text.Trim().Length > 70)
				{
					MessageEnc.MesssageToolTip(string.Empty, "Le libellé ne doit pas dépasser 70 caractères", edLibelleSaisi);
					return false;
				}
				#endregion verifs libellé saisi

				#region verifs type hospit

				// Type d'hospitalisation de la SA non sélectionné
				if (cbTypeHospit.SelectedIndex < 1)
				{
					MessageEnc.MesssageToolTip(string.Empty, "le mode de prise en charge est obligatoire", cbTypeHospit);
					return false;
				}
				#endregion verifs type hospit

				return true;
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "VerifierSaisie");
			}
		}

		public override bool Ajouter()
		{
			try
			{
				// Additions stop once the list reaches the service's maximum number of sections.
				if (_listeSAC.Count == SAC_MCOSrv.NB_MAX_SA)
				{
					MessageEnc.MessageInfo("Ajout SA Impossible", "Vous avez déjà saisi " + SAC_MCOSrv.NB_MAX_SA + " sections d'hospitalisation, vous ne pouvez plus en ajouter.");
					return false;
				}

				// An empty first cell (the code column) marks a pending unsaved row, and only one
				// such row is allowed at a time.
				if (grSAC.Rows.Count > 0 && grSAC.Rows[grSAC.Rows.Count - 1].Cells[0].Value.ToString() == string.Empty)
				{
					//Ok une ligne est déjà en ajout
					return false;
				}

				// The current row is saved first. If validation fails, the user stays on it and no
				// row is added.
				if (!EnregistrerSaisie())
				{
					return false;
				}

				SAC_MCO currentSAC = new SAC_MCO() { Id = -1 };

				_listeSAC.Add(currentSAC);

				// Clearing the data source before re-binding forces the grid to rebuild its rows
				// from the list, including the new item.
				grSAC.DataSource = null;
				grSAC.DataSource = _listeSAC;

				grSAC.CurrentCell = grSAC.Rows[grSAC.Rows.Count - 1].Cells[0];

				// Called explicitly so the panel is blanked for the new record (`Id == -1`)
				// whatever the selection events did.
				AfficherSAC();
				edCodeSA.Focus();
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "Ajouter");
			}
			return true;
		}

		public override bool Supprimer()
		{
			try
			{
				if (grSAC.CurrentRow != null)
				{
					// A non-empty code means a saved record: after confirmation it is deleted by
					// Id in the database and the list is reloaded. An empty code means a pending
					// row, which is only removed from the grid.
					if (grSAC.CurrentRow.Cells[0].Value.ToString() != string.Empty)
					{
						if (MessageEnc.MessageAsk(Text, "Etes vous certain de vouloir supprimer cette SA ?"))
						{
							_saSrv.SupprimerParId(_listeSAC[grSAC.CurrentRow.Index].Id);
							grSAC.Rows.RemoveAt(grSAC.CurrentRow.Index);
							ChargerListeSAC();
							return true;
						}
					}
					else
					{
						grSAC.Rows.RemoveAt(grSAC.CurrentRow.Index);
						if (grSAC.CurrentRow != null)
						{
							grSAC.CurrentRow.Selected = true;
						}
						else
						{
							// If removing the pending row left the grid empty, a fresh blank row
							// is created so the panel always has a row to edit.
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
			return false;
		}

		private void ChargerListeSAC()
		{
			try
			{
				_listeSAC = _saSrv.ObtenirLesSAC();

				grSAC.AutoGenerateColumns = false;
				grSAC.DataSource = _listeSAC;

				if (_listeSAC.Count > 0)
				{
					// Sorts by the code column and puts the cursor on the first row, which
					// triggers the panel display.
					grSAC.Sort(grSAC.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
					grSAC.CurrentCell = grSAC.Rows[0].Cells[0];
				}
				else
				{
					// An empty list immediately gets a blank row ready for entry.
					Ajouter();
				}
			}
			catch (Exception ex)
			{
				TraiterErreur(ex, "ChargerListeSAC");
			}
		}

		private void InitialiserColonnes()
		{
			try
			{
				// Guard so that calling `ChargerEcran` again does not add the columns twice.
				if (grSAC.Columns.Count == 0)
				{
					DataGridViewTextBoxColumn colCodeSA = new DataGridViewTextBoxColumn();
					colCodeSA.HeaderText = "Code SA";
					colCodeSA.DataPropertyName = "CodeSASaisi";
					// Widths are percentages of the grid width, using integer division. With the
					// designer width of 738 they come to 81, 420 and 214 pixels, 97% in total.
					colCodeSA.Width = Convert.ToInt16(grSAC.Width * 11 / 100);
					colCodeSA.SortMode = DataGridViewColumnSortMode.Automatic;
					grSAC.Columns.Add(colCodeSA);

					DataGridViewTextBoxColumn colLibelleSAC = new DataGridViewTextBoxColumn();
					colLibelleSAC.HeaderText = "Libellé";
					colLibelleSAC.DataPropertyName = "LibelleSaisi";
					colLibelleSAC.Width = Convert.ToInt16(grSAC.Width * 57 / 100);
					colLibelleSAC.SortMode = DataGridViewColumnSortMode.Automatic;
					grSAC.Columns.Add(colLibelleSAC);

					DataGridViewTextBoxColumn colTypeHospit = new DataGridViewTextBoxColumn();
					colTypeHospit.DataPropertyName = "TypeHospitLibelle";
					colTypeHospit.HeaderText = "Mode Prise en charge";
					colTypeHospit.SortMode = DataGridViewColumnSortMode.Automatic;
					colTypeHospit.Width = Convert.ToInt16(grSAC.Width * 29 / 100);
					grSAC.Columns.Add(colTypeHospit);

					edCodeSA.BalloonSize = new System.Drawing.Size(600, 200);

					DataGridViewTextBoxColumn colCode = new DataGridViewTextBoxColumn();
					colCode.HeaderText = "Code SA";
					colCode.DataPropertyName = "CODE";
					colCode.Width = 80;
					colCode.SortMode = DataGridViewColumnSortMode.NotSortable;

					DataGridViewTextBoxColumn colLibelle = new DataGridViewTextBoxColumn();
					colLibelle.HeaderText = "Libellé";
					colLibelle.DataPropertyName = "LIBELLE";
					colLibelle.Width = 485;
					colLibelle.SortMode = DataGridViewColumnSortMode.NotSortable;

					_colonnesRecherche.Add(colCode);
					_colonnesRecherche.Add(colLibelle);
				}
			}
			catch (Exception ex)
			{
				TraiterErreur(ex, "InitialiserColonnes");
			}
		}

		private void AfficherSAC()
		{
			try
			{
				SAC_MCO currentItem = null;
				if (grSAC.CurrentRow != null && _listeSAC.Count != 0)
				{
					// An index past the end of the list falls back to the first record.
					if (grSAC.CurrentRow.Index >= _listeSAC.Count)
					{
						currentItem = _listeSAC[0];
					}
					else
					{
						currentItem = _listeSAC[grSAC.CurrentRow.Index];
					}
				}

				// No current record, or a new unsaved one, gives an empty panel with the blank
				// mode item selected.
				if (currentItem == null || currentItem.Id == -1)
				{
					edCodeSA.Text = "";
					edSuffixe.Text = "";
					edLibelleSaisi.Text = "";
					edLibelleOfficiel.Text = "";
					cbTypeHospit.SelectedIndex = 0;
					cbTypeHospit.Text = "";
				}
				else
				{
					// Strips the root from the stored code. Example: `RacineSA` "93123" with root
					// "93" shows "123".
					edCodeSA.Text = currentItem.RacineSA.Remove(0, tbRacine.Text.Length);
					edSuffixe.Text = currentItem.SuffixeSaisi;
					edLibelleSaisi.Text = currentItem.LibelleSaisi;
					edLibelleOfficiel.Text = RechercherLibelleOfficiel().Libelle;

					PositionneListeParLibelle(cbTypeHospit, currentItem.TypeHospitLibelle);
				}
				// Filling the controls counts as edits, so the flag is reset after display.
				Etat.ModifEnCours = false;
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "AfficherSAC");
			}
		}

		/// <summary>
		/// Same official-list membership test as in `VerifierSaisie`, done as a linear search; the
		/// tooltip is shown only when `afficheMsgErreur` is true.
		/// </summary>
		private bool VerifierCodeSA(bool afficheMsgErreur)
		{
			bool estTrouve = false;
			try
			{
				List<LibelleOfficiel> listeLibellesSA = _saSrv.ObtenirLibellesSA();
				foreach (LibelleOfficiel lTmp in listeLibellesSA)
				{
					if (tbRacine.Text + edCodeSA.Text == lTmp.Code)
					{
						estTrouve = true;
						break;
					}
				}

				if (!estTrouve)
				{
					if (afficheMsgErreur)
					{
						MessageEnc.MesssageToolTip(string.Empty, "Le code de SAC n'est pas valide", edCodeSA);
					}
					return false;
				}
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "VerifierCodeSA");
			}
			return estTrouve;
		}

		private LibelleOfficiel RechercherLibelleOfficiel()
		{
			try
			{
				return _saSrv.ObtenirLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
			}
			catch (Exception ex)
			{
				throw new ArcanhException(ex, "RechercherLibelleOfficiel");
			}
		}

		/// <summary>
		/// Prefix filter for the lookup. Example: "931" keeps official codes "9310" and "93112" but
		/// not "9320".
		/// </summary>
		private List<LibelleOfficiel> RechercherListeLibelleOfficiel(string codeRecherche)
		{
			List<LibelleOfficiel> listeTmp = new List<LibelleOfficiel>();
			List<LibelleOfficiel> listeLibellesSA = _saSrv.ObtenirLibellesSA();
			foreach (LibelleOfficiel loTmp in listeLibellesSA)
			{
				if (loTmp.Code.StartsWith(codeRecherche))
				{
					listeTmp.Add(loTmp);
				}
			}
			return listeTmp;
		}

		private void btAjouter_Click(object sender, EventArgs e)
		{
			try
			{
				Ajouter();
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
			// A pending blank row is removed before importing so that it does not end up mixed
			// with the imported records.
			if (grSAC.CurrentRow != null && grSAC.CurrentRow.Cells[0].Value.ToString() == string.Empty)
			{
				Supprimer();
			}

			try
			{
				dsControle dsErreur = null;

				OpenFileDialog ofdFichier = new OpenFileDialog();
				if (ofdFichier.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				DialogResult dlgValided = DialogResult.No;
				// The replace-or-append question is asked only when rows exist. Otherwise
				// `dlgValided` stays No, which appends.
				if (grSAC.Rows.Count > 0)
				{
					dlgValided = System.Windows.Forms.MessageBox.Show("Voulez vous effacer les SA déjà saisies ou les ajouter ?\n\"Oui\" pour effacer, \"Non\" pour ajouter.", "Import des SA", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
				}

				if (dlgValided == DialogResult.Cancel)
				{
					return;
				}
				else if (dlgValided == DialogResult.Yes)
				{
					// The second argument is true for Yes, meaning the existing sections are
					// cleared before importing.
					dsErreur = _saSrv.ImporterSAC(ofdFichier.FileName, true, false);
				}
				else
				{
					dsErreur = _saSrv.ImporterSAC(ofdFichier.FileName, false, false);
				}
				int nbErreur = 0;
				// Only blocking errors count as failures; non-blocking rows are still shown in the
				// report.
				foreach (dsControle.ERREURRow eTmp in dsErreur.Tables["ERREUR"].Rows)
				{
					if (eTmp.Bloquant == true)
					{
						nbErreur++;
					}
				}

				// Any error row, blocking or not, opens the HTML report built from the ERREUR
				// table.
				if (dsErreur.Tables["ERREUR"].Rows.Count > 0)
				{
					if (nbErreur == 0)
					{
						MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
					}
					else if (dsErreur.Tables["ERREUR"].Rows.Count > 0)
					{
						MessageEnc.MessageInfo("Information", "Echec de l'import (voir rapport d'erreur)");
					}

					frmReportView rv = new frmReportView();
					rv.ModuleRapport = frmReportView.Module.Normal;
					rv.RepertoireTravail = Etat.CheminEtablissement + "\\";
					rv.DataSetXml = dsErreur;
					rv.Nomfichierhtml = "ErreurImportSAC.html";
					rv.NomDataTable = "ERREUR";
					rv.TitreFenetre = "Résultat de l'import des SAC";
					rv.ShowDialog();
					rv.Dispose();
				}
				else
				{
					MessageEnc.MessageInfo("Information", "Import réussi sans erreur");
				}

				// The list is reloaded whatever the outcome, because the import may have changed
				// records in the database.
				ChargerListeSAC();

			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
				return;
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
				dsExport ds = _saSrv.TransformerEnDataSet(_listeSAC);

				// The subfolder comes from the `REP_FICHIERS` application setting under the
				// establishment folder, and is created if it is missing.
				string dossierFichier = Etat.CheminEtablissement + "\\" + System.Configuration.ConfigurationManager.AppSettings["REP_FICHIERS"];
				if (!System.IO.Directory.Exists(dossierFichier))
				{
					System.IO.Directory.CreateDirectory(dossierFichier);
				}
				string nomFichier = "SAC";

				frmReportView rv = new frmReportView();
				rv.TitreFenetre = "Liste des SAC";
				rv.ModuleRapport = frmReportView.Module.Personnalise;
				rv.Nomfichierhtml = nomFichier + ".html";
				rv.RepertoireTravail = Etat.CheminEtablissement + "\\";
				// The custom report uses the `SAC_MCO.xslt` stylesheet found next to the
				// executable.
				rv.NomfichierXsltPerso = Application.StartupPath + "\\SAC_MCO.xslt";
				rv.DataSetXml = ds;
				rv.NomDataTable = "SAC_MCO";
				rv.ShowDialog();
				rv.Dispose();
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
					Quatevia.ArcanhBase.Domaine.Etat.ModifEnCours = false;
					// The hidden label serves only as the anchor for the success tooltip.
					MessageEnc.MesssageToolTip(string.Empty, "Données enregistrées avec succès", lblInfoBulle);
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
				// On a saved row, Annuler reloads the stored values and discards the edits. On a
				// pending row, it removes that row through `Supprimer`.
				if (grSAC.CurrentRow != null && grSAC.CurrentRow.Cells[0].Value.ToString() != string.Empty)
				{
					AfficherSAC();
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

		private void grSAC_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				AfficherSAC();
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		private void grSAC_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
			try
			{
				if (_validating == false)
				{
					// Only reacts when the user leaves a row from the visible, focused grid, not
					// during programmatic changes such as rebinding.
					if (Visible && grSAC.Focused)
					{
						_validating = true;
						try
						{
							if (Etat.ModifEnCours)
							{
								if (MessageEnc.MessageAsk("Confirmation", "Voulez vous enregistrer la saisie en cours ?"))
								{
									// If the save fails, cancelling the validation keeps the user
									// on the row with their input.
									e.Cancel = !EnregistrerSaisie();
								}
								else
								{
									// Declining to save a record that has no code yet discards it
									// from the list and keeps the current row.
									if (_listeSAC[grSAC.CurrentRow.Index].RacineSA == string.Empty)
									{
										_listeSAC.RemoveAt(grSAC.CurrentRow.Index);
										e.Cancel = true;
									}
								}
							}
							else if (_listeSAC[grSAC.CurrentRow.Index].RacineSA == string.Empty)
							{
								_listeSAC.RemoveAt(grSAC.CurrentRow.Index);
								e.Cancel = true;
							}
						}
						finally
						{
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
				// Only digits, control keys and '.' are accepted. Enter passes this test as a
				// control key and is then replaced by '\0' so it has no effect.
				if ((!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar)) && (e.KeyChar != '.'))
				{
					e.Handled = true;
				}
				else if (e.KeyChar == '\r')
				{
					e.KeyChar = '\0';
				}
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		private void edCodeSA_RequireData(object sender, LookupEditRequireDataEventArgs e)
		{
			try
			{
				// Feeds the lookup with official codes that start with the root plus what has been
				// typed so far, shown through the two search columns.
				e.Datasource = RechercherListeLibelleOfficiel(tbRacine.Text + edCodeSA.Text);
				e.Columns = _colonnesRecherche;
				e.Grid.Refresh();
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		private void edCodeSA_RequireSelection(object sender, LookupEditRequireSelectionEventArgs e)
		{
			try
			{
				if (e.Grid.CurrentRow == null)
				{
					return;
				}

				// The lookup shows full official codes, so the root is stripped before the value
				// is put back into the code field.
				edCodeSA.Text = e.Grid.CurrentRow.Cells[0].Value.ToString().Remove(0, tbRacine.Text.Length);
				edLibelleOfficiel.Text = e.Grid.CurrentRow.Cells[1].Value.ToString();

				// Runs the same code check as leaving the field, so picking from the lookup also
				// fills in the labels.
				edCodeSA_Validating(sender, new System.ComponentModel.CancelEventArgs());
				e.SelectedValue = null;
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		private void edCodeSA_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				LibelleOfficiel loTmp = RechercherLibelleOfficiel();
				if (loTmp != null)
				{
					edLibelleOfficiel.Text = loTmp.Libelle;
					SAC_MCO m_curSAC = _listeSAC[grSAC.CurrentRow.Index];

					//Alors on met le nouveau libellé s'il est différent
					if (string.IsNullOrEmpty(m_curSAC.LibelleSaisi) || m_curSAC.RacineSA != tbRacine.Text + edCodeSA.Text)
					{
						edLibelleSaisi.Text = loTmp.Libelle;
					}
				}
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		private void edCodeSA_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				// Appending and then removing a space leaves `Text` as it was; the only effect is
				// the two text changes the control goes through.
				edCodeSA.Text = edCodeSA.Text + " ";
				edCodeSA.Text = edCodeSA.Text.Remove(edCodeSA.Text.Length - 1);
			}
			catch (Exception ex)
			{
				AfficherErreur(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The grid is read-only, with single full-row selection and no user
		/// adding or deleting, so all editing goes through the panel. The root box is disabled, and
		/// the code and suffix fields are limited to 10 and 6 characters.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucSAC_MCO));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.gbSA = new System.Windows.Forms.GroupBox();
			this.pnSaisie = new System.Windows.Forms.Panel();
			this.label8 = new System.Windows.Forms.Label();
			this.tbRacine = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.edLibelleOfficiel = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.edLibelleSaisi = new Quatevia.Outils.Forms.LookupEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.edCodeSA = new Quatevia.Outils.Forms.LookupEdit();
			this.edSuffixe = new Quatevia.Outils.Forms.LookupEdit();
			this.label10 = new System.Windows.Forms.Label();
			this.cbTypeHospit = new System.Windows.Forms.ComboBox();
			this.btValider = new System.Windows.Forms.Button();
			this.btAnnuler = new System.Windows.Forms.Button();
			this.btnImprimer = new System.Windows.Forms.Button();
			this.gbListe = new System.Windows.Forms.GroupBox();
			this.grSAC = new System.Windows.Forms.DataGridView();
			this.btImporter = new System.Windows.Forms.Button();
			this.btAjouter = new System.Windows.Forms.Button();
			this.btSupprimer = new System.Windows.Forms.Button();
			this.lblTitre = new System.Windows.Forms.Label();
			this.lblInfoBulle = new System.Windows.Forms.Label();
			this.gbSA.SuspendLayout();
			this.pnSaisie.SuspendLayout();
			this.gbListe.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grSAC)).BeginInit();
			this.SuspendLayout();
			// 
			// gbSA
			// 
			this.gbSA.Controls.Add(this.pnSaisie);
			this.gbSA.Location = new System.Drawing.Point(3, 311);
			this.gbSA.Name = "gbSA";
			this.gbSA.Size = new System.Drawing.Size(761, 198);
			this.gbSA.TabIndex = 11;
			this.gbSA.TabStop = false;
			this.gbSA.Text = "Saisie des sections";
			// 
			// pnSaisie
			// 
			this.pnSaisie.BackColor = System.Drawing.Color.Transparent;
			this.pnSaisie.Controls.Add(this.lblInfoBulle);
			this.pnSaisie.Controls.Add(this.label8);
			this.pnSaisie.Controls.Add(this.tbRacine);
			this.pnSaisie.Controls.Add(this.label3);
			this.pnSaisie.Controls.Add(this.edLibelleOfficiel);
			this.pnSaisie.Controls.Add(this.label1);
			this.pnSaisie.Controls.Add(this.edLibelleSaisi);
			this.pnSaisie.Controls.Add(this.label2);
			this.pnSaisie.Controls.Add(this.edCodeSA);
			this.pnSaisie.Controls.Add(this.edSuffixe);
			this.pnSaisie.Controls.Add(this.label10);
			this.pnSaisie.Controls.Add(this.cbTypeHospit);
			this.pnSaisie.Controls.Add(this.btValider);
			this.pnSaisie.Controls.Add(this.btAnnuler);
			this.pnSaisie.Location = new System.Drawing.Point(0, 15);
			this.pnSaisie.Name = "pnSaisie";
			this.pnSaisie.Size = new System.Drawing.Size(755, 171);
			this.pnSaisie.TabIndex = 1;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.ForeColor = System.Drawing.Color.MidnightBlue;
			this.label8.Location = new System.Drawing.Point(10, 44);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(41, 13);
			this.label8.TabIndex = 127;
			this.label8.Text = "Suffixe";
			// 
			// tbRacine
			// 
			this.tbRacine.Enabled = false;
			this.tbRacine.Location = new System.Drawing.Point(74, 14);
			this.tbRacine.Name = "tbRacine";
			this.tbRacine.ReadOnly = true;
			this.tbRacine.Size = new System.Drawing.Size(17, 21);
			this.tbRacine.TabIndex = 126;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
			this.label3.Location = new System.Drawing.Point(224, 17);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 13);
			this.label3.TabIndex = 125;
			this.label3.Text = "Libellé officiel";
			// 
			// edLibelleOfficiel
			// 
			this.edLibelleOfficiel.BackColor = System.Drawing.Color.Lavender;
			this.edLibelleOfficiel.ForeColor = System.Drawing.Color.MidnightBlue;
			this.edLibelleOfficiel.Location = new System.Drawing.Point(294, 14);
			this.edLibelleOfficiel.MaxLength = 0;
			this.edLibelleOfficiel.Name = "edLibelleOfficiel";
			this.edLibelleOfficiel.ReadOnly = true;
			this.edLibelleOfficiel.Size = new System.Drawing.Size(449, 21);
			this.edLibelleOfficiel.TabIndex = 119;
			this.edLibelleOfficiel.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
			this.label1.Location = new System.Drawing.Point(224, 44);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 13);
			this.label1.TabIndex = 124;
			this.label1.Text = "Libellé saisi";
			// 
			// edLibelleSaisi
			// 
			this.edLibelleSaisi.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
			this.edLibelleSaisi.BalloonSize = new System.Drawing.Size(0, 0);
			this.edLibelleSaisi.BalloonTitle = "";
			this.edLibelleSaisi.ForeColor = System.Drawing.Color.MidnightBlue;
			this.edLibelleSaisi.Location = new System.Drawing.Point(294, 41);
			this.edLibelleSaisi.MaxLength = 255;
			this.edLibelleSaisi.Name = "edLibelleSaisi";
			this.edLibelleSaisi.Size = new System.Drawing.Size(449, 21);
			this.edLibelleSaisi.TabIndex = 122;
			this.edLibelleSaisi.ValueColumnIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
			this.label2.Location = new System.Drawing.Point(8, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 13);
			this.label2.TabIndex = 123;
			this.label2.Text = "Racine SA";
			// 
			// edCodeSA
			// 
			this.edCodeSA.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
			this.edCodeSA.BalloonSize = new System.Drawing.Size(400, 200);
			this.edCodeSA.BalloonTitle = "";
			this.edCodeSA.ForeColor = System.Drawing.Color.MidnightBlue;
			this.edCodeSA.Location = new System.Drawing.Point(89, 14);
			this.edCodeSA.MaxLength = 10;
			this.edCodeSA.Name = "edCodeSA";
			this.edCodeSA.Size = new System.Drawing.Size(71, 21);
			this.edCodeSA.TabIndex = 120;
			this.edCodeSA.ValueColumnIndex = 0;
			this.edCodeSA.RequireData += new Quatevia.Outils.Forms.LookupEditRequireDataEventHandler(this.edCodeSA_RequireData);
			this.edCodeSA.RequireSelection += new Quatevia.Outils.Forms.LookupEditRequireSelectionEventHandler(this.edCodeSA_RequireSelection);
			this.edCodeSA.DoubleClick += new System.EventHandler(this.edCodeSA_DoubleClick);
			this.edCodeSA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edCodeSA_KeyPress);
			this.edCodeSA.Validating += new System.ComponentModel.CancelEventHandler(this.edCodeSA_Validating);
			// 
			// edSuffixe
			// 
			this.edSuffixe.BalloonColumns = new System.Windows.Forms.DataGridViewColumn[0];
			this.edSuffixe.BalloonSize = new System.Drawing.Size(400, 200);
			this.edSuffixe.BalloonTitle = "Suffixe éventuel";
			this.edSuffixe.ForeColor = System.Drawing.Color.MidnightBlue;
			this.edSuffixe.Location = new System.Drawing.Point(74, 41);
			this.edSuffixe.MaxLength = 6;
			this.edSuffixe.Name = "edSuffixe";
			this.edSuffixe.Size = new System.Drawing.Size(59, 21);
			this.edSuffixe.TabIndex = 121;
			this.edSuffixe.ValueColumnIndex = 0;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.ForeColor = System.Drawing.Color.MidnightBlue;
			this.label10.Location = new System.Drawing.Point(11, 71);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(125, 13);
			this.label10.TabIndex = 118;
			this.label10.Text = "Mode de prise en charge";
			// 
			// cbTypeHospit
			// 
			this.cbTypeHospit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTypeHospit.FormattingEnabled = true;
			this.cbTypeHospit.Location = new System.Drawing.Point(151, 68);
			this.cbTypeHospit.Name = "cbTypeHospit";
			this.cbTypeHospit.Size = new System.Drawing.Size(295, 21);
			this.cbTypeHospit.TabIndex = 117;
			// 
			// btValider
			// 
			this.btValider.ForeColor = System.Drawing.Color.MidnightBlue;
			this.btValider.Location = new System.Drawing.Point(228, 133);
			this.btValider.Name = "btValider";
			this.btValider.Size = new System.Drawing.Size(75, 23);
			this.btValider.TabIndex = 30;
			this.btValider.Text = "&Valider";
			this.btValider.UseVisualStyleBackColor = true;
			this.btValider.Click += new System.EventHandler(this.btValider_Click);
			// 
			// btAnnuler
			// 
			this.btAnnuler.ForeColor = System.Drawing.Color.MidnightBlue;
			this.btAnnuler.Location = new System.Drawing.Point(401, 133);
			this.btAnnuler.Name = "btAnnuler";
			this.btAnnuler.Size = new System.Drawing.Size(75, 23);
			this.btAnnuler.TabIndex = 31;
			this.btAnnuler.Text = "&Annuler";
			this.btAnnuler.UseVisualStyleBackColor = true;
			this.btAnnuler.Click += new System.EventHandler(this.btAnnuler_Click);
			// 
			// btnImprimer
			// 
			this.btnImprimer.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnImprimer.ForeColor = System.Drawing.Color.MidnightBlue;
			this.btnImprimer.Image = ((System.Drawing.Image)(resources.GetObject("btnImprimer.Image")));
			this.btnImprimer.Location = new System.Drawing.Point(701, 225);
			this.btnImprimer.Name = "btnImprimer";
			this.btnImprimer.Size = new System.Drawing.Size(45, 36);
			this.btnImprimer.TabIndex = 107;
			this.btnImprimer.UseVisualStyleBackColor = true;
			this.btnImprimer.Click += new System.EventHandler(this.btnImprimer_Click);
			// 
			// gbListe
			// 
			this.gbListe.BackColor = System.Drawing.Color.Transparent;
			this.gbListe.Controls.Add(this.grSAC);
			this.gbListe.Controls.Add(this.btnImprimer);
			this.gbListe.Controls.Add(this.btImporter);
			this.gbListe.Controls.Add(this.btAjouter);
			this.gbListe.Controls.Add(this.btSupprimer);
			this.gbListe.Location = new System.Drawing.Point(0, 37);
			this.gbListe.Name = "gbListe";
			this.gbListe.Size = new System.Drawing.Size(761, 268);
			this.gbListe.TabIndex = 9;
			this.gbListe.TabStop = false;
			this.gbListe.Text = " Liste des sections paramétrées";
			// 
			// grSAC
			// 
			this.grSAC.AllowUserToAddRows = false;
			this.grSAC.AllowUserToDeleteRows = false;
			this.grSAC.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.PowderBlue;
			this.grSAC.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.grSAC.BackgroundColor = System.Drawing.Color.Lavender;
			this.grSAC.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.grSAC.CausesValidation = false;
			this.grSAC.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.PowderBlue;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.grSAC.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.grSAC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.Lavender;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.grSAC.DefaultCellStyle = dataGridViewCellStyle3;
			this.grSAC.GridColor = System.Drawing.Color.Gainsboro;
			this.grSAC.Location = new System.Drawing.Point(8, 20);
			this.grSAC.MultiSelect = false;
			this.grSAC.Name = "grSAC";
			this.grSAC.ReadOnly = true;
			this.grSAC.RowHeadersVisible = false;
			this.grSAC.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
			this.grSAC.RowTemplate.Height = 18;
			this.grSAC.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grSAC.Size = new System.Drawing.Size(738, 200);
			this.grSAC.StandardTab = true;
			this.grSAC.TabIndex = 1;
			this.grSAC.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grSAC_RowValidating);
			this.grSAC.SelectionChanged += new System.EventHandler(this.grSAC_SelectionChanged);
			// 
			// btImporter
			// 
			this.btImporter.ForeColor = System.Drawing.Color.MidnightBlue;
			this.btImporter.Location = new System.Drawing.Point(439, 232);
			this.btImporter.Name = "btImporter";
			this.btImporter.Size = new System.Drawing.Size(75, 23);
			this.btImporter.TabIndex = 106;
			this.btImporter.Text = "&Importer";
			this.btImporter.UseVisualStyleBackColor = true;
			this.btImporter.Click += new System.EventHandler(this.btImporter_Click);
			// 
			// btAjouter
			// 
			this.btAjouter.ForeColor = System.Drawing.Color.MidnightBlue;
			this.btAjouter.Location = new System.Drawing.Point(177, 232);
			this.btAjouter.Name = "btAjouter";
			this.btAjouter.Size = new System.Drawing.Size(75, 23);
			this.btAjouter.TabIndex = 104;
			this.btAjouter.Text = "&Ajouter";
			this.btAjouter.UseVisualStyleBackColor = true;
			this.btAjouter.Click += new System.EventHandler(this.btAjouter_Click);
			// 
			// btSupprimer
			// 
			this.btSupprimer.ForeColor = System.Drawing.Color.MidnightBlue;
			this.btSupprimer.Location = new System.Drawing.Point(301, 232);
			this.btSupprimer.Name = "btSupprimer";
			this.btSupprimer.Size = new System.Drawing.Size(75, 23);
			this.btSupprimer.TabIndex = 105;
			this.btSupprimer.Text = "&Supprimer";
			this.btSupprimer.UseVisualStyleBackColor = true;
			this.btSupprimer.Click += new System.EventHandler(this.btSupprimer_Click);
			// 
			// lblTitre
			// 
			this.lblTitre.BackColor = System.Drawing.Color.Transparent;
			this.lblTitre.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitre.Font = new System.Drawing.Font("Tahoma", 11F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitre.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTitre.Location = new System.Drawing.Point(0, 0);
			this.lblTitre.Name = "lblTitre";
			this.lblTitre.Size = new System.Drawing.Size(773, 31);
			this.lblTitre.TabIndex = 10;
			this.lblTitre.Text = "lblTitre";
			this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInfoBulle
			// 
			this.lblInfoBulle.AutoSize = true;
			this.lblInfoBulle.Location = new System.Drawing.Point(309, 138);
			this.lblInfoBulle.Name = "lblInfoBulle";
			this.lblInfoBulle.Size = new System.Drawing.Size(13, 13);
			this.lblInfoBulle.TabIndex = 128;
			this.lblInfoBulle.Text = "*";
			this.lblInfoBulle.Visible = false;
			// 
			// ucSAC_MCO
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.gbSA);
			this.Controls.Add(this.gbListe);
			this.Controls.Add(this.lblTitre);
			this.Name = "ucSAC_MCO";
			this.Size = new System.Drawing.Size(773, 528);
			this.gbSA.ResumeLayout(false);
			this.pnSaisie.ResumeLayout(false);
			this.pnSaisie.PerformLayout();
			this.gbListe.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grSAC)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
