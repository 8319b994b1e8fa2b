using System;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Rechnet mit dem Mehrwertsteuersatz in Prozent zwischen netto und brutto um, auf zwei
    /// Stellen gerundet: 100 netto bei 19 % sind 119 brutto.
    /// </summary>
    public class NettoBruttoBerechner : INettoBruttoBerechner
    {
        public decimal BerechneBrutto(decimal netto, decimal mwstProzent)
        {
            return Math.Round(netto * (100 + mwstProzent) / 100, 2);
        }

        public decimal BerechneNetto(decimal brutto, decimal mwstProzent)
        {
            return Math.Round(brutto * 100 / (100 + mwstProzent), 2);
        }
    }
}
