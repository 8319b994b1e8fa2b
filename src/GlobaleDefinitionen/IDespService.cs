namespace GlobaleDefinitionen
{
    /// <summary>
    /// Der Datendienst der Tabelle desp.
    /// </summary>
    public interface IDespService : IImplementation<Desp>
    {
    }
}
