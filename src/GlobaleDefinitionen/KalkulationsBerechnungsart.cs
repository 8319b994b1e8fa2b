namespace GlobaleDefinitionen
{
    /// <summary>
    /// Auf welchen Einkaufspreis sich die Verkaufskalkulation bezieht (Option 26): die Stufe einer
    /// Kalkulation wird nach diesem Preis gewählt.
    /// </summary>
    public enum KalkulationsBerechnungsart
    {
        AufEkNetto = 0,
        AufEkBrutto = 1
    }
}
