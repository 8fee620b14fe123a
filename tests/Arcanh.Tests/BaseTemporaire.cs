using System;
using System.IO;
using Quatevia.ArcanhBase.Domaine;

namespace Arcanh.Tests
{
    /// <summary>
    /// Chaque test travaille sur une base SQLite neuve, dans un dossier de travail temporaire. Etat est statique :
    /// les classes de test sont dans la collection "Etat", qui les lance l'une après l'autre.
    /// </summary>
    public abstract class BaseTemporaire : IDisposable
    {
        protected readonly string _dossier;

        protected BaseTemporaire()
        {
            // A unique folder per test instance, so no two tests share a database file.
            _dossier = Path.Combine(Path.GetTempPath(), "arcanh_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dossier);
            // Dropped so that no base opened by a previous test is reused with the new file path.
            Etat.BaseArcanh = null;
            Etat.Ficher_BDD_Arcanh = Path.Combine(_dossier, "arcanh.db");
            Etat.CheminTravailArcanh = _dossier + Path.DirectorySeparatorChar;
            Etat.Etablissement = null;
        }

        public virtual void Dispose()
        {
            // The base is closed before the folder is deleted, because the open database file
            // would block the deletion.
            Etat.BaseArcanh.FermetureBase();
            Etat.BaseArcanh = null;
            Etat.Etablissement = null;
            // A folder that cannot be deleted is left in the temp directory rather than failing
            // the test.
            try { Directory.Delete(_dossier, true); } catch (IOException) { }
        }
    }
}
