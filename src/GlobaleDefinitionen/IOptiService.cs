/*
 * Reads the client's numbered options from table opti as strings, integers or booleans, some of
 * them with a fallback value passed in by the caller.
 */
namespace GlobaleDefinitionen
{
    /// <summary>
    /// Liest die nummerierten Optionen des Mandanten (Tabelle opti).
    /// </summary>
    public interface IOptiService : IImplementation<Opti>
    {
        /// <summary>
        /// This has the same signature as the member inherited from IImplementation&lt;Opti&gt;, so
        /// one implementing method serves both declarations.
        /// </summary>
        void InitialisiereImplementation(ElvoNex.Datenzugriff.IDbZugriff dbZugriff);

        string HoleStringWert(ServerParameter parameter, int option);

        string HoleStringWertMitDefault(ServerParameter parameter, int option, string standard);

        string HoleStringWertMitDefault(ServerParameter parameter, OptiEintraege option, string standard);

        int HoleIntWert(ServerParameter parameter, int option);

        bool HoleBoolWertMitDefault(ServerParameter parameter, int option, bool standard);
    }
}
