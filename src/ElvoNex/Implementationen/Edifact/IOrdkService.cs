using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Köpfe der eingelesenen Auftragsbestätigungen (Tabelle ordk).
    /// </summary>
    public interface IOrdkService : IImplementation<Ordk>
    {
        ObservableCollection<Ordk> ErmittleAlleOffenenOrdk(ServerParameter serverParameter);

        Dictionary<byte, int> ErmittleOrdRspStatus(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, string sortierung);

        bool OrdkIstAenderung(ServerParameter serverParameter, Ordk ordk);

        /// <summary>
        /// Je Bestellnummer die erste Auftragsbestätigung (kleinster Schlüssel) unter denen, die
        /// die Filter treffen.
        /// </summary>
        IList<Ordk> ErmittelErsteOrdRsp(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);
    }
}
