/*
 * Turns one ImportArtikel into a new stored Artikel unless a matching article already exists.
 * ErstelleAus first asks the article searcher using the import's sizes and impa_gln_hersteller. It
 * then lets four converters fill one fresh Artikel in a fixed order, stopping at the first that
 * reports errors, and only then saves it through the article data service. Errors from converting
 * or saving are logged rather than returned, and any exception is caught and logged, so the caller
 * gets no result either way.
 */
using System;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using IArtikelSucher = Implementationen.EDI.Artikelimport.IArtikelSucher;
using ArtikelSucher = Implementationen.EDI.Artikelimport.ArtikelSucher;

namespace Implementationen
{
    public class StandardArtikelErsteller : IStandardArtikelErsteller
    {
        private readonly IArtikelSucher _ArtikelSucher;
        private readonly IArtikeldatenService _ArtikeldatenService;

        private readonly IStandardArtikelWandler _StandardArtikelWandlerAgru;
        private readonly IStandardArtikelWandler _StandardArtikelWandlerAaus;
        private readonly IStandardArtikelWandler _StandardArtikelWandlerAttr;
        private readonly IStandardArtikelWandler _StandardArtikelWandlerGroessen;

        /// <summary>
        /// The new Artikel comes from this internal delegate, so code in the same assembly can
        /// substitute the object that gets filled and saved.
        /// </summary>
        internal Func<Artikel> _ErstelleNeuenArtikel = () => new Artikel();


        public StandardArtikelErsteller()
            : this(new ArtikelSucher(), new ArtikeldatenImplementation(), new StandardArtikelWandlerAgru(), new StandardArtikelWandlerAaus(), new StandardArtikelWandlerAttr(), new StandardArtikelWandlerGroessen())
        {
        }

        public StandardArtikelErsteller(IArtikelSucher artikelSucher, IArtikeldatenService artikeldatenService, IStandardArtikelWandler standardArtikelWandlerAgru, IStandardArtikelWandler standardArtikelWandlerAaus, IStandardArtikelWandler standardArtikelWandlerAttr, IStandardArtikelWandler standardArtikelWandlerGroessen)
        {
            _ArtikelSucher = artikelSucher;
            _ArtikeldatenService = artikeldatenService;

            _StandardArtikelWandlerAgru = standardArtikelWandlerAgru;
            _StandardArtikelWandlerAaus = standardArtikelWandlerAaus;
            _StandardArtikelWandlerAttr = standardArtikelWandlerAttr;
            _StandardArtikelWandlerGroessen = standardArtikelWandlerGroessen;
        }

        public void ErstelleAus(ServerParameter serverParameter, ImportArtikel importArtikel)
        {
            try
            {
                // An existing article ends the call without creating anything; the warning is
                // written inside the check.
                if (_ArtikelExistiertBereits(serverParameter, importArtikel)) { return; }
                _ErstelleAus(serverParameter, importArtikel);
            }
            catch (Exception exception)
            {
                LogSchreiber.SchreibeException(exception, serverParameter.UserId, "StandardArtikelErsteller");
            }
        }

        private bool _ArtikelExistiertBereits(ServerParameter serverParameter, ImportArtikel importArtikel)
        {
            var artikelGroessen = _ErstelleArtikelGroessenAus(importArtikel.Groessen);
            // A null Groessen or Artikeldaten throws here and lands in the catch of ErstelleAus.
            var existiertBereits = _ArtikelSucher.SucheArtikel(serverParameter, artikelGroessen, importArtikel.Artikeldaten.impa_gln_hersteller);
            
            if (existiertBereits)
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Warning, _ErstelleLogeintragFuer(importArtikel, "Artikel exitsiert bereits."), serverParameter.UserId, "IPOS", null);
            }
            
            return existiertBereits;
        }

        private System.Collections.Generic.List<IArtikelGroesse> _ErstelleArtikelGroessenAus(System.Collections.Generic.IEnumerable<Impg> groessen)
        {
            // Each Impg becomes a StandardArtikelGroesse carrying only its EAN and size; Cast
            // produces the IArtikelGroesse element type of the returned list.
            return groessen.Select(_ErstelleArtikelGroesseAus).Cast<IArtikelGroesse>().ToList();
        }

        private StandardArtikelGroesse _ErstelleArtikelGroesseAus(Impg groesse)
        {
            return new StandardArtikelGroesse { Ean = groesse.impg_ean, Groesse = groesse.impg_groesse };
        }

        private void _ErstelleAus(ServerParameter serverParameter, ImportArtikel importArtikel)
        {
            Artikel artikel = _ErstelleNeuenArtikel();
            var fehler = new FehlerObjekt();

            fehler.AddRange(_WandleAus(serverParameter, importArtikel, artikel));
            // Conversion errors are logged and the save is skipped, so a partly filled Artikel is
            // not stored.
            if (fehler.HatFehler())
            {
                LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(serverParameter, fehler);
                return;
            }
            
            fehler.AddRange(_ArtikeldatenService.Speichere(serverParameter, artikel));
            if (fehler.HatFehler())
            {
                // A failed save gets an extra message naming impa_key_impk and impa_key_impa
                // before logging, so the entry can be traced to the import rows.
                _ErweitereFehlermeldungUndSchreibeEinenLogEintrag(serverParameter, importArtikel.Artikeldaten, fehler);
            }
        }

        private static void _ErweitereFehlermeldungUndSchreibeEinenLogEintrag(ServerParameter serverParameter, Impa importArtikel, FehlerObjekt fehler)
        {
            fehler.Add(String.Format("Fehler beim Import des Artikels mit dem KeyImpk {0} und KeyImpa {1}.", importArtikel.impa_key_impk, importArtikel.impa_key_impa));
            LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(serverParameter, fehler);
        }

        private FehlerObjekt _WandleAus(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            var fehler = new FehlerObjekt();

            // All converters write into the same Artikel and add to one error object. Each later
            // converter runs only if none before it reported errors. The result of the last one is
            // not checked here; the caller checks the combined errors.
            fehler.AddRange(_StandardArtikelWandlerAgru.Wandle(serverParameter, importArtikel, artikel));
            if (fehler.HatFehler()) { return fehler; }
            
            fehler.AddRange(_StandardArtikelWandlerAaus.Wandle(serverParameter, importArtikel, artikel));
            if (fehler.HatFehler()) { return fehler; }
            
            fehler.AddRange(_StandardArtikelWandlerAttr.Wandle(serverParameter, importArtikel, artikel));
            if (fehler.HatFehler()) { return fehler; }

            fehler.AddRange(_StandardArtikelWandlerGroessen.Wandle(serverParameter, importArtikel, artikel));
            
            return fehler;
        }

        private string _ErstelleLogeintragFuer(ImportArtikel importArtikel, string meldung)
        {
            Impa artikel = importArtikel.Artikeldaten;
            // Example: the message X yields StandardArtikelErsteller: X followed by impa_key_impk,
            // impa_key_impa, impa_gln_hersteller, impa_lianr labelled BestellNr and impa_libez
            // labelled Modell.
            return "StandardArtikelErsteller: " + meldung + String.Format(" KeyImpk {0} KeyImpa {1} GlnHersteller {2} BestellNr {3} Modell {4}", artikel.impa_key_impk, artikel.impa_key_impa, artikel.impa_gln_hersteller, artikel.impa_lianr, artikel.impa_libez);
        }
    }
}
