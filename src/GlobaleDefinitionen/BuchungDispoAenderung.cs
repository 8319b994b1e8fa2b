using System;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Buchung, die Liefertermin oder Preise einer Auftragsposition ändert. Ein Liefertermin
    /// nach DatumsHelper.MinDateTime ändert den Termin, einer davor die Preise.
    /// </summary>
    public class BuchungDispoAenderung : Buchung, IBuchungDispoAenderung
    {
        public int Bestellnummer { get; set; }
        public short LfdNr { get; set; }
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        public int KeyFili { get; set; }
        public int KeyOrdk { get; set; }
        public byte PosRef { get; set; }
        public DateTime Liefertermin { get; set; }
        public decimal EkLief { get; set; }
        public decimal Kurs { get; set; }
        public decimal EkBrutto { get; set; }
        public decimal EkNetto { get; set; }
        public decimal VkSollBrutto { get; set; }
        public int Menge { get; set; }
        public string Waehrung { get; set; }
    }
}
