/*
 * Keeps a record of patches in a database table and reads it into Patch objects, creating the
 * table on first use. The constructor loads the list at once, and Enregistrer inserts or updates a
 * single patch depending on its ID. It also holds a model workbook whose lock is taken in
 * OuvrirClasseurModele and released in FermerClasseurModele, so subclasses should pair those calls
 * around any work on the workbook. Patcher is the entry point subclasses override; the base
 * version only throws.
 */
using System;
using System.Collections.Generic;
using Quatevia.ArcanhBase.Common;
using Quatevia.ArcanhBase.Domaine;
using SpreadsheetGear;

namespace Quatevia.ArcanhBase.Service
{
    public class PatcheurBaseSrv
    {
        #region Attributs

        /// <summary>
        /// Null means no model workbook is held; only OuvrirClasseurModele sets it and only
        /// FermerClasseurModele clears it.
        /// </summary>
        protected IWorkbook _classeurModele;
        protected IWorkbook _classeurEtab;
        protected ClasseurBaseSrv _ClasseurBaseSrv = new ClasseurBaseSrv();

        /// <summary>
        /// Starts as an empty dictionary, so readers see null only if a caller assigns null through
        /// the setter.
        /// </summary>
        private Dictionary<string, string> _dicoCorrespSAPourPatch = new Dictionary<string, string>();

        private List<Patch> _listePatch;

        #endregion

        #region Propriétés
        public virtual Dictionary<string, string> DicoCorrespSAPourPatch
        {
            get
            {
                return this._dicoCorrespSAPourPatch;
            }
            set
            {
                this._dicoCorrespSAPourPatch = value;
            }
        }

        protected List<Patch> ListePatch
        {
            get { return _listePatch; }
            set { _listePatch = value; }
        }
        #endregion


        #region constructeur
        /// <summary>
        /// Loading patches here means building an instance already queries Etat.BaseArcanh and may
        /// create the patch table; any database failure comes out of the constructor as an
        /// ArcanhException.
        /// </summary>
        public PatcheurBaseSrv()
        {
            _listePatch = ObtenirLesPatchs();
        }
        #endregion

        /// <summary>
        /// The base implementation has no behaviour, so each derived patcher must override it.
        /// </summary>
        public virtual Boolean Patcher()
        {
            throw new System.NotImplementedException("A surcharger");
        }

        /// <summary>
        /// A second call while a workbook is held does nothing, so the lock is taken only once per
        /// open.
        /// </summary>
        protected void OuvrirClasseurModele()
        {
            if (_classeurModele == null)
            {
                _classeurModele = ClasseurBaseSrv.OuvrirClasseurModele();
                _classeurModele.WorkbookSet.GetLock();
            }
        }

        /// <summary>
        /// Releases the lock before dropping the reference; it does nothing when no workbook is
        /// held.
        /// </summary>
        protected void FermerClasseurModele()
        {
            if (_classeurModele != null)
            {
                _classeurModele.WorkbookSet.ReleaseLock();
                _classeurModele = null;
            }
        }

        #region méthode


        /// <summary>
        /// The field is cleared first, so if the table check or the select fails it stays null and
        /// the error is rethrown wrapped with this method's name.
        /// </summary>
        public List<Patch> ObtenirLesPatchs()
        {
            _listePatch = null;
            try
            {
                CreationTable();
                _listePatch = TransformationListObjetMetier(Etat.BaseArcanh.Selection(Requetes.SELECT_PATCH));
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "ObtenirLesPatchs");
            }
            return _listePatch;
        }

