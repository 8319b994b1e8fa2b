using System;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen
{
    /// <summary>
    /// Erzeugt den Preisberechner (PreisPositionsBerechner) für die Hauswährung: der EK netto ist
    /// der um den Rabatt geminderte EK brutto plus Kosten, auf zwei Stellen gerundet.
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
            return new PreisPositionsBerechner(KalkulationsBerechner, status, new Waehrungsumrechner(), Hauswaehrung, new PreisKorrekturBerechner(null, default(Rundungsart), 0), null);
        }
    }
}
