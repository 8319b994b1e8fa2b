/*
 * Reads delivery-advice header rows through an IDadkMapper. The open headers are those whose
 * dadk_status equals StatusOffen, and the status dictionary comes straight from the mapper.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Köpfe der eingelesenen Lieferavise (Tabelle dadk).
    /// </summary>
    public class DadkImplementation : ImplementationenBasis<Dadk, IDadkMapper>, IDadkService
    {
        /// <summary>Noch nicht abgeglichen.</summary>
        public const byte StatusOffen = 0;

        /// <summary>
        /// The default constructor gets its mapper from the EDI data-access factory. The second
        /// constructor takes an IDadkMapper directly.
        /// </summary>
        public DadkImplementation() : base(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IDadkMapper>())
        {
        }

        public DadkImplementation(IDadkMapper mapper) : base(mapper)
        {
        }

        public ObservableCollection<Dadk> ErmittleAlleOffenenDadk(ServerParameter serverParameter)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "dadk_status", StatusOffen));
        }

        public Dictionary<byte, int> ErmittleDesAdvStatus(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, string sortierung)
        {
            // Passes the filters and the sort order to the mapper unchanged and returns its
            // byte-to-int dictionary as is.
            return Mapper.ErmittleDesAdvStatus(serverParameter, filterkriterien, sortierung);
        }
    }
}
