using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Wechselkurse aus kurs: beide Währungen in der Liste, die Saison wie verlangt, gültig heute
    /// (kurs_ab leer oder bis heute, kurs_bis leer oder ab heute).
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
            var liste = waehrungen.Where(w => !string.IsNullOrEmpty(w)).Distinct().ToList();
            var heute = DateTime.Today;
            var kurse = HoleAlleFuerFilter(serverParameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "kurs_waervon", liste),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "kurs_waerin", liste),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "kurs_key_saison", keySaison)
            });
            return new ObservableCollection<Kurs>(kurse.Where(k => (k.kurs_ab == null || k.kurs_ab <= heute) && (k.kurs_bis == null || k.kurs_bis >= heute)));
        }
    }
}
