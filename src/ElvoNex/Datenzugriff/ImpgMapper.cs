using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest und speichert die Importgrößen (impg).
    /// </summary>
    public class ImpgMapper : DatenMapper<Impg>, IImpgMapper
    {
    }
}
