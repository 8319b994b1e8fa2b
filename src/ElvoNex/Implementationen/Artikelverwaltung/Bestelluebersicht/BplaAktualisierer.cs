/*
 * Keeps the order overview (bpla) in line with a supplier's order confirmation. Aktualisiere
 * writes the supplier order number onto one bpla row per DispoPlus position. Loesche removes rows
 * under that number whose position (bpar) no longer exists. Both gather the save errors into one
 * FehlerObjekt instead of stopping at the first. Call InitialisiereDbZugriff first when both
 * services should work on the caller's database access.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht
{
    /// <summary>
    /// Hält die Bestellübersicht (bpla) zu den Buchungen einer Auftragsbestätigung.
    /// </summary>
    public class BplaAktualisierer : IBplaAktualisierer
    {
        private readonly IBplaService _BplaService;
        private readonly IBparService _BparService;

        public BplaAktualisierer() : this(new BplaImplementation(), new BparImplementation())
        {
        }

        public BplaAktualisierer(IBplaService bplaService, IBparService bparService)
        {
            _BplaService = bplaService;
            _BparService = bparService;
        }

        /// <summary>
        /// Hands the same database access to both services, so reads and saves of one call share
        /// it.
        /// </summary>
        public void InitialisiereDbZugriff(IDbZugriff dbZugriff)
        {
            _BplaService.InitialisiereImplementation(dbZugriff);
            _BparService.InitialisiereImplementation(dbZugriff);
        }

        public FehlerObjekt Aktualisiere(ServerParameter parameter, IList<IBuchung> buchungen, string auftragsNrLieferant)
        {
            var fehler = new FehlerObjekt();
            // Without a supplier order number or bookings there is nothing to record, so an empty,
            // error-free result comes back.
            if (string.IsNullOrEmpty(auftragsNrLieferant) || buchungen == null)
            {
                return fehler;
            }
            // Only DispoPlus bookings whose running number is above zero get a bpla row; positions
            // not yet numbered are skipped.
            foreach (var buchung in buchungen.OfType<IBuchungDispoPlus>().Where(b => b.LfdNr > 0))
            {
                // A row is keyed by order number plus running number, and the first match is used.
                var vorhanden = _BplaService.HoleAlleFuerFilter(parameter, new List<Filterkriterium>
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bpla_bestnr", buchung.Bestellnummer),
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bpla_lfd_nr", buchung.LfdNr)
                }).FirstOrDefault();
                if (vorhanden == null)
                {
                    vorhanden = new Bpla
                    {
                        Status = ElementStatus.Neu,
                        bpla_mandant = parameter.Mandant,
                        bpla_bestnr = buchung.Bestellnummer,
                        bpla_lfd_nr = buchung.LfdNr
                    };
                }
                else if (vorhanden.bpla_auftragsnr_lieferant == auftragsNrLieferant)
                {
                    // A row that already carries this supplier order number is left alone and not
                    // saved again.
                    continue;
                }
                else
                {
                    // An existing row with a different supplier order number is overwritten and
                    // saved as changed.
                    vorhanden.Status = ElementStatus.Geaendert;
                }
                vorhanden.bpla_auftragsnr_lieferant = auftragsNrLieferant;
                fehler.AddRange(_BplaService.Speichere(parameter, vorhanden));
            }
            return fehler;
        }

        public FehlerObjekt Loesche(ServerParameter parameter, int bestellnummer, string auftragsNrLieferant)
        {
            var fehler = new FehlerObjekt();
            if (string.IsNullOrEmpty(auftragsNrLieferant))
            {
                return fehler;
            }
            // Only rows of this order under this supplier order number are candidates; rows under
            // other numbers stay.
            var eintraege = _BplaService.HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bpla_bestnr", bestellnummer),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bpla_auftragsnr_lieferant", auftragsNrLieferant)
            });
            // Collects the running numbers of the positions the order still has. For example, with
            // positions 1 and 2 left and bpla rows 1, 2 and 3, only row 3 is deleted.
            var laufendeNummern = _BparService.HoleAlleFuerFilter(parameter,
                Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "bpar_bestnr", bestellnummer)).Select(p => p.bpar_lfd_nr).ToList();
            foreach (var eintrag in eintraege.Where(e => !laufendeNummern.Contains(e.bpla_lfd_nr)))
            {
                eintrag.Status = ElementStatus.Geloescht;
                fehler.AddRange(_BplaService.Speichere(parameter, eintrag));
            }
            return fehler;
        }
    }
}
