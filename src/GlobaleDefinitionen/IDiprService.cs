namespace GlobaleDefinitionen
{
    /// <summary>
    /// Datendienst der Katalogartikel eines Imports (Tabelle dipr).
    /// </summary>
    public interface IDiprService : IImplementation<Dipr>
    {
    }
}
