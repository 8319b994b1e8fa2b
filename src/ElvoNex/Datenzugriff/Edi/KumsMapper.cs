using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Liest und schreibt die Tabelle kums über den allgemeinen DatenMapper.
    /// </summary>
    public class KumsMapper : DatenMapper<Kums>, IKumsMapper
    {
    }
}
