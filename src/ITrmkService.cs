using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Handelsmarken (trmk).
    /// </summary>
    public interface ITrmkService : IImplementation<Trmk>
    {
        /// <summary>
        /// Die Handelsmarke mit diesem Code, sonst die mit dieser Bezeichnung, sonst null.
        /// </summary>
        Trmk HoleHandelsmarke(ServerParameter serverParameter, string bezeichnung, string code);
    }
}
