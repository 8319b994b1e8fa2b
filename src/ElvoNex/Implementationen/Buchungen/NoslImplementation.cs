/*
 * Saves a NOS article row as an update or an insert, depending only on whether any existing row
 * matches the caller's filters, and then passes it to the base class Speichere.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die NOS-Artikel der Lieferanten (Tabelle nosl).
    /// </summary>
    public class NoslImplementation : ImplementationenBasis<Nosl, IDatenMapper<Nosl>>, INoslService
    {
        public NoslImplementation() : base(new DatenMapper<Nosl>())
        {
        }

        public FehlerObjekt SpeichereOderAktualisiere(ServerParameter parameter, Nosl nosl, IList<Filterkriterium> filter)
        {
            // Only the existence of a hit counts, not which row matched, so the filters must
            // single out the row meant by nosl.
            nosl.Status = HoleAlleFuerFilter(parameter, filter).Any() ? ElementStatus.Geaendert : ElementStatus.Neu;
            return Speichere(parameter, nosl);
        }
    }
}
