namespace GlobaleDefinitionen
{
    /// <summary>
    /// Wann die NOS-Bestellung eines Lieferanten läuft (nose_frequenz).
    /// </summary>
    public enum NoseFrequenz : byte
    {
        TaeglichZumAngegebenenTag = 1,
        WoechentlichZumAngegebenenWochentag = 2,
        AlleXWochenZumAngegebenenWochentag = 3
    }
}
