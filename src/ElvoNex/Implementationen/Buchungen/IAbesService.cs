using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Mindest- und Höchstbestände (Tabelle abes).
    /// </summary>
    public interface IAbesService : IImplementation<Abes>
    {
    }
}
