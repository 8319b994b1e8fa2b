namespace GlobaleDefinitionen
{
    /// <summary>
    /// Kennzeichnet eine Buchung, die ein Bucher ausführt.
    /// </summary>
    public interface IBuchung
    {
    }
}
