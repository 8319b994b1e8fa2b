/*
 * Computes how much to order for one stock entry. Effective stock is stock plus transfer. Loaned
 * quantity is added when nose_auswahl_ist_bestand is set, and open disposition quantity is added
 * when nose_dispo_ist_bestand is set and abes_m_dispo is positive. If effective stock is above the
 * minimum, the result is 0; otherwise it is the maximum minus effective stock, converted to int.
 * The intermediate values live in fields, so the steps must run in the order
 * ErmittleBuchungsMengeMit calls them.
 */
using System;
using System.Linq;
using GlobaleDefinitionen;


namespace Implementationen
{
    public class NosBuchungsMengenErmittler : INosBuchungsMengenErmittler
    {
        private INosBpagErmittler _NosBpagErmittler;

	    public INosBpagErmittler NosBpagErmittler
	    {
		    // Write-only; it replaces the finder given at construction and has no null check.
		    set { _NosBpagErmittler = value; }
	    }

	    private ServerParameter _ServerParameter;
        private decimal _BestandMenge;

        private Nose _Nose;
        private Abes _Abes;

        public NosBuchungsMengenErmittler()
            : this(new NosBpagErmittler()) { }

        public NosBuchungsMengenErmittler(INosBpagErmittler nosBpagErmittler)
        {
            if (nosBpagErmittler == null)
            {
                throw new ArgumentNullException("nosBpagErmittler");
            }
            _NosBpagErmittler = nosBpagErmittler;
        }

        public int ErmittleBuchungsMengeMit(ServerParameter serverParameter, Abes abes, Nose nose)
        {
            _PruefeParameter(serverParameter, abes, nose);

            _ServerParameter = serverParameter;
            _Abes = abes;
            _Nose = nose;
            _SetzeBestandMenge();
            // Each step adds to _BestandMenge, which _SetzeBestandMenge has just reset, so the
            // order of these calls matters.
            _BeruecksichtigeLeihgaben();
            _BeruecksichtigeDispoMenge();

            return _BerechneBuchungsMenge(abes);
        }

        private static void _PruefeParameter(ServerParameter serverParameter, Abes abes, Nose nose)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }
            if (abes == null)
            {
                throw new ArgumentNullException("abes");
            }
            if (nose == null)
            {
                throw new ArgumentNullException("nose");
            }
        }

        private void _SetzeBestandMenge()
        {
            _BestandMenge = _Abes.abes_m_bestand + _Abes.abes_m_transfer;
        }

        private void _BeruecksichtigeLeihgaben()
        {
            if (_Nose.nose_auswahl_ist_bestand)
            {
                _BestandMenge += _Abes.abes_m_leihgabe;
            }
        }

        private void _BeruecksichtigeDispoMenge()
        {
            var offeneDispoMenge = 0m;
            // The open dispositions are only queried when there is dispo quantity and the option
            // is set; otherwise 0 is added.
            if (_Abes.abes_m_dispo > 0 && _Nose.nose_dispo_ist_bestand)
            {
                offeneDispoMenge = _ErmittleOffeneDispos();
            }

            _BestandMenge += offeneDispoMenge;
        }

        protected int _BerechneBuchungsMenge(Abes abes)
        {
            // Stock equal to the minimum still triggers an order, because only stock above the
            // minimum yields 0.
            var spricht = _BestandMenge > abes.abes_min_best;

            // For example, min 5, max 20, stock 3 and transfer 1 give 4, so the order is 16;
            // adding a loan of 2 gives 6 and an order of 0. A missing maximum counts as 0.
            var bestellMenge = spricht ? 0 : Convert.ToInt32((abes.abes_max_best ?? 0) - _BestandMenge);

            return bestellMenge;
        }

        private decimal _ErmittleOffeneDispos()
        {
            var offeneDispoMenge = 0m;
            var bpagListe = _NosBpagErmittler.EmittleNosRelevanteOffeneDispos(_ServerParameter, _Abes, _Nose);

            if (bpagListe != null && bpagListe.Count > 0)
            {
                // The open quantity per position is ordered minus received, with missing receipts
                // counted as 0; for example, 10 ordered and 4 received gives 6.
                offeneDispoMenge += bpagListe.Sum(bpag => bpag.bpag_menge - (bpag.bpag_eing_menge ?? 0));
            }

            return offeneDispoMenge;
        }
    }
}
