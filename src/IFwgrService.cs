using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Zuordnung FEDAS-Warengruppe zu eigener Warengruppe (fwgr).
    /// </summary>
    public interface IFwgrService : IImplementation<Fwgr>
    {
        /// <summary>
        /// Die eigene Warengruppe zur FEDAS-Warengruppe, oder null ohne Zuordnung.
        /// </summary>
        string ErmittleWarengruppeFuer(ServerParameter serverParameter, string fedas);
    }
}
