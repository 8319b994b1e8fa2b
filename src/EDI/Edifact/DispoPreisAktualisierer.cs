/*
 * Compares purchase prices of DispoPlus bookings with the size rows of an order and sends changed
 * prices through an executor. For each changed position it also records a price change booking,
 * which is appended to the caller's booking list. AktualisiereDispoPreiseFuer validates its inputs
 * and stores them in fields. It then processes each booking in turn, building a parameter object
 * per booking and calling the executor once when that object has positions. Errors from one
 * booking are logged and collected, and processing continues with the next booking. All input
 * state lives in fields that each call overwrites.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElvoNex;
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class DispoPreisAktualisierer : IDispoPreisAktualisierer
    {
        #region Private Felder

        /// <summary>
        /// Positions with this status are left out of the price comparison and the update.
        /// </summary>
        private const byte OrdpStatusGebucht = 9;

        private ServerParameter _ServerParameter;

        private IList<IBuchung> _Buchungen;
        private IList<IBuchungDispoAenderung> _BuchungenDsipoAenderungen;

        private Auftragsdaten _Auftrag;

        private Ordk _OrdRspKopf;

        /// <summary>
        /// Set from each booking's LfdNr in _Buche and read by _ErstelleParameter and
        /// _PreiseHabenSichGeaendert while that booking is processed.
        /// </summary>
        private short _LaufendeNummer;

        /// <summary>
        /// Rebuilt for every booking, so after a run it holds the last booking processed.
        /// </summary>
        protected BuchungsparameterDispoAenderung _Buchungsparameter { get; private set; }

        private readonly IAusfuehrerDispoAenderung _AusfuehrerDispoAenderung;

        private readonly IBuchungDispoAenderungErsteller _BuchungDispoAenderungErsteller;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Takes the executor from DatenMapperFabrik and uses the default change-booking builder.
        /// </summary>
        public DispoPreisAktualisierer() : this(DatenMapperFabrik.Erzeuge<IAusfuehrerDispoAenderung>(), new BuchungDispoAenderungErsteller())
        {
        }

        public DispoPreisAktualisierer(IAusfuehrerDispoAenderung ausfuehrerDispoAenderung, IBuchungDispoAenderungErsteller buchungDispoAenderungErsteller)
        {
            _AusfuehrerDispoAenderung = ausfuehrerDispoAenderung;
            _BuchungDispoAenderungErsteller = buchungDispoAenderungErsteller;
        }

        #endregion

        #region Oeffentliche Methoden

        /// <summary>
        /// Hands the database access on to the executor that _RufeAusfuehrerAuf later calls.
        /// </summary>
        public void InitialisiereDispoPreisAktualisierer(IDbZugriff dbZugriff)
        {
            _AusfuehrerDispoAenderung.InitialisiereAusfuehrer(dbZugriff);
        }

        public FehlerObjekt AktualisiereDispoPreiseFuer(ServerParameter serverParameter, IList<IBuchung> buchungen, Auftragsdaten auftrag, Ordk ordRspKopf)
        {
            _PruefeParameterUndFuelleProperties(serverParameter, buchungen, auftrag, ordRspKopf);

            // With no order positions or no bookings, an empty error object is returned, and the
            // change list is neither reset nor appended.
            if (_EsSindKeineDatenZurVerarbeitungVorhanden())
            {
                return new FehlerObjekt();
            }

            // Must come before the price loop, because _HalteAenderungsBuchungFest adds to this
            // list during it.
            _InitialisiereDispoPreisAenderungsListe();

            var fehlerObjekt = _AktualisiereDispoPreise();

            // Changes are appended only after the loop over _Buchungen has finished, because
            // adding to a List while a foreach runs over it would throw.
            _FuegeDieDispoPreisAenderungenDenBuchungenHinzu();

            return fehlerObjekt;
        }
        #endregion

        #region Private Methoden

        private FehlerObjekt _AktualisiereDispoPreise()
        {
            FehlerObjekt fehlerObjektGesamt = new FehlerObjekt();

            // Each booking has its own try block, so a failure stops only that booking.
            foreach (var buchung in _Buchungen)
            {
                try
                {
                    _Buche(buchung);
                }
                catch (Exception exception)
                {
                    LogSchreiber.SchreibeException(exception,_ServerParameter.UserId,"IPOS");
                    // The exception message is collected and the loop goes on. Change bookings
                    // already recorded for the failed booking stay in the list and are still
                    // appended.
                    fehlerObjektGesamt.Add(exception.Message, null);
                }
            }

            return fehlerObjektGesamt;
        }

        private bool _EsSindKeineDatenZurVerarbeitungVorhanden()
        {
            return (_Auftrag.Positionen.Count == 0) || (_Buchungen.Count == 0);
        }

        private void _InitialisiereDispoPreisAenderungsListe()
        {
            _BuchungenDsipoAenderungen = new List<IBuchungDispoAenderung>();
        }

        private void _Buche(IBuchung buchung)
        {
            var dp = (buchung as BuchungDispoPlus);
            // Bookings of other types are ignored; subclasses of BuchungDispoPlus pass the as
            // cast.
            if (dp == null) return;
            _LaufendeNummer = dp.LfdNr;

            _Buchungsparameter = _ErstelleParameter(dp);

            // A position is taken only when it is not booked and at least one purchase price
            // differs from the order's size row.
            foreach (var dpPosition in dp.Positionen.Where(dpPosition => _StatusIstNichtGebucht(dpPosition) && _PreiseHabenSichGeaendert(dp,dpPosition)))
            {
                _Buchungsparameter.Positionen.Add(_ErstelleParameterpositionen(dpPosition));
                _HalteAenderungsBuchungFest(dp, dpPosition);
            }

            // Without any changed position, the executor is not called for this booking.
            if (!_Buchungsparameter.Positionen.Any())
            {
                return;
            }

            _RufeAusfuehrerAuf(_Buchungsparameter);
        }

        private void _HalteAenderungsBuchungFest(BuchungDispoPlus dp, BuchungDispoPlusPosition dpPosition)
        {
            // The order row is matched on the booking's four header keys, and the size row
            // additionally on PosRef and KeyFili.
            var bpar = _Auftrag.Positionen.FirstOrDefault(bpar => bpar.bpar_bestnr == dp.Bestellnummer
                                                                  && bpar.bpar_key_agru == dp.KeyAgru
                                                                  && bpar.bpar_key_aaus == dp.KeyAaus
                                                                  && bpar.bpar_lfd_nr == dp.LfdNr);
            var bpag = _Auftrag.Groessen.FirstOrDefault(bpag => bpag.bpag_bestnr == dp.Bestellnummer
                                                                && bpag.bpag_key_agru == dp.KeyAgru
                                                                && bpag.bpag_key_aaus == dp.KeyAaus
                                                                && bpag.bpag_lfd_nr == dp.LfdNr
                                                                && bpag.bpag_pos_ref == dpPosition.PosRef
                                                                && bpag.bpag_key_fili == dpPosition.KeyFili);
            // If either row is missing, no change booking is recorded, although the position has
            // already been added to the executor parameters.
            if (bpar == null || bpag == null)
            {
                return;
            }
            _BuchungenDsipoAenderungen.Add(_BuchungDispoAenderungErsteller.ErstelleBuchungPreisAenderung(_ServerParameter, bpar, bpag, _OrdRspKopf));
        }

        private void _RufeAusfuehrerAuf(BuchungsparameterDispoAenderung buchungsparameter)
        {
            var ergebnis = _AusfuehrerDispoAenderung.Execute(_ServerParameter, buchungsparameter);

            if (ergebnis.Buchungsfehler.HatFehler())
            {
                // Turns an executor error into an exception; _AktualisiereDispoPreise catches it
                // and records its text as the message.
                throw new InvalidDataException(ergebnis.Buchungsfehler.ToString());
            }
        }
        private bool _StatusIstNichtGebucht(BuchungDispoPlusPosition dpPosition)
        {
            return !dpPosition.OrdpStatus.Equals(OrdpStatusGebucht);
        }

        private bool _PreiseHabenSichGeaendert(BuchungDispoPlus dp, BuchungDispoPlusPosition dpPosition)
        {
            // Matches the size row on order keys plus branch and position. _LaufendeNummer equals
            // dp.LfdNr here because _Buche set it first.
            var bpag = _Auftrag.Groessen.FirstOrDefault(x => x.bpag_key_agru == dp.KeyAgru
                                                             && x.bpag_key_aaus == dp.KeyAaus
                                                             && x.bpag_pos_ref == dpPosition.PosRef
                                                             && x.bpag_key_fili == dpPosition.KeyFili
                                                             && x.bpag_bestnr == dp.Bestellnummer
                                                             && x.bpag_lfd_nr == _LaufendeNummer);

            // Only supplier, gross and net purchase prices are compared; EkKosten and VkSollBrutto
            // are sent but never trigger an update. For example, bpag_ek 10.00 against EkNetto
            // 9.50 counts as changed, and a missing size row counts as unchanged.
            return (bpag != null &&
                    (bpag.bpag_ek_lief != dpPosition.EkLief || bpag.bpag_ek_brutto != dpPosition.EkBrutto ||
                     bpag.bpag_ek != dpPosition.EkNetto));
        }

        private BuchungsparameterDispoAenderung _ErstelleParameter(BuchungDispoPlus dp)
        {
            return new BuchungsparameterDispoAenderung
            {
                BestNr = dp.Bestellnummer,
                KeyAgru = dp.KeyAgru,
                KeyAaus = dp.KeyAaus,
                LfdNr = _LaufendeNummer,
                Waehrung = dp.Waehrung,
                Positionen = new List<BuchungsparameterDispoAenderungPosition>()
            };
        }

        private BuchungsparameterDispoAenderungPosition _ErstelleParameterpositionen(BuchungDispoPlusPosition dpPosition)
        {
            return new BuchungsparameterDispoAenderungPosition
            {
                KeyFili = dpPosition.KeyFili,
                PosRef = dpPosition.PosRef,
                EkLief = dpPosition.EkLief,
                Kurs = dpPosition.Kurs,
                EkNetto = dpPosition.EkNetto,
                EkBrutto = dpPosition.EkBrutto,
                EkKosten = dpPosition.EkKosten,
                VkSollBrutto = dpPosition.VkSollBrutto
            };
        }

        /// <summary>
        /// Fields are assigned only after all four checks pass, so a thrown exception leaves the
        /// previous call's values in place.
        /// </summary>
        private void _PruefeParameterUndFuelleProperties(ServerParameter serverParameter, IList<IBuchung> buchungen, Auftragsdaten auftrag, Ordk ordRspKopf)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }
            if (ordRspKopf == null)
            {
                throw new ArgumentNullException("ordRspKopf");
            }

            _ServerParameter = serverParameter;
            _Buchungen = buchungen;
            _Auftrag = auftrag;
            _OrdRspKopf = ordRspKopf;
        }

        private void _FuegeDieDispoPreisAenderungenDenBuchungenHinzu()
        {
            foreach (var dispoAenderung in _BuchungenDsipoAenderungen)
            {
                // The Contains check prevents a change that is already in the list from being
                // added a second time.
                if (!_Buchungen.Contains(dispoAenderung))
                {
                    _Buchungen.Add(dispoAenderung);
                }
            }
        }
        #endregion
    }
}
