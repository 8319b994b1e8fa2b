using System.Collections.ObjectModel;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Mehrwertsteuersätze des Mandanten.
    /// </summary>
    public interface IMwstService
    {
        ObservableCollection<Mwst> HoleFuerMandant(ServerParameter parameter);
    }
}
