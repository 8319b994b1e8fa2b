using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Farben (farb).
    /// </summary>
    public interface IFarbService : IImplementation<Farb>
    {
        /// <summary>
        /// Die Standardfarbe (farb_standard), sonst null.
        /// </summary>
        Farb HoleStandardFarbe(ServerParameter serverParameter);
    }
}
