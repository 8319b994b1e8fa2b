/*
 * Maps a FEDAS code to fwgr_warengrp through the fwgr rows. The default mapper comes from
 * DatenMapperFabrikDatenzugriffEdi as an IFwgrMapper, and two further constructors take a mapper,
 * with or without a session factory.
 */
using System.Linq;
using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst der Zuordnung FEDAS-Code zu Warengruppe (fwgr).
    /// </summary>
    public class FwgrImplementation : ImplementationenBasis<Fwgr, IFwgrMapper>, IFwgrService
    {
        public FwgrImplementation() : base(DatenMapperFabrikDatenzugriffEdi.Erzeuge<IFwgrMapper>())
        {
        }

        public FwgrImplementation(IFwgrMapper mapper) : base(mapper)
        {
        }

        public FwgrImplementation(IFwgrMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }

        public string ErmittleWarengruppeFuer(ServerParameter parameter, string fedas)
        {
            var zuordnung = HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "fwgr_fedas", fedas)).FirstOrDefault();
            // The first matching row wins; no row and a null fwgr_warengrp both give an empty
            // string.
            return zuordnung != null ? zuordnung.fwgr_warengrp ?? string.Empty : string.Empty;
        }
    }
}
