/*
 * Adjusts the position quantities of a DispoPlus booking so that their total fits the packaging
 * units in the order conditions. KorrigiereFuer checks and stores its inputs in fields, hands the
 * six Vpe values to the calculator and lets it evaluate the summed quantity. If the total does not
 * fit, the difference is spread one unit at a time over the positions sorted by PosRef. Rounding
 * goes up or down depending on nose_vpe_aufrunden. Positions are changed in place, and the same
 * booking instance is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class VpeMengenInBuchungKorrigierer : IVpeMengenInBuchungKorrigierer
    {
        private readonly IVpeKalkulator _VpeKalkulator;
        private BuchungDispoPlus _Buchung;
        private Bestellkonditionen _Bestellkonditionen;
        private Nose _NosEinstellungen;
        /// <summary>
        /// _Index is the cursor into the sorted positions, _Differenz the number of units still to
        /// move, and _Mengenaenderung the step of +1 or -1.
        /// </summary>
        private int _Index;
        private decimal _Differenz;
        private int _Mengenaenderung;

        public VpeMengenInBuchungKorrigierer()
            : this(new VpeKalkulator())
        {
        }

        public VpeMengenInBuchungKorrigierer(IVpeKalkulator vpeKalkulator)
        {
            _VpeKalkulator = vpeKalkulator;
        }

        public BuchungDispoPlus KorrigiereFuer(BuchungDispoPlus buchung, Bestellkonditionen bestellkonditionen, Nose nosEinstellungen)
        {
            _PruefeParameter(buchung, bestellkonditionen, nosEinstellungen);
            // Relies on the fields set by _PruefeParameter just above.
            _KorrigiereMengen();

            return buchung;
        }

        private void _KorrigiereMengen()
        {
            _VpeKalkulator.SetzeWerteFuerVpeListe(_ErstelleVpeListe());

            _KalkuliereFuerMenge();

            if (_IstDieMengePassend())
            {
                return;
            }

            _ErstelleSortiertePositionslisteUndVerteileDifferenzAufGroessen();
        }

        private bool _IstDieMengePassend()
        {
            return _VpeKalkulator.IstDieMengePassend;
        }

        private List<decimal> _ErstelleVpeListe()
        {
            List<decimal> vpeListe = new List<decimal>
            {
                _Bestellkonditionen.Vpe1,
                _Bestellkonditionen.Vpe2,
                _Bestellkonditionen.Vpe3,
                _Bestellkonditionen.Vpe4,
                _Bestellkonditionen.Vpe5,
                _Bestellkonditionen.Vpe6
            };

            return vpeListe;
        }

        private void _KalkuliereFuerMenge()
        {
            var gesamtMenge = _Buchung.Positionen.Sum(x => x.Menge);
            _VpeKalkulator.KalkuliereFuer(gesamtMenge);
        }

        private void _ErstelleSortiertePositionslisteUndVerteileDifferenzAufGroessen()
        {
            List<BuchungDispoPlusPosition> sortiertePositionen = _ErzeugeSortiertePositionsliste();

            _VerteileDieDifferenzAufGroessen(sortiertePositionen);
        }

        private List<BuchungDispoPlusPosition> _ErzeugeSortiertePositionsliste()
        {
            // A new list holding the same position objects, so changes made through it alter the
            // booking itself.
            return _Buchung.Positionen.OrderBy(x => x.PosRef).ToList();
        }

        private void _VerteileDieDifferenzAufGroessen(List<BuchungDispoPlusPosition> positionen)
        {
            _PruefeObAufOderAbgerundetWerdenSoll();
            _SetzeIndexZurueck();

            _IteriereDieSortierteListeUndAendereDieMenge(positionen);
        }

        private void _IteriereDieSortierteListeUndAendereDieMenge(List<BuchungDispoPlusPosition> positionen)
        {
            int i = 0;
            // Each pass moves the cursor, but only a change that keeps the quantity at zero or
            // above counts toward i. Rounding quantities 3,0,2 down by 2 gives 2,0,1, because the
            // zero is skipped. Rounding them up by 4 gives 4,1,3 and then wraps to 5,1,3.
            while (i < _Differenz)
            {
                if (positionen[_Index].Menge + _Mengenaenderung >= 0)
                {
                    positionen[_Index].Menge += _Mengenaenderung;
                    i++;
                }

                _Index++;

                if (_IstDasEnderDerPositionslisteErreicht())
                {
                    _SetzeIndexZurueck();
                }
            }
        }
        
        private void _PruefeObAufOderAbgerundetWerdenSoll()
        {
            if (_VpeAufrunden())
            {
                _SetzeWerteFuerAufrunden();
                return;
            }

            _SetzeWerteFuerAbrunden();
        }

        private bool _VpeAufrunden()
        {
            return _NosEinstellungen.nose_vpe_aufrunden;
        }

        private void _SetzeWerteFuerAbrunden()
        {
            // Math.Abs turns DifferenzMinus into a count of units to remove, whatever its sign
            // from the calculator.
            _Differenz = Math.Abs(_VpeKalkulator.DifferenzMinus);
            _Mengenaenderung = -1;
        }

        private void _SetzeWerteFuerAufrunden()
        {
            _Differenz = _VpeKalkulator.DifferenzPlus;
            _Mengenaenderung = 1;
        }

        private bool _IstDasEnderDerPositionslisteErreicht()
        {
            // Positionen.Count equals the sorted list's length, so the cursor wraps back to the
            // first position after the last one.
            return _Index >= _Buchung.Positionen.Count;
        }

        private void _SetzeIndexZurueck()
        {
            _Index = 0;
        }

        private void _PruefeParameter(BuchungDispoPlus buchung, Bestellkonditionen bestellkonditionen, Nose nosEinstellungen)
        {
            if (buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            if (bestellkonditionen == null)
            {
                throw new ArgumentNullException(nameof(bestellkonditionen));
            }

            if (nosEinstellungen == null)
            {
                throw new ArgumentNullException(nameof(nosEinstellungen));
            }

            _Buchung = buchung;
            _Bestellkonditionen = bestellkonditionen;
            _NosEinstellungen = nosEinstellungen;
        }
    }
}
