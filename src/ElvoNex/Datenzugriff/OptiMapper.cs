using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Datenzugriff auf die Optionen (opti) über den allgemeinen Mapper.
    /// </summary>
    public class OptiMapper : DatenMapper<Opti>, IOptiMapper
    {
    }
}
