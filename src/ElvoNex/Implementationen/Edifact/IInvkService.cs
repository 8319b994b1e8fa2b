using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Köpfe der eingelesenen Rechnungen (Tabelle invk).
    /// </summary>
    public interface IInvkService : IImplementation<Invk>
    {
        ObservableCollection<Invk> HoleAlleMitStatus(ServerParameter serverParameter, byte status);
    }
}
