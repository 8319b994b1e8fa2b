/*
 * Serves the order-response heads of table ordk through an IOrdkMapper taken from the EDI mapper
 * factory. It lists open heads (status 0), passes the status counting straight to the mapper,
 * detects a change by the BGM function code, and picks the first stored response for each order
 * number.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Köpfe der eingelesenen Auftragsbestätigungen (Tabelle ordk).
    /// </summary>
    public class OrdkImplementation : ImplementationenBasis<Ordk, IOrdkMapper>, IOrdkService
    {
        /// <summary>Noch nicht verarbeitet.</summary>
        public const byte StatusOffen = 0;

        /// <summary>BGM-Nachrichtenfunktion 4: Änderung einer früheren Bestätigung.</summary>
        private const string _FunktionAenderung = "4";

        public OrdkImplementation() : base(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IOrdkMapper>())
        {
        }

        public OrdkImplementation(IOrdkMapper mapper) : base(mapper)
        {
        }

        public ObservableCollection<Ordk> ErmittleAlleOffenenOrdk(ServerParameter serverParameter)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "ordk_status", StatusOffen));
        }

        public Dictionary<byte, int> ErmittleOrdRspStatus(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien, string sortierung)
        {
            // The mapper computes the counts from the same filter and sort arguments.
            return Mapper.ErmittleOrdRspStatus(serverParameter, filterkriterien, sortierung);
        }

        /// <summary>
        /// Eine Bestätigung ist eine Änderung, wenn ihre BGM-Funktion das sagt.
        /// </summary>
        public bool OrdkIstAenderung(ServerParameter serverParameter, Ordk ordk)
        {
            // A null head gives false. The comparison is an exact string match with "4", so "04"
            // or " 4" do not count as a change.
            return ordk != null && ordk.ordk_funktion == _FunktionAenderung;
        }

        public IList<Ordk> ErmittelErsteOrdRsp(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            // Groups by ordk_bestnr and keeps the head with the lowest key in each group. For
            // example, keys 7 and 3 for the same order number give 3; heads with a null order
            // number form one group together.
            return HoleAlleFuerFilter(serverParameter, filterkriterien)
                .GroupBy(o => o.ordk_bestnr)
                .Select(g => g.OrderBy(o => o.ordk_key_ordk).First())
                .ToList();
        }
    }
}
