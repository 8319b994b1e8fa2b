// Stand-in for the web catalogue's ArtikelService.svc: article search, catalogue articles and
// assortment codes, answered from katalog.json by the parameters sent.
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace WebKatalog
{
    /// <summary>
    /// Der Artikeldienst. Aufrufe mit Kundendaten, die keinem Kunden der Datei entsprechen, werden
    /// mit einem Fehler abgewiesen (die Artikelsuche meldet KundeNichtErlaubt).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class ArtikelService : IArtikelService
    {
        private readonly Katalogdaten _Daten;

        public ArtikelService(Katalogdaten daten)
        {
            _Daten = daten;
        }

        public AuswahlArtikel[] GetArtikelAuswahlNachFilterUndSortierung(WsArtikelListenSuchParameter suchparameter, string sortierung)
        {
            _PruefeKunde(suchparameter);
            return _Daten.Sortiere(_Daten.Suche(suchparameter), sortierung)
                .Select(e => _Daten.ZuAuswahlArtikel(e, suchparameter.Eanliste)).ToArray();
        }

        public AuswahlArtikel[] GetArtikelAuswahlNachFilterUndSortierungFuerKatalog(WsArtikelListenSuchParameter suchparameter)
        {
            _PruefeKunde(suchparameter);
            return _Daten.Suche(suchparameter).OrderBy(e => e.KatalogKey).ThenBy(e => e.ArtikelKey)
                .Select(e => _Daten.ZuAuswahlArtikel(e, suchparameter.Eanliste)).ToArray();
        }

        public KatalogArtikel[] HoleKatalogArtikel(WebServiceParameter parameter, string liefGln, string countryId, KatalogArtikelSchluessel[] schluesselliste)
        {
            _PruefeKunde(parameter);
            return _Daten.Artikel
                .Where(e => e.Artikel.LieferantenGln == liefGln
                            && (schluesselliste ?? new KatalogArtikelSchluessel[0]).Any(s => s.ArtikelKey == e.ArtikelKey && s.KatalogKey == e.KatalogKey))
                .Select(_Daten.ZuKatalogArtikel).ToArray();
        }

        public KatalogArtikel HoleKatalogArtikelFuer(WsArtikelListenSuchParameter suchparameter, string sortierung)
        {
            _PruefeKunde(suchparameter);
            var eintrag = _Daten.Sortiere(_Daten.Suche(suchparameter), sortierung).FirstOrDefault();
            return eintrag == null ? null : _MitEan(eintrag, suchparameter);
        }

        public KatalogArtikel GetKatalogArtikelNachFilterFuerKatalog(WsArtikelListenSuchParameter suchparameter)
        {
            _PruefeKunde(suchparameter);
            var eintrag = _Daten.Suche(suchparameter).FirstOrDefault();
            return eintrag == null ? null : _MitEan(eintrag, suchparameter);
        }

        public SchaufensterArtikelImport HoleSchaufensterArtikel(WebServiceParameter parameter, DateTime datum)
        {
            _PruefeKunde(parameter);
            return new SchaufensterArtikelImport
            {
                Artikel = _Daten.Artikel.Where(e => e.Geaendert >= datum).Select(_Daten.ZuKatalogArtikel).ToList()
            };
        }

        public KatalogArtikelSchluessel[] HoleGeaenderteKatalogArtikel(string kundenGln, string kundenNr, string abdatum)
        {
            _PruefeKunde(new WebServiceParameter { KundenGln = kundenGln, KundenNr = kundenNr });
            var ab = DateTime.Parse(_Daten.Entschluessele(abdatum), CultureInfo.InvariantCulture);
            return _Daten.Artikel.Where(e => e.Geaendert >= ab)
                .Select(e => new KatalogArtikelSchluessel { ArtikelKey = e.ArtikelKey, KatalogKey = e.KatalogKey }).ToArray();
        }

        public ArtikelSucheErgebnis HoleArtikelSucheErgebnisFuer(WsArtikelListenSuchParameter suchparameter)
        {
            if (!_Daten.IstKundeErlaubt(suchparameter.KundenGln, suchparameter.KundenNr))
            {
                return new ArtikelSucheErgebnis { KundeNichtErlaubt = true };
            }

            var treffer = _Daten.Suche(suchparameter).ToList();
            if (treffer.Count == 0)
            {
                return new ArtikelSucheErgebnis { KeinDatenGefunden = true };
            }
            if (treffer.Count > 1)
            {
                return new ArtikelSucheErgebnis { AuswahlArtikelListe = treffer.Select(e => _Daten.ZuAuswahlArtikel(e, suchparameter.Eanliste)).ToList() };
            }
            return new ArtikelSucheErgebnis { KatalogArtikel = _MitEan(treffer[0], suchparameter) };
        }

        public StkzEan[] HoleNeueSortimentskennzeichenFuer(DateTime letzterAbruf)
        {
            return _Daten.Artikel
                .Where(e => e.Geaendert >= letzterAbruf && !string.IsNullOrEmpty(e.Sortimentskennzeichen))
                .SelectMany(e => e.Artikel.Groessen.Select(g => new StkzEan { Ean = g.Ean, Stkz = e.Sortimentskennzeichen }))
                .ToArray();
        }

        /// <summary>
        /// Der Katalogartikel mit der gesuchten EAN (aus der EAN-Liste oder der Bestellnummer
        /// "EAN..."), sonst mit der ersten Größe.
        /// </summary>
        private KatalogArtikel _MitEan(Katalogeintrag eintrag, WsArtikelListenSuchParameter suchparameter)
        {
            var artikel = _Daten.ZuKatalogArtikel(eintrag);
            var bestNrEan = suchparameter.BestNr != null && suchparameter.BestNr.StartsWith("EAN", StringComparison.OrdinalIgnoreCase)
                ? suchparameter.BestNr.Substring(3)
                : null;
            artikel.Ean = _Daten.ZuAuswahlArtikel(eintrag, bestNrEan != null ? new[] { bestNrEan } : suchparameter.Eanliste).Ean;
            return artikel;
        }

        private void _PruefeKunde(IWebServiceParameter parameter)
        {
            if (parameter == null || !_Daten.IstKundeErlaubt(parameter.KundenGln, parameter.KundenNr))
            {
                throw new FaultException("Der Kunde darf nicht auf den Webkatalog zugreifen.");
            }
        }
    }
}
