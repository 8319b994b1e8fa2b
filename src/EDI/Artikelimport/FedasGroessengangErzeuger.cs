/*
 * Creates a size range for a FEDAS size-range code unless one already exists. Erzeuge stores the
 * server parameters and the code in fields. It then queries the Grga service for rows whose
 * grga_gg_herkunft equals the code and returns an empty FehlerObjekt if any are found. Otherwise
 * it takes the first Frgg entry whose frgg_gg equals the code and reports an error if there is
 * none or it lacks a reference code. If the entry is usable, it builds a BuchungSwrErzeugeFedasGg,
 * posts it through a booker from the factory and returns the booking's errors.
 * InitialisiereFedasGroessengangErzeuger hands one database access to both services and later to
 * the booker.
 */
using System;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Artikelimport
{
    public class FedasGroessengangErzeuger : IFedasGroessengangErzeuger
    {
        /// <summary>
        /// State of the current Erzeuge call, which the private helpers read instead of taking
        /// parameters, so each call overwrites the previous one's values.
        /// </summary>
        private ServerParameter _ServerParameter;
        private string _FedasGg;

        protected IGrgaService _GrgaService;
        protected IFrggService _FrggService;
        protected IBucherFabrik _BucherFabrik;
        protected IDbZugriff _DbZugriff;

        /// <summary>
        /// Wires the concrete service and factory implementations; the other constructor accepts
        /// replacements.
        /// </summary>
        public FedasGroessengangErzeuger()
            : this(new GrgaImplementation(), new FrggImplementation(), new BucherFabrik())
        {
        }

        public FedasGroessengangErzeuger(IGrgaService grgaService, IFrggService frggService, IBucherFabrik fabrik)
        {
            _GrgaService = grgaService;
            _FrggService = frggService;
            _BucherFabrik = fabrik;
        }

        /// <summary>
        /// Without this call _DbZugriff stays null and the booker in _ErzeugeGroessengang is used
        /// without InitialisiereBucher.
        /// </summary>
        public void InitialisiereFedasGroessengangErzeuger(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
            _GrgaService.InitialisiereImplementation(dbZugriff);
            _FrggService.InitialisiereImplementation(dbZugriff);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null parameter or a null or empty code; lookup and
        /// booking problems come back in the returned FehlerObjekt instead.
        /// </summary>
        public FehlerObjekt Erzeuge(ServerParameter serverParameter, string fedasGg)
        {

            _PruefeUndSpeichereParameter(serverParameter, fedasGg);

            // An existing size range counts as success, and no booking is made.
            if (_DerGroessengangExistiertBereits())
            {
                return new FehlerObjekt();
            }

            return _HoleFedasReferenzUndLegeGroessengangAn();
        }

        private void _PruefeUndSpeichereParameter(ServerParameter serverParameter, string fedasGg)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }
            if (string.IsNullOrEmpty(fedasGg))
            {
                throw new ArgumentNullException("fedasGg");
            }

            _ServerParameter = serverParameter;
            _FedasGg = fedasGg;
        }

        private FehlerObjekt _HoleFedasReferenzUndLegeGroessengangAn()
        {
            var fehler = new FehlerObjekt();
            var frgg = _HoleFedasReferenzGroessengangFuer();
            if (_FedasReferenzGroessengangIstUngueltig(frgg))
            {
                // The resource text gets the FEDAS code as its {0} placeholder.
                fehler.Add(string.Format(StaticsResourcen.Resourcen["Es_konnte_kein_Fedas_Groessengang_ermittelt_werden"], _FedasGg));
            }

            if (fehler.HatFehler())
            {
                return fehler;
            }

            return _ErstelleBuchungUndErzeugeGroessengang(frgg);
        }

        private FehlerObjekt _ErstelleBuchungUndErzeugeGroessengang(Frgg frgg)
        {
            // The reference code and origin come from the Frgg entry, while the new code and
            // server parameters come from the stored fields.
            var buchung = _ErzeugeBuchungFuer(frgg.frgg_refgg, frgg.frgg_herkunft);
            return _ErzeugeGroessengang(buchung);
        }

        private BuchungSwrErzeugeFedasGg _ErzeugeBuchungFuer(string fedasRefGg, byte herkunft)
        {
            var buchung = new BuchungSwrErzeugeFedasGg();
            buchung.Parameter = _ServerParameter;
            buchung.FedasGg = _FedasGg;
            buchung.FedasRefGg = fedasRefGg;
            buchung.Herkunft = herkunft;
            return buchung;
        }

        private FehlerObjekt _ErzeugeGroessengang(BuchungSwrErzeugeFedasGg buchung)
        {
            var bucher = _BucherFabrik.ErzeugeFuer(buchung);

            if (_DbZugriff != null)
            {
                bucher.InitialisiereBucher(_DbZugriff);
            }

            bucher.Buche();

            // Only the booking's error object is returned, so a caller sees success as an empty
            // FehlerObjekt.
            return bucher.Buchungsergebnis.Buchungsfehler;
        }

        private Frgg _HoleFedasReferenzGroessengangFuer()
        {
            var filterkriterien = _ErstelleFilterFuer("frgg_gg");

            // If several reference entries match, only the first one the service returns is used;
            // none gives null.
            return _FrggService.HoleAlleFuerFilter(_ServerParameter, filterkriterien).FirstOrDefault();
        }

        private bool _FedasReferenzGroessengangIstUngueltig(Frgg frgg)
        {
            // An empty reference string is not rejected here, only null.
            return frgg == null || frgg.frgg_refgg == null;
        }

        private bool _DerGroessengangExistiertBereits()
        {
            var filterkriterien = _ErstelleFilterFuer("grga_gg_herkunft");
            var groessengaenge = _GrgaService.HoleAlleFuerFilter(_ServerParameter, filterkriterien);

            return _EsWurdeMindestensEinPassenderGroessengangGefunden(groessengaenge);
        }

        private bool _EsWurdeMindestensEinPassenderGroessengangGefunden(System.Collections.ObjectModel.ObservableCollection<Grga> groessengaenge)
        {
            // A null collection is treated like an empty one, so the size range counts as missing.
            return groessengaenge != null && groessengaenge.Count > 0;
        }

        private System.Collections.Generic.IList<Filterkriterium> _ErstelleFilterFuer(string feld)
        {
            return new System.Collections.Generic.List<Filterkriterium>
				           {
							   _ErstelleFilterkriteriumFuer(feld)
				           };
        }

        private Filterkriterium _ErstelleFilterkriteriumFuer(string feld)
        {
            // Every filter built here compares one field for equality with the stored FEDAS code.
            return new Filterkriterium
                       {
                           Filtertyp = Filtertyp.StartFest,
                           Operator = Operator.Gleich,
                           Tabellenfeld = feld,
                           Wert = _FedasGg
                       };
        }
    }
}
