/*
 * Declares the lookup of the latest export-log entry for each export type.
 */
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    public interface IExloService : IImplementation<Exlo>
    {
        Exlo ErmittleLetztenExport(ServerParameter parameter, string exporttyp);
    }
}
