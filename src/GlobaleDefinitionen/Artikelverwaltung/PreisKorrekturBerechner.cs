/*
 * Corrects a computed sales price in two steps: it rounds the price to a multiple of the smallest
 * coin according to the rounding mode, then may swap in a price-band target price. The constructor
 * fixes the bands, rounding mode and coin value once. KorrigiereVk always rounds first, so the
 * band lookup sees the rounded price.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Rundet einen Verkaufspreis nach der Rundungsart auf ein Vielfaches des kleinsten Münzwerts
    /// (in Cent; 0 = 1 Cent). Soll auf Eckpreise gerundet werden und liegt der Preis in einer
    /// Eckpreislage (von ≤ VK ≤ bis), wird er deren Eckpreis.
    /// </summary>
    public class PreisKorrekturBerechner : IPreisKorrekturBerechner
    {
        private readonly IList<Akep> _Eckpreislagen;
        private readonly Rundungsart _Rundungsart;
        private readonly int _KleinsterMuenzwert;

        public PreisKorrekturBerechner(IList<Akep> eckpreislagen, Rundungsart rundungsart, int kleinsterMuenzwert)
        {
            // A null list becomes empty, so no band is ever matched.
            _Eckpreislagen = eckpreislagen ?? new List<Akep>();
            _Rundungsart = rundungsart;
            _KleinsterMuenzwert = kleinsterMuenzwert;
        }

        public decimal KorrigiereVk(decimal vk, bool eckpreisRunden)
        {
            var gerundet = _Runde(vk);
            if (!eckpreisRunden)
            {
                return gerundet;
            }
            // Both bounds are inclusive, and the first band in list order wins if bands overlap.
            var lage = _Eckpreislagen.FirstOrDefault(l => l.akep_von <= gerundet && gerundet <= l.akep_bis);
            return lage != null ? lage.akep_eckpreis : gerundet;
        }

        private decimal _Runde(decimal vk)
        {
            // The coin value is in cents, and zero or negative falls back to 1 cent. Example: coin
            // 5 and vk 12.33 give a step of 0.05 and 246.6 steps; commercial rounding makes that
            // 247 × 0.05 = 12.35.
            var schritt = (_KleinsterMuenzwert > 0 ? _KleinsterMuenzwert : 1) / 100m;
            var anzahl = vk / schritt;
            switch (_Rundungsart)
            {
                case Rundungsart.Kaufmaennisch:
                    return Math.Round(anzahl, MidpointRounding.AwayFromZero) * schritt;
                case Rundungsart.Aufrunden:
                    return Math.Ceiling(anzahl) * schritt;
                case Rundungsart.Abrunden:
                    return Math.Floor(anzahl) * schritt;
                default:
                    // Any other rounding mode ignores the coin value and rounds to two decimals.
                    return Math.Round(vk, 2, MidpointRounding.AwayFromZero);
            }
        }
    }
}
