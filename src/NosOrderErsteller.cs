/*
 * Creates NOS orders for every active Nose setting in one service call. Erstelle checks the
 * parameter, reads the discount model option and loads the active settings. It then loads print
 * defaults and runs _VersendeFuer once per setting. That method checks whether the task is due,
 * builds the order, lets NosOrderPruefer approve it, books it and finally triggers the supplier
 * order file. The steps share state through mutable fields such as _Parameter, _NosEinstellung,
 * _NosAuftrag and _Fehler, so they rely on being called in this order within one Erstelle run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Datenzugriff;
using ElvoNex;
using GlobaleDefinitionen;
using Implementationen.Buchungen;
using Implementationen.EDI.Edifact;
using ElvoNex.Resourcen;
using ElvoNex.Tools;

namespace Implementationen
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class NosOrderErsteller : INosOrderErsteller
    {
        /// <summary>
        /// Compared against the p1317 option value. On a match, KeyVert is copied, purchase
        /// conditions are updated, and booking goes through BucheDispoplusMitErweitertenRabatten.
        /// </summary>
        private const byte _RabattModellErweitert = 2;

        private readonly INoseService _NoseService;
        private readonly INosTaskPruefer _NosTaskPruefer;
        private readonly INosAuftragErzeuger _NosAuftragErzeuger;
        private readonly INosOrderPruefer _NosOrderPruefer;
        private readonly IDispoImplementation _DispoService;
        private readonly INosAuftragsErmittler _NosAuftragsErmittler;
        private readonly ILieferantenBestellungService _LieferantenBestellungService;
        private readonly IDruckVorgabenAusBuchungenAktualisierer _DruckVorgabenAusBuchungenAktualisierer;
        private readonly IOptiService _OptiService;
        private readonly ILeinService _LeinService;
        private readonly IDisposEkKonditionenAktualisierer _DisposEkKonditionenAktualisierer;

        /// <summary>
        /// Per-run state, overwritten on each Erstelle call and, for the setting-specific fields,
        /// on each pass of the loop over settings.
        /// </summary>
        private ServerParameter _Parameter;
        private IList<Nose> _NoseListe;
        private Nose _NosEinstellung;
        private NosAuftrag _NosAuftrag;
        private FehlerObjekt _Fehler;
        private byte _RabattModell;
        private Lein _Lieferanteneinstellungen;

        /// <summary>
        /// Wires the concrete implementations; the second constructor accepts substitutes for each
        /// collaborator.
        /// </summary>
        public NosOrderErsteller()
            : this(new NoseImplementation(), 
            new NosTaskPruefer(), 
            new NosAuftragErzeuger(), 
            new NosOrderPruefer(), 
            new DispoImplementation(), 
            new NosAuftragsErmittler(), 
            new LieferantenBestellungImplementation(), 
            new DruckVorgabenAusBuchungenAktualisierer(),
            new OptiImplementation(),
            new LeinImplementation(),
            new DisposEkKonditionenAktualisierer())
        {
        }

        public NosOrderErsteller(INoseService noseService, INosTaskPruefer nosTaskPruefer, INosAuftragErzeuger nosAuftragErzeuger, INosOrderPruefer nosOrderPruefer, IDispoImplementation dispoService, INosAuftragsErmittler nosAuftragsErmittler, ILieferantenBestellungService lieferantenBestellungService, IDruckVorgabenAusBuchungenAktualisierer druckVorgabenAusBuchungenAktualisierer, IOptiService optiService, ILeinService leinService, IDisposEkKonditionenAktualisierer disposEkKonditionenAktualisierer)
        {
            _NoseService = noseService;
            _NosTaskPruefer = nosTaskPruefer;
            _NosAuftragErzeuger = nosAuftragErzeuger;
            _NosOrderPruefer = nosOrderPruefer;
            _DispoService = dispoService;
            _NosAuftragsErmittler = nosAuftragsErmittler;
            _LieferantenBestellungService = lieferantenBestellungService;
            _DruckVorgabenAusBuchungenAktualisierer = druckVorgabenAusBuchungenAktualisierer;
            _OptiService = optiService;
            _LeinService = leinService;
            _DisposEkKonditionenAktualisierer = disposEkKonditionenAktualisierer;
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public FehlerObjekt Erstelle(ServerParameter parameter)
        {
            // Must run first because it stores _Parameter, which every following step reads.
            _PruefeParameter(parameter);
            _ErmitlleRabattmodell();
            _HoleAlleAktivenLieferanten();
            // With no active settings an empty error object is returned and print defaults are
            // never loaded.
            if (!_NoseListe.Any())
            {
                return new FehlerObjekt();
            }

            _LadeDruckVorgaben(parameter);
            return _ErstelleNosOrder();
        }

        private void _ErmitlleRabattmodell()
        {
            // The int option is narrowed to byte; in the default unchecked context, values outside
            // 0–255 wrap around.
            _RabattModell = (byte) _OptiService.HoleIntWert(_Parameter, Optis.p1317_NosModellRabatt);
        }

        private FehlerObjekt _ErstelleNosOrder()
        {
            FehlerObjekt fehler = new FehlerObjekt();
            // A failing setting does not stop the loop: its errors are logged and then added to
            // the combined result.
            foreach (Nose nosEinstellung in _NoseListe)
            {
                FehlerObjekt tempFehler = _VersendeFuer(nosEinstellung);
                if (tempFehler.HatFehler())
                {
                    LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(_Parameter, tempFehler);
                }

                fehler.AddRange(tempFehler);
            }

            return fehler;
        }

        private void _LadeDruckVorgaben(ServerParameter parameter)
        {
            _DruckVorgabenAusBuchungenAktualisierer.Lade(parameter);
        }

        /// <summary>
        /// Runs a chain of gates; each early return yields the current _Fehler, which is empty
        /// unless a previous step set errors.
        /// </summary>
        private FehlerObjekt _VersendeFuer(Nose nosEinstellung)
        {
            _NosEinstellung = nosEinstellung;

            // Loaded before the order is built because lein_key_vert is needed when a new order
            // head has to be created.
            _ErmittleLieferantenEinstellungen();
            LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, "NOS Start Lieferant: " + _NosEinstellung.lief_kurz + " Key: " + _NosEinstellung.nose_key_lief, _Parameter.UserId, "NOS");
            // A fresh error object per setting keeps one supplier's errors out of the next.
            _Fehler = new FehlerObjekt();

            if (!_SollenBuchungenErzeugtWerden())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, "Es sollen keine Buchungen zu erstellen.", _Parameter.UserId, "NOS");
                return _Fehler;
            }

            // Sets both _Fehler and _NosAuftrag from the generator; _NosAuftrag is taken even when
            // errors were reported.
            _ErzeugeNosAuftrag();
            if (_Fehler.HatFehler())
            {
                return _Fehler;
            }

            if (_EnthaeltNosAuftragKeineBuchung())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, "Keine Buchungen für NOS.", _Parameter.UserId, "NOS");
                return _Fehler;
            }

            // Rejects orders without positive quantities, and orders outside the min/max value
            // unless the matching override flag allows them.
            if (!_NosOrderPruefer.AuftragSollAngelegtWerden(_NosAuftrag))
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, "Auftrag soll nicht angelegt werden.", _Parameter.UserId, "NOS");
                return _Fehler;
            }

            // _Buche replaces _Fehler with the booking result, so the check below sees only
            // booking errors.
            _LegeAuftragAn();

            if (_Fehler.HatFehler())
            {
                return _Fehler;
            }

            _LegeOrderdateiAn();
            return _Fehler;
        }

        private void _ErmittleLieferantenEinstellungen()
        {
            _Lieferanteneinstellungen = _LeinService.HoleEinstellungenFuer(_Parameter, _NosEinstellung.nose_key_lief);
        }

        private bool _EnthaeltNosAuftragKeineBuchung()
        {
            return _NosAuftrag.Buchungen.Count == 0;
        }

        private void _LegeOrderdateiAn()
        {
            // Stricter than the order check: a min/max breach blocks the file even when the
            // override flag let the order be booked.
            if(!_NosOrderPruefer.OrderdateiSollAngelegtWerden(_NosAuftrag))
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, "Datei soll nicht angelegt werden.", _Parameter.UserId, "NOS");
                return;
            }

            // A null result is treated as success and leaves _Fehler unchanged.
            FehlerObjekt tempFehler = _LieferantenBestellungService.FuehreBestellungDurch(_Parameter, new List<int> {_NosAuftrag.Bestellnummer});
            if (tempFehler != null && tempFehler.HatFehler())
            {
                _Fehler = tempFehler;
            }
        }

        private void _LegeAuftragAn()
        {
            // Order matters: bookings get their order number and purchase conditions before print
            // defaults are applied and before they are booked.
            _TrageAuftragsdatenInBuchungenEin();
            _TrageDruckVorgabenInDispoBuchungenEin();

            _Buche();
        }

        private void _TrageAuftragsdatenInBuchungenEin()
        {
            Bkop bestellKopf = _ErmittleAuftrag();
            // A new order has number 0 until here; adopting the head's bkop_bestnr lets
            // _LegeOrderdateiAn pass the right number to FuehreBestellungDurch.
            if (_NosAuftrag.Bestellnummer == 0)
            {
                _NosAuftrag.Bestellnummer = bestellKopf.bkop_bestnr;
            }

            _TrageAuftragnummerInDispoBuchungenEin(bestellKopf);
            _TrageEinkaufkonditionenInDispoBuchungenEin(bestellKopf);
        }

        private Bkop _ErmittleAuftrag()
        {
            // A nonzero number means an existing order is looked up; otherwise a new head is
            // created with the discount model and the supplier's lein_key_vert.
            return _NosAuftrag.Bestellnummer != 0 ? _NosAuftragsErmittler.ErmittleBestellung(_Parameter, _NosAuftrag.Bestellnummer, _NosEinstellung) : _NosAuftragsErmittler.ErzeugeNeuenAuftragFuer(_Parameter, _NosAuftrag.NosEinstellung, _RabattModell, _Lieferanteneinstellungen.lein_key_vert);
        }

        private void _TrageAuftragnummerInDispoBuchungenEin(Bkop bkop)
        {
            foreach (IBuchung buchung in _NosAuftrag.Buchungen)
            {
                // Bookings of other types keep no order number and are skipped.
                BuchungDispoPlus buchungDispoPlus = buchung as BuchungDispoPlus;
                if (buchungDispoPlus == null)
                {
                    continue;
                }

                buchungDispoPlus.Bestellnummer = bkop.bkop_bestnr;
                if (_RabattModell == _RabattModellErweitert)
                {
                    buchungDispoPlus.KeyVert = bkop.bkop_key_vert;
                }
            }
        }

        private void _TrageEinkaufkonditionenInDispoBuchungenEin(Bkop bkop)
        {
            if (_RabattModell != _RabattModellErweitert)
            {
                return;
            }

            // Cast requires every booking to be a BuchungDispoPlus; any other type makes ToList
            // throw InvalidCastException.
            _DisposEkKonditionenAktualisierer.Aktualisiere(_Parameter, bkop, _NosAuftrag.Buchungen.Cast<BuchungDispoPlus>().ToList(), _NosAuftragErzeuger.ErmittleBestellkonditionen());
        }

        private void _Buche()
        {
            // The chosen service's result replaces _Fehler entirely.
            _Fehler = _RabattModell == _RabattModellErweitert ? _DispoService.BucheDispoplusMitErweitertenRabatten(_NosAuftrag.Buchungen) : _DispoService.Buche(_NosAuftrag.Buchungen);
        }

        private void _TrageDruckVorgabenInDispoBuchungenEin()
        {
            _DruckVorgabenAusBuchungenAktualisierer.Aktualisiere(_NosAuftrag.Buchungen);
        }

        private void _ErzeugeNosAuftrag()
        {
            _Fehler = _NosAuftragErzeuger.ErzeugeFuer(_Parameter, _NosEinstellung);
            _NosAuftrag = _NosAuftragErzeuger.NosAuftrag;
        }

        private bool _SollenBuchungenErzeugtWerden()
        {
            return _NosTaskPruefer.SollenBuchungenErzeugtWerden(_NosEinstellung);
        }

        private void _HoleAlleAktivenLieferanten()
        {
            IList<Filterkriterium> filter = _ErstelleFilterFuerNose();
            _NoseListe = _NoseService.HoleAlleFuerFilter(_Parameter, filter);
        }

        /// <summary>
        /// A single UND criterion selects settings whose nose_aktiv field equals true.
        /// </summary>
        private static IList<Filterkriterium> _ErstelleFilterFuerNose()
        {
            return new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    Filtertyp = Filtertyp.UND,
                    Operator = Operator.Gleich,
                    Tabellenfeld = "nose_aktiv",
                    Wert = true
                }
            };
        }

#region Hilfsmethoden
        private void _PruefeParameter(ServerParameter parameter)
        {
            if (parameter == null)
            {
                // Thrown before any field is touched, so a null call leaves previous state
                // untouched.
                throw new ArgumentNullException(nameof(parameter));
            }

            _Parameter = parameter;
        }
#endregion
    }
}
