using System;

namespace Implementationen
{
    /// <summary>
    /// Rechnet zwischen EK brutto, Rabatt in Prozent, Kosten und EK netto:
    /// netto = brutto * (1 - rabatt / 100) + kosten. Ohne Bruttopreis ist der Rabatt 0.
    /// </summary>
    public class RabattErmittler : IRabattErmittler
    {
        private const int _Nachkommastellen = 4;

        public decimal BerechneRabatt(decimal brutto, decimal netto, decimal kosten)
        {
            return BerechneRabattFuer(brutto, netto, kosten);
        }

        public static decimal BerechneRabattFuer(decimal ekBrutto, decimal ekNetto, decimal ekKosten)
        {
            if (ekBrutto == 0)
            {
                return 0;
            }
            return Math.Round((1 - (ekNetto - ekKosten) / ekBrutto) * 100, _Nachkommastellen);
        }

        public static decimal BerechneEkNettoFuer(decimal ekBrutto, decimal rabatt, decimal ekKosten)
        {
            return Math.Round(ekBrutto * (1 - rabatt / 100) + ekKosten, 2);
        }
    }
}
