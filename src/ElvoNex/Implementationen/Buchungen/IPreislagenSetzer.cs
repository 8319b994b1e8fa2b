using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Trägt in die Verkaufspreise ihre Preislage ein.
    /// </summary>
    public interface IPreislagenSetzer
    {
        void SetzePreislagenIn(ServerParameter serverParameter, ObservableCollection<PreisPosition> preise);
    }
}
