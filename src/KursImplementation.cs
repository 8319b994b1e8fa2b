using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen
{
    /// <summary>
    /// Die Währungskurse (Tabelle kurs).
    /// </summary>
    public class KursImplementation : ImplementationenBasis<Kurs, IDatenMapper<Kurs>>, IKursService
    {
        public KursImplementation() : base(new DatenMapper<Kurs>())
        {
        }

        public IList<Kurs> HoleSaisonkurseZuWaehrungen(ServerParameter parameter, IList<string> waehrungen, int keySaison)
        {
            var gesucht = waehrungen.Where(w => !string.IsNullOrEmpty(w)).Distinct().ToList();
            var gespeichert = HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "kurs_waervon", gesucht),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "kurs_key_saison", new[] { 0, keySaison })
            }).ToList();
            var ergebnis = new List<Kurs>();
            foreach (var von in gesucht)
            {
                foreach (var nach in gesucht)
                {
                    var kurs = gespeichert.FirstOrDefault(k => k.kurs_waervon == von && k.kurs_waerin == nach && k.kurs_key_saison == keySaison)
                               ?? gespeichert.FirstOrDefault(k => k.kurs_waervon == von && k.kurs_waerin == nach && k.kurs_key_saison == 0)
                               ?? new Kurs { kurs_mandant = parameter.Mandant, kurs_waervon = von, kurs_waerin = nach, kurs_kurs = 1m };
                    kurs.KeySaison = keySaison;
                    ergebnis.Add(kurs);
                }
            }
            return ergebnis;
        }
    }
}
