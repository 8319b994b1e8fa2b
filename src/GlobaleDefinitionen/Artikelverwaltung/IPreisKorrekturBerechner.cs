namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Korrigiert einen errechneten Verkaufspreis: Rundung auf den kleinsten Münzwert und
    /// wahlweise die Eckpreislage.
    /// </summary>
    public interface IPreisKorrekturBerechner
    {
        decimal KorrigiereVk(decimal vk, bool eckpreisRunden);
    }
}
