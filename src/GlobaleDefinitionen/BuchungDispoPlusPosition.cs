namespace GlobaleDefinitionen
{
    /// <summary>
    /// Menge und Preise einer Größe für eine Filiale in einer DispoPlus-Buchung.
    /// </summary>
    public class BuchungDispoPlusPosition : IBuchungDispoPlusPosition
    {
        public int KeyFili { get; set; }
        /// <summary>Die Filiale, an die geliefert wird.</summary>
        public int KeyFiliLieferung { get; set; }
        public byte PosRef { get; set; }
        public int Menge { get; set; }
        public decimal EkBrutto { get; set; }
        public decimal EkNetto { get; set; }
        public decimal EkKosten { get; set; }
        public decimal EkLief { get; set; }
        public decimal Kurs { get; set; }
        public decimal VkAktBrutto { get; set; }
        public decimal VkSollBrutto { get; set; }
        /// <summary>Die Anzahl der Sortimente.</summary>
        public int FsAnzahl { get; set; }
        /// <summary>Die Menge dieser Größe in einem Sortiment.</summary>
        public int FsMenge { get; set; }
        public string FsBez { get; set; }
        public string FsEan { get; set; }
        public string FsName { get; set; }
        public string Referenz { get; set; }
        public int? KeyAkez { get; set; }
        /// <summary>Der Status der Auftragsbestätigungsposition, aus der die Position stammt.</summary>
        public byte OrdpStatus { get; set; }
    }
}
