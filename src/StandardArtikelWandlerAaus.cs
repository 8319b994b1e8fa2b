/*
 * Fills an article's variant record from an import article. It creates the variant when missing,
 * stamps it with the instance's standard colour and the current time, and copies the supplier
 * number, colour name, supplier colour number and trademark. An empty source field does not count
 * as an error for the caller: it writes a warning log entry naming the field and the import header
 * key, and leaves the target field as it was. Wandle returns a freshly created error object;
 * problems surface as exceptions from the parameter checks or a missing standard colour.
 */
using System;
using System.IO;
using GlobaleDefinitionen;
using ElvoNex;

namespace Implementationen
{
    public class StandardArtikelWandlerAaus : IStandardArtikelWandler
    {
        private readonly IFarbService _FarbService;

        private ServerParameter _ServerParameter;
        private Artikel _Artikel;
        /// <summary>
        /// Cached after the first successful lookup; later calls reuse it even when they pass
        /// another server parameter.
        /// </summary>
        private Farb _StandardFarbe;

        public StandardArtikelWandlerAaus()
            : this(new FarbImplementation())
        {
        }

        public StandardArtikelWandlerAaus(IFarbService farbService)
        {
            _FarbService = farbService;
        }

        public FehlerObjekt Wandle(ServerParameter serverParameter,
            ImportArtikel importArtikel, Artikel artikel)
        {
            _UebernehmeParameter(serverParameter, importArtikel, artikel);

            // A new variant starts with status Neu and an empty aaus_imp_art; an existing variant
            // is updated in place.
            if (_Artikel.Ausfuehrung == null) { _Artikel.Ausfuehrung = new Aaus(){ aaus_imp_art = string.Empty, Status = ElementStatus.Neu }; }

            _ErmittleFarbe();

            // Set on every call, so an existing variant's value is overwritten too.
            _Artikel.Ausfuehrung.aaus_anlagedatum = DateTime.Now;

            if (string.IsNullOrEmpty(importArtikel.Artikeldaten.impa_lianr))
            {
                _LoggeFehler("impa_lianr", importArtikel.Artikeldaten.impa_key_impk);
            }
            else
            {
                _Artikel.Ausfuehrung.aaus_lianr = importArtikel.Artikeldaten.impa_lianr;
            }

            if (string.IsNullOrEmpty(importArtikel.Artikeldaten.impa_farbe_bez))
            {
                _LoggeFehler("impa_farbe_bez", importArtikel.Artikeldaten.impa_key_impk);
            }
            else
            {
                _Artikel.Ausfuehrung.aaus_eigenschaft1 = importArtikel.Artikeldaten.impa_farbe_bez;
            }

            if (string.IsNullOrEmpty(importArtikel.Artikeldaten.impa_farbe))
            {
                _LoggeFehler("impa_farbe", importArtikel.Artikeldaten.impa_key_impk);
            }
            else
            {
                _Artikel.Ausfuehrung.aaus_lief_farb_nr = importArtikel.Artikeldaten.impa_farbe;
            }

            if (string.IsNullOrEmpty(importArtikel.Artikeldaten.impa_trademark))
            {
                _LoggeFehler("impa_trademark", importArtikel.Artikeldaten.impa_key_impk);
            }
            else
            {
                _Artikel.Ausfuehrung.aaus_lief_marke = importArtikel.Artikeldaten.impa_trademark;
            }

            return new FehlerObjekt();
        }

        private void _LoggeFehler(string fehlertext, int key)
        {
            // Logged at Warn level under the stored server parameter's user id, with IPOS as the
            // source.
            LogSchreiber.SchreibeLogEintrag(LogLevel.Warn,
                string.Format("Importfehler: impa_key_impk: {0}, '{1}' ist leer", key, fehlertext), _ServerParameter.UserId, "IPOS", null);
        }

        private void _ErmittleFarbe()
        {
            if (_StandardFarbe == null) {
                _StandardFarbe = _FarbService.HoleStandardFarbe(_ServerParameter);
                // A missing standard colour aborts the conversion with an exception, and nothing
                // is cached, so the next call asks the service again.
                if (_StandardFarbe == null) { throw new InvalidDataException("Standardfarbe nicht gefunden. StandardArtikelWandlerAaus: _FarbService.HoleStandardFarbe."); }
            }
            _Artikel.Ausfuehrung.aaus_farbbez = _StandardFarbe.farb_bez;
            _Artikel.Ausfuehrung.aaus_farbe = _StandardFarbe.farb_farbe;
        }

        private void _UebernehmeParameter(ServerParameter serverParameter, ImportArtikel importArtikel, Artikel artikel)
        {
            if (serverParameter == null) { throw new ArgumentNullException("serverParameter"); }
            if (importArtikel == null) { throw new ArgumentNullException("importArtikel"); }
            if (artikel == null) { throw new ArgumentNullException("artikel"); }
            _ServerParameter = serverParameter;
            _Artikel = artikel;
        }
    }
}
