/*
 * Fills in the print reference of DispoPlus entries from the drvo defaults. Lade reads all
 * defaults and keeps them. Aktualisiere then changes the entries in place without any further
 * reads. Lade belongs before Aktualisiere; without it the list is empty and every entry without a
 * reference gets null.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Gibt den Dispositionen die Druckvorgaben der Filialen (drvo) mit: jede Position einer
    /// DispoPlus-Buchung ohne Referenz bekommt die Vorgabe ihrer Filiale, sonst die allgemeine
    /// (Filiale 0).
    /// </summary>
    public class DruckVorgabenAusBuchungenAktualisierer : IDruckVorgabenAusBuchungenAktualisierer
    {
        private readonly IImplementation<Drvo> _DrvoService;
        private IList<Drvo> _Vorgaben = new List<Drvo>();

        public DruckVorgabenAusBuchungenAktualisierer() : this(new ImplementationenBasis<Drvo, IDatenMapper<Drvo>>(new DatenMapper<Drvo>()))
        {
        }

        public DruckVorgabenAusBuchungenAktualisierer(IImplementation<Drvo> drvoService)
        {
            _DrvoService = drvoService;
        }

        public void Lade(ServerParameter parameter)
        {
            _Vorgaben = _DrvoService.HoleAlle(parameter).ToList();
        }

        public void Aktualisiere(IList<IBuchung> buchungen)
        {
            foreach (var position in (buchungen ?? new List<IBuchung>()).OfType<IBuchungDispoPlus>().SelectMany(b => b.Positionen))
            {
                // Entries that already carry a reference keep it, and bookings of any other type
                // are not touched.
                if (!string.IsNullOrEmpty(position.Referenz))
                {
                    continue;
                }
                // The branch's own default comes first, then the default for branch 0. If neither
                // exists, the reference becomes null.
                var vorgabe = _Vorgaben.FirstOrDefault(v => v.drvo_key_fili == position.KeyFili) ?? _Vorgaben.FirstOrDefault(v => v.drvo_key_fili == 0);
                position.Referenz = vorgabe?.drvo_referenz;
            }
        }
    }
}
