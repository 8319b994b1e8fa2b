namespace GlobaleDefinitionen
{
    /// <summary>
    /// Wie ein errechneter Verkaufspreis auf den kleinsten Münzwert gerundet wird (Option 351).
    /// </summary>
    public enum Rundungsart
    {
        Keine = 0,
        Kaufmaennisch = 1,
        Aufrunden = 2,
        Abrunden = 3
    }
}
