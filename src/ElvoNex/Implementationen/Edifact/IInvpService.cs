using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Rechnungen (Tabelle invp).
    /// </summary>
    public interface IInvpService : IImplementation<Invp>
    {
        ObservableCollection<Invp> HoleOffeneFuer(ServerParameter serverParameter, int keyInvk);
    }
}
