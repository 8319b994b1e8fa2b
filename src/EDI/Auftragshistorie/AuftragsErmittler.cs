/*
 * Provides two services for the order history. AuftragsErmittler loads the orders that match a
 * non-empty filter through its mapper and attaches image bytes to each position by image name.
 * AuftragsAenderungsdatenErmittler loads confirmations (Ordk) and changes (Ordc) for a list of
 * order numbers in one HoleFuer call and keeps them in fields. Later lookups per number are
 * answered from those fields. HoleFuer must therefore run before HoleBestaetigung or
 * HoleAenderungen, which return null for numbers outside the last accepted request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;
using GlobaleDefinitionen.Artikelverwaltung;
using Implementationen;
using ElvoNex.Datenzugriff;

namespace Implementationen.EDI.Auftragshistorie
{
    public class AuftragsErmittler : IAuftragsErmittler
    {
        private readonly IArtikelbildService _ArtikelbildService;
        private readonly IAuftragsErmittlerMapper _Mapper;
        /// <summary>
        /// This is set by _PruefeParameter and read by _ErmittelBild, so validation must run before
        /// any image load.
        /// </summary>
        private ServerParameter _ServerParameter;
        public AuftragsErmittler()
            : this(new ArtikelbildImplementation(), new AuftragsErmittlerMapper())
        { }

        public AuftragsErmittler(IArtikelbildService artikelbildService, IAuftragsErmittlerMapper mapper)
        {
            _ArtikelbildService = artikelbildService;
            _Mapper = mapper;
        }

        public IList<GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag> ErmittleAuftraegeFuer(
            ServerParameter serverparameter, Auswahl auswahl)
        {
            _PruefeParameter(serverparameter, auswahl);

            var auftraege = _Mapper.ErmittleAuftraegeFuer(_ServerParameter, auswahl);

            // A null or empty mapper result becomes a new empty list, so callers never receive
            // null.
            if (auftraege == null || !auftraege.Any())
                return new List<GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag>();

            // Each position with a non-blank image name triggers its own image load; positions
            // without a name get a null Bild.
            foreach (var auftrag in auftraege)
            {
                foreach (var position in auftrag.Auftragspositionen)
                {
                    position.Bild = _ErmittelBild(position.Bildname);
                }
            }

            return auftraege;
        }

        private void _PruefeParameter(ServerParameter serverparameter, Auswahl auswahl)
        {
            if (serverparameter == null)
                throw new ArgumentNullException("serverparameter");

            // An empty filter list is rejected like a missing one, so an unfiltered query never
            // reaches the mapper; both cases throw ArgumentNullException.
            if (auswahl == null || auswahl.Filter == null || !auswahl.Filter.Any())
                throw new ArgumentNullException("auswahl");

            _ServerParameter = serverparameter;
        }

        private byte[] _ErmittelBild(string bildname)
        {
            if (!string.IsNullOrWhiteSpace(bildname))
            {
                return _ArtikelbildService.LadeDasArtikelBild(_ServerParameter, bildname);
            }

            return null;
        }
    }

    public class AuftragsAenderungsdatenErmittler : IAuftragsAenderungsdatenErmittler
    {
        private readonly ElvoNex.Implementationen.Edifact.IOrdkService _OrdkService;
        private readonly IOrdcService _OrdcService;

        /// <summary>
        /// These fields hold the results of the last successful HoleFuer and are protected, so
        /// derived classes can read them.
        /// </summary>
        protected List<Ordk> _Bestaetigungen;
        protected List<Ordc> _Aenderungen;
        protected IList<int> _Bestellnummern;
        private ServerParameter _ServerParameter;

        public AuftragsAenderungsdatenErmittler()
            :this(new ElvoNex.Implementationen.Edifact.OrdkImplementation(), new OrdcImplementation())
        { }

        public AuftragsAenderungsdatenErmittler(ElvoNex.Implementationen.Edifact.IOrdkService ordkService, IOrdcService ordcService)
        {
            _OrdkService = ordkService;
            _OrdcService = ordcService;
        }

        public FehlerObjekt HoleFuer(ServerParameter serverParameter, IList<int> bestellnummern)
        {
            FehlerObjekt fehler = _PruefeParameter(serverParameter, bestellnummern);

            // On success _PruefeParameter returns an empty FehlerObjekt. On failure nothing is
            // loaded, and earlier cached data and numbers stay in place.
            if (fehler.HatFehler())
                return fehler;

            _HoleBestaetigungen();
            _HoleAenderungen();

            // Missing confirmations and missing changes each add an error, so a caller may get
            // both messages; whatever data was loaded stays available.
            return _PruefeErgebnisse();
        }

        public Ordk HoleBestaetigung(int bestellnr)
        {
            // This returns null for numbers outside the last request or when nothing was loaded;
            // otherwise it returns the first confirmation with that number.
            if (_WurdeNachBestellNrNichtGesucht(bestellnr) || _Bestaetigungen == null)
                return null;

            return _Bestaetigungen.FirstOrDefault(bestaetigung => bestaetigung.ordk_bestnr == bestellnr);
        }

        public IList<Ordc> HoleAenderungen(int bestellnr)
        {
            if (_WurdeNachBestellNrNichtGesucht(bestellnr) || _Aenderungen == null)
                return null;

            // An empty match is turned into null, so callers test for null rather than for an
            // empty list.
            var aenderungen = _Aenderungen.Where(aenderung => aenderung.ordc_bestnr == bestellnr).ToList();

            if (aenderungen.Any())
                return aenderungen;

            return null;
        }

        private bool _WurdeNachBestellNrNichtGesucht(int bestellnr)
        {
            // Before any accepted HoleFuer the list is null, so every number counts as not
            // searched.
            if (_Bestellnummern == null || !_Bestellnummern.Any())
                return true;

            return !_Bestellnummern.Contains(bestellnr);
        }

        private FehlerObjekt _PruefeErgebnisse()
        {
            var fehler = new FehlerObjekt();

            if (_Bestaetigungen == null || !_Bestaetigungen.Any())
                fehler.Add("Keine Bestätigungsdaten.", null);

            if (_Aenderungen == null || !_Aenderungen.Any())
                fehler.Add("Keine Änderungsdaten.", null);

            return fehler;
        }

        private void _HoleAenderungen()
        {
            // The field is reset first, so a null service result leaves null instead of data from
            // an earlier call.
            _Aenderungen = null;

            var aenderungen = _OrdcService.HoleAlleFuerFilter(_ServerParameter, _ErstelleFilter("ordc_bestnr"));

            if (aenderungen != null)
                _Aenderungen = aenderungen.ToList();
        }

        private void _HoleBestaetigungen()
        {
            _Bestaetigungen = null;

            var bestaetigungen = _OrdkService.ErmittelErsteOrdRsp(_ServerParameter, _ErstelleFilter("ordk_bestnr"));

            if (bestaetigungen != null)
                _Bestaetigungen = bestaetigungen.ToList();
        }

        private FehlerObjekt _PruefeParameter(ServerParameter serverParameter, IList<int> bestellnummern)
        {
            if (serverParameter == null)
                return new FehlerObjekt("Keine Serverparameter.");

            if (bestellnummern == null || !bestellnummern.Any())
                return new FehlerObjekt("Keine Bestellnummnern.");

            _ServerParameter = serverParameter;
            _Bestellnummern = bestellnummern;

            return new FehlerObjekt();
        }

        private IList<Filterkriterium> _ErstelleFilter(string feldnamen)
        {
            // Builds one group filter with one Gleich condition per order number on the given
            // field; for example, numbers 5 and 7 give a group holding field = 5 and field = 7.
            var filter = new Filterkriterium{ Filtertyp = Filtertyp.GruppierenBeginn, FilterListe = new List<Filterkriterium>() };

            foreach (var bestellnr in _Bestellnummern)
            {
                filter.FilterListe.Add(new Filterkriterium{ Filtertyp = Filtertyp.Datenfeldwert, Operator = Operator.Gleich,
                    Tabellenfeld = feldnamen, Wert = bestellnr });
            }

            return new List<Filterkriterium>{ filter };
        }
    }
}
