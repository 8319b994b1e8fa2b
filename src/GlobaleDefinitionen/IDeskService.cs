namespace GlobaleDefinitionen
{
    /// <summary>
    /// Der Datendienst der Tabelle desk.
    /// </summary>
    public interface IDeskService : IImplementation<Desk>
    {
    }
}
