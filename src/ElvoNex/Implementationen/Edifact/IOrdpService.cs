using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Auftragsbestätigungen (Tabelle ordp).
    /// </summary>
    public interface IOrdpService : IImplementation<Ordp>
    {
        /// <summary>
        /// Die Positionen, die die Filter treffen; KeyAgru, KeyAaus und PosRef kommen aus dem
        /// eindeutigen Barcode (aean) der Position, sonst bleiben sie leer.
        /// </summary>
        IList<Ordp> HoleAlleFuerFilterMitArtikeldaten(ServerParameter parameter, IList<Filterkriterium> filterkriterien);

        /// <summary>
        /// Setzt die als doppelt oder fehlerhaft markierten Positionen der Bestätigung auf
        /// Erfolgreich zurück.
        /// </summary>
        FehlerObjekt SetzeStatusFuerAlle(ServerParameter parameter, Ordk ordk);

        /// <summary>
        /// Setzt den Status der genannten Positionen (ordp_key_ordp) der Bestätigung.
        /// </summary>
        FehlerObjekt SetzeStatusFuerListe(ServerParameter parameter, int keyOrdk, IList<int> keysOrdp, byte status);
    }
}
