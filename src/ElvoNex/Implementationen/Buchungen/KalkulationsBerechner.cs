using System;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Kalkulation ist der Faktor Verkaufspreis durch Einkaufspreis, auf zwei Stellen
    /// gerundet: 50 EK und 119,95 VK geben 2,40. Gerechnet wird mit dem Kalkulations-EK, ohne ihn
    /// mit dem Netto-EK; ohne Einkaufspreis ist die Kalkulation 0.
    /// </summary>
    public class KalkulationsBerechner : IKalkulationsBerechner
    {
        public decimal BerechneKalkulation(decimal ekNetto, decimal ekKalkulation, decimal vk)
        {
            var ek = ekKalkulation != 0 ? ekKalkulation : ekNetto;
            return ek == 0 ? 0 : Math.Round(vk / ek, 2);
        }
    }
}
