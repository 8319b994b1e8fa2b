/*
 * Reads the kalk rows that can apply to an article. A database filter fetches the rows for the
 * article's supplier and for supplier 0. In memory, only rows whose goods group is empty or equal
 * to the article's are kept. Each kept row becomes a VkKalkulation.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Kalkulationen aus kalk für den Lieferanten des Artikels oder alle Lieferanten (0), für
    /// seine Warengruppe oder alle (leer); welche davon gilt, entscheidet der KalkulationSucher.
    /// </summary>
    public class KalkulationsErmittler : IKalkulationsErmittler
    {
        private readonly IImplementation<Kalk> _KalkService;

        public KalkulationsErmittler() : this(new ImplementationenBasis<Kalk, IDatenMapper<Kalk>>(new DatenMapper<Kalk>()))
        {
        }

        public KalkulationsErmittler(IImplementation<Kalk> kalkService)
        {
            _KalkService = kalkService;
        }

        public IList<VkKalkulation> ErmittleKalkulationFuerGrosshaendler(ServerParameter serverParameter, Artikel artikel)
        {
            var grunddaten = artikel.Grunddaten;
            // Example: supplier 12, goods group "100": rows (12,"100"), (0,""), (0,null) and
            // (12,null) are kept, (12,"200") is dropped, and a null group becomes an empty string.
            return _KalkService.HoleAlleFuerFilter(serverParameter, new List<Filterkriterium>
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "kalk_key_lief", new List<int> { grunddaten.agru_key_lief, 0 })
                })
                .Where(k => string.IsNullOrEmpty(k.kalk_warengrp) || k.kalk_warengrp == grunddaten.agru_warengrp)
                .Select(k => new VkKalkulation
                {
                    Warengruppe = k.kalk_warengrp ?? string.Empty,
                    KeyLief = k.kalk_key_lief,
                    AbPreis = k.kalk_ab,
                    Kalkulation = k.kalk_kalkulation,
                    Zugabe = k.kalk_zugabe,
                    Multiplikator = k.kalk_multiplikator
                })
                .ToList();
        }
    }
}
