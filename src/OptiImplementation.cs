/*
 * Reads option values from the opti table by filtering on opti_nummer through the base class and
 * taking the first row found. Text lookups fall back to a given default. The int and bool readers
 * build on the plain text lookup and interpret its result.
 */
using System.Globalization;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Optionen der Tabelle opti: eine Zeile je Mandant und Optionsnummer mit ihrem
    /// Wert als Text.
    /// </summary>
    public class OptiImplementation : ImplementationenBasis<Opti, IDatenMapper<Opti>>, IOptiService
    {
        public OptiImplementation() : base(new DatenMapper<Opti>())
        {
        }

        public string HoleStringWert(ServerParameter parameter, int option)
        {
            return HoleStringWertMitDefault(parameter, option, null);
        }

        public string HoleStringWertMitDefault(ServerParameter parameter, int option, string standard)
        {
            // If several rows match, the first one returned wins. No row, or a row whose value is
            // null, yields the default.
            var zeile = HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "opti_nummer", option)).FirstOrDefault();
            return zeile?.opti_wert ?? standard;
        }

        public string HoleStringWertMitDefault(ServerParameter parameter, OptiEintraege option, string standard)
        {
            return HoleStringWertMitDefault(parameter, (int)option, standard);
        }

        public int HoleIntWert(ServerParameter parameter, int option)
        {
            int wert;
            // "12" gives 12. A missing option, empty text or "abc" all give 0, so a stored 0 looks
            // the same as an absent option.
            return int.TryParse(HoleStringWert(parameter, option), NumberStyles.Integer, CultureInfo.InvariantCulture, out wert) ? wert : 0;
        }

        /// <summary>
        /// "1" und "true" gelten als wahr, "0" und "false" als falsch, alles andere als Standard.
        /// </summary>
        public bool HoleBoolWertMitDefault(ServerParameter parameter, int option, bool standard)
        {
            var wert = (HoleStringWert(parameter, option) ?? string.Empty).Trim().ToLowerInvariant();
            // " TRUE " becomes "true" and yields true. "yes" with standard false yields false;
            // with standard true it yields true.
            return wert == "1" || wert == "true" || (wert != "0" && wert != "false" && standard);
        }
    }
}
