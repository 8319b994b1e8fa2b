using System;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt den Preisberechner: der EK netto ist der um den Rabatt geminderte EK brutto plus
    /// Kosten (RabattErmittler), in der Hauswährung auf zwei Stellen gerundet.
    /// </summary>
    public class PreisBerechnerErzeuger : IPreisBerechnerErzeuger
    {
        public IKalkulationsBerechner KalkulationsBerechner { get; set; }
        public string Hauswaehrung { get; set; }

        public IPreisPositionsBerechner Erzeuge(ElementStatus status)
        {
            if (KalkulationsBerechner == null || string.IsNullOrEmpty(Hauswaehrung))
            {
                throw new InvalidOperationException("Kalkulationsberechner und Hauswährung müssen gesetzt sein.");
            }
            return new PreisPositionsBerechner();
        }

        private class PreisPositionsBerechner : IPreisPositionsBerechner
        {
            public decimal BerechneEkNettoAusEkbruttoUndRabattUndKosten(decimal ekBrutto, decimal rabatt, decimal ekKosten)
            {
                return RabattErmittler.BerechneEkNettoFuer(ekBrutto, rabatt, ekKosten);
            }
        }
    }
}
