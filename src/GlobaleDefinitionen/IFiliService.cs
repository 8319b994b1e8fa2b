using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Datendienst der Filialen (Tabelle fili).
    /// </summary>
    public interface IFiliService : IImplementation<Fili>
    {
        /// <summary>
        /// Alle Filialen mit der angegebenen ILN.
        /// </summary>
        IList<Fili> HoleFuerIln(ServerParameter parameter, string iln);

        /// <summary>
        /// Alle Filialen des Mandanten, nach Filialnummer sortiert.
        /// </summary>
        IList<Fili> HoleSortierteKurzlisteDerFilialen(ServerParameter parameter);
    }
}
