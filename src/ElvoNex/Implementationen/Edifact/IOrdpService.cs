using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Auftragsbestätigungen (Tabelle ordp).
    /// </summary>
    public interface IOrdpService : IImplementation<Ordp>
    {
    }
}
