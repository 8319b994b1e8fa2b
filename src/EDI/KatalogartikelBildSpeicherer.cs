/*
 * Stores a JPEG image for an article on disk and records its file name on the article. There are
 * two entry points. SpeichereKatalogArtikelBildAus takes the image from a catalogue article after
 * checking the input objects, and SpeichereArtikelBildAus takes raw bytes directly. Both reset
 * _FehlerObjekt, resolve the image folder through the path organiser, build the file name, write
 * the bytes and let the scaler shrink the file. They set the name on the article only when no
 * error was collected. Errors are gathered rather than thrown and returned to the caller.
 */
using System;
using ElvoNex;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;
using ElvoNex.Resourcen;
using ElvoNex.Tools;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class KatalogartikelBildSpeicherer: IKatalogartikelBildSpeicherer
    {
        #region Konstanten
        /// <summary>
        /// Limits handed to the scaler after writing: at most 640 by 480 pixels and 51200 bytes (50
        /// KiB).
        /// </summary>
        private const int _MaxBildHoehe = 480;
        private const int _MaxBildBreite = 640;
        private const int _MaxBildDateiGroesse  = 51200;
        #endregion

        #region interne Variablen
        protected string _BildDateiPfad;

        private KatalogArtikel _KatalogArtikel;
        protected Artikel _Artikel;
        private FehlerObjekt _FehlerObjekt;
        private ServerParameter _ServerParameter;
        private string _DateiPfadName;
        private string _BildDateiPfadName;
        private byte[] _BildDaten;

        private readonly IBildpfadOrganisator _BildpfadOrganisator;
        private readonly IBildSkalierer _BildSkalierer;
        private readonly IDateiErzeuger _DateiErzeuger;
        #endregion

        #region Properties

        public FehlerObjekt FehlerObjekt { get; set; }

        /// <summary>
        /// Full path of the last saved file; it is only assigned after the path and name checks
        /// pass, so after an early return it still holds the value from a previous call.
        /// </summary>
        public string BildDateiPfadName
        {
            get { return _BildDateiPfadName; }
        }

        #endregion

        #region Methoden
        /// <summary>
        /// Konstruktor
        /// </summary>
        public KatalogartikelBildSpeicherer()
            :this(new BildpfadOrganisator(), new DateiErzeuger(), new BildSkalierer())
        {}

        public KatalogartikelBildSpeicherer(IBildpfadOrganisator bildpfadOrganisator, IDateiErzeuger dateiErzeuger, IBildSkalierer bildSkalierer)
        {
            _BildpfadOrganisator = bildpfadOrganisator;
            _DateiErzeuger = dateiErzeuger;
            _BildSkalierer = bildSkalierer;
        }

        /// <summary>
        /// Speichert das Bild zu einem katalogArtikel und setzt den Bildnamen am artikel.
        /// </summary>
        public FehlerObjekt SpeichereKatalogArtikelBildAus(ServerParameter serverParameter, KatalogArtikel katalogArtikel, Artikel artikel)
        {
            _KatalogArtikel = katalogArtikel;
            _Artikel = artikel;
            _FehlerObjekt = new FehlerObjekt();

            _ServerParameter = serverParameter;

            // The object checks run first because every later step dereferences the catalogue
            // article and the article; a null catalogue article ends here, before
            // _IstKeinBildGeliefertWorden would touch it.
            if (_PruefeObjekte().HatFehler())
                return _FehlerObjekt;

            // A missing or empty image is not an error: the warning was already logged during the
            // object check, the caller gets an error object without entries, and the article stays
            // unchanged.
            if (_IstKeinBildGeliefertWorden())
                return _FehlerObjekt;

            _ErzeugeBildPfadUndName();

            if (_PruefeDaten().HatFehler())
                return _FehlerObjekt;

            _BildDateiPfadName = _KombiniereBildpfadUndBildname();

            _SpeichereBildInDateisystem(_BildDateiPfadName, _KatalogArtikel.Bild.Bild);
            
            // The article only gets the image name when writing and scaling both succeeded.
            if(!_FehlerObjekt.HatFehler())
                _SetzeArtikelbildname();

            return _FehlerObjekt;
        }

        /// <summary>
        /// Writes the generated file name into the variant and moves both variant and article from
        /// Original to Aktualisiert; any other status is left as it is.
        /// </summary>
        private void _SetzeArtikelbildname()
        {
            _Artikel.Ausfuehrung.aaus_bild_name = _ErzeugeBildName();
            if (_Artikel.Ausfuehrung.Status == ElementStatus.Original)
                _Artikel.Ausfuehrung.Status = ElementStatus.Aktualisiert;
            if (_Artikel.Status == ElementStatus.Original)
                _Artikel.Status = ElementStatus.Aktualisiert;
        }

        private void _ErzeugeBildPfadUndName()
        {
            // Without server parameters or a path organiser nothing is resolved and no error is
            // added here; the path field keeps whatever it held before, and _PruefeBildPfad only
            // reports it if that is empty.
            if (_ServerParameter == null || _BildpfadOrganisator == null) return;

            _BildDateiPfad = _BildpfadOrganisator.ErmittleBildpfad(_ServerParameter);

            // A blank path adds this error. A null or empty one is reported a second time by
            // _PruefeBildPfad, while a whitespace-only path passes that check and yields a single
            // error.
            if (string.IsNullOrWhiteSpace(_BildDateiPfad))
                _FehlerObjekt.Add(new Fehler { Fehlermeldung = StaticsResourcen.Resourcen["Es_konnte_kein_gueltiger_Bildpfad_ermittelt_werden"] });
        }
        /// <summary>
        /// Der BildpfadOrganisator liefert ggf. einen Pfad zurück, der auf \ endet - so dass man den nicht wie erzeugt und zu testen zusammenbacken kann
        /// virtual, damit bei Bedarf noch was zum BildDateiPfad ergänzt werden kann
        /// </summary>
        protected virtual string _KombiniereBildpfadUndBildname()
        {
            // Only the last character is inspected: 'Bilder\' and 'Bilder' with the name
            // 'ABC03.jpg' both give 'Bilder\ABC03.jpg'. An empty path would fail in Substring, so
            // the data checks must run before this call.
            var endetAuf = _BildDateiPfad.Substring(_BildDateiPfad.Length - 1, 1).Equals(@"\");

            return String.Format(endetAuf ? @"{0}{1}" : @"{0}\{1}", _BildDateiPfad, _ErzeugeBildName());
        }

        private string _ErzeugeBildName()
        {
            // The name is the matchcode plus the variant key with at least two digits: matchcode
            // 'ABC' with key 3 gives 'ABC03.jpg', and key 12 gives 'ABC12.jpg'.
            return string.Format("{0}{1:00}.jpg", _Artikel.Grunddaten.agru_matchcode, _Artikel.Ausfuehrung.aaus_key_aaus);
        }

        private void _SpeichereBildInDateisystem(string dateiPfadName, byte[] bildDaten)
        {
            _DateiPfadName = dateiPfadName;
            _BildDaten = bildDaten;
            if (_PruefeDaten().HatFehler()) return;

            _SchreibeDatenInDatei();
        }

        private void _SchreibeDatenInDatei()
        {
            try
            {
                // The raw bytes are written first, and the scaler then works on the written file
                // using the size limits above.
                _DateiErzeuger.SchreibeDatenInDatei(_DateiPfadName, _BildDaten);
                _BildSkalierer.VerkleinereUndSpeichereBild(_DateiPfadName, _MaxBildBreite, _MaxBildHoehe, _MaxBildDateiGroesse);
            }
            catch (Exception ex)
            {
                // Any exception from writing or scaling becomes an error entry instead of
                // propagating. If scaling fails after the write, the file remains on disk while
                // the article name is not set.
                _FehlerObjekt.Add(new Fehler {Fehlermeldung = ex.Message});
            }
        }

        /// <summary>
        /// All three checks run without stopping at the first, so every problem is collected in one
        /// result.
        /// </summary>
        private FehlerObjekt _PruefeObjekte()
        {
            _PruefeKatalogartikel();
            _PruefeArtikel();
            _PruefeBildpfadOrganisator();
            return _FehlerObjekt;
        }

        private FehlerObjekt _PruefeDaten()
        {
            _PruefeBildPfad();
            _PruefeBildName();
            return _FehlerObjekt;
        }

        private void _PruefeKatalogartikel()
        {
            if (_KatalogArtikel == null)
            {
                _FehlerObjekt.Add(new Fehler { Fehlermeldung = "KatalogArtikel null! " });
                return;
            }
            // Only a warning is logged here, naming supplier order number, variant, catalogue
            // number and both GLNs; the caller turns the missing image into an early return.
            if (_IstKeinBildGeliefertWorden())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Warning,
                                                string.Format("Zu Katalogartikel {0}/{1} aus Katalog {2} von {3}/{4} gibt es kein Bild",
                                                              _KatalogArtikel.LieferantenBestellNr.ErsetzeNullMit("").Trim(),
                                                              _KatalogArtikel.Ausfuehrung.ErsetzeNullMit("").Trim(),
                                                              _KatalogArtikel.Katalog.Nummer.ErsetzeNullMit("").Trim(),
                                                              _KatalogArtikel.LieferantenGln.ErsetzeNullMit("").Trim(),
                                                              _KatalogArtikel.HerstellerGln.ErsetzeNullMit("").Trim()),
                                                _ServerParameter.UserId, "IPOS", null);
            }
        }

        private bool _IstKeinBildGeliefertWorden()
        {
            // True for a missing image object, a null byte array or an array of length zero.
            return _KatalogArtikel.Bild == null || _KatalogArtikel.Bild.Bild == null || _KatalogArtikel.Bild.Bild.Length == 0;
        }

        private void _PruefeArtikel()
        {
            // A null article stops the remaining article checks; otherwise missing Grunddaten and
            // missing Ausfuehrung are both reported, since the file name needs both.
            if (_Artikel == null)
            {
                _FehlerObjekt.Add(new Fehler { Fehlermeldung = "Artikel null! " });
                return;
            }
            if (_Artikel.Grunddaten == null)
            {
                _FehlerObjekt.Add(new Fehler { Fehlermeldung = "Artikel.Grunddaten null! " });
            }

            if (_Artikel.Ausfuehrung == null)
            {
                _FehlerObjekt.Add(new Fehler { Fehlermeldung = "Artikel.Ausfuehrung! " });
            }
        }

        private void _PruefeBildpfadOrganisator()
        {
            if (_BildpfadOrganisator == null)
            {
                _FehlerObjekt.Add(new Fehler { Fehlermeldung = "BildpfadOrganisator null! " });
            }
        }

        private void _PruefeBildPfad()
        {
            if (String.IsNullOrEmpty(_BildDateiPfad))
                _FehlerObjekt.Add(new Fehler { Fehlermeldung = "BildDateiPfad leer! " });
        }

        private void _PruefeBildName()
        {
            if (String.IsNullOrEmpty(_ErzeugeBildName()))
                _FehlerObjekt.Add(new Fehler { Fehlermeldung = "BildDateiName leer! " });
        }

        /// <summary>
        /// liefert einen (optional) fehler - bei einem Fehler wurde das Bild nicht gespeichert!
        /// </summary>
        public FehlerObjekt SpeichereArtikelBildAus(ServerParameter serverParameter, byte[] bild, Artikel artikel)
        {
            // Unlike the catalogue variant, the object checks are skipped and the bytes are taken
            // as given; only path and name are validated before writing.
            _ServerParameter = serverParameter;
            _Artikel = artikel;
            _FehlerObjekt = new FehlerObjekt();
            _ErzeugeBildPfadUndName();
            if (_PruefeDaten().HatFehler())
                return _FehlerObjekt;

            _BildDateiPfadName = _KombiniereBildpfadUndBildname();

            _SpeichereBildInDateisystem(_BildDateiPfadName, bild);

            if (!_FehlerObjekt.HatFehler())
                _SetzeArtikelbildname();

            return _FehlerObjekt;
        }

        #endregion
    }
}
