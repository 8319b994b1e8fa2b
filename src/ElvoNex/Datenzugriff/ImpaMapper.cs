using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest und speichert die Importartikel (impa).
    /// </summary>
    public class ImpaMapper : DatenMapper<Impa>, IImpaMapper
    {
    }
}
