/*
 * Books disposition changes into supplier orders, using the position table bpar and the
 * branch-and-size quantity table bpag. Buche and BucheDispoplusMitErweitertenRabatten either reuse
 * the access set by InitialisiereDispoImplementation or open a new session and run in its
 * transaction. Both end in _BucheInTransaktion, which binds the two services to that access and
 * dispatches each booking by its type. The rabatt variant first lets the EK assignment finder fill
 * in the DispoPlus bookings. The errors of all bookings are collected rather than stopping at the
 * first one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung;

namespace Implementationen
{
    /// <summary>
    /// Bucht Dispositionen in Aufträge. DispoPlus: eine Buchung mit laufender Nummer 0 oder
    /// kleiner legt eine neue Position (bpar, nächste laufende Nummer des Auftrags) an, sonst
    /// wird die vorhandene fortgeschrieben; je Filiale und Größe wird die Menge der bpag-Zeile
    /// erhöht oder eine Zeile angelegt. DispoMinus setzt die Mengen herab und entfernt Zeilen
    /// ohne Menge und ohne Eingang, danach Positionen ohne Zeilen. DispoAenderung mit einem
    /// Liefertermin nach DatumsHelper.MinDateTime (dem bisherigen) setzt die Zeilen auf diesem
    /// Termin auf den der Position, sonst schreibt sie die Preise der
    /// Zeile von Filiale und Größe. Mit erweiterten Rabatten bekommt jede DispoPlus-Buchung mit
    /// Einkaufskonditionen vor dem Buchen eine eigene Zuordnung (akez/akek) in bpag_key_akez.
    /// </summary>
    public class DispoImplementation : IDispoImplementation
    {
        private readonly IBparService _BparService;
        private readonly IBpagService _BpagService;
        private readonly IDbSessionFactory _DbSessionFactory;
        private readonly IDispoPlusEkZuordnungErmittler _EkZuordnungErmittler;
        /// <summary>
        /// This field is set only through InitialisiereDispoImplementation. While it is null, every
        /// call opens its own session from _DbSessionFactory.
        /// </summary>
        private IDbZugriff _DbZugriff;

        public DispoImplementation() : this(new BparImplementation(), new BpagImplementation(), new DbSessionFactory())
        {
        }

        public DispoImplementation(IBparService bparService, IBpagService bpagService, IDbSessionFactory dbSessionFactory)
            : this(bparService, bpagService, dbSessionFactory, new DispoPlusEkZuordnungErmittler())
        {
        }

        public DispoImplementation(IBparService bparService, IBpagService bpagService, IDbSessionFactory dbSessionFactory, IDispoPlusEkZuordnungErmittler ekZuordnungErmittler)
        {
            _BparService = bparService;
            _BpagService = bpagService;
            _DbSessionFactory = dbSessionFactory;
            _EkZuordnungErmittler = ekZuordnungErmittler;
        }

        public void InitialisiereDispoImplementation(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        public FehlerObjekt Buche(IList<IBuchung> buchungen)
        {
            // A null or empty list returns an empty error object without opening a session.
            if (buchungen == null || !buchungen.Any())
            {
                return new FehlerObjekt();
            }
            // With a given access, the bookings run on it directly and no session or transaction
            // is opened here.
            if (_DbZugriff != null)
            {
                return _BucheInTransaktion(_DbZugriff, buchungen);
            }
            return _DbSessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff => _BucheInTransaktion(dbZugriff, buchungen));
        }

        public FehlerObjekt BucheDispoplusMitErweitertenRabatten(IList<IBuchung> buchungen)
        {
            if (buchungen == null || !buchungen.Any())
            {
                return new FehlerObjekt();
            }
            if (_DbZugriff != null)
            {
                return _BucheMitErweitertenRabattenInTransaktion(_DbZugriff, buchungen);
            }
            return _DbSessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff => _BucheMitErweitertenRabattenInTransaktion(dbZugriff, buchungen));
        }

        private FehlerObjekt _BucheMitErweitertenRabattenInTransaktion(IDbZugriff dbZugriff, IList<IBuchung> buchungen)
        {
            // The finder is bound to the same access as the bookings that follow.
            _EkZuordnungErmittler.Initialisiere(dbZugriff);
            // Only bookings of the concrete class BuchungDispoPlus get assignments, all with the
            // Parameter of the first one. Other IBuchungDispoPlus implementations are booked
            // without an assignment.
            var plusBuchungen = buchungen.OfType<BuchungDispoPlus>().ToList();
            var fehler = plusBuchungen.Any() ? _EkZuordnungErmittler.TrageEkZuordnungenEin(plusBuchungen[0].Parameter, plusBuchungen) : new FehlerObjekt();
            // If the assignment fails, no booking of the list is written.
            if (fehler.HatFehler())
            {
                return fehler;
            }
            return _BucheInTransaktion(dbZugriff, buchungen);
        }

        private FehlerObjekt _BucheInTransaktion(IDbZugriff dbZugriff, IList<IBuchung> buchungen)
        {
            // Both services are bound to the access before the first booking, so every read and
            // save below goes through it.
            _BparService.InitialisiereImplementation(dbZugriff);
            _BpagService.InitialisiereImplementation(dbZugriff);
            var fehler = new FehlerObjekt();
            foreach (var buchung in buchungen)
            {
                // The type checks run in this order, so a booking that implements
                // IBuchungDispoPlus is booked as plus even when it also matches a later type.
                if (buchung is IBuchungDispoPlus plus)
                {
                    fehler.AddRange(_BucheDispoPlus(plus));
                }
                else if (buchung is BuchungDispoMinus minus)
                {
                    fehler.AddRange(_BucheDispoMinus(minus));
                }
                else if (buchung is IBuchungDispoAenderung aenderung)
                {
                    fehler.AddRange(_BucheDispoAenderung(aenderung));
                }
                else
                {
                    // Unknown types and null entries add an error and the loop continues. A null
                    // entry gives a message with an empty type name.
                    fehler.Add("Für die Buchung " + buchung?.GetType().Name + " gibt es keine Dispositionsbuchung.");
                }
            }
            return fehler;
        }

        private FehlerObjekt _BucheDispoPlus(IBuchungDispoPlus buchung)
        {
            var parameter = buchung.Parameter;
            var fehler = new FehlerObjekt();
            var positionen = _HolePositionen(parameter, buchung.Bestellnummer);
            // An existing position is looked up only for a running number above zero. Zero or a
            // negative number always creates a new position.
            var position = buchung.LfdNr > 0 ? positionen.FirstOrDefault(p => p.bpar_lfd_nr == buchung.LfdNr) : null;
            if (position == null)
            {
                var ersteSortimentsposition = buchung.Positionen.FirstOrDefault(p => p.FsEan != null);
                // The new position takes its sortiment EAN, name and count from the first entry
                // with an FsEan, and its rate from the first entry. Its running number is the
                // booking's own when above zero, else the highest plus one: with positions 1, 2
                // and 5 it gets 6, and with none it gets 1.
                position = new Bpar
                {
                    Status = ElementStatus.Neu,
                    bpar_mandant = parameter.Mandant,
                    bpar_bestnr = buchung.Bestellnummer,
                    bpar_lfd_nr = buchung.LfdNr > 0 ? buchung.LfdNr : (short)(positionen.Select(p => (int)p.bpar_lfd_nr).DefaultIfEmpty(0).Max() + 1),
                    bpar_key_agru = buchung.KeyAgru,
                    bpar_key_aaus = buchung.KeyAaus,
                    bpar_katalognr = buchung.Katalognummer,
                    bpar_waer = buchung.Waehrung,
                    bpar_kurs = buchung.Positionen.Select(p => p.Kurs).FirstOrDefault(),
                    bpar_liefzeit = buchung.Liefertermin,
                    bpar_fs_eannr = ersteSortimentsposition?.FsEan,
                    bpar_fs_name = ersteSortimentsposition?.FsName,
                    bpar_fs_anzahl = (short?)ersteSortimentsposition?.FsAnzahl
                };
                // The position is saved before its quantity rows, which refer to it by running
                // number. An existing position is not saved again.
                fehler.AddRange(_BparService.Speichere(parameter, position));
                // Writing the number back lets the caller see which position was used or created.
                buchung.LfdNr = position.bpar_lfd_nr;
            }
            var groessen = _HoleGroessen(parameter, buchung.Bestellnummer, position.bpar_lfd_nr);
            foreach (var pos in buchung.Positionen)
            {
                var groesse = groessen.FirstOrDefault(g => g.bpag_key_fili == pos.KeyFili && g.bpag_pos_ref == pos.PosRef);
                if (groesse == null)
                {
                    groesse = new Bpag
                    {
                        Status = ElementStatus.Neu,
                        bpag_mandant = parameter.Mandant,
                        bpag_bestnr = buchung.Bestellnummer,
                        bpag_lfd_nr = position.bpar_lfd_nr,
                        bpag_key_fili = pos.KeyFili,
                        bpag_pos_ref = pos.PosRef,
                        bpag_key_agru = buchung.KeyAgru,
                        bpag_key_aaus = buchung.KeyAaus,
                        bpag_eing_menge = 0m,
                        bpag_liefzeit = buchung.Liefertermin
                    };
                    // Because the new row is added to the list, a second entry for the same branch
                    // and size in this booking finds it and adds onto it.
                    groessen.Add(groesse);
                }
                else
                {
                    groesse.Status = ElementStatus.Geaendert;
                }
                // Quantities add up, so an existing 3 plus a booked 2 gives 5, while the prices
                // are overwritten with the booked values.
                groesse.bpag_menge += pos.Menge;
                groesse.bpag_ek = pos.EkNetto;
                groesse.bpag_ek_brutto = pos.EkBrutto;
                groesse.bpag_ek_kosten = pos.EkKosten;
                groesse.bpag_ek_lief = pos.EkLief;
                groesse.bpag_vk_soll_brutto = pos.VkSollBrutto;
                // The assignment key is set only when the entry brings one; otherwise an earlier
                // bpag_key_akez is kept.
                if (pos.KeyAkez.HasValue)
                {
                    groesse.bpag_key_akez = pos.KeyAkez;
                }
                fehler.AddRange(_BpagService.Speichere(parameter, groesse));
            }
            return fehler;
        }

        private FehlerObjekt _BucheDispoMinus(BuchungDispoMinus buchung)
        {
            var parameter = buchung.Parameter;
            var fehler = new FehlerObjekt();
            // Entries are grouped by order and running number, so the rows of each position are
            // read once.
            foreach (var gruppe in buchung.Positionen.GroupBy(p => new { p.Bestellnummer, p.LaufendeNummer }))
            {
                var groessen = _HoleGroessen(parameter, gruppe.Key.Bestellnummer, (short)gruppe.Key.LaufendeNummer);
                foreach (var pos in gruppe)
                {
                    // The branch comes from the booking, not from the entry, so only the size
                    // reference differs per entry.
                    var groesse = groessen.FirstOrDefault(g => g.bpag_key_fili == buchung.KeyFili && g.bpag_pos_ref == pos.PosRef);
                    if (groesse == null)
                    {
                        // A missing row is reported and skipped, and the other entries are still
                        // booked.
                        fehler.Add(string.Format("Keine Disposition für Auftrag {0}, Position {1}, Filiale {2}, Größe {3}.",
                            pos.Bestellnummer, pos.LaufendeNummer, buchung.KeyFili, pos.PosRef));
                        continue;
                    }
                    groesse.bpag_menge -= pos.Menge;
                    // The status is decided before the clamping. A row of 2 reduced by 3 reaches
                    // -1 and is deleted when nothing was received (null counts as 0); otherwise it
                    // stays, changed, at 0.
                    groesse.Status = groesse.bpag_menge <= 0 && (groesse.bpag_eing_menge ?? 0m) == 0m ? ElementStatus.Geloescht : ElementStatus.Geaendert;
                    if (groesse.bpag_menge < 0)
                    {
                        groesse.bpag_menge = 0;
                    }
                    fehler.AddRange(_BpagService.Speichere(parameter, groesse));
                }
                // The rows are read again after the saves, and the position is marked deleted only
                // when none is left for it.
                if (_HoleGroessen(parameter, gruppe.Key.Bestellnummer, (short)gruppe.Key.LaufendeNummer).Any())
                {
                    continue;
                }
                var position = _HolePositionen(parameter, gruppe.Key.Bestellnummer).FirstOrDefault(p => p.bpar_lfd_nr == gruppe.Key.LaufendeNummer);
                if (position != null)
                {
                    position.Status = ElementStatus.Geloescht;
                    fehler.AddRange(_BparService.Speichere(parameter, position));
                }
            }
            return fehler;
        }

        private FehlerObjekt _BucheDispoAenderung(IBuchungDispoAenderung buchung)
        {
            var parameter = buchung.Parameter;
            var fehler = new FehlerObjekt();
            var groessen = _HoleGroessen(parameter, buchung.Bestellnummer, buchung.LfdNr);
            // A Liefertermin after DatumsHelper.MinDateTime marks a date change; otherwise the
            // booking carries new prices for a single row.
            if (buchung.Liefertermin > DatumsHelper.MinDateTime)
            {
                // Die Buchung trägt den bisherigen Termin (BuchungDispoAenderungErsteller), der neue
                // steht schon in der Position: Zeilen noch auf dem bisherigen Termin ziehen nach.
                var position = _HolePositionen(parameter, buchung.Bestellnummer).FirstOrDefault(p => p.bpar_lfd_nr == buchung.LfdNr);
                // Without the position there is no target date, so nothing changes and no error is
                // returned.
                if (position == null)
                {
                    return fehler;
                }
                // Only rows still on the previous date move, and rows on any other date keep
                // theirs.
                foreach (var groesse in groessen.Where(g => g.bpag_liefzeit == buchung.Liefertermin && g.bpag_liefzeit != position.bpar_liefzeit))
                {
                    groesse.bpag_liefzeit = position.bpar_liefzeit;
                    groesse.Status = ElementStatus.Geaendert;
                    fehler.AddRange(_BpagService.Speichere(parameter, groesse));
                }
                return fehler;
            }
            var zeile = groessen.FirstOrDefault(g => g.bpag_key_fili == buchung.KeyFili && g.bpag_pos_ref == buchung.PosRef);
            // A missing row is skipped without an error.
            if (zeile == null)
            {
                return fehler;
            }
            // Supplier, gross and net EK and the target VK are replaced. Quantity, cost EK and
            // assignment key stay as they are.
            zeile.bpag_ek_lief = buchung.EkLief;
            zeile.bpag_ek_brutto = buchung.EkBrutto;
            zeile.bpag_ek = buchung.EkNetto;
            zeile.bpag_vk_soll_brutto = buchung.VkSollBrutto;
            zeile.Status = ElementStatus.Geaendert;
            fehler.AddRange(_BpagService.Speichere(parameter, zeile));
            return fehler;
        }

        private List<Bpar> _HolePositionen(ServerParameter parameter, int bestellnummer)
        {
            // Returns every position of the order, whatever its running number.
            return _BparService.HoleAlleFuerFilter(parameter,
                Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "bpar_bestnr", bestellnummer)).ToList();
        }

        private List<Bpag> _HoleGroessen(ServerParameter parameter, int bestellnummer, short laufendeNummer)
        {
            // Filters on order number and running number, so the rows of one position are
            // returned.
            return _BpagService.HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bpag_bestnr", bestellnummer),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "bpag_lfd_nr", laufendeNummer)
            }).ToList();
        }
    }
}
