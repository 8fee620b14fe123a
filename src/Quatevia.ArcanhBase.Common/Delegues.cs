namespace Quatevia.ArcanhBase.Common
{
    /// <summary>
    /// Routine d'initialisation (patch de la base, établissement courant) lancée au chargement de la fenêtre principale :
    /// false si l'application ne peut pas démarrer avec la base courante.
    /// </summary>
    public delegate bool RoutineInitBase();

    /// <summary>
    /// Avancement d'un traitement long : nombre d'étapes, étape courante, libellé (0, 0, null à la fin).
    /// </summary>
    public delegate void RoutineProgression(int nbEtapes, int etape, string libelle);
}
