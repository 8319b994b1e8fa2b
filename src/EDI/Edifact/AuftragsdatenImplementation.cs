/*
 * Loads the data of a stored order, meaning its header, positions, sizes and assortments, and
 * creates new order headers. The lookup methods build filter criteria through the two filter
 * creators and query the header service. Each reading method first calls _SetzeVorgaben, which
 * stores the server parameters, the order number, the branch key and a branch key read from an
 * option in fields. It then assembles a new Auftrag from the position, size and assortment
 * services. Those fields and Auftrag are overwritten by every reading call. Initialisiere passes
 * the database access on to every service the class calls, except the filter creators.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using Implementationen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Implementierung um alle Auftragsdaten zu ermitteln.
    /// </summary>
    /// <see cref="Auftragsdaten"/>
    public class AuftragsdatenImplementation : IAuftragsdatenService
    {
        /// <summary>
        /// Key of the option whose integer value becomes _KeyFiliUnverteilteDispo on every reading
        /// call.
        /// </summary>
        private const int _OptionKeyFiliUnverteilteDispo = 620;
        private readonly IBkopService _BkopService;
        private readonly IBparService _BparService;
        private readonly IBpagService _BpagService;
        private readonly IBafsService _BafsService;
        private readonly IOptiService _OptiService;
        private readonly IFilterErstellerFuerAuftragsErmittler _FilterErsteller;
        private readonly IAuftragsFilterErsteller _AuftragsFilterErsteller;
        private readonly ILaufendeAuftragsnummerErmittler _LaufendeAuftragsnummerErmittler;
        private ServerParameter _ServerParameter;

        /// <summary>
        /// These three fields are written only by _SetzeVorgaben and are read by the filter calls
        /// of whichever reading method called it.
        /// </summary>
        private int _BestellNr;
        private int _KeyFili;
        private int _KeyFiliUnverteilteDispo;

        /// <summary>
        /// Replaced as a whole by each LiesAuftragsdaten method; the header is the Bkop passed in,
        /// not a reloaded one.
        /// </summary>
        public Auftragsdaten Auftrag { get; private set; }

        public AuftragsdatenImplementation()
            : this(new BkopImplementation(), new BparImplementation(), new BpagImplementation(), new BafsImplementation(),
                new OptiImplementation(), new FilterErstellerFuerAuftragsErmittler(), new AuftragsFilterErsteller(),
                new LaufendeAuftragsnummerErmittler())
        {
        }

        public AuftragsdatenImplementation(
            IBkopService bkopService, IBparService bparService, IBpagService bpagService, IBafsService bafsService,
            IOptiService optiService, IFilterErstellerFuerAuftragsErmittler filterErsteller,
            IAuftragsFilterErsteller auftragsFilterErsteller, ILaufendeAuftragsnummerErmittler laufendeAuftragsnummerErmittler)
        {
            _BkopService = bkopService;
            _BparService = bparService;
            _BpagService = bpagService;
            _BafsService = bafsService;
            _OptiService = optiService;
            _FilterErsteller = filterErsteller;
            _AuftragsFilterErsteller = auftragsFilterErsteller;
            _LaufendeAuftragsnummerErmittler = laufendeAuftragsnummerErmittler;
        }

        /// <summary>
        /// Initialisiert und injiziert alle gebrauchten Implementierungen bzw deren Unterklassen
        /// </summary>
        public void Initialisiere(IDbZugriff dbZugriff)
        {
            _BkopService.InitialisiereImplementation(dbZugriff);
            _BparService.InitialisiereImplementation(dbZugriff);
            _BpagService.InitialisiereImplementation(dbZugriff);
            _BafsService.InitialisiereImplementation(dbZugriff);
            _OptiService.InitialisiereImplementation(dbZugriff);
            _LaufendeAuftragsnummerErmittler.InitialisiereImplementation(dbZugriff);
        }

        /// <summary>
        /// Ermittelt alle Auftraege die entweder uebereinstimmende LieferantenAuftragsNr
        /// oder die eingehende Auftragsnummer haben.
        /// Splitting Auftragsnummern haben eine '-' hinten dran, die aber Lieferant oft auch nicht schickt. 
        /// Darum nur erste 8 Zeichen pruefen. (Doku_ADV_EDIFACT 6.2)
        /// </summary>
        public IList<Bkop> ErmittleAuftraegeFuer(ServerParameter parameter, string auftragsnummerLieferant, string auftragsnummer, int keyLief)
        {
            // The overload with keyLief delegates filter building to _AuftragsFilterErsteller,
            // while the overload without it uses _FilterErsteller.
            IList<Filterkriterium> filterkriterien = _AuftragsFilterErsteller.Ermittle(auftragsnummerLieferant, auftragsnummer, keyLief);
            return _BkopService.HoleAlleFuerFilter(parameter, filterkriterien);
        }

        /// <summary>
        /// Ermittelt alle Auftraege die ohne der ersten Null der Lieferantenauftragsnummer
        /// oder die eingehende Auftragsnummer (ohne erster Null) passen.
        /// Lego mag noch die erste Null bei Auftragsnummer verschlucken. 
        /// (Doku_ADV_EDIFACT 6.2.2.4)
        /// </summary>
        public IList<Bkop> ErmittleAuftraegeOhneFuehrendeNullen(ServerParameter parameter, string auftragsnummerLieferant,
            string auftragsnummer, int keyLief)
        {
            IList<Filterkriterium> filterkriterien = _AuftragsFilterErsteller.ErmittleFilterFuerBkopOhneFuehrendeNullen(auftragsnummerLieferant, auftragsnummer, keyLief);
            return _BkopService.HoleAlleFuerFilter(parameter, filterkriterien);
        }

        /// <summary>
        /// Ermittelt alle Auftraege die alte und neue Auftragsnummer haben
        /// </summary>
        public IList<Bkop> ErmittleAuftraegeFuer(ServerParameter parameter, string auftragsnummer)
        {
            IList<Filterkriterium> filterkriterien = _FilterErsteller.ErstelleFilterFuerBkop(auftragsnummer);
            return _BkopService.HoleAlleFuerFilter(parameter, filterkriterien);
        }

        /// <summary>
        /// Liest vom BkopService alle dazugehoerigen Positionen, Traegereihenfolgen und Sortimentsdaten des Auftrages
        /// </summary>
        /// <param name="parameter">uebliche ServerParameter</param>
        /// <param name="bkop">der Auftragskopf fuer den Auftrag</param>
        /// <param name="keyFili">Der Filialkey Aus DFact siehe Server_Naechste_Bestellnummer</param>
        public void LiesAuftragsdaten(ServerParameter parameter, Bkop bkop, int keyFili)
        {
            // The order matters: _SetzeAuftragsdatenFuer reads the fields set here.
            _SetzeVorgaben(parameter, bkop, keyFili);
            _SetzeAuftragsdatenFuer(bkop);
        }

        private void _SetzeVorgaben(ServerParameter parameter, Bkop bkop, int keyFili)
        {
            _ServerParameter = parameter;
            _BestellNr = bkop.bkop_bestnr;
            _KeyFili = keyFili;
            // Must come after _ServerParameter is assigned, because the option is read with those
            // parameters.
            _LadeOptionFiliUnverteilteDispo();
        }

        /// <summary>
        /// Liest die Positionen ueber die Bestellnummer und die bparpag.lfd_nr. Diese hier haben nicht immer
        /// eine LiefAuAuftragsNr gesetzt siehe 6.2.2.2 der ADV EDIFACT Doku Im Link gibt es hinter der 
        /// Bestellnummer immer '-1' als Begrenzung. (weitere Positionen des gleichen Auftrages haben lfd_nr '-2', '-3'....)
        /// </summary>
        public void LiesAuftragsdatenOhneLieferantenAuftragsNr(ServerParameter parameter, Bkop bkop, string lieferantenAuftragsNr,
            int keyFili)
        {
            _SetzeVorgaben(parameter, bkop, keyFili);

            // Positions and sizes are filtered by order number, branch and the option's branch
            // key. The supplier order number is only stored here and never used as a filter.
            Auftrag = new Auftragsdaten
            {
                Kopf = bkop,
                LieferantenAuftragsNr = lieferantenAuftragsNr,
                Positionen = _BparService.HoleAlleOhneAuftragsNrLieferant(parameter, 
                    _FilterErsteller.ErstelleFilterFuerBpar(_BestellNr, _KeyFili, _KeyFiliUnverteilteDispo)),
                Groessen = _BpagService.HoleAlleOhneAuftragsNrLieferant(parameter, 
                    _FilterErsteller.ErstelleFilterFuerBpag(_BestellNr, _KeyFili, _KeyFiliUnverteilteDispo)),
                Sortimente = _BafsService.HoleAlleOhneAuftragsNrLieferant(parameter, 
                    _FilterErsteller.ErstelleFilterFuerBafs(_BestellNr)), 
                KeyFiliUnverteilteDispo = _KeyFiliUnverteilteDispo, 
                IstAuftragsSplitting = true
            };
            
            // Without this step, positions with no size row left by the branch-limited size filter
            // would stay in the order.
            _SchraenkeAuftragspositionenEin();
        }

        private void _SchraenkeAuftragspositionenEin()
        {
            // Keeps a position only if a size row has the same order number and running number.
            // For example, positions 1, 2 and 3 with sizes for 1 and 3 leave positions 1 and 3.
            Auftrag.Positionen = Auftrag.Positionen
                .Where(p => Auftrag.Groessen.Any(g => g.bpag_bestnr == p.bpar_bestnr && g.bpag_lfd_nr == p.bpar_lfd_nr))
                .ToList();
        }

        /// <summary>
        /// Liest die Positionen via NV#Auftrags#Nr. KeyFiliUnverteilteDispo schraenkt die Groessenermittlung ein,
        /// interessiert nur bei ADSs mit mehreren Filialen pro Auftrag.
        /// </summary>
        public void LiesAuftragsdatenMitLieferantenAuftragsNr(ServerParameter parameter, Bkop bkop, string lieferantenAuftragsNr,
            int keyFili)
        {
            _SetzeVorgaben(parameter, bkop, keyFili);

            // Here the filters get -1 instead of the option's branch key, the supplier order
            // number is passed to every service call, and no position restriction follows,
            // although KeyFiliUnverteilteDispo still stores the option value.
            Auftrag = new Auftragsdaten
            {
                Kopf = bkop, 
                LieferantenAuftragsNr = lieferantenAuftragsNr,
                Positionen = _BparService.HoleAlleFuerAuftragsNrLieferant(parameter, 
                    _FilterErsteller.ErstelleFilterFuerBpar(_BestellNr, _KeyFili, -1), lieferantenAuftragsNr),
                Groessen = _BpagService.HoleAlleFuerAuftragsNrLieferant(parameter, 
                    _FilterErsteller.ErstelleFilterFuerBpag(_BestellNr, _KeyFili, -1), lieferantenAuftragsNr),
                Sortimente = _BafsService.HoleAlleFuerAuftragsNrLieferant(parameter, 
                    _FilterErsteller.ErstelleFilterFuerBafs(_BestellNr), lieferantenAuftragsNr),
                KeyFiliUnverteilteDispo = _KeyFiliUnverteilteDispo, 
                IstAuftragsSplitting = true
            };
        }

        private void _SetzeAuftragsdatenFuer(Bkop bkop)
        {
            // The position filter gets only the order number, unlike the size filter.
            // IstAuftragsSplitting and LieferantenAuftragsNr stay unset on this path.
            Auftrag = new Auftragsdaten
            {
                Kopf = bkop,
                Positionen = _BparService.HoleAlleFuerFilter(_ServerParameter, 
                    _FilterErsteller.ErstelleFilterFuerBpar(_BestellNr)),
                Groessen = _BpagService.HoleAlleFuerFilter(_ServerParameter, 
                    _FilterErsteller.ErstelleFilterFuerBpag(_BestellNr, _KeyFili, _KeyFiliUnverteilteDispo)),
                Sortimente = _BafsService.HoleAlleFuerFilter(_ServerParameter, 
                    _FilterErsteller.ErstelleFilterFuerBafs(_BestellNr)),
                KeyFiliUnverteilteDispo = _KeyFiliUnverteilteDispo
            };

            // Drops positions that lack a matching size row for the order's branch keys.
            _SchraenkeAuftragspositionenEin();
        }

        private void _LadeOptionFiliUnverteilteDispo()
        {
            _KeyFiliUnverteilteDispo = _OptiService.HoleIntWert(_ServerParameter, _OptionKeyFiliUnverteilteDispo);
        }

        /// <summary>
        /// erstellt einen neuen Auftragkopf mit minimaler Ausstattung
        /// </summary>
        public Bkop ErstelleNeuenAuftrag(ServerParameter parameter, string auftragsnummer, string auftragsnummerLieferant, int keyLief, int? keyVert)
        {
            // Set directly because this path does not go through _SetzeVorgaben, and the following
            // calls read _ServerParameter.
            _ServerParameter = parameter;
            Bkop neuerAuftrag = _ErzeugeUndSpeichereNeuenAuftrag(auftragsnummer, auftragsnummerLieferant, keyLief, keyVert);

            // Reloads the just-saved header through a filter built from it, so the result is the
            // stored record rather than the in-memory object. If nothing matches, null is
            // returned.
            IList<Filterkriterium> filterkriterien = _FilterErsteller.FilterkriterienFuer(neuerAuftrag);
            ObservableCollection<Bkop> auftraege = _BkopService.HoleAlleFuerFilter(_ServerParameter, filterkriterien);

            return auftraege.FirstOrDefault();
        }

        private Bkop _ErzeugeUndSpeichereNeuenAuftrag(string auftragsnummer, string auftragsnummerLieferant, int keyLief, int? keyVert)
        {
            Bkop neuerAuftrag = _BkopService.ErstelleNeuenAuftrag(_ServerParameter, keyLief, keyVert);
            _SetzeStatusUndAuftragsnummer(neuerAuftrag, auftragsnummer, auftragsnummerLieferant);

            FehlerObjekt fehler = _BkopService.Speichere(_ServerParameter, neuerAuftrag);
            // A failed save is turned into an ArgumentException carrying the error and the given
            // numbers, so ErstelleNeuenAuftrag reports failure by throwing, not by a FehlerObjekt.
            if (fehler.HatFehler())
            {
                string ausnahmeNachricht = string.Format("{0} AuftragsnummerLieferant = {1}, Auftragsnummer = {2}, KeyLief = {3}",
                    fehler, auftragsnummerLieferant, auftragsnummer, keyLief);
                throw new System.ArgumentException(ausnahmeNachricht);
            }

            return neuerAuftrag;
        }

        private void _SetzeStatusUndAuftragsnummer(Bkop neuerAuftrag, string auftragsnummer, string auftragsnummerLieferant)
        {
            // A null or empty supplier number leaves whatever value the service gave the new
            // header.
            if (!string.IsNullOrEmpty(auftragsnummerLieferant))
            {
                neuerAuftrag.bkop_auftrag_lief = auftragsnummerLieferant;
            }

            // auftragsnummer nur wenn AdS-Auftrag (ERP-Auftrag)
            // bei ADV-Auftrag -> Auftragsnummer = 0
            if (string.IsNullOrEmpty(auftragsnummer))
            {
                return;
            }
            neuerAuftrag.bkop_auftrag_edi = auftragsnummer;
            // The incoming number is kept unchanged in bkop_auftrag_edi, while bkop_auftragsnr
            // receives the unique number the ermittler derives from it.
            neuerAuftrag.bkop_auftragsnr = _LaufendeAuftragsnummerErmittler.ErzeugeEindeutigeAuftragsnummer(_ServerParameter, auftragsnummer);
        }
    }
}
