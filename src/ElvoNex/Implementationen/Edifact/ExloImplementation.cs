using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Das Exportprotokoll (Tabelle exlo).
    /// </summary>
    public class ExloImplementation : ImplementationenBasis<Exlo, IDatenMapper<Exlo>>, IExloService
    {
        public ExloImplementation() : base(new DatenMapper<Exlo>())
        {
        }

        /// <summary>
        /// Der Eintrag mit der höchsten Dateinummer des Exporttyps, null ohne Eintrag.
        /// </summary>
        public Exlo ErmittleLetztenExport(ServerParameter parameter, string exporttyp)
        {
            return HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "exlo_exporttyp", exporttyp))
                .OrderByDescending(e => e.exlo_dateinr).FirstOrDefault();
        }
    }
}