        /// <summary>
        /// An ID of -1 marks a patch not yet stored and selects the insert query; any other ID
        /// selects the update query.
        /// </summary>
        public void Enregistrer(Patch patch)
        {
            try
            {
                CreationTable();
                FormatFichier PatchFormat = new FormatFichier();
                string requete = "";
                if (patch.ID == -1)
                {
                    requete = Requetes.INSERTION_PATCH;
                }
                else
                {
                    requete = Requetes.UPDATE_PATCH;
                    PatchFormat.ChampsFormat.Add(new ChampFormat("ID", 0, 0, System.Data.DbType.Int32, patch.ID));
                }
                PatchFormat.ChampsFormat.Add(new ChampFormat("ID", 0, 0, System.Data.DbType.Int32, patch.ID));
                PatchFormat.ChampsFormat.Add(new ChampFormat("VersionPatch", 0, 0, System.Data.DbType.String, patch.Version));
                PatchFormat.ChampsFormat.Add(new ChampFormat("NomPatch", 0, 0, System.Data.DbType.String, patch.NomPatch));
                PatchFormat.ChampsFormat.Add(new ChampFormat("DatePatch", 0, 0, System.Data.DbType.DateTime, patch.Date));
                PatchFormat.ChampsFormat.Add(new ChampFormat("Fait", 0, 0, System.Data.DbType.Boolean, patch.Fait));
                PatchFormat.ChampsFormat.Add(new ChampFormat("Description", 0, 0, System.Data.DbType.String, patch.Description));
                // A false return from Insertion is turned into an exception carrying the query
                // text, which the catch below then wraps.
                if (!Etat.BaseArcanh.Insertion(requete, PatchFormat))
                {
                    throw new Exception(string.Format(Quatevia.ArcanhBase.DAL.MessageErreur.ERR_INSERTION_TABLE, requete));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "PatcheurBase.Enregistrer");
            }
        }

        #endregion
        #region méthode privée

        /// <summary>
        /// The table is created only when the existence check fails, and a failed creation becomes
        /// an exception, so later queries can assume the table exists.
        /// </summary>
        private void CreationTable()
        {
            try
            {
                if (!Etat.BaseArcanh.VerificationTableExist(Requetes.TABLE_PATCH))
                {
                    if (!Etat.BaseArcanh.CreationNouvelleTable(Requetes.CREATION_TABLE_PATCH))
                    {
                        throw new Exception(string.Format(Quatevia.ArcanhBase.DAL.MessageErreur.ERR_CREATION_TABLE, Requetes.TABLE_PATCH));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "CreationTable");
            }
        }

        /// <summary>
        /// Columns are read by position: 0 ID, 1 version, 2 name, 3 date, 4 done flag, 5
        /// description. A DBNull or unparsable date stays DateTime.MinValue, because TryParse also
        /// writes MinValue when it fails, and a DBNull flag gives Fait = false.
        /// </summary>
        private Patch TransformationEnObjetMetier(List<Object> donnees)
        {
            Patch patch = new Patch();
            try
            {
                patch.ID = Convert.ToInt32(donnees[0]);
                patch.Version = Convert.ToString(donnees[1]);
                patch.NomPatch = Convert.ToString(donnees[2]);
                DateTime d = DateTime.MinValue;
                if (!donnees[3].Equals(DBNull.Value))
                {
                    DateTime.TryParse(donnees[3].ToString(), out d);
                }
                patch.Date = d;
                patch.Fait = (!donnees[4].Equals(DBNull.Value) && (Convert.ToBoolean(donnees[4])));
                patch.Description = Convert.ToString(donnees[5]);
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationEnObjetMetier");
            }
            return patch;
        }

        /// <summary>
        /// One bad row aborts the whole conversion, so the caller gets either every row or an
        /// exception and never a partial list.
        /// </summary>
        private List<Patch> TransformationListObjetMetier(List<List<Object>> list)
        {
            List<Patch> listePatch = new List<Patch>();
            try
            {
                foreach (List<Object> objl in list)
                {
                    listePatch.Add(TransformationEnObjetMetier(objl));
                }
            }
            catch (Exception ex)
            {
                throw new ArcanhException(ex, "TransformationListObjetMetier");
            }
            return listePatch;
        }

        #endregion

    }
}
