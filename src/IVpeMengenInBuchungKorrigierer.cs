/*
 * Contract that takes a BuchungDispoPlus with Bestellkonditionen and Nose settings and returns a
 * corrected BuchungDispoPlus.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface IVpeMengenInBuchungKorrigierer
    {
        BuchungDispoPlus KorrigiereFuer(
            BuchungDispoPlus buchung,
            Bestellkonditionen bestellkonditionen,
            Nose nosEinstellungen);
    }
}
