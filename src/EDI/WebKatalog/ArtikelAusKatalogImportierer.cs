/*
 * Imports catalog articles into the article stock through an injected importer and turns the
 * results into response messages. Each public entry point first resets ZuletztImportierterArtikel,
 * then fills _KatalogArtikelListe, either by loading it from an AuswahlArtikel list or by wrapping
 * one supplied KatalogArtikel. Import runs over that list, collects every error in one
 * FehlerObjekt and records one answer per article in _ImportierteArtikelListe. The two
 * ArtikelAusKatalogartikelErgaenzen overloads add an EAN to an existing article instead and return
 * its barcodes. All of this is held in instance fields, so each public call overwrites the state
 * of the one before.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen.WebService;
using Implementationen.EDI.Artikelimport;
using ElvoNex;

namespace Implementationen.EDI.WebKatalog
{
  /// <summary>
  /// Works in several steps that share state through fields, so within one call loading must come
  /// before import and import before the response is built.
  /// </summary>
  public class ArtikelAusKatalogImportierer : IArtikelAusKatalogImportierer
  {
    private readonly IArtikelImportierer _ArtikelImportierer;
    /// <summary>
    /// Filled by the list loader or set directly by the single-article entry points.
    /// _ArtikelAusKatalogartikelErgaenzen reads only its first element.
    /// </summary>
    private KatalogArtikel[] _KatalogArtikelListe;
    private readonly IKatalogArtikelListenLader _KatalogArtikelListenLader;
    /// <summary>
    /// Replaced on every import with one answer per catalog article processed, including articles
    /// whose import reported errors.
    /// </summary>
    private IList<AuswahlArtikelListeOderKonditionenAntwortNachricht> _ImportierteArtikelListe;
    private readonly IAeanService _AeanService;

    /// <summary>
    /// Reset to null at the start of every public call, so a key from an earlier call is never
    /// reported as EingefuegterSchluessel.
    /// </summary>
    public Artikel ZuletztImportierterArtikel { get; set; }

    public ArtikelAusKatalogImportierer() : this(ArtikelImportiererFabrik.Erzeuge(), new KatalogArtikelListenLader(), new AeanImplementation())
    {
    }

    public ArtikelAusKatalogImportierer(IArtikelImportierer artikelImportierer, 
      IKatalogArtikelListenLader katalogArtikelListenLader,
      IAeanService aeanService) {
      _ArtikelImportierer = artikelImportierer;
      _KatalogArtikelListenLader = katalogArtikelListenLader;
      _AeanService = aeanService;
    }

    /// <summary>
    /// Importiert mehrere Artikel anhand der Auswahlliste
    /// </summary>
    /// <param name="parameter">der Server parameter</param>
    /// <param name="auswahlArtikelListe">die Auswahlliste</param>
    /// <returns>gelesene Artikelliste</returns>
    public ListenArtikelAntwortNachricht MehrereArtikelAusKatalogartikelListeImportieren(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe) 
    {
      ZuletztImportierterArtikel = null;

      // Loads the catalog articles for the selection and stores them in _KatalogArtikelListe. If
      // loading fails, nothing is imported.
      FehlerObjekt katalogartikelLesenFehler = _HoleKatalogArtikelListe(parameter, auswahlArtikelListe);

      if (katalogartikelLesenFehler.HatFehler()) 
      {
        return new ListenArtikelAntwortNachricht { Fehler = katalogartikelLesenFehler };
      }

      // Errors from single articles do not stop the loop. Only an exception ends the import early,
      // and then importFehler holds the innermost exception message.
      FehlerObjekt importFehler = _ImportiereKatalogartikelAusListe(parameter, _KatalogArtikelListe);

      if (ZuletztImportierterArtikel != null) 
      {
        // Reports the key of the last imported article, even when some articles failed.
        importFehler.EingefuegterSchluessel = ZuletztImportierterArtikel.Grunddaten.agru_key_agru.ToString();
      }

      var artikelListe = new ObservableCollection<ListenArtikel>();

      // One ListenArtikel is built per entry of _ImportierteArtikelListe, in catalog order, from
      // the importer's article and order conditions.
      foreach (var importierterArtikel in _ImportierteArtikelListe) 
      {
        var listenArtikel = new ListenArtikel
        {
          Bild = importierterArtikel.Artikel.Ausfuehrung.ArtikelImage,
          Artikelnummer = importierterArtikel.Artikel.Grunddaten.agru_anr,
          HerstellerKurzBez = importierterArtikel.Artikel.Weitere.lief_kurz,
          Bestellkonditionen = importierterArtikel.Bestellkonditionen,
          BestellNrHersteller = importierterArtikel.Artikel.Ausfuehrung.aaus_lianr,
          ArtikelKey = importierterArtikel.Artikel.Grunddaten.agru_key_agru,
          Ean = importierterArtikel.Ean
        };

        artikelListe.Add(listenArtikel);
      }
      return new ListenArtikelAntwortNachricht
      {
        Fehler = importFehler, 
        Inhalt = artikelListe
      };
    }
    #region Importe aus Webcatalogbestellung

    /// <summary>
    /// Importiert einen Artikel anhand eines Auswahlartikels aus der Katalogartikelliste
    /// </summary>
    /// <param name="parameter">der Server parameter</param>
    /// <param name="auswahlArtikel">der Auswahlartikel</param>
    /// <returns>Antwort mit Artikel und Bestellkonditionen oder Fehler</returns>
    public AuswahlArtikelListeOderKonditionenAntwortNachricht ArtikelAusKatalogartikelListeImportieren(ServerParameter parameter, AuswahlArtikel auswahlArtikel)
    {
      ZuletztImportierterArtikel = null;

      // Wraps the single selection in a list so the same loader as for multiple articles can be
      // used.
      FehlerObjekt katalogartikelLesenFehler = _HoleKatalogArtikelListe(parameter, new List<AuswahlArtikel>
      {
        auswahlArtikel
      });

      if (katalogartikelLesenFehler.HatFehler())
      {
        return new AuswahlArtikelListeOderKonditionenAntwortNachricht {Fehler = katalogartikelLesenFehler};
      }

      return _ErstelleAuswahlArtikelListeOderKonditionenAntwortNachrichtNachImport(parameter);
    }

    /// <summary>
    /// Loads the catalog data for the selection and adds its EAN to the existing article given by
    /// keyAgru and keyAaus instead of creating a new article.
    /// </summary>
    public AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ArtikelAusKatalogartikelErgaenzen(ServerParameter parameter, AuswahlArtikel auswahlArtikel, int keyAgru, byte keyAaus)
    {
      ZuletztImportierterArtikel = null;

      FehlerObjekt katalogartikelLesenFehler = _HoleKatalogArtikelListe(parameter, new List<AuswahlArtikel> { auswahlArtikel });


      if (katalogartikelLesenFehler.HatFehler())
      {
        return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht { Fehler = katalogartikelLesenFehler };
      }

      return _ArtikelAusKatalogartikelErgaenzen(parameter, keyAgru, keyAaus);
    }

    /// <summary>
    /// Same as the overload above, but uses the supplied catalog article directly without loading
    /// it.
    /// </summary>
    public AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ArtikelAusKatalogartikelErgaenzen(ServerParameter parameter, KatalogArtikel katalogArtikel, int keyAgru, byte keyAaus) {

      ZuletztImportierterArtikel = null;

      _KatalogArtikelListe = new[]
      {
        katalogArtikel
      };

      return _ArtikelAusKatalogartikelErgaenzen(parameter, keyAgru, keyAaus);
    }

    private AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht _ArtikelAusKatalogartikelErgaenzen(ServerParameter parameter, int keyAgru, byte keyAaus) {
      // Only the first catalog article is checked and used. Incomplete articles are rejected
      // before the importer is called.
      FehlerObjekt anlageFehler = _KatalogArtikelNichtLeer(_KatalogArtikelListe[0]);

      if (anlageFehler.HatFehler())
      {
        return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht { Fehler = anlageFehler };
      }

      // The importer reports failure through its FehlerObjekt property, not through a return
      // value, so that property is checked next.
      _ArtikelImportierer.ImportiereEanFuerVorhandenenArtikel(parameter, _KatalogArtikelListe[0], keyAgru, keyAaus);

      if (_ArtikelImportierer.FehlerObjekt != null && _ArtikelImportierer.FehlerObjekt.HatFehler()) {

        return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht
        {
          Fehler = _ArtikelImportierer.FehlerObjekt,
          Fehlermeldung = string.Concat(_ArtikelImportierer.FehlerObjekt.Fehlermeldungen.Select(x => x.Fehlermeldung))
        };
      }

      // On success, the response holds only the article's barcodes, including weight groups, and
      // no error object.
      var eansInklGewichtsgruppen = _AeanService.HoleBarcodesInklGg(parameter, keyAgru, keyAaus);

      return new AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht
      {
        AeanAnzeigeListe = eansInklGewichtsgruppen.ToList()
      };

    }

    /// <summary>
    /// Importiert einen Katalogartikel 
    /// </summary>
    /// <param name="parameter">der Server parameter</param>
    /// <param name="katalogArtikel">der zu importierende Katalogartikel</param>
    /// <returns>Antwort mit Artikel und Bestellkonditionen oder Fehler</returns>
    public AuswahlArtikelListeOderKonditionenAntwortNachricht ArtikelAusKatalogartikelImportieren(ServerParameter parameter, KatalogArtikel katalogArtikel)
    {
      ZuletztImportierterArtikel = null;

      // Cleared before validation so that a rejected article leaves no catalog list from an
      // earlier call behind.
      _KatalogArtikelListe = new KatalogArtikel[0];

      FehlerObjekt anlageFehler = _KatalogArtikelNichtLeer(katalogArtikel);

      if (anlageFehler.HatFehler())
      {
        return new AuswahlArtikelListeOderKonditionenAntwortNachricht { Fehler = anlageFehler };
      }

      _KatalogArtikelListe = new[]
      {
        katalogArtikel
      };

      return _ErstelleAuswahlArtikelListeOderKonditionenAntwortNachrichtNachImport(parameter);
    }

    /// <summary>
    /// Checks five required properties and collects every missing one instead of stopping at the
    /// first. If any is missing, a heading message goes in front. For example, with Ean and Katalog
    /// null the messages are "Katalogartikel ist nicht vollständig.", "Keine EAN." and "Kein
    /// Katalog.", in that order.
    /// </summary>
    private FehlerObjekt _KatalogArtikelNichtLeer(KatalogArtikel katalogArtikel) {
      var requestLeerFehler = new FehlerObjekt();

      if (katalogArtikel.Ean == null) 
      {
        requestLeerFehler.Add("Keine EAN.");
      }

      if (katalogArtikel.Eigenschaften == null) 
      {
        requestLeerFehler.Add("Keine Eigenschaften.");
      }

      if (katalogArtikel.Groessen == null) 
      {
        requestLeerFehler.Add("Keine Größen.");
      }

      if (katalogArtikel.HerstellerGln == null)
      {
        requestLeerFehler.Add("Keine HerstellerGln.");
      }

      if (katalogArtikel.Katalog == null)
      {
        requestLeerFehler.Add("Kein Katalog.");
      }

      if (requestLeerFehler.HatFehler())
      {
        requestLeerFehler.Fehlermeldungen.Insert(0, new Fehler {Fehlermeldung = "Katalogartikel ist nicht vollständig."});
      }

      return requestLeerFehler;
    }

    private AuswahlArtikelListeOderKonditionenAntwortNachricht _ErstelleAuswahlArtikelListeOderKonditionenAntwortNachrichtNachImport(ServerParameter parameter) 
    {
      // Imports whatever _KatalogArtikelListe holds at this point, so the caller must have set it
      // first.
      FehlerObjekt importFehler = _ImportiereKatalogartikelAusListe(parameter, _KatalogArtikelListe);

      if (ZuletztImportierterArtikel != null) 
      {
        // Formats the key with the invariant culture, so the string does not depend on the
        // server's locale.
        importFehler.EingefuegterSchluessel = ZuletztImportierterArtikel.Grunddaten.agru_key_agru.ToString(CultureInfo.InvariantCulture);
      }

      // Order conditions and article are only passed on when the import had no error. Otherwise
      // both stay null and only Fehler is set.
      var antwort = new AuswahlArtikelListeOderKonditionenAntwortNachricht
      {
        Fehler = importFehler,
        Bestellkonditionen = _TrageBestellkonditionenEin(importFehler),
        Artikel = _TrageArtikelEin(importFehler)
      };

      return antwort;
    }
    #endregion

    private FehlerObjekt _HoleKatalogArtikelListe(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe) 
    {
      // The loader returns only the error and exposes the list through a property, so the property
      // must be read after this call.
      FehlerObjekt katalogartikelLesenFehler = _KatalogArtikelListenLader.HoleKatalogArtikelListe(parameter, auswahlArtikelListe);
      _KatalogArtikelListe = _KatalogArtikelListenLader.KatalogArtikelListe;
      return katalogartikelLesenFehler;
    }

    private Bestellkonditionen _TrageBestellkonditionenEin(FehlerObjekt fehler) 
    {
      return fehler.HatFehler() ? null : _ArtikelImportierer.Bestellkonditionen;
    }

    private Artikeldaten _TrageArtikelEin(FehlerObjekt fehler) 
    {
      // Yields null if the last article is not an Artikeldaten.
      return fehler.HatFehler() ? null : ZuletztImportierterArtikel as Artikeldaten;
    }

    private FehlerObjekt _ImportiereKatalogartikelAusListe(ServerParameter parameter, IEnumerable<KatalogArtikel> katalogArtikelListe)
    {
      var importFehler = new FehlerObjekt();

      // Any exception from the import loop is logged under the tag "IPOS" and turned into an error
      // entry instead of being passed to the caller.
      try 
      {
        _ImportiereKatalogartikel(parameter, katalogArtikelListe, importFehler);
      }
      catch (Exception ex) 
      {
        LogSchreiber.SchreibeException(ex, parameter.UserId, "IPOS");
        importFehler.Add(_FehlerMeldung(ex));
      }
      return importFehler;
    }

    private void _ImportiereKatalogartikel(ServerParameter parameter, IEnumerable<KatalogArtikel> katalogArtikelListe, FehlerObjekt fehler) 
    {
      // Starts a new answer list for every import, so answers from earlier calls never mix in.
      _ImportierteArtikelListe = new List<AuswahlArtikelListeOderKonditionenAntwortNachricht>();

      foreach (KatalogArtikel katalogArtikel in katalogArtikelListe) 
      {
        _ArtikelImportierer.Importiere(parameter, katalogArtikel);

        // The importer's FehlerObjekt may be null, so it is checked before use. All of its
        // messages are merged into the shared error object.
        if (_ArtikelImportierer.FehlerObjekt != null && _ArtikelImportierer.FehlerObjekt.HatFehler()) 
        {
          fehler.AddRange(_ArtikelImportierer.FehlerObjekt);
        }

        var antwort = new AuswahlArtikelListeOderKonditionenAntwortNachricht 
        {
          Ean = katalogArtikel.Ean,
          Artikel = _ArtikelImportierer.Artikel,
          Bestellkonditionen = _ArtikelImportierer.Bestellkonditionen
        };

        _ImportierteArtikelListe.Add(antwort);
      }

      // Taken once after the loop from the importer, so after several articles it is whichever
      // article the importer holds as current. This also runs for an empty list.
      ZuletztImportierterArtikel = _ArtikelImportierer.HoleAktuellenArtikel();
    }

    /// <summary>
    /// Walks to the innermost exception and returns only its message. For example, an exception "A"
    /// wrapping "B" gives "B".
    /// </summary>
    private string _FehlerMeldung(Exception ex) 
    {
      Exception exception = ex;
      string fehlerMeldung = exception.Message;

      while (exception.InnerException != null)
      {
        exception = exception.InnerException;
        fehlerMeldung = exception.Message;
      }

      return fehlerMeldung;
    }
  }
}
