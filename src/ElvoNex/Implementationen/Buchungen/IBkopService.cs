using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Auftragsköpfe (Tabelle bkop).
    /// </summary>
    public interface IBkopService : IImplementation<Bkop>
    {
        /// <summary>
        /// Ein neuer, noch nicht gespeicherter Auftragskopf mit der nächsten Bestellnummer.
        /// </summary>
        Bkop ErstelleNeuenAuftrag(ServerParameter parameter, int keyLief, int? keyVert);

        /// <summary>
        /// Wie ErstelleNeuenAuftrag; die Auftragsnummer beginnt mit dem Präfix.
        /// </summary>
        Bkop ErstelleNeuenAuftragMitPraefix(ServerParameter parameter, int keyLief, int? keyVert, string praefix);

        Bkop HoleBkopFuerBestellnummer(ServerParameter parameter, int bestellnummer);

        /// <summary>
        /// Der jüngste noch nicht bestellte und nicht bestätigte Auftrag des Lieferanten mit dieser
        /// Bestelleigenschaft und Lieferfiliale (null: ohne), sonst null.
        /// </summary>
        Bkop SucheOffenenAuftrag(ServerParameter parameter, int keyLief, string beig, int? keyFili);

        /// <summary>
        /// Vermerkt den Auftrag als beim Lieferanten bestellt (bkop_bestellt, bkop_bestelldatum).
        /// </summary>
        FehlerObjekt MarkiereAlsBestellt(ServerParameter parameter, Bkop bkop);

        /// <summary>
        /// Schreibt den Wareneingangsstatus, die Auftragsnummer des Lieferanten und den Hinweis.
        /// </summary>
        FehlerObjekt AktualisiereMitStatusWeUndAuftragsNrLieferant(ServerParameter parameter, int bestellnummer, byte statusWe, string auftragsNrLieferant, string hinweis);

        /// <summary>
        /// Schreibt die Bemerkung des Benutzers zum Auftrag (bkop_bemerkung).
        /// </summary>
        FehlerObjekt AktualisiereBemerkung(ServerParameter parameter, int bestellnummer, string bemerkung);
    }
}
