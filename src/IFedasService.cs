using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die FEDAS-Warengruppencodes (fedas).
    /// </summary>
    public interface IFedasService : IImplementation<Fedas>
    {
        /// <summary>
        /// Ob der Code in der Liste der FEDAS-Warengruppen steht.
        /// </summary>
        bool IstFedasGueltig(ServerParameter serverParameter, string fedas);
    }
}
