using System;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Wonach die Einkaufskonditionen eines Lieferanten für eine Disposition gesucht werden.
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
        public decimal KonditionsgruppenProzent { get; set; }
        public bool MussKonditionsgruppeAngepasstWerden { get; set; }
    }
}
