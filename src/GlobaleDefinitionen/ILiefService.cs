namespace GlobaleDefinitionen
{
    /// <summary>
    /// Datendienst der Lieferanten (Tabelle lief).
    /// </summary>
    public interface ILiefService : IImplementation<Lief>
    {
        /// <summary>
        /// Erfolgreich nur, wenn genau ein Lieferant die ILN trägt.
        /// </summary>
        Ergebnis<Lief> HoleEindeutigenLieferantFuerIln(ServerParameter parameter, string iln);
    }
}
