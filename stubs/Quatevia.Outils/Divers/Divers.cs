// Remplacement (stub) de l'espace de noms Quatevia.Outils.Divers, bibliothèque de Quatevia qui ne peut être obtenue.
// ARCAnH importe cet espace de noms (TransmissionBaseSrv) sans rien y utiliser : ce marqueur le fait seulement exister.
namespace Quatevia.Outils.Divers
{
    internal static class Marqueur
    {
    }
}
