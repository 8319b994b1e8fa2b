using System;

namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Rechnet zwischen Rabatt in Prozent und Netto-EK: netto = brutto × (1 − rabatt/100) + kosten.
    /// </summary>
    public class RabattErmittler : IRabattErmittler
    {
        public decimal BerechneRabatt(decimal brutto, decimal netto, decimal kosten)
        {
            return BerechneRabattFuer(brutto, netto, kosten);
        }

        /// <summary>
        /// Der Rabatt in Prozent; 0 ohne Bruttopreis.
        /// </summary>
        public static decimal BerechneRabattFuer(decimal brutto, decimal netto, decimal kosten)
        {
            return brutto == 0 ? 0 : (brutto - (netto - kosten)) * 100 / brutto;
        }

        /// <summary>
        /// Der Netto-EK aus Brutto, Rabatt in Prozent und Kosten, auf Cent gerundet.
        /// </summary>
        public static decimal BerechneEkNettoFuer(decimal brutto, decimal rabatt, decimal kosten)
        {
            return Math.Round(brutto * (100 - rabatt) / 100 + kosten, 2, MidpointRounding.AwayFromZero);
        }
    }
}
