/*
 * Returns the currency rates valid today for every ordered pair of the requested currencies. A
 * single filtered read fetches rows whose source and target currency are both requested and whose
 * season is 0 or the given one. Validity dates are checked in memory. Each pair then takes the
 * season's rate, or otherwise the general one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Wechselkurse aus kurs: beide Währungen in der Liste, gültig heute (kurs_ab leer oder bis
    /// heute, kurs_bis leer oder ab heute), der Kurs der Saison vor dem allgemeinen (Saison 0).
    /// </summary>
    public class KursImplementation : ImplementationenBasis<Kurs, IDatenMapper<Kurs>>, IKursService
    {
        public KursImplementation() : base(new DatenMapper<Kurs>())
        {
        }

        public KursImplementation(IDatenMapper<Kurs> mapper) : base(mapper)
        {
        }

        public ObservableCollection<Kurs> HoleSaisonkurseZuWaehrungen(ServerParameter serverParameter, IList<string> waehrungen, int keySaison)
        {
            // Null and empty entries are dropped and duplicates removed, so each pair is looked up
            // once.
            var gesucht = waehrungen.Where(w => !string.IsNullOrEmpty(w)).Distinct().ToList();
            var heute = DateTime.Today;
            var gespeichert = HoleAlleFuerFilter(serverParameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "kurs_waervon", gesucht),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "kurs_waerin", gesucht),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "kurs_key_saison", new[] { 0, keySaison })
            }).Where(k => (k.kurs_ab == null || k.kurs_ab <= heute) && (k.kurs_bis == null || k.kurs_bis >= heute)).ToList();
            var ergebnis = new ObservableCollection<Kurs>();
            foreach (var von in gesucht)
            {
                foreach (var nach in gesucht)
                {
                    // Example: EUR and CHF with season 5: the pair EUR→CHF takes the season-5 row
                    // if there is one, otherwise the season-0 row. A pair without any row,
                    // including an identical pair, is left out.
                    var kurs = gespeichert.FirstOrDefault(k => k.kurs_waervon == von && k.kurs_waerin == nach && k.kurs_key_saison == keySaison)
                               ?? gespeichert.FirstOrDefault(k => k.kurs_waervon == von && k.kurs_waerin == nach && k.kurs_key_saison == 0);
                    if (kurs != null)
                    {
                        // This is set on the fetched row object itself, even when the general rate
                        // was taken.
                        kurs.KeySaison = keySaison;
                        ergebnis.Add(kurs);
                    }
                }
            }
            return ergebnis;
        }
    }
}
