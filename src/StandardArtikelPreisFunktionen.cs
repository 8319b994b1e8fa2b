/*
 * Offers two price helpers that report failures through the Fehler property instead of throwing.
 * One is a markup calculation delegated to a calculator chosen from the server parameter; the
 * other is a currency conversion rounded to two places. Each call replaces Fehler with a new
 * object, so it holds only the last call's error, and a failed call returns 0.
 */
using System;
using GlobaleDefinitionen;
using ElvoNex.Implementationen.Buchungen;

namespace Implementationen
{
    public class StandardArtikelPreisFunktionen : IStandardArtikelPreisFunktionen
    {
        private readonly INettoBruttoBerechner _NettoBruttoBerechner;
        private readonly IKalkulationsBerechnerErmittler _KalkulationsBerechnerErmittler;
        /// <summary>
        /// Filled by the first markup call and kept for the instance's lifetime, so later calls
        /// reuse it whatever server parameter they pass.
        /// </summary>
        private IKalkulationsBerechner _KalkulationsBerechner;

        public FehlerObjekt Fehler { get; set; }

        public StandardArtikelPreisFunktionen()
            : this(new NettoBruttoBerechner(), new KalkulationsBerechnerErmittler())
        {
        }

        public StandardArtikelPreisFunktionen(INettoBruttoBerechner nettoBruttoBerechner,
            IKalkulationsBerechnerErmittler kalkulationsBerechnerErmittler)
        {
            _NettoBruttoBerechner = nettoBruttoBerechner;
            _KalkulationsBerechnerErmittler = kalkulationsBerechnerErmittler;
        }

        public decimal ErmittelAufschlag(ServerParameter serverParameter, decimal vk, decimal ek)
        {
            try
            {
                Fehler = new FehlerObjekt();
                _InitialisiereKalkulationsBerechner(serverParameter);
                // Passes the purchase price as both the first and second argument and the selling
                // price as the third.
                return _KalkulationsBerechner.BerechneKalkulation(ek, ek, vk);
            }
            catch (Exception ex)
            {
                Fehler.Add(ex.Message, null);
                return 0;
            }
        }

        /// <summary>
        /// Midpoints round to even, as Math.Round does for decimal by default, so 2.345 at rate 1
        /// gives 2.34.
        /// </summary>
        public decimal ErmittelPreis(decimal? preis, decimal? kurs)
        {
            try
            {
                Fehler = new FehlerObjekt();
                // A missing price counts as 0 and a missing rate as 1, so a missing rate leaves the price
                // unchanged; for example 12.345 at rate 1.1 gives 13.58 after rounding to two
                // places.
                return Math.Round((preis ?? 0) * (kurs ?? 1), 2);
            }
            catch (Exception ex)
            {
                // Reached, for example, when the product overflows decimal; the message is
                // recorded and 0 is returned.
                Fehler.Add(ex.Message, null);
                return 0;
            }
        }

        private void _InitialisiereKalkulationsBerechner(ServerParameter serverParameter)
        {
            if (_KalkulationsBerechner != null) { return; } //only initialise once
            _KalkulationsBerechner = _KalkulationsBerechnerErmittler.ErmittleKalkulationsBerechnerMit(serverParameter);  
        }
    }
}
