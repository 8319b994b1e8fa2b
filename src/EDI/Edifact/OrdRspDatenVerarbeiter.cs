/*
 * Imports open EDIFACT order-response records (ORDRSP) and applies them to orders and
 * dispositions. Verarbeite first runs _Initialisiere, which sets the start time, the discount
 * model and the print settings. It then passes each open Ordk header through _Verarbeite. For each
 * header that step checks the supplier GLN, loads the supplier settings, loads the positions and
 * bookings, and then books them in several separate transactions. Per-record state lives in
 * _Fehler, _Lieferanteneinstellungen and the collaborators' lists (positions, bookings, order), so
 * every step reads what the earlier steps left there. Each header ends with status 9 (clean), 5
 * (errors) or 8 (skipped).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht;
using ElvoNex.Implementationen.Edifact.Import;
using ElvoNex.Resourcen;
using Implementationen.EDI.Edifact.OrdRspImport;
using Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung;
using GlobaleDefinitionen;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend;
using ElvoNex.GlobaleDefinitionen.Basis.Backend;
using ElvoNex.GlobaleDefinitionen.Edi.Backend;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// A single instance handles records one after another, and it overwrites _Fehler and
    /// _Lieferanteneinstellungen for each new header.
    /// </summary>
    public class OrdRspDatenVerarbeiter : IEdifactDatenVerarbeiter
    {
        /// <summary>
        /// Used as the batch size in _BucheDispositionen: each transaction books at most this many
        /// dispositions.
        /// </summary>
        private const int _MinDispoBuchungen = 10;
        /// <summary>
        /// The _RabattModell value that turns on two things: the forced "no EK change" supplier
        /// flags and the EK assignment for new DispoPlus bookings.
        /// </summary>
        private const int _RabattModellErweitert = 2;
        private readonly IOrdRspDatenVerwalter _OrdRspDatenVerwalter;
        /// <summary>
        /// This field is static, so each constructor call replaces the factory that the _DbSession
        /// delegate of every instance uses.
        /// </summary>
        private static IDbSessionFactory _DbSessionFactory;
        private readonly IPositionsErmittler _PositionsErmittler;
        private readonly IAuftragsErmittler _AuftragsErmittler;
        private readonly IBuchungsErsteller _BuchungsErsteller;
        private readonly IDispoImplementation _DispoImplementation;
        private readonly IOrderChangeProtokollierer _OrderChangeProtokollierer;
        private readonly INosAktivAktualisierer _NosAktivAktualisierer;
        private readonly IMeldungsTextErmittler _MeldungsTextErmittler;
        private readonly IDruckVorgabenAusBuchungenAktualisierer _DruckVorgabenAusBuchungenAktualisierer;
        private readonly IBplaAktualisierer _BplaAktualisierer;
        private readonly IOptiService _OptiService;
        private readonly IDispoPlusEkZuordnungErmittler _DispoPlusEkZuordnungErmittler;
        /// <summary>
        /// Each call opens a new session, and the static factory is read at call time, not at
        /// construction.
        /// </summary>
        private readonly Func<IDbSession> _DbSession = () => _DbSessionFactory.CreateSession();
        private ServerParameter _ServerParameter;
        private FehlerObjekt _Fehler;
        /// <summary>
        /// Set only by _Initialisiere; on an instance where Verarbeite has not yet run, it keeps
        /// the default DateTime.
        /// </summary>
        internal DateTime _Startdatum;
        private Lein _Lieferanteneinstellungen;
        private byte _RabattModell;

        /// <summary>
        /// Wires up the concrete default implementation of every collaborator.
        /// </summary>
        public OrdRspDatenVerarbeiter()
            : this(new OrdRspDatenVerwalter(), new DbSessionFactory(), new PositionsErmittler(),
                   new AuftragsErmittler(), new BuchungsErsteller(),
                   new DispoImplementation(), new OrderChangeProtokollierer(), new NosAktivAktualisierer(),
                   new MeldungsTextErmittler(), new DruckVorgabenAusBuchungenAktualisierer(), new BplaAktualisierer(),
                   new OptiImplementation(), new DispoPlusEkZuordnungErmittler())
        {
        }

        public OrdRspDatenVerarbeiter(IOrdRspDatenVerwalter ordRspDatenVerwalter, IDbSessionFactory factory,
                                      IPositionsErmittler positionsErmittler, IAuftragsErmittler auftragsErmittler,
                                      IBuchungsErsteller buchungsErsteller, IDispoImplementation dispoImplementation,
                                      IOrderChangeProtokollierer orderChangeProtokollierer,
                                      INosAktivAktualisierer nosAktivAktualisierer,
                                      IMeldungsTextErmittler meldungsTextErmittler,
                                      IDruckVorgabenAusBuchungenAktualisierer druckVorgabenAusBuchungenAktualisierer,
                                      IBplaAktualisierer bplaAktualisierer, IOptiService optiService,
                                      IDispoPlusEkZuordnungErmittler dispoPlusEkZuordnungErmittler)
        {
            _OrdRspDatenVerwalter = ordRspDatenVerwalter;
            _DbSessionFactory = factory;
            _MeldungsTextErmittler = meldungsTextErmittler;
            _PositionsErmittler = positionsErmittler;
            _AuftragsErmittler = auftragsErmittler;
            _BuchungsErsteller = buchungsErsteller;
            _DispoImplementation = dispoImplementation;
            _OrderChangeProtokollierer = orderChangeProtokollierer;
            _NosAktivAktualisierer = nosAktivAktualisierer;
            _DruckVorgabenAusBuchungenAktualisierer = druckVorgabenAusBuchungenAktualisierer;
            _BplaAktualisierer = bplaAktualisierer;
            _OptiService = optiService;
            _DispoPlusEkZuordnungErmittler = dispoPlusEkZuordnungErmittler;
        }

        /// <summary>
        /// Liest alle offenen OrdRsp-Einträge und verarbeitet diese (Bestellungen, Disppositionen)
        /// </summary>
        /// <returns>Fehlerobjekt</returns>
        public FehlerObjekt Verarbeite(ServerParameter serverParameter)
        {
            // The order matters: the parameters must be stored before _Initialisiere, because
            // every later step reads _ServerParameter.
            _PruefeUndSpeichereServerParameter(serverParameter);
            _Initialisiere();
            _VerarbeiteOffeneOrdRsp();
            return _Fehler;
        }

        private void _PruefeUndSpeichereServerParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }
            _ServerParameter = serverParameter;
        }

        private void _Initialisiere()
        {
            // This is the timestamp that ErmittleMeldungsText later hands on to build the message
            // text.
            _Startdatum = Implementationen.DatumsBereitsteller.Jetzt();
            // Only a placeholder; _Verarbeite replaces it for each record.
            _Fehler = new FehlerObjekt();
            _ErmittleVerfallsdatum();
            _ErmitlleRabattmodell();
            _LadeDruckVorgaben();
        }

        private void _ErmittleVerfallsdatum()
        {
            _OrdRspDatenVerwalter.ErmittleVerfallsdatum(_ServerParameter);
        }

        private void _ErmitlleRabattmodell()
        {
            // Server option 1317 is read as an int and narrowed to byte; only the value 2
            // (_RabattModellErweitert) changes behaviour in this class.
            _RabattModell = (byte)_OptiService.HoleIntWert(_ServerParameter, 1317);
        }

        private void _LadeDruckVorgaben()
        {
            _DruckVorgabenAusBuchungenAktualisierer.Lade(_ServerParameter);
        }

        public string ErmittleMeldungsText(ServerParameter serverParameter)
        {
            _PruefeUndSpeichereServerParameter(serverParameter);
            // This method does not run _Initialisiere, so it passes whatever _Startdatum the last
            // Verarbeite call on this instance left.
            return _MeldungsTextErmittler.ErmittleMeldungsText(serverParameter, _Startdatum);
        }

        private void _VerarbeiteOffeneOrdRsp()
        {
            // Each header is handled on its own, and a failure in one is caught inside
            // _VerarbeiteOrdk, so the loop goes on with the next header.
            IList<Ordk> ordkListe = _OrdRspDatenVerwalter.ErstelleListeOffenerOrdRsp(_ServerParameter);
            foreach (Ordk ordk in ordkListe)
            {
                _VerarbeiteOrdk(ordk);
            }
        }

        private void _VerarbeiteOrdk(Ordk ordk)
        {
            try
            {
                // A false result means the header already received status 8 or reached status 8
                // while its positions were loaded, so its status is left as it is.
                if (!_Verarbeite(ordk))
                {
                    return;
                }
                // This adds the messages returned by the status update to the ones already
                // gathered for this record.
                _Fehler.AddRange(_AktualisiereStatus(ordk, _ErmittleImportstatus()));
            }
            catch (Exception ex)
            {
                // Any exception marks the header as 5 (failed); the status update's own result is
                // discarded, and the exception text is added to _Fehler.
                _AktualisiereStatus(ordk, 5);
                ElvoNex.LogSchreiber.SchreibeException(ex, _ServerParameter.UserId, "OrdRspDatenVerarbeiter");
                _Fehler.AddRange(new FehlerObjekt(ex.ToString()));
            }
        }

        private bool _Verarbeite(Ordk ordk)
        {
            // Resetting here means the FehlerObjekt returned by Verarbeite holds only the messages
            // of the last header processed.
            _Fehler = new FehlerObjekt();
            _PruefeLieferantenGln(ordk.ordk_gln_lieferant);
            if (_Fehler.HatFehler())
            {
                // A failed GLN check returns true, so the caller still sets a status; because
                // _Fehler holds errors, _ErmittleImportstatus yields 5.
                _SchreibeLogEintrag(_Fehler);
                return true;
            }
            _ErmittleLieferanteneinstellungen(ordk.ordk_gln_lieferant);
            // When the supplier settings forbid the import, the header has already been set to 8,
            // and nothing else is done.
            if (_KeinOrdRspImportDurchfuehren(ordk))
            {
                return false;
            }
            _FuehreBuchungenDurchFuer(ordk);
            if (_Fehler.HatFehler())
            {
                _SchreibeLogEintrag(_Fehler);
            }
            // The header can reach status 8 while its positions are loaded in
            // _FuehreBuchungenDurchFuer; such a header then skips both the order update and the
            // final status update.
            if (ordk.ordk_status == 8)
            {
                return false;
            }
            if (!_Fehler.HatFehler())
            {
                // When StorniereKeineDispos is set, the order is updated with the
                // "AuftragUnvollstaendig" resource text; otherwise an empty text is used.
                string keineDisposFehler = _PositionsErmittler.StorniereKeineDispos
                    ? StaticsResourcen.Resourcen["AuftragUnvollstaendig"]
                    : string.Empty;
                _AuftragsErmittler.AktualisiereAuftrag(_ServerParameter, ordk, keineDisposFehler);
            }
            return true;
        }

        private void _PruefeLieferantenGln(string gln)
        {
            _Fehler.AddRange(_AuftragsErmittler.PruefeLieferantenGln(_ServerParameter, gln));
        }

        private void _ErmittleLieferanteneinstellungen(string glnLieferant)
        {
            _Lieferanteneinstellungen = _AuftragsErmittler.HoleLein(_ServerParameter, glnLieferant);
            // This must follow the load, because it changes the settings object that HoleLein has
            // just returned.
            _PasseLieferanteneinstellungenAnRabattmodellAn();
        }

        private void _PasseLieferanteneinstellungenAnRabattmodellAn()
        {
            // Without the extended model, or when no settings exist for the supplier, the settings
            // stay as loaded.
            if (_RabattModell != _RabattModellErweitert || _Lieferanteneinstellungen == null)
            {
                return;
            }
            // With the extended model, the booking step is told never to change either EK gross or
            // EK net prices.
            _Lieferanteneinstellungen.lein_keine_ekbrutto_aenderung = true;
            _Lieferanteneinstellungen.lein_keine_eknetto_aenderung = true;
        }

        private byte _ErmittleImportstatus()
        {
            // Status 9 needs all three conditions: no record errors, no faulty positions, and
            // StorniereKeineDispos false. For example, one entry in PositionsFehlerListe alone
            // gives 5.
            if (!_Fehler.HatFehler() && !_PositionsErmittler.PositionsFehlerListe.Any() &&
                !_PositionsErmittler.StorniereKeineDispos)
            {
                return 9;
            }
            return 5;
        }

        private bool _KeinOrdRspImportDurchfuehren(Ordk ordk)
        {
            // A supplier without settings is never skipped.
            if (_Lieferanteneinstellungen == null)
            {
                return false;
            }
            if (_Lieferanteneinstellungen.lein_keine_ordrsp)
            {
                // The header is set to 8 and a warning with its keys is logged, and no positions
                // are read.
                _AktualisiereStatus(ordk, 8);
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Warnung,
                    "OrdRsp abgebrochen! Lein-Einstellung für OrdRsp Auftragsbestätigung. ordk_key_ordk:" +
                    ordk.ordk_key_ordk +
                    "  ordk_auftragsnummer_haendler:" + ordk.ordk_auftragsnummer_haendler + "  ordk_auftragsnummer_lieferant:" +
                    ordk.ordk_auftragsnummer_lieferant + "\r\n", _ServerParameter.UserId,
                    "edifactDatenVerarbeiter");
                return true;
            }
            // Because of short-circuit evaluation, the change check in the data manager runs only
            // when the supplier blocks order changes.
            if (_Lieferanteneinstellungen.lein_keine_ordrspaenderung && _OrdkIstAenderung(ordk))
            {
                _AktualisiereStatus(ordk, 8);
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Warnung,
                    "OrdRsp abgebrochen! Lein-Einstellung für OrdRsp Auftragsänderung. ordk_key_ordk:" +
                    ordk.ordk_key_ordk +
                    "  ordk_auftragsnummer_haendler:" + ordk.ordk_auftragsnummer_haendler + "  ordk_auftragsnummer_lieferant:" +
                    ordk.ordk_auftragsnummer_lieferant + "\r\n", _ServerParameter.UserId,
                    "edifactDatenVerarbeiter");
                return true;
            }
            return false;
        }

        private bool _OrdkIstAenderung(Ordk ordk)
        {
            return _OrdRspDatenVerwalter.OrdkIstAenderung(_ServerParameter, ordk);
        }

        private void _SchreibeLogEintrag(FehlerObjekt fehler)
        {
            // The messages are joined back to back without a separator into a single warning
            // entry.
            string neueFehlermeldung = fehler.Fehlermeldungen.Aggregate(string.Empty, (current, f) => current + f.Fehlermeldung);
            ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Warnung, neueFehlermeldung, _ServerParameter.UserId, "IPOS");
        }

        private void _FuehreBuchungenDurchFuer(Ordk ordk)
        {
            // Every header that gets this far is logged at warning level with its key and both
            // order numbers.
            ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Warnung,
                "Verarbeite Ordk. ordk_key_ordk:" +
                ordk.ordk_key_ordk + "  ordk_auftragsnummer_haendler:" + ordk.ordk_auftragsnummer_haendler +
                "  ordk_auftragsnummer_lieferant:" +
                ordk.ordk_auftragsnummer_lieferant + "\r\n", _ServerParameter.UserId, "edifactDatenVerarbeiter");
            _ErmittlePositionen(ordk);
            // When loading the positions leaves the header at status 8, no position data is
            // fetched and nothing is booked.
            if(ordk.ordk_status == 8)
            {
                return;
            }
            _ErmittlePositionsDaten(ordk);
            // Faulty positions are marked Fehlerhaft, but they stop the booking only if they also
            // added errors to _Fehler.
            if (_PositionsErmittler.PositionsFehlerListe != null && _PositionsErmittler.PositionsFehlerListe.Any())
            {
                _AktualisiereStatusFuerFehlerhaftePositionen();
            }
            if (_Fehler.HatFehler())
            {
                return;
            }
            // Booking starts only when loading the positions and their data produced no
            // record-level error.
            _Fehler.AddRange(_Buche(ordk));
        }

        private FehlerObjekt _Buche(Ordk ordk)
        {
            // Order data and bookings are built first; the first error ends the chain and is
            // returned as it is.
            FehlerObjekt fehler = _ErmittleBuchungsdaten(ordk);
            if (fehler.HatFehler())
            {
                return fehler;
            }
            // When there are no bookings, nothing is written, and an empty result counts as
            // success.
            if (!_BuchungsErsteller.Buchungen.Any())
            {
                return new FehlerObjekt();
            }
            // The NOS update, the disposition batches, the Bpla update and the order-change log
            // each run through their own session and FuehreInTransaktionAus call, in this order.
            fehler = _DbSession().FuehreInTransaktionAus(dbZugriff => _AktualisiereNosAktiv(dbZugriff, ordk));
            if (fehler.HatFehler())
            {
                return fehler;
            }
            fehler = _BucheDispositionen();
            if (fehler.HatFehler())
            {
                return fehler;
            }
            // Positions are marked Gebucht only after every disposition batch has succeeded.
            _AktualisiereStatusFuerGebuchtePositionen();
            fehler = _DbSession().FuehreInTransaktionAus(_AktualisiereBpla);
            if (fehler.HatFehler())
            {
                return fehler;
            }
            // A change protocol is written only for an order that already existed, not for a new
            // one.
            if (_AuftragsErmittler.IstAuftragNeu)
            {
                return fehler;
            }
            return _DbSession().FuehreInTransaktionAus(dbZugriff => _ProtokolliereOrderChange(dbZugriff, ordk));
        }

        private FehlerObjekt _ErmittleBuchungsdaten(Ordk ordk)
        {
            // Order lookup runs inside a transaction, because the order finder is bound to that
            // transaction's data access.
            FehlerObjekt fehler = _DbSession().FuehreInTransaktionAus(dbZugriff => _ErmittleAuftragsDaten(dbZugriff, ordk));
            if (fehler.HatFehler())
            {
                return fehler;
            }
            fehler = _ErmittleBuchungen(ordk);
            if (fehler.HatFehler())
            {
                return fehler;
            }
            // Finding no bookings is not an error: a warning is logged and an empty FehlerObjekt
            // is returned.
            if (_KeineBuchnungVorhanden())
            {
                _ErzeugeLogeintrag(ordk);
                fehler = new FehlerObjekt();
            }
            return fehler;
        }

        private void _AktualisiereStatusFuerFehlerhaftePositionen()
        {
            _AktualisiereOrdpStatus(_PositionsErmittler.PositionsFehlerListe, OrdRspStatus.Fehlerhaft);
        }

        private void _AktualisiereStatusFuerGebuchtePositionen()
        {
            // Positions that are already finished are removed first, so only the remaining
            // positions are set to Gebucht.
            _PositionsErmittler.EntferneErledigtePositionen();
            if (!_PositionsErmittler.PositionsListe.Any())
            {
                return;
            }
            _AktualisiereOrdpStatus(_PositionsErmittler.PositionsListe, OrdRspStatus.Gebucht);
        }

        private void _AktualisiereOrdpStatus(IList<Ordp> positionen, OrdRspStatus status)
        {
            _OrdRspDatenVerwalter.AktualisiereOrdpStatus(_ServerParameter, positionen, status);
        }

        private FehlerObjekt _ErmittleAuftragsDaten(IDbZugriff dbZugriff, Ordk ordk)
        {
            int? lieferantsKey = null;
            // The supplier key is passed only when supplier settings were found; otherwise the
            // lookup gets null.
            if (_Lieferanteneinstellungen != null)
            {
                lieferantsKey = _Lieferanteneinstellungen.lein_key_vert;
            }
            // The finder must be initialised with the current data access before any lookup.
            _AuftragsErmittler.InitialisiereAuftragsErmittler(dbZugriff);
            return
                _AuftragsErmittler.ErmittleAuftragsdaten(_ServerParameter, ordk.ordk_auftragsnummer_haendler,
                           ordk.ordk_auftragsnummer_lieferant, ordk.ordk_gln_lieferant, lieferantsKey);
        }

        private FehlerObjekt _ErmittleBuchungen(Ordk ordk)
        {
            // The order number and the provisional-order flag are copied before the bookings are
            // built, so the booking creator sees them on the ordk and on the order head.
            _TrageBestellnummerEinIn(ordk);
            _TrageVorlaeufigAuftragKennzeichenEinIn(ordk);
            return _BuchungsErsteller.ErstelleBuchungen(_ServerParameter, ordk, _PositionsErmittler.PositionsListe,
                                                        _PositionsErmittler.KonditionenListe, _AuftragsErmittler.Auftrag,
                                                        _PositionsErmittler.StorniereKeineDispos,
                                                        _Lieferanteneinstellungen, _RabattModell);
        }

        private bool _KeineBuchnungVorhanden()
        {
            // A null list and an empty list both count as "no bookings".
            return (_BuchungsErsteller.Buchungen == null) || (_BuchungsErsteller.Buchungen.Count == 0);
        }

        private void _ErzeugeLogeintrag(Ordk ordk)
        {
            string nachricht = _ErzeugeLogNachricht("Es wurden keine Buchungen verarbeitet.\r\n", ordk);
            ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Warnung, nachricht, _ServerParameter.UserId, "Edifact");
        }

        private FehlerObjekt _AktualisiereBpla(IDbZugriff dbZugriff)
        {
            _BplaAktualisierer.InitialisiereDbZugriff(dbZugriff);
            // First the Bpla entries are updated from the bookings; after that, the entries for
            // the order number and supplier order number are deleted.
            FehlerObjekt fehler = _BplaAktualisierer.Aktualisiere(_ServerParameter, _BuchungsErsteller.Buchungen, _AuftragsErmittler.Auftrag.LieferantenAuftragsNr);
            if (fehler.HatFehler())
            {
                return fehler;
            }
            return _BplaAktualisierer.Loesche(_ServerParameter, _AuftragsErmittler.Auftrag.Kopf.bkop_bestnr, _AuftragsErmittler.Auftrag.LieferantenAuftragsNr);
        }

        private void _AktualisiereDruckVorgaben()
        {
            _DruckVorgabenAusBuchungenAktualisierer.Aktualisiere(_BuchungsErsteller.Buchungen);
        }

        private FehlerObjekt _AktualisiereNosAktiv(IDbZugriff dbZugriff, Ordk ordk)
        {
            // Headers without the NOS flag skip this step, and the result counts as success.
            if (!ordk.ordk_nos_aktiv)
            {
                return new FehlerObjekt();
            }
            _NosAktivAktualisierer.InitialisiereNosAktivAktualisierer(dbZugriff);
            return _NosAktivAktualisierer.AktualisiereNosFuer(_ServerParameter, _PositionsErmittler.PositionsListe, _PositionsErmittler.ArtikeldatenListe);
        }

        private string _ErzeugeLogNachricht(string nachricht, Ordk ordk)
        {
            // A missing GLN or supplier order number is shown as "[leer]", e.g. "... GLN
            // Lieferant=[leer], Auftragsnummer Lieferant=[leer], Key=17".
            return string.Format(nachricht + " GLN Lieferant={0}, Auftragsnummer Lieferant={1}, Key={2}\r\n",
                          ordk.ordk_gln_lieferant ?? "[leer]", ordk.ordk_auftragsnummer_lieferant ?? "[leer]",
                          ordk.ordk_key_ordk);
        }

        private FehlerObjekt _AktualisiereStatus(Ordk ordk, byte status)
        {
            return _OrdRspDatenVerwalter.AkutalisiereOrdkStatus(_ServerParameter, ordk, status);
        }

        /// <summary>
        /// Wenn Bestellung existiert, kann Bestellnummer in Ordk übertragen werden
        /// </summary>
        /// <param name="ordk">Ordk</param>
        private void _TrageBestellnummerEinIn(Ordk ordk)
        {
            // The order number is copied only when an order with a head was found.
            if (_PruefeAuftragskopfNichtNull())
            {
                ordk.ordk_bestnr = _AuftragsErmittler.Auftrag.Kopf.bkop_bestnr;
            }
        }

        private bool _PruefeAuftragskopfNichtNull()
        {
            return (_AuftragsErmittler.Auftrag != null) && (_AuftragsErmittler.Auftrag.Kopf != null);
        }

        private void _ErmittlePositionen(Ordk ordk)
        {
            // Loading fills the data manager's OrdpListe, which _ErmittlePositionsDaten reads
            // next.
            _Fehler.AddRange(_OrdRspDatenVerwalter.HolePositionsListe(_ServerParameter, ordk));
        }

        private void _ErmittlePositionsDaten(Ordk ordk)
        {
            // The positions loaded in the step before are passed in together with the discount
            // model.
            _Fehler.AddRange(_PositionsErmittler.ErmittleDaten(_ServerParameter, ordk.ordk_key_ordk, ordk.ordk_gln_lieferant,
                _OrdRspDatenVerwalter.OrdpListe, _RabattModell));
        }

        private void _TrageVorlaeufigAuftragKennzeichenEinIn(Ordk ordk)
        {
            if (_PruefeAuftragskopfNichtNull())
            {
                _AuftragsErmittler.Auftrag.Kopf.bkop_vorl_auftrag = ordk.ordk_vorl_auftrag;
            }
        }

        private FehlerObjekt _BucheDispositionen()
        {
            // The guard makes sure the do-while below never runs with zero bookings.
            if (!_SindBuchungslisteGueltig())
            {
                return new FehlerObjekt();
            }
            // This relies on the order: new DispoPlus bookings are marked -1 and the print
            // settings are updated from the full list before any batch is booked.
            _KennzeichneDiePositionenBeiDenenEineNeueLaufendeNummerErmitteltWerdenSoll();
            _AktualisiereDruckVorgaben();
            IList<IBuchung> buchungsListe = _BuchungsErsteller.Buchungen;
            int buchungsAnzahlGsamt = buchungsListe.Count();
            FehlerObjekt fehler = new FehlerObjekt();
            int buchungsAnzahlBisher = 0;
            int anzahlBuchungen;
            do
            {
                // The work is split into batches of at most _MinDispoBuchungen. For example, 23
                // bookings give batches of 10, 10 and 3, each in its own transaction.
                anzahlBuchungen = Math.Min(_MinDispoBuchungen, buchungsAnzahlGsamt - buchungsAnzahlBisher);
                var teilliste = buchungsListe.Skip(buchungsAnzahlBisher).Take(anzahlBuchungen).ToList();
                // Errors of all batches are collected, and a failing batch does not stop the later
                // ones.
                fehler.AddRange(_DbSession().FuehreInTransaktionAus(dbZugriff => _BucheDisposInTransaktion(dbZugriff, teilliste)));
                buchungsAnzahlBisher += anzahlBuchungen;
            } while (buchungsAnzahlBisher < buchungsAnzahlGsamt);
            return fehler;
        }

        private bool _SindBuchungslisteGueltig()
        {
            return (_BuchungsErsteller.Buchungen != null) && _BuchungsErsteller.Buchungen.Any();
        }

        private FehlerObjekt _BucheDisposInTransaktion(IDbZugriff dbZugriff, IList<IBuchung> buchungen)
        {
            _DispoImplementation.InitialisiereDispoImplementation(dbZugriff);
            // The EK assignments are added before the batch is booked; a failure there means the
            // batch is not booked.
            FehlerObjekt fehler = _TrageEkZuordnungenInNeuenDispoPlusBuchugenEin(dbZugriff);
            if (fehler.HatFehler())
            {
                return fehler;
            }
            return _DispoImplementation.Buche(buchungen);
        }

        private FehlerObjekt _TrageEkZuordnungenInNeuenDispoPlusBuchugenEin(IDbZugriff dbZugriff)
        {
            // Outside the extended model there is nothing to assign.
            if (_RabattModell != _RabattModellErweitert)
            {
                return new FehlerObjekt();
            }
            _DispoPlusEkZuordnungErmittler.Initialisiere(dbZugriff);
            // This step reads the complete booking list, not the current batch, and keeps only
            // objects whose type is exactly BuchungDispoPlus.
            var buchungen = _BuchungsErsteller.Buchungen.Where(b => b.GetType() == typeof(BuchungDispoPlus)).Cast<BuchungDispoPlus>().ToList();
            // LfdNr <= 0 picks the bookings that were set to -1 before batching, as well as any
            // that carry negative numbers.
            List<BuchungDispoPlus> neueBuchungen = buchungen.Where(b => b.LfdNr <= 0).ToList();
            return _DispoPlusEkZuordnungErmittler.TrageEkZuordnungenEin(_ServerParameter, neueBuchungen);
        }

        private void _KennzeichneDiePositionenBeiDenenEineNeueLaufendeNummerErmitteltWerdenSoll()
        {
            foreach(IBuchung iBuchung in _BuchungsErsteller.Buchungen)
            {
                // The as-cast here also matches types derived from BuchungDispoPlus, unlike the
                // exact-type filter in _TrageEkZuordnungenInNeuenDispoPlusBuchugenEin.
                BuchungDispoPlus buchung = iBuchung as BuchungDispoPlus;
                if (buchung != null && buchung.LfdNr == 0)
                {
                    // Only bookings with running number 0 are set to -1; bookings with an existing
                    // number keep it.
                    buchung.LfdNr = -1;
                }
            }
        }

        private FehlerObjekt _ProtokolliereOrderChange(IDbZugriff dbZugriff, Ordk ordk)
        {
            // The order data is read again inside this transaction, so the protocol sees the order
            // as it is after the bookings.
            FehlerObjekt fehler = _ErmittleAuftragsDaten(dbZugriff, ordk);
            if (fehler.HatFehler())
            {
                return fehler;
            }
            _OrderChangeProtokollierer.InitialisiereOrderChangeProtokollierer(dbZugriff);
            return
                _OrderChangeProtokollierer.ProtokolliereBuchung(_ServerParameter, _BuchungsErsteller.Buchungen, ordk,
                                                                _AuftragsErmittler.Auftrag);
        }

    }
}
