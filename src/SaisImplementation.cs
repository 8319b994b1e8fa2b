/*
 * Picks one season from table sais by one of three rules: the flag for new entries, today's date,
 * or sais_jzkz 3. Each rule asks the data service with a filter, and among several matches takes
 * the one with the latest sais_von. Each returns null when nothing matches.
 */
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen
{
    /// <summary>
    /// Liest die Saisons (sais).
    /// </summary>
    public class SaisImplementation : ImplementationenBasis<Sais, IDatenMapper<Sais>>, ISaisImplementation
    {
        public SaisImplementation() : base(new DatenMapper<Sais>())
        {
        }

        public SaisImplementation(IDatenMapper<Sais> mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }

        public Sais ErmittleSaisonBeiNeuanlage(ServerParameter serverParameter)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "sais_neuanlage", true))
                .OrderByDescending(x => x.sais_von).FirstOrDefault();
        }

        public Sais ErmittleAktuelleSaison(ServerParameter serverParameter)
        {
            // Only the date part is compared, so a season whose sais_bis is today still matches
            // all day.
            var heute = DatumsBereitsteller.Jetzt().Date;
            var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.KleinerGleich, "sais_von", heute);
            // Both bounds are inclusive: sais_von ≤ today ≤ sais_bis. Overlapping seasons resolve
            // to the one that began last.
            filter.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.GroesserGleich, "sais_bis", heute));
            return HoleAlleFuerFilter(serverParameter, filter).OrderByDescending(x => x.sais_von).FirstOrDefault();
        }

        public Sais ErmittleSaisonStandardware(ServerParameter serverParameter)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "sais_jzkz", 3))
                .OrderByDescending(x => x.sais_von).FirstOrDefault();
        }
    }
}
