using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Mengen und Preise der Auftragspositionen je Filiale und Größe (Tabelle bpag).
    /// </summary>
    public interface IBpagService : IImplementation<Bpag>
    {
        /// <summary>
        /// Die Zeilen, die die Filter treffen und deren Auftragsposition in der Bestellübersicht
        /// (bpla) unter dieser Auftragsnummer des Lieferanten steht.
        /// </summary>
        ObservableCollection<Bpag> HoleAlleFuerAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien, string auftragsNrLieferant);

        /// <summary>
        /// Die Zeilen, die die Filter treffen und deren Auftragsposition in der Bestellübersicht
        /// (bpla) noch keine Auftragsnummer des Lieferanten hat.
        /// </summary>
        ObservableCollection<Bpag> HoleAlleOhneAuftragsNrLieferant(ServerParameter parameter, IList<Filterkriterium> filterkriterien);

        /// <summary>
        /// Die Dispositionen des Artikels mit Liefertermin ab von und vor bis, deren Menge noch
        /// nicht ganz eingegangen ist.
        /// </summary>
        IList<Bpag> ErmittleOffeneDispoMengeFuer(ServerParameter parameter, int keyAgru, byte keyAaus, DateTime von, DateTime bis);
    }
}
