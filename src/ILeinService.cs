using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Lieferanteneinstellungen (lein).
    /// </summary>
    public interface ILeinService : IImplementation<Lein>
    {
        /// <summary>
        /// Die Einstellungen des Lieferanten, ohne eigene die allgemeinen (Lieferant 0), sonst
        /// null.
        /// </summary>
        Lein HoleEinstellungenFuer(ServerParameter serverParameter, int keyLief);
    }
}
