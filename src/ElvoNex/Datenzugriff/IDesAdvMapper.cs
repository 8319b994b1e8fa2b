using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest und speichert ein Lieferavis als Ganzes: Kopf (desk) mit Positionen (desp).
    /// </summary>
    public interface IDesAdvMapper
    {
        /// <summary>
        /// Das gespeicherte Lieferavis des Lieferanten mit der Dokumenten-Id, oder null.
        /// </summary>
        DesAdv HoleFuer(ServerParameter parameter, string ilnLieferant, string dokumentId);

        /// <summary>
        /// Speichert Kopf und Positionen in einer Transaktion; ein Fehler löst eine Ausnahme aus.
        /// </summary>
        void Speichere(ServerParameter parameter, DesAdv desAdv);
    }
}
