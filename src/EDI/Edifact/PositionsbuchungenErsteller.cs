/*
 * Turns a set of order positions (Ordp) for one order header into dispo bookings and collects them
 * in Buchungen. ErstelleBuchungen checks and stores the inputs in instance fields, rejects
 * positions without keys, then runs the build inside a database transaction. The build resolves
 * the branch, groups positions by KeyAgru and then by KeyAaus, delivery date and catalogue number.
 * Positions without a PosRef are expanded through their assortment into one position per size; the
 * others are gathered into one free booking. Each group is passed through two distributors, then
 * running numbers, EK prices, EK conditions and the Bpla data are updated in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung;
using Implementationen.EDI.Edifact.Verarbeitung;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Holds per-call state in fields, so one instance runs one ErstelleBuchungen call at a time
    /// and the helpers rely on _PruefeParameter having set those fields first.
    /// </summary>
    public class PositionsbuchungenErsteller : IPositionsbuchungenErsteller
    {
        /// <summary>
        /// Value of the rabattModell argument for which
        /// _AktualisiereEkKonditionenFuerDisposOhneLaufendeNummer does its work; any other value
        /// skips it.
        /// </summary>
        private const byte _RabattModellErweitert = 2;
        /// <summary>
        /// Static, so each constructor call replaces the factory for every instance, and _DbSession
        /// uses whichever factory was set last.
        /// </summary>
        private static IDbSessionFactory _DbSessionFactory;
        private readonly IPreisVerteilerFuerSortiment<Afsg> _PreisVerteilerFuerSortiment;
        private readonly IBuchungDispoPlusPositionErsteller _BuchungDispoPlusPositionErsteller;
        private readonly IFilialErmittler _FilialErmittler;
        private readonly IPositionsbuchungenVerteiler _PositionsbuchungenVerteiler;
        private readonly IDispoPlusBuchungenVerteiler _DispoPlusBuchungenVerteiler;
        private readonly ILaufendeNummerErmittlerAuftrag _LaufendeNummerErmittlerAuftrag;
        private readonly ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht.IBplaAktualisierer _BplaAktualisierer;
        private readonly IOrdRspEkPreiseKorrektur _OrdRspEkPreiseKorrektur;
        private readonly IDisposEkKonditionenAktualisierer _DisposEkKonditionenAktualisierer;
        /// <summary>
        /// Inputs of the current call, all assigned together by _PruefeParameter;
        /// _Lieferanteneinstellungen may be null.
        /// </summary>
        private ServerParameter _ServerParameter;
        private Ordk _Kopf;
        private IList<Ordp> _Positionen;
        private IList<Bestellkonditionen> _Konditionen;
        private Auftragsdaten _Auftragsdaten;
        private Lein _Lieferanteneinstellungen;
        private byte _RabattModell;

        /// <summary>
        /// Wires the default concrete collaborators into the main constructor.
        /// </summary>
        public PositionsbuchungenErsteller() : this(
            new DbSessionFactory(),
            new FilialErmittler(),
            new PreisVerteilerFuerSortiment<Afsg>(),
            new Edifact.OrdRspImport.Verarbeitung.PositionsbuchungenVerteiler(),
            new Edifact.Verarbeitung.DispoPlusBuchungenVerteiler(),
            new BuchungDispoPlusPositionErsteller(),
            new LaufendeNummerErmittlerAuftrag(),
            new ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht.BplaAktualisierer(),
            new OrdRspEkPreiseKorrektur(),
            new DisposEkKonditionenAktualisierer())
        {
        }

        /// <summary>
        /// Reads the static factory when invoked, not when the instance is built.
        /// </summary>
        private readonly Func<IDbSession> _DbSession = () => _DbSessionFactory.CreateSession();
        /// <summary>
        /// Clock used only when a position has no delivery date; subclasses can replace it.
        /// </summary>
        protected Func<DateTime> _AktuellesDatum = () => DateTime.Now;

        public PositionsbuchungenErsteller(
            IDbSessionFactory factory,
            IFilialErmittler filialErmittler,
            IPreisVerteilerFuerSortiment<Afsg> preisVerteilerFuerSortiment,
            IPositionsbuchungenVerteiler positionsbuchungenVerteiler,
            IDispoPlusBuchungenVerteiler dispoPlusBuchungenVerteiler,
            IBuchungDispoPlusPositionErsteller buchungDispoPlusPositionErsteller,
            ILaufendeNummerErmittlerAuftrag laufendeNummerErmittler,
            ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht.IBplaAktualisierer bplaAktualisierer,
            IOrdRspEkPreiseKorrektur ordRspEkPreiseKorrektur,
            IDisposEkKonditionenAktualisierer disposEkKonditionenAktualisierer)
        {
            _DbSessionFactory = factory;
            _FilialErmittler = filialErmittler;
            _PreisVerteilerFuerSortiment = preisVerteilerFuerSortiment;
            _PositionsbuchungenVerteiler = positionsbuchungenVerteiler;
            _DispoPlusBuchungenVerteiler = dispoPlusBuchungenVerteiler;
            _BuchungDispoPlusPositionErsteller = buchungDispoPlusPositionErsteller;
            _LaufendeNummerErmittlerAuftrag = laufendeNummerErmittler;
            _BplaAktualisierer = bplaAktualisierer;
            _OrdRspEkPreiseKorrektur = ordRspEkPreiseKorrektur;
            _DisposEkKonditionenAktualisierer = disposEkKonditionenAktualisierer;
        }

        /// <summary>
        /// Replaced by a new empty list on each run that passes branch resolution, so it holds only
        /// the latest run's bookings.
        /// </summary>
        public IList<IBuchung> Buchungen { get; set; }

        /// <summary>
        /// The key check runs before any session is opened, so positions with missing keys return
        /// errors without touching the database; null required arguments throw instead of returning
        /// an error.
        /// </summary>
        public FehlerObjekt ErstelleBuchungen(ServerParameter parameter, Ordk kopf, IList<Ordp> positionen,
            IList<Bestellkonditionen> konditionen, Auftragsdaten auftragsdaten, Lein lieferantenEinstellungen, byte rabattModell)
        {
            _PruefeParameter(parameter, kopf, positionen, konditionen, auftragsdaten, lieferantenEinstellungen, rabattModell);

            FehlerObjekt fehlerObjekt = _PruefeObDieSchluesselInDenPositionenEingetragenSind();

            if (fehlerObjekt.HatFehler()) return fehlerObjekt;

            // The whole build runs with the one IDbZugriff handed out by FuehreInTransaktionAus,
            // which is the same access given to the collaborators.
            return _DbSession().FuehreInTransaktionAus(dbZugriff => _ErstelleBuchungen(dbZugriff));
        }

        protected FehlerObjekt _ErstelleBuchungen(IDbZugriff dbZugriff)
        {
            // The collaborators must receive the current database access before any of them is
            // used in this run.
            _InitialisierePositionsbuchungenErsteller(dbZugriff);

            FehlerObjekt fehlerObjekt = _ErmittleFiliale();

            if (fehlerObjekt.HatFehler()) return fehlerObjekt;

            Buchungen = new List<IBuchung>();

            // With no positions or no conditions the result carries no error and Buchungen stays
            // empty.
            if (!_PositionenOderKonditionenSindLeer()) return _ErstelleBuchungen();

            return new FehlerObjekt();
        }

        private void _InitialisierePositionsbuchungenErsteller(IDbZugriff dbZugriff)
        {
            _FilialErmittler.InitialisiereDbZugriff(dbZugriff);
            _PositionsbuchungenVerteiler.InitialisiereDbZugriff(dbZugriff);
            _BplaAktualisierer.InitialisiereDbZugriff(dbZugriff);
            _DisposEkKonditionenAktualisierer.InitialisiereDbZugriff(dbZugriff);
        }

        private FehlerObjekt _ErmittleFiliale()
        {
            // Lieferort stays null when no supplier settings were passed.
            int? lieferort = null;

            if (_Lieferanteneinstellungen != null) lieferort = _Lieferanteneinstellungen.lein_lieferort;

            // On success the resolver's KeyFili is what every created position later uses as its
            // branch and delivery branch.
            if (_FilialErmittler.ErmittleFiliale(_ServerParameter, _Kopf.ordk_gln_lieferort, _Kopf.ordk_gln_warenempfaenger, lieferort))
            {
                return new FehlerObjekt();
            }

            return new FehlerObjekt(string.Format("Für Ordk-Key {0} konnte keine eindeutige Filiale ermittelt werden für (ordk_gln_lieferort, ordk_gln_warenempfaenger): {1}, {2}", _Kopf.ordk_key_ordk.ToString(CultureInfo.InvariantCulture), _Kopf.ordk_gln_lieferort, _Kopf.ordk_gln_warenempfaenger));
        }

        private FehlerObjekt _ErstelleBuchungen()
        {
            FehlerObjekt fehlerObjekt = new FehlerObjekt();

            // Every failure below, including errors turned into exceptions by the group loop and a
            // missing assortment, is logged and returned as a message; Buchungen may then hold the
            // groups finished before the failure.
            try
            {
                _ErstelleBuchungenGruppiertNachAuftraegen();

                // Without bookings the numbering, EK and Bpla steps are skipped and no error is
                // reported.
                if (!Buchungen.Any()) return new FehlerObjekt();

                // Order matters: running numbers are assigned first, so the EK condition update
                // that follows only sees bookings still left at number 0.
                _TrageLfdNrEinUndPasseEkPreiseAn();
                _AktualisiereEkKonditionenFuerDisposOhneLaufendeNummer();
                fehlerObjekt.AddRange(_AktualisiereBpla());
            }
            catch (Exception exc)
            {
                ElvoNex.LogSchreiber.SchreibeException(exc, _ServerParameter.UserId, "IPOS");
                fehlerObjekt.Add(exc.Message);
            }

            return fehlerObjekt;
        }

        private FehlerObjekt _AktualisiereBpla() => _BplaAktualisierer.Aktualisiere(_ServerParameter, Buchungen, _Auftragsdaten.LieferantenAuftragsNr);

        private void _AktualisiereEkKonditionenFuerDisposOhneLaufendeNummer()
        {
            if (_RabattModell != _RabattModellErweitert)
            {
                return;
            }

            // Cast throws for any booking that is not a BuchungDispoPlus; the exception is caught
            // and reported by _ErstelleBuchungen.
            List<BuchungDispoPlus> buchungDispos = Buchungen.Cast<BuchungDispoPlus>().Where(b => b.LfdNr == 0).ToList();

            _DisposEkKonditionenAktualisierer.Aktualisiere(_ServerParameter, _Auftragsdaten.Kopf, buchungDispos, _Konditionen);
        }

        private void _TrageLfdNrEinUndPasseEkPreiseAn()
        {
            // A separate list object goes to the number lookup while Buchungen is enumerated; it
            // holds the same booking objects, so numbers set earlier in the loop are visible to
            // later lookups.
            IList<IBuchung> buchungen = new List<IBuchung>(Buchungen);

            foreach (IBuchung buchung in Buchungen)
            {
                IBuchungDispoPlus ausgangsBuchung = buchung as IBuchungDispoPlus;

                // For bookings that are not IBuchungDispoPlus the null-conditional yields null,
                // which never equals 0, so they are skipped.
                if (ausgangsBuchung?.LfdNr == 0) _TrageLfdNrEinUndPasseEkPreiseAnFuer(buchungen, ausgangsBuchung);
            }
        }

        private void _TrageLfdNrEinUndPasseEkPreiseAnFuer(IList<IBuchung> buchungen, IBuchungDispoPlus ausgangsBuchung)
        {
            ausgangsBuchung.LfdNr = _LaufendeNummerErmittlerAuftrag.ErmittleLaufendeNummer(buchungen, ausgangsBuchung, _Auftragsdaten);

            // EK prices are corrected only when a positive number was found; a result of 0 leaves
            // the booking for the EK condition update.
            if (ausgangsBuchung.LfdNr > 0)
            {
                _OrdRspEkPreiseKorrektur.PasseEkPreiseAnFuer(_ServerParameter, ausgangsBuchung, _Auftragsdaten, _Lieferanteneinstellungen);
            }
        }

        protected virtual void _ErstelleBuchungenGruppiertNachAuftraegen()
        {
            // The status filter only decides which groups are processed; inside a chosen group the
            // later steps take positions of any status.
            List<int?> keyAgrus = _Positionen.Where(x => x.ordp_status < 9).Select(x => x.KeyAgru).Distinct().ToList();

            // Null group keys are dropped before the foreach converts each remaining value to int.
            foreach (int keyAgru in keyAgrus.Where(a => a != null))
            {
                IList<IBuchungDispoPlus> auftragsBuchungen = new List<IBuchungDispoPlus>();
                var auftragsschluessel = _ErmittleListeMitAuftragsschluesselnFuer(keyAgru);

                foreach (Auftragsschluessel schluessel in auftragsschluessel)
                {
                    auftragsBuchungen.AddRange(_ErzeugeNeueBuchungenFuer(schluessel));
                }

                // Each group is distributed separately; an error aborts this and all later groups
                // through the exception.
                FehlerObjekt fehlerObjekt = _PositionsbuchungenVerteiler.VerteileBuchungen(_ServerParameter, auftragsBuchungen, _Auftragsdaten, _Lieferanteneinstellungen);

                if (fehlerObjekt.HatFehler()) throw new Exception(fehlerObjekt.ToString());

                // The second distributor works on the first distributor's Buchungen property as
                // left by the VerteileBuchungen call just above.
                Buchungen.AddRange(_DispoPlusBuchungenVerteiler.Verteile(_PositionsbuchungenVerteiler.Buchungen));
            }
        }

        private IEnumerable<IBuchungDispoPlus> _ErzeugeNeueBuchungenFuer(Auftragsschluessel schluessel)
        {
            var auftragspositionen = _Positionen.Where(x => _PositionGehoertZumAuftrag(schluessel, x)).ToList();

            // A key with no matching positions contributes no bookings.
            if (!auftragspositionen.Any()) return new List<IBuchungDispoPlus>();

            return _ErstelleBuchungenFuer(auftragspositionen);
        }

        private IEnumerable<IBuchungDispoPlus> _ErstelleBuchungenFuer(List<Ordp> auftragspositionen)
        {
            IList<IBuchungDispoPlus> buchungen = new List<IBuchungDispoPlus>();

            // Assortment positions are built first, then the free positions are appended as one
            // extra booking.
            _ErstelleBuchungenFuerAuftraegeMitSortiment(auftragspositionen, buchungen);
            _ErstelleBuchungenFuerAuftraegeFreieEinteilung(auftragspositionen, buchungen);

            return buchungen;
        }

        private IEnumerable<Auftragsschluessel> _ErmittleListeMitAuftragsschluesselnFuer(int key)
        {
            // Distinct relies on Auftragsschluessel's equality; a missing delivery date is keyed
            // as DateTime.MinValue, and keys are ordered by catalogue number, then date.
            return _Positionen.Where(p => p.KeyAgru == key).Select(x =>
                new Auftragsschluessel
                {
                    KeyAgru = x.KeyAgru,
                    KeyAaus = x.KeyAaus,
                    Liefertermin = (x.ordp_liefertermin ?? DateTime.MinValue).Date,
                    Katalognummer = x.ordp_katalognr
                }).Distinct().OrderBy(p => p.KeyAgru).ThenBy(p => p.Katalognummer).ThenBy(p => p.Liefertermin);
        }

        /// <summary>
        /// Compares delivery dates by day only, with missing dates on either side treated as
        /// DateTime.MinValue, so a null date matches another null date.
        /// </summary>
        private bool _PositionGehoertZumAuftrag(Auftragsschluessel auftrag, Ordp x) => (x.KeyAgru == auftrag.KeyAgru) && (x.KeyAaus == auftrag.KeyAaus) && (x.ordp_liefertermin ?? DateTime.MinValue).Date == (auftrag.Liefertermin ?? DateTime.MinValue).Date && x.ordp_katalognr == auftrag.Katalognummer;

        private void _ErstelleBuchungenFuerAuftraegeMitSortiment(IEnumerable<Ordp> auftragspositionen, IList<IBuchungDispoPlus> buchungen)
        {
            // PosRef 0 marks an assortment position; null cannot reach here because the key check
            // rejects it.
            IEnumerable<Ordp> positionsbuchungen = auftragspositionen.Where(x => x.PosRef == null || x.PosRef == 0);

            foreach (Ordp auftragSortiment in positionsbuchungen)
            {
                _ErzeugeNeueOderAktualisiereVorhandeneBuchung(buchungen, auftragSortiment);
            }
        }

        private void _ErzeugeNeueOderAktualisiereVorhandeneBuchung(IList<IBuchungDispoPlus> buchungen, Ordp auftragSortiment)
        {
            // Positions with the same EAN and delivery day are merged into one booking of this key
            // instead of creating a second one.
            IBuchungDispoPlus buchung = _SucheNachEinerBuchungMitGleichemSortimentUndLiefertermin(buchungen, auftragSortiment);

            if (buchung != null)
            {
                // Example: a first position with ordp_menge 2 creates size positions with FsAnzahl
                // 2; a matching second position with 3 raises FsAnzahl to 5 and each Menge by
                // FsMenge times 3.
                _ErhoeheDieFsAnzahlUndMenge(buchung, auftragSortiment);
            }
            else
            {
                _NeueBuchung(buchungen, auftragSortiment);
            }
        }

        private void _ErstelleBuchungenFuerAuftraegeFreieEinteilung(IEnumerable<Ordp> auftragspositionen, IList<IBuchungDispoPlus> buchungen)
        {
            // All free positions of the key end up in one booking, whatever their EAN.
            List<Ordp> positionen = auftragspositionen.Where(x => x.PosRef != null && x.PosRef != 0).ToList();

            if (!positionen.Any()) return;

            // Header fields of the free booking come from the first free position only.
            Ordp pos = positionen.First();
            BuchungDispoPlus buchung = _ErstelleNeueBuchung(pos);
            buchung.Positionen = _ErstelleDispoPlusBuchungspositionen(positionen);
            buchungen.Add(buchung);
        }

        private IBuchungDispoPlus _SucheNachEinerBuchungMitGleichemSortimentUndLiefertermin(IEnumerable<IBuchungDispoPlus> buchungen, Ordp auftragSortiment)
            => buchungen.FirstOrDefault(x => x.FsEan == auftragSortiment.ordp_ean && x.Liefertermin.Date == (auftragSortiment.ordp_liefertermin ?? DateTime.MinValue).Date);

        private void _NeueBuchung(IList<IBuchungDispoPlus> buchungen, Ordp auftragSortiment)
        {
            BuchungDispoPlus buchung = _ErstelleNeueBuchung(auftragSortiment);
            _ErstelleDispoPlusBuchungenFuerSortiment(buchung.Positionen, auftragSortiment);
            buchungen.Add(buchung);
        }

        private void _ErhoeheDieFsAnzahlUndMenge(IBuchungDispoPlus buchung, Ordp auftragSortiment)
        {
            foreach (BuchungDispoPlusPosition position in buchung.Positionen)
            {
                _PasseFsAnzahlUndMengeAn(auftragSortiment, position);
            }
        }

        private void _PasseFsAnzahlUndMengeAn(Ordp auftragSortiment, BuchungDispoPlusPosition position)
        {
            position.FsAnzahl += auftragSortiment.ordp_menge;
            // Example: FsMenge 4, existing Menge 8, ordp_menge 3 gives 8 + 4 * 3 = 20.
            position.Menge += position.FsMenge * auftragSortiment.ordp_menge;
        }

        /// <summary>
        /// Missing group, selection or order numbers become 0, and a missing delivery date becomes
        /// the current time.
        /// </summary>
        private BuchungDispoPlus _ErstelleNeueBuchung(Ordp auftragsdaten)
        {
            var buchung = new BuchungDispoPlus
            {
                Parameter = _ServerParameter,
                KeyAgru = _WandleInInt(auftragsdaten.KeyAgru),
                KeyAaus = _WandleInByte(auftragsdaten.KeyAaus),
                Liefertermin = _ErmittleLiefertermin(auftragsdaten),
                Waehrung = auftragsdaten.ordp_ek_waer,
                Bestellnummer = _WandleInInt(_Kopf.ordk_bestnr),
                Katalognummer = auftragsdaten.ordp_katalognr,
                Warengruppe = auftragsdaten.Warengruppe,
                Positionen = new List<BuchungDispoPlusPosition>()
            };

            return buchung;
        }

        private IList<BuchungDispoPlusPosition> _ErstelleDispoPlusBuchungspositionen(IList<Ordp> positionen)
        {
            var buchungsPositionen = new List<BuchungDispoPlusPosition>();

            foreach (Ordp ordp in positionen)
            {
                // Positions with the same PosRef and branch are summed; since KeyFili is fixed for
                // the run, this merges by PosRef, e.g. PosRef 3 with amounts 2 and 5 gives one
                // position with Menge 7 and the prices of the first.
                var buchung = buchungsPositionen.FirstOrDefault(o => o.PosRef == ordp.PosRef && o.KeyFili == _FilialErmittler.KeyFili);
                if (buchung != null) buchung.Menge += ordp.ordp_menge;
                else buchungsPositionen.Add(_ErstelleDispoPlusBuchungsposition(ordp));
            }

            return buchungsPositionen;
        }

        private void _ErstelleDispoPlusBuchungenFuerSortiment(ICollection<BuchungDispoPlusPosition> buchungen, Ordp pos)
        {
            // No matching assortment is a hard failure: it is logged with EAN and keys, then
            // thrown and reported by _ErstelleBuchungen.
            ArtikelSortiment sortiment = _ErmittleSortiment(pos);

            if (sortiment == null)
            {
                ElvoNex.LogSchreiber.SchreibeLogEintrag(ElvoNex.LogLevel.Fehler, _ErstelleEanAusOrdpFehlermeldung(pos), _ServerParameter.UserId, "PositionsbuchungenErsteller");
                throw new Exception("Sortiment nicht gefunden bei PositionsbuchungenErsteller");
            }

            // The position's net and gross EK are split over the assortment's sizes, keyed by
            // afsg_pos_ref; a size missing from either result makes the indexer below throw.
            Dictionary<int, decimal> ekNettoPreise = _PreisVerteilerFuerSortiment.BerechneEinzelPreise(pos.EkNettoInHauswaehrung, sortiment.Kopf.afsk_menge, sortiment.Positionen);
            Dictionary<int, decimal> ekBruttoPreise = _PreisVerteilerFuerSortiment.BerechneEinzelPreise(pos.EkBruttoInHauswaehrung, sortiment.Kopf.afsk_menge, sortiment.Positionen);

            Bestellkonditionen kondition = _ErmittleKondition(pos);

            foreach (var tupel in sortiment.Positionen)
            {
                // One booking position per size of the assortment, all carrying the ordered
                // assortment count and the position's status.
                BuchungDispoPlusPosition buchung = _ErstellePositionFuerSortiment(pos.ordp_menge, kondition, sortiment.Kopf, tupel, ekNettoPreise[tupel.afsg_pos_ref], ekBruttoPreise[tupel.afsg_pos_ref], pos.ordp_status);
                buchungen.Add(buchung);
            }
        }

        private string _ErstelleEanAusOrdpFehlermeldung(Ordp pos)
            => string.Format("Sortiment nicht gefunden für Ean: {0} in KeyOrdk: {1} und KeyOrdp: {2} bei ErstelleDispoPlusBuchungenFuerSortiment", pos.ordp_ean, pos.ordp_key_ordk, pos.ordp_key_ordp);

        private BuchungDispoPlusPosition _ErstellePositionFuerSortiment(int fsAnzahl, Bestellkonditionen kondition, Afsk afsk, Afsg afsg, decimal ekNetto, decimal ekBrutto, byte ordpStatus)
        {
            // Menge is the assortment count times the size quantity, e.g. 3 assortments with
            // afsg_menge 2 give 6.
            var positionsDaten = new BuchnungsPositionsDaten
            {
                Preise = _ErmittlePreiseFuer(kondition, afsg.afsg_pos_ref),
                KeyFili = _FilialErmittler.KeyFili,
                KeyFiliLieferung = _FilialErmittler.KeyFili,
                Menge = fsAnzahl * afsg.afsg_menge,
                PosRef = afsg.afsg_pos_ref,
                EkNetto = ekNetto,
                EkBrutto = ekBrutto,
                OrdpStatus = ordpStatus
            };

            return _ErgaenzePositionUmSortimentsinfo(fsAnzahl, afsk, afsg, positionsDaten);
        }

        private BuchungDispoPlusPosition _ErgaenzePositionUmSortimentsinfo(int fsAnzahl, Afsk afsk, Afsg afsg, BuchnungsPositionsDaten positionsDaten)
        {
            var position = _BuchungDispoPlusPositionErsteller.ErstelleFuer(positionsDaten);
            // FsName and FsBez both get the assortment number as invariant text; FsEan gets the
            // assortment EAN.
            position.FsName = afsk.afsk_sortiment.ToString(CultureInfo.InvariantCulture);
            position.FsAnzahl = fsAnzahl;
            position.FsMenge = afsg.afsg_menge;
            position.FsBez = afsk.afsk_sortiment.ToString(CultureInfo.InvariantCulture);
            position.FsEan = afsk.afsk_eannr;
            return position;
        }

        private PreisPosition _ErmittlePreiseFuer(Bestellkonditionen kondition, byte? posRef)
        {
            // Without conditions or an article price for the size, empty EK and VK price records
            // are used rather than failing.
            if (kondition == null || kondition.Artikelpreise == null)
            {
                PreisPosition preisPosition = new PreisPosition
                {
                    Ek = new Arek(),
                    Vk = new Arvk()
                };
                return preisPosition;
            }

            // A lookup that finds no article price for this branch and size also falls back to
            // empty price records.
            return kondition.Artikelpreise.ErmittleArtikelpreisFuer(_FilialErmittler.KeyFili, _WandleInByte(posRef))
                   ?? new PreisPosition { Ek = new Arek(), Vk = new Arvk() };
        }

        /// <summary>
        /// First condition matching both KeyAgru and KeyAaus; null when none does, which leads to
        /// empty prices.
        /// </summary>
        private Bestellkonditionen _ErmittleKondition(Ordp pos)
            => _Konditionen.FirstOrDefault(x => x.KeyAgru == pos.KeyAgru && x.KeyAaus == pos.KeyAaus);

        private ArtikelSortiment _ErmittleSortiment(Ordp pos)
        {
            // Unlike the price lookup, only KeyAgru must match; conditions are searched in list
            // order and the first assortment with the position's EAN wins.
            List<Bestellkonditionen> konditionen = _Konditionen.Where(y => (y.KeyAgru == pos.KeyAgru)).ToList();

            if (!konditionen.Any()) return null;

            foreach (Bestellkonditionen buchungsKondition in konditionen)
            {
                if (buchungsKondition.Sortimente == null) continue;

                ArtikelSortiment besteSortiment = buchungsKondition.Sortimente.FirstOrDefault(x => x.Kopf.afsk_eannr == pos.ordp_ean);

                if (besteSortiment != null)
                {
                    return besteSortiment;
                }
            }

            return null;
        }

        private BuchungDispoPlusPosition _ErstelleDispoPlusBuchungsposition(Ordp ordp)
        {
            var positionsDaten = new BuchnungsPositionsDaten
            {
                Preise = _ErmittlePreise(ordp),
                KeyFili = _FilialErmittler.KeyFili,
                KeyFiliLieferung = _FilialErmittler.KeyFili,
                Menge = ordp.ordp_menge,
                PosRef = _WandleInByte(ordp.PosRef),
                EkNetto = ordp.EkNettoInHauswaehrung,
                EkBrutto = ordp.EkBruttoInHauswaehrung,
                OrdpStatus = ordp.ordp_status
            };

            return _BuchungDispoPlusPositionErsteller.ErstelleFuer(positionsDaten);
        }

        /// <summary>
        /// The fallback is the full current time, while grouping treats the same missing date as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _ErmittleLiefertermin(Ordp pos)
        {
            if (pos.ordp_liefertermin != null)
            {
                return pos.ordp_liefertermin.Value;
            }

            return _AktuellesDatum();
        }

        /// <summary>
        /// Null becomes 0.
        /// </summary>
        private int _WandleInInt(int? wert)
        {
            if (wert == null)
            {
                return 0;
            }

            return wert.Value;
        }

        /// <summary>
        /// Null becomes 0.
        /// </summary>
        private byte _WandleInByte(byte? wert)
        {
            if (wert == null)
            {
                return 0;
            }

            return wert.Value;
        }

        private PreisPosition _ErmittlePreise(Ordp pos)
        {
            // Same condition choice as _ErmittleKondition, applied to a free position's own
            // PosRef.
            Bestellkonditionen kondition = _Konditionen.FirstOrDefault(x => x.KeyAgru == pos.KeyAgru && x.KeyAaus == pos.KeyAaus);
            return _ErmittlePreiseFuer(kondition, pos.PosRef);
        }

        /// <summary>
        /// Either list being empty ends the run with no bookings and no error.
        /// </summary>
        private bool _PositionenOderKonditionenSindLeer() => ((_Positionen.Count == 0) || (_Konditionen.Count == 0));

        /// <summary>
        /// lieferantenEinstellungen and rabattModell are not checked; null settings are allowed and
        /// handled where they are read.
        /// </summary>
        private void _PruefeParameter(ServerParameter parameter, Ordk kopf, IList<Ordp> positionen, IList<Bestellkonditionen> konditionen, Auftragsdaten auftragsdaten, Lein lieferantenEinstellungen, byte rabattModell)
        {
            if (parameter == null) throw new ArgumentNullException("parameter");

            if (kopf == null) throw new ArgumentNullException("kopf");

            if (positionen == null) throw new ArgumentNullException("positionen");

            if (konditionen == null) throw new ArgumentNullException("konditionen");

            if (auftragsdaten == null) throw new ArgumentNullException("auftragsdaten");

            // Fields are assigned only after every check passed, so a throwing call leaves the
            // previous call's state in place.
            _ServerParameter = parameter;
            _Kopf = kopf;
            _Positionen = positionen;
            _Konditionen = konditionen;
            _Auftragsdaten = auftragsdaten;
            _Lieferanteneinstellungen = lieferantenEinstellungen;
            _RabattModell = rabattModell;
        }

        private FehlerObjekt _PruefeObDieSchluesselInDenPositionenEingetragenSind()
        {
            FehlerObjekt fehlerObjekt = new FehlerObjekt();

            foreach (Ordp pos in _Positionen)
            {
                // Each position of any status is checked, and one message is added per position
                // missing any of the three keys, so all offending positions are reported together.
                if (pos.KeyAgru == null || pos.KeyAaus == null || pos.PosRef == null)
                    fehlerObjekt.Add(string.Format("Die Auftragsdaten für Kopf: {0} und Position: {1} wurden nicht gefunden.", _Kopf.ordk_key_ordk, pos.ordp_key_ordp));
            }
            return fehlerObjekt;
        }
    }
}
