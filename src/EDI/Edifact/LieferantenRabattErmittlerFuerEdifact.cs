/*
 * Looks up a supplier's discount list from the supplier's GLN. It remembers the GLN of the last
 * result, so a repeated call with the same GLN returns the earlier result without a new lookup. A
 * GLN with no matching supplier gives an empty discount; a known supplier is handed to the base
 * lookup by its supplier key.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;
using GlobaleDefinitionen;
using System.Linq;

namespace Implementationen.EDI.Edifact
{
    public class LieferantenRabattErmittlerFuerEdifact : LieferantenRabattErmittler, ILieferantenRabattErmittlerFuerEdifact
    {
        private readonly ILiefService _LiefService;
        private LieferantenRabatt _LieferantenRabatt;
        private string _LieferantenGln;

        public LieferantenRabattErmittlerFuerEdifact()
          : this(new LiefImplementation(), new RabfImplementation())
        {
        }

        public LieferantenRabattErmittlerFuerEdifact(ILiefService liefservice, IRabfService rabfService)
          : base(rabfService)
        {
            _LiefService = liefservice;
            // Starting from an empty string means the first non-empty GLN always differs from the
            // cached one and triggers a lookup.
            _LieferantenGln = string.Empty;
        }

        public LieferantenRabatt ErmittleRabattListeFuer(
          ServerParameter serverParameter,
          string lieferantenGln)
        {
            _ErmittleRabattListeFuer(serverParameter, lieferantenGln);
            return _LieferantenRabatt;
        }

        private void _ErmittleRabattListeFuer(ServerParameter serverParameter, string lieferantenGln)
        {
            // A null or empty GLN yields an empty discount with zero total, and the cached GLN
            // is cleared.
            if (string.IsNullOrEmpty(lieferantenGln))
            {
                _LieferantenRabatt = _ErstelleNeuenLieferantenRabatt();
                _LieferantenGln = string.Empty;
            }
            else
            {
                // The same GLN as last time returns the cached discount unchanged, even if
                // supplier data has changed since.
                if (_LieferantenGln.Equals(lieferantenGln))
                    return;
                _LieferantenGln = lieferantenGln;
                // When several suppliers share the GLN, only the first one returned is used.
                Lief lief = _LiefService.HoleFuerIln(serverParameter, _LieferantenGln).FirstOrDefault();
                if (lief == null)
                    _LieferantenRabatt = _ErstelleNeuenLieferantenRabatt();
                else
                    _LieferantenRabatt = base.ErmittleRabattListeFuer(serverParameter, lief.lief_key_lief);
            }
        }

        private LieferantenRabatt _ErstelleNeuenLieferantenRabatt()
        {
            return new LieferantenRabatt()
            {
                GesamtRabatt = 0M,
                RabattListe = new System.Collections.Generic.List<Rabf>()
            };
        }
    }
}
