using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht
{
    /// <summary>
    /// Hält die Bestellübersicht (bpla) zu den Buchungen einer Auftragsbestätigung.
    /// </summary>
    public interface IBplaAktualisierer
    {
        void InitialisiereDbZugriff(IDbZugriff dbZugriff);

        /// <summary>
        /// Trägt jede Position der DispoPlus-Buchungen, die schon eine laufende Nummer hat, unter
        /// der Auftragsnummer des Lieferanten ein.
        /// </summary>
        FehlerObjekt Aktualisiere(ServerParameter parameter, IList<IBuchung> buchungen, string auftragsNrLieferant);

        /// <summary>
        /// Entfernt die Einträge des Auftrags unter dieser Auftragsnummer des Lieferanten, deren
        /// Position es nicht mehr gibt.
        /// </summary>
        FehlerObjekt Loesche(ServerParameter parameter, int bestellnummer, string auftragsNrLieferant);
    }
}
