/*
 * Updates delivery dates on order positions and their sizes from incoming bookings, recording a
 * change booking for each date it alters. AktualisiereLiefertermin checks its arguments and stores
 * them in fields. For each DispoPlus booking that is not already fully booked, it then finds the
 * matching position and sizes in the order by order number, the two keys and the running number.
 * Any that carry a different date get the booking's date and are saved through the two services.
 * If a save reports errors, they are logged and the collected change bookings are not appended to
 * the booking list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class LieferterminAktualisierer : ILieferterminAktualisierer
    {
        private readonly IBparService _BparService;
        private readonly IBpagService _BpagService;
        private readonly IBuchungDispoAenderungErsteller _BuchungDispoAenderungErsteller;
        private ServerParameter _ServerParameter;
        private IList<IBuchung> _Buchungen;
        private Auftragsdaten _Auftrag;
        /// <summary>
        /// Change bookings gathered during one call; recreated at the start of each
        /// AktualisiereLiefertermin and appended to _Buchungen only when no errors occurred.
        /// </summary>
        private IList<IBuchungDispoAenderung> _BuchungenDsipoAenderungen;
        /// <summary>
        /// Running number of the booking being processed; it must be set before the lookups, which
        /// compare against it.
        /// </summary>
        private int _LaufendeNummer;
        private Ordk _OrdRspKopf;
        /// <summary>
        /// _Groessen and _Position hold the lookup result for the current booking and are
        /// overwritten for each one, so calls on one instance share this state.
        /// </summary>
        protected IEnumerable<Bpag> _Groessen { get; private set; }
        protected Bpar _Position { get; private set; }

        public LieferterminAktualisierer() : this(new BpagImplementation(), new BparImplementation(), new BuchungDispoAenderungErsteller())
        { }

        public LieferterminAktualisierer(IBpagService bpagService, IBparService bparService, IBuchungDispoAenderungErsteller buchungDispoAenderungErsteller)
        {
            _BpagService = bpagService;
            _BparService = bparService;
            _BuchungDispoAenderungErsteller = buchungDispoAenderungErsteller;
        }

        /// <summary>
        /// Hands the database access to both services; call this before AktualisiereLiefertermin,
        /// whose saves go through them.
        /// </summary>
        public void InitialisiereLieferterminAktualisierer(IDbZugriff dbZugriff)
        {
            _BpagService.InitialisiereImplementation(dbZugriff);
            _BparService.InitialisiereImplementation(dbZugriff);
        }

        public FehlerObjekt AktualisiereLiefertermin(ServerParameter serverParameter, IList<IBuchung> buchungen, Auftragsdaten auftrag, Ordk ordRspKopf)
        {
            // Each check throws ArgumentNullException on null and otherwise stores its argument in
            // a field that the later steps read.
            _PruefeAuftragParameter(auftrag);
            _PruefeBuchungsListeParameter(buchungen);
            _PruefeServerParameter(serverParameter);
            _PruefeOrdRspKopf(ordRspKopf);
            _InitialisiereLieferterminAenderungsListe();

            var fehlerObjekt = new FehlerObjekt();
            // Errors from all bookings are collected; a failing save does not stop the remaining
            // bookings from being processed.
            foreach (var buchung in _Buchungen)
            {
                fehlerObjekt.AddRange(_AktualisiereLieferzeitFuerDispoPlus(buchung));
            }
            // On any error the change bookings gathered so far are not added to the list.
            if (fehlerObjekt.HatFehler())
            {
                return _SchreibeLogEintraegeUndGebeFehlerObjektZurueck(fehlerObjekt);
            }
            _FuegeDieLieferterminAenderungenDenBuchungenHinzu();
            return fehlerObjekt;
        }

        private FehlerObjekt _AktualisiereLieferzeitFuerDispoPlus(IBuchung buchung)
        {
            // Bookings of any other type are skipped with an empty result.
            if (!(buchung is BuchungDispoPlus))
            {
                return new FehlerObjekt();
            }
            BuchungDispoPlus BuchungDispoPlus = buchung as BuchungDispoPlus;
            if (_AllePositionenBereitsGebucht(BuchungDispoPlus))
            {
                return new FehlerObjekt();
            }
            return _AktualisiereLieferzeitInPositionUndGroessen(BuchungDispoPlus);
        }

        /// <summary>
        /// True only for a non-null list where every position has status 9; an empty list also
        /// yields true, and a null list counts as not booked, so it is processed.
        /// </summary>
        private bool _AllePositionenBereitsGebucht(BuchungDispoPlus dp)
        {
            if (dp.Positionen != null)
            {
                return dp.Positionen.All(x => x.OrdpStatus.Equals((byte)9));
            }
            return false;
        }

        private void _PruefeAuftragParameter(Auftragsdaten auftrag)
        {
            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }
            _Auftrag = auftrag;
        }

        private void _PruefeBuchungsListeParameter(IList<IBuchung> buchungen)
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            _Buchungen = buchungen;
        }

        private void _PruefeServerParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }
            _ServerParameter = serverParameter;

        }

        private void _PruefeOrdRspKopf(Ordk ordRspKopf)
        {
            if (ordRspKopf == null)
            {
                throw new ArgumentNullException("ordRspKopf");
            }
            _OrdRspKopf = ordRspKopf;
        }

        private void _InitialisiereLieferterminAenderungsListe()
        {
            _BuchungenDsipoAenderungen = new List<IBuchungDispoAenderung>();
        }

        private FehlerObjekt _AktualisiereLieferzeitInPositionUndGroessen(BuchungDispoPlus buchung)
        {
            var fehlerObjekt = new FehlerObjekt();
            _LaufendeNummer = buchung.LfdNr;
            _ErmittlePositionUndGroessen(buchung);
            // A missing position or no matching sizes means nothing is changed and no error is
            // reported.
            if (_Position == null || _Groessen == null || !_Groessen.Any())
            {
                return fehlerObjekt;
            }
            // The position's change booking takes the branch key from the first size, which the
            // check above guarantees exists.
            fehlerObjekt.AddRange(_AktualisiereUndSpeicherePosition(buchung));
            fehlerObjekt.AddRange(_AktualisiereUndSpeichereGroessen(buchung));
            return fehlerObjekt;
        }

        private void _ErmittlePositionUndGroessen(BuchungDispoPlus buchung)
        {
            _SuchePosition(buchung);
            _SucheGroessen(buchung);
        }

        private void _SuchePosition(BuchungDispoPlus buchung)
        {
            // If several positions share the same keys and running number, only the first is
            // updated.
            _Position = _Auftrag.Positionen.FirstOrDefault(bpar => bpar.bpar_bestnr == buchung.Bestellnummer &&
                                                                    bpar.bpar_key_agru == buchung.KeyAgru &&
                                                                    bpar.bpar_key_aaus == buchung.KeyAaus &&
                                                                    bpar.bpar_lfd_nr == _LaufendeNummer);
        }

        private void _SucheGroessen(IBuchungDispoPlus buchung)
        {
            // The query is deferred and is re-run over _Auftrag.Groessen on each enumeration; the
            // later updates change only dates and status, not the filtered keys, so every pass
            // yields the same sizes.
            _Groessen = _Auftrag.Groessen.Where(bpag => bpag.bpag_bestnr == buchung.Bestellnummer &&
                                                            bpag.bpag_key_agru == buchung.KeyAgru &&
                                                            bpag.bpag_key_aaus == buchung.KeyAaus &&
                                                            bpag.bpag_lfd_nr == _LaufendeNummer).AsEnumerable();
        }

        private FehlerObjekt _AktualisiereUndSpeicherePosition(BuchungDispoPlus buchung)
        {
            if (_Position == null)
            {
                return new FehlerObjekt();
            }
            // An unchanged date produces neither a change booking nor a save.
            if (_Position.bpar_liefzeit == buchung.Liefertermin)
            {
                return new FehlerObjekt();
            }
            // The change booking must be built before the next line overwrites bpar_liefzeit,
            // because it is given the old date.
            _BuchungenDsipoAenderungen.Add(_BuchungDispoAenderungErsteller.ErstelleBuchungLieferterminAenderung(_ServerParameter, _Position, _Position.bpar_liefzeit, _Groessen.First().bpag_key_fili, _OrdRspKopf));
            _Position.bpar_liefzeit = buchung.Liefertermin;
            _Position.Status = ElementStatus.Geaendert;
            return _BparService.Speichere(_ServerParameter, _Position);
        }

        private FehlerObjekt _AktualisiereUndSpeichereGroessen(BuchungDispoPlus buchung)
        {
            var fehlerObjekt = new FehlerObjekt();
            foreach (var groesse in _Groessen)
            {
                fehlerObjekt.AddRange(_AktualisiereUndSpeichereGroesse(buchung, groesse));
            }
            return fehlerObjekt;
        }

        private FehlerObjekt _AktualisiereUndSpeichereGroesse(BuchungDispoPlus buchung, Bpag groesse)
        {
            if (groesse.bpag_liefzeit == buchung.Liefertermin)
            {
                return new FehlerObjekt();
            }

            // As with the position, the old date is captured first; each size gets its own change
            // booking carrying its own branch key.
            _BuchungenDsipoAenderungen.Add(_BuchungDispoAenderungErsteller.ErstelleBuchungLieferterminAenderung(_ServerParameter, _Position, groesse.bpag_liefzeit, groesse.bpag_key_fili, _OrdRspKopf));
            groesse.bpag_liefzeit = buchung.Liefertermin;
            groesse.Status = ElementStatus.Geaendert;
            return _BpagService.Speichere(_ServerParameter, groesse);
        }

        private FehlerObjekt _SchreibeLogEintraegeUndGebeFehlerObjektZurueck(FehlerObjekt fehler)
        {
            foreach(var Fehler in fehler.Fehlermeldungen)
            {
                // Each message is written at Error level with the caller's user id and the tag
                // "IPOS".
                LogSchreiber.SchreibeLogEintrag(ElvoNex.LogLevel.Error, Fehler.ToString(), _ServerParameter.UserId, "IPOS");
            }
            return fehler;
        }

        private void _FuegeDieLieferterminAenderungenDenBuchungenHinzu()
        {
            foreach (var buchungDispoAenderung in _BuchungenDsipoAenderungen)
            {
                // Contains keeps the same change object from being added twice if it is already in
                // the list.
                if (!_Buchungen.Contains(buchungDispoAenderung))
                {
                    _Buchungen.Add(buchungDispoAenderung);
                }
            }
        }
    }
}
