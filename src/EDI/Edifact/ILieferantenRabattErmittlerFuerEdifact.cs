/*
 * Declares a lookup of the supplier discount for a supplier GLN, used in EDIFACT processing.
 */
using GlobaleDefinitionen;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;

namespace Implementationen.EDI.Edifact
{
    public interface ILieferantenRabattErmittlerFuerEdifact
    {
        LieferantenRabatt ErmittleRabattListeFuer(ServerParameter serverParameter, string lieferantenGln);
    }
}
