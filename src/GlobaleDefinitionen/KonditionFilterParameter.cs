using System;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Wofür die Einkaufskonditionen eines Lieferanten gesucht werden: Disposition (Bestellnummer,
    /// Bestelleigenschaft, Liefertermin), Artikel, Warengruppe, Saison und Konditionsgruppe; ist
    /// MussKonditionsgruppeAngepasstWerden gesetzt und ein KonditionsgruppenProzent über 0
    /// angegeben, gilt dieser statt der gespeicherten Rabatte.
    /// </summary>
    public class KonditionFilterParameter
    {
        public int KeyLief { get; set; }
        public int BestellNr { get; set; }
        public string Bestelleigenschaft { get; set; }
        public int AktuelleSaison { get; set; }
        public int KeyAgru { get; set; }
        public string Warengruppe { get; set; }
        public DateTime? Liefertermin { get; set; }
        public int? KeyKonditionsgruppe { get; set; }
        public decimal? KonditionsgruppenProzent { get; set; }
        public bool MussKonditionsgruppeAngepasstWerden { get; set; }
    }
}
