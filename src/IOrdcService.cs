using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Das Änderungsprotokoll der Auftragsbestätigungen (Tabelle ordc).
    /// </summary>
    public interface IOrdcService : IImplementation<Ordc>
    {
    }
}
