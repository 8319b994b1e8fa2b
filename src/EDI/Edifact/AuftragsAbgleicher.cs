/*
 * Reconciles an incoming order with its stored bookings in three steps. The delivery-date update
 * runs first, then the disposition-price update, each in its own transaction on a freshly created
 * session. The booking reconciler then runs outside any transaction. If a step reports an error,
 * that error is logged and returned and the later steps are skipped. On success, DispoPlus
 * positions already booked are pruned from the reconciler's bookings, and Buchungen is pointed at
 * that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Backend;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Artikelverwaltung;
using ElvoNex.Implementationen.Edifact.Import;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using Implementationen.EDI;

namespace Implementationen.EDI.Edifact
{
    public class AuftragsAbgleicher : IAuftragsAbgleicher
    {
        private readonly ILieferterminAktualisierer _LieferterminAktualisierer;
        private readonly IDispoPreisAktualisierer _DispoPreisAktualisierer;
        private readonly IBuchungsAbgleicher _BuchungsAbgleicher;
        private static IDbSessionFactory _DbSessionFactory;
        /// <summary>
        /// Each call opens a new session from the factory, so the two updates in GleicheAb run in
        /// separate transactions.
        /// </summary>
        private readonly Func<IDbSession> _DbSession = () => _DbSessionFactory.CreateSession();

        /// <summary>
        /// Result of the last GleicheAb: the reconciler's pruned bookings on success, or an empty
        /// list when any step failed.
        /// </summary>
        public IList<IBuchung> Buchungen { get; set; } 

        public AuftragsAbgleicher()
            : this(new DbSessionFactory(), new LieferterminAktualisierer(), new DispoPreisAktualisierer(),
                new BuchungsAbgleicher()) { }

        public AuftragsAbgleicher(IDbSessionFactory factory, ILieferterminAktualisierer lieferterminAktualisierer,
            IDispoPreisAktualisierer dispoPreisAktualisierer, IBuchungsAbgleicher buchungsAbgleicher)
        {
            _DbSessionFactory = factory;
            _LieferterminAktualisierer = lieferterminAktualisierer;
            _DispoPreisAktualisierer = dispoPreisAktualisierer;
            _BuchungsAbgleicher = buchungsAbgleicher;
        }

        public void Initialisiere(IDbZugriff dbZugriff)
        {
            _LieferterminAktualisierer.InitialisiereLieferterminAktualisierer(dbZugriff);
            _DispoPreisAktualisierer.InitialisiereDispoPreisAktualisierer(dbZugriff);
        }

        public FehlerObjekt GleicheAb(ServerParameter parameter, Auftragsdaten auftragsdaten, Ordk kopf, IList<IBuchung> buchungen,
            bool storniereKeineDispos)
        {
            // Reset first so that an early error return leaves an empty list rather than the
            // bookings of a previous call.
            Buchungen = new List<IBuchung>();
            
            FehlerObjekt ergebnis = _DbSession().FuehreInTransaktionAus(
                dbZugriff => _AktualisiereLiefertermin(dbZugriff, parameter, auftragsdaten, kopf, buchungen));

            if (ergebnis.HatFehler())
            {
                return LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(parameter, ergebnis);
            }

            ergebnis = _DbSession().FuehreInTransaktionAus(
                dbZugriff => _AktualisiereDispoPreiseFuer(dbZugriff, parameter, auftragsdaten, kopf, buchungen));

            if (ergebnis.HatFehler())
            {
                return LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(parameter, ergebnis);
            }

            // Only the reconciler receives storniereKeineDispos; the two update steps before it
            // ignore the flag.
            ergebnis = _BuchungsAbgleicher.GleicheAb(buchungen, auftragsdaten, storniereKeineDispos);
            if (ergebnis.HatFehler())
            {
                return LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(parameter, ergebnis);
            }

            // The pruning edits the reconciler's own list in place, and the next line only assigns
            // a reference to it, so Buchungen sees the pruned result.
            _EntferneBereitsGebuchteDispoPlusPositionen();
            Buchungen = _BuchungsAbgleicher.Buchungen;
            return new FehlerObjekt();

        }

        private void _EntferneBereitsGebuchteDispoPlusPositionen()
        {
            // Positions are removed before whole bookings, so a DispoPlus booking becomes empty
            // and is dropped once all its positions are booked: with statuses 9 and 9 it goes,
            // with 9 and 3 it stays with one position.
            foreach (BuchungDispoPlus dispoPlus in _BuchungsAbgleicher.Buchungen.OfType<BuchungDispoPlus>())
            {
                _EntferneGebuchtePositionenAus(dispoPlus.Positionen);
            }
            _EntferneDispoPlusBuchungenOhnePositionen();
        }

        /// <summary>
        /// This also drops DispoPlus bookings that had no positions to begin with; other booking
        /// types are never removed.
        /// </summary>
        private void _EntferneDispoPlusBuchungenOhnePositionen()
        {
            ((List<IBuchung>)_BuchungsAbgleicher.Buchungen).RemoveAll(
                x => x is BuchungDispoPlus && !((BuchungDispoPlus)x).Positionen.Any());
        }

        // OrdpStatus 9 = gebuchten Dispoauftragspositionen
        private void _EntferneGebuchtePositionenAus(IList<BuchungDispoPlusPosition> dpPositionen)
        {
            ((List<BuchungDispoPlusPosition>)dpPositionen).RemoveAll(x => x.OrdpStatus.Equals((byte)9));
        }

        /// <summary>
        /// Re-initialises the updater with the transaction's own database access, so its work takes
        /// part in that transaction rather than in the access given to Initialisiere.
        /// </summary>
        private FehlerObjekt _AktualisiereLiefertermin(IDbZugriff dbZugriff, ServerParameter parameter,
           Auftragsdaten auftragsdaten, Ordk kopf, IList<IBuchung> buchungen)
        {
            _LieferterminAktualisierer.InitialisiereLieferterminAktualisierer(dbZugriff);
            return _LieferterminAktualisierer.AktualisiereLiefertermin(parameter, buchungen, auftragsdaten, kopf);
        }

        private FehlerObjekt _AktualisiereDispoPreiseFuer(IDbZugriff dbZugriff, ServerParameter parameter,
           Auftragsdaten auftragsdaten, Ordk kopf, IList<IBuchung> buchungen)
        {
            _DispoPreisAktualisierer.InitialisiereDispoPreisAktualisierer(dbZugriff);
            return _DispoPreisAktualisierer.AktualisiereDispoPreiseFuer(parameter, buchungen, auftragsdaten, kopf);
        }
    }
}
