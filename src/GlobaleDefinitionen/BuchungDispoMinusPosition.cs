namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die abzuziehende Menge einer Größe einer Auftragsposition.
    /// </summary>
    public class BuchungDispoMinusPosition
    {
        public int Bestellnummer { get; set; }
        public int LaufendeNummer { get; set; }
        public byte PosRef { get; set; }
        public int Menge { get; set; }
    }
}
