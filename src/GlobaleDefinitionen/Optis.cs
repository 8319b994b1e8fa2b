namespace GlobaleDefinitionen
{
    /// <summary>
    /// Optionsnummern der Tabelle opti, die der Code mit Namen anspricht.
    /// </summary>
    public static class Optis
    {
        /// <summary>
        /// Rabattmodell der NOS-Bestellung: 2 bucht mit erweiterten Rabatten (Einkaufskonditionen
        /// akek) und übernimmt den Verteiler des Lieferanten in den Auftrag.
        /// </summary>
        public const int p1317_NosModellRabatt = 1317;
    }
}
