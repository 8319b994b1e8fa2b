using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Lieferavise (Tabelle dadp).
    /// </summary>
    public interface IDadpService : IImplementation<Dadp>
    {
    }
}
