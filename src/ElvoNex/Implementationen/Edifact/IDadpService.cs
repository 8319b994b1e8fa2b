using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Lieferavise (Tabelle dadp).
    /// </summary>
    public interface IDadpService : IImplementation<Dadp>
    {
        /// <summary>
        /// Die Positionen, die die Filter treffen; KeyAgru, KeyAaus und PosRef kommen aus dem
        /// eindeutigen Barcode (aean) der Position, sonst bleiben sie leer.
        /// </summary>
        IList<Dadp> HoleAlleFuerFilterMitArtikeldaten(ServerParameter parameter, IList<Filterkriterium> filterkriterien);

        /// <summary>
        /// Speichert den Abgleichstatus (dadp_status) der Position.
        /// </summary>
        FehlerObjekt SetzeStatus(ServerParameter parameter, Dadp dadp);

        /// <summary>
        /// Die Positionen der Lieferavis, die eine eigene Bestellnummer des Händlers
        /// (dadp_auftragsnummer_kunde) tragen.
        /// </summary>
        IList<Dadp> HoleAuftragsnummerFuerDesAdv(ServerParameter parameter, int keyDadk);
    }
}
