using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Zuordnungen FEDAS-Warengruppe zu eigener Warengruppe (fwgr).
    /// </summary>
    public class FwgrImplementation : ImplementationenBasis<Fwgr, IDatenMapper<Fwgr>>, IFwgrService
    {
        public FwgrImplementation() : base(new DatenMapper<Fwgr>())
        {
        }

        public FwgrImplementation(IDatenMapper<Fwgr> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }

        public string ErmittleWarengruppeFuer(ServerParameter serverParameter, string fedas)
        {
            var zuordnung = HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "fwgr_fedas", fedas)).FirstOrDefault();
            return zuordnung?.fwgr_warengrp;
        }
    }
}
