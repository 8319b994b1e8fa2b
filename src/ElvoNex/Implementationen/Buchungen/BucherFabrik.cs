using System;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Erzeugt den Bucher zu einer Buchung; eine Buchung ohne Bucher ist ein Fehler.
    /// </summary>
    public class BucherFabrik : IBucherFabrik
    {
        public IBucher ErzeugeFuer(IBuchung buchung)
        {
            var fedasGg = buchung as BuchungSwrErzeugeFedasGg;
            if (fedasGg != null)
                return new BucherSwrErzeugeFedasGg(fedasGg);
            throw new ArgumentException("Für die Buchung " + buchung?.GetType().Name + " gibt es keinen Bucher.", "buchung");
        }
    }
}
