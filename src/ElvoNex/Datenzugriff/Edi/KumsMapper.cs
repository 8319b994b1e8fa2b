using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Liest und speichert die Wertumsetzungen der Lieferanten (kums).
    /// </summary>
    public class KumsMapper : DatenMapper<Kums>, IKumsMapper
    {
    }
}
