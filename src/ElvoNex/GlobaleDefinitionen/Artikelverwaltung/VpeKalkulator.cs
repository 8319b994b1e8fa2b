/*
 * Reduces the packaging units to sorted, distinct, positive whole numbers. For each quantity it
 * then builds a table of the amounts reachable as sums of those units and walks it up and down
 * from the quantity to the nearest fitting amounts. SetzeWerteFuerVpeListe must run before
 * KalkuliereFuer, and the three result properties hold only the last calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Prüft eine Bestellmenge gegen die Verpackungseinheiten (VPE) eines Artikels. Passend ist
    /// eine Menge, die sich als Summe ganzer Verpackungseinheiten schreiben lässt (VPE 6 und 10:
    /// 6, 10, 12, 16, 18, 20 ...); 0 ist immer passend. Ohne Verpackungseinheit passt jede Menge.
    /// </summary>
    public class VpeKalkulator : IVpeKalkulator
    {
        private List<int> _Vpe = new List<int>();

        public bool IstDieMengePassend { get; private set; }

        public decimal DifferenzPlus { get; private set; }

        public decimal DifferenzMinus { get; private set; }

        public void SetzeWerteFuerVpeListe(List<decimal> vpeListe)
        {
            // Units are rounded half away from zero, so 2.5 counts as 3 and 0.4 drops out; a null
            // list leaves no units.
            _Vpe = (vpeListe ?? new List<decimal>())
                .Select(v => (int)Math.Round(v, MidpointRounding.AwayFromZero))
                .Where(v => v > 0)
                .Distinct()
                .OrderBy(v => v)
                .ToList();
        }

        public void KalkuliereFuer(decimal menge)
        {
            int ganzeMenge = (int)Math.Ceiling(menge);
            if (!_Vpe.Any() || menge <= 0)
            {
                IstDieMengePassend = true;
                DifferenzPlus = 0;
                DifferenzMinus = 0;
                return;
            }

            // The table reaches one largest unit past the rounded-up quantity, so the upward
            // search below always finds a fitting amount.
            bool[] passend = _ErmittlePassendeMengenBis(ganzeMenge + _Vpe.Max());
            IstDieMengePassend = menge == ganzeMenge && passend[ganzeMenge];

            int oben = ganzeMenge;
            while (!passend[oben])
            {
                oben++;
            }
            DifferenzPlus = oben - menge;

            // For 13 with units 6 and 10, the upward search stops at 16 (+3) and this one at 12
            // (-1). Since 0 always fits, this loop always ends.
            int unten = (int)Math.Floor(menge);
            while (!passend[unten])
            {
                unten--;
            }
            DifferenzMinus = unten - menge;
        }

        /// <summary>
        /// passend[m]: m ist eine Summe ganzer Verpackungseinheiten.
        /// </summary>
        private bool[] _ErmittlePassendeMengenBis(int grenze)
        {
            var passend = new bool[grenze + 1];
            passend[0] = true;
            for (int m = 1; m <= grenze; m++)
            {
                passend[m] = _Vpe.Any(v => v <= m && passend[m - v]);
            }
            return passend;
        }
    }
}
