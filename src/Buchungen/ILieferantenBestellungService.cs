using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.Buchungen
{
    /// <summary>
    /// Bestellt Aufträge beim Lieferanten.
    /// </summary>
    public interface ILieferantenBestellungService
    {
        /// <summary>
        /// Schreibt für jede Bestellnummer die Bestellung als Datei und vermerkt den Auftrag als
        /// bestellt; Fehler einzelner Aufträge werden gesammelt.
        /// </summary>
        FehlerObjekt FuehreBestellungDurch(ServerParameter parameter, List<int> bestellnummern);
    }
}
