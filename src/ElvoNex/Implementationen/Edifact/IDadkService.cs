/*
 * Declares the header queries for delivery advices: the open headers, and a byte-keyed dictionary
 * for headers that match the filters, in the given sort order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Köpfe der eingelesenen Lieferavise (Tabelle dadk).
    /// </summary>
    public interface IDadkService : IImplementation<Dadk>
    {
        ObservableCollection<Dadk> ErmittleAlleOffenenDadk(ServerParameter serverParameter);

        Dictionary<byte, int> ErmittleDesAdvStatus(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, string sortierung);
    }
}
