/*
 * Reads suppliers (lief) by their lief_ilnummer field. A lookup can return one unique match
 * wrapped in an Ergebnis, every match, or the matches for a whole list of numbers in a single
 * SelectIn query.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Datendienst der Tabelle lief.
    /// </summary>
    public class LiefImplementation : ImplementationenBasis<Lief, IDatenMapper<Lief>>, ILiefService
    {
        public LiefImplementation() : base(new DatenMapper<Lief>())
        {
        }

        public LiefImplementation(IDatenMapper<Lief> mapper) : base(mapper)
        {
        }

        public Ergebnis<Lief> HoleEindeutigenLieferantFuerIln(ServerParameter parameter, string iln)
        {
            var lieferanten = HoleAlleFuerFilter(parameter,
                Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "lief_ilnummer", iln));
            // Zero matches and several matches both fail. The message receives the ILN and the
            // count, so two suppliers sharing one ILN fail with count 2.
            if (lieferanten.Count != 1)
                return Ergebnis<Lief>.Fehlschlag(new FehlerObjekt(string.Format(StaticsResourcen.Resourcen["KeinEindeutigerLieferantFuerIln"], iln, lieferanten.Count)));
            return Ergebnis<Lief>.Erfolg(lieferanten.First());
        }

        public ObservableCollection<Lief> HoleFuerIln(ServerParameter serverParameter, string iln)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "lief_ilnummer", iln));
        }

        public IList<Lief> HoleFuerIlnListe(ServerParameter serverParameter, string[] ilnListe)
        {
            // Null input, empty entries and duplicates are dropped, so { "4001", "", "4001" } asks
            // only for 4001.
            var glns = (ilnListe ?? new string[0]).Where(g => !string.IsNullOrEmpty(g)).Distinct().ToList();
            // When nothing is left, no query runs and an empty list is returned.
            if (glns.Count == 0)
            {
                return new List<Lief>();
            }
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "lief_ilnummer", glns));
        }
    }
}
