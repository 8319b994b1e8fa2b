using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Mapper des Änderungsprotokolls der Auftragsbestätigungen (Tabelle ordc).
    /// </summary>
    public interface IOrdcMapper : IDatenMapper<Ordc>
    {
    }
}
