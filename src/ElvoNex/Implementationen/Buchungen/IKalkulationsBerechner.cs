namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Berechnet die Kalkulation (den Aufschlag) eines Verkaufspreises auf den Einkaufspreis.
    /// </summary>
    public interface IKalkulationsBerechner
    {
        decimal BerechneKalkulation(decimal ekNetto, decimal ekKalkulation, decimal vk);
    }
}
