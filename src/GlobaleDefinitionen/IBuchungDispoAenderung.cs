/*
 * Carries the data of a booking that changes one order position. Bestellnummer and LfdNr address
 * the position, and the other properties carry the new delivery date, prices, quantity and
 * currency. The inherited Parameter gives the client and user.
 */
using System;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Buchung, die Liefertermin oder Preise einer Auftragsposition ändert.
    /// </summary>
    public interface IBuchungDispoAenderung : IBuchung
    {
        int Bestellnummer { get; set; }
        short LfdNr { get; set; }
        int KeyAgru { get; set; }
        byte KeyAaus { get; set; }
        int KeyFili { get; set; }
        int KeyOrdk { get; set; }
        byte PosRef { get; set; }
        DateTime Liefertermin { get; set; }
        decimal EkLief { get; set; }
        decimal Kurs { get; set; }
        decimal EkBrutto { get; set; }
        decimal EkNetto { get; set; }
        decimal VkSollBrutto { get; set; }
        int Menge { get; set; }
        string Waehrung { get; set; }
    }
}
