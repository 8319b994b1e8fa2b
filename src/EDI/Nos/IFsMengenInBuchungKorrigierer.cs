/*
 * Declares a correction of quantities in a dispo booking using order conditions and NOS settings;
 * it returns a booking.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Nos
{
    public interface IFsMengenInBuchungKorrigierer
    {
        BuchungDispoPlus KorrigiereFuer(ServerParameter serverParameter, BuchungDispoPlus buchung, Bestellkonditionen bestellkonditionen, Nose nosEinstellungen);
    }
}
