/*
 * Keeps an article's minimum order quantity (Ambm) for one supplier in line with incoming order
 * conditions. AktualisiereAmbm first copies the supplier key and quantity into the article's
 * in-memory Ambm and rejects a supplier key of zero or less. It then loads the stored Ambms for
 * the article, Ausfuehrung and supplier, and creates, updates or deletes one through the article
 * data service. Errors come back as a FehlerObjekt, with exceptions turned into their text, and a
 * FehlerObjekt built without text is the success result. Quantities are truncated to int, so only
 * values of 2 and above keep a record.
 */
using System;
using System.Linq;
using ElvoNex;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  /// <summary>
  /// Die Serviceklasse für das Aktualisieren der Mindestbestellmenge.
  /// </summary>
  public class ArtikelAmbmService : IArtikelAmbmService
  {
    private readonly IArtikeldatenService _ArtikeldatenService;

    /// <summary>
    /// Standardkonstruktor.
    /// </summary>
    public ArtikelAmbmService() : this(new ArtikeldatenImplementation())
    {
    }

    /// <summary>
    /// Konstruktor zum Mock.
    /// </summary>
    /// <param name="artikeldatenService"></param>
    public ArtikelAmbmService(IArtikeldatenService artikeldatenService)
    {
      _ArtikeldatenService = artikeldatenService;
    }

    /// <summary>
    /// Aktualisiere die AMBM.
    /// </summary>
    /// <param name="serverParameter"></param>
    /// <param name="aktuellerArtikel">Der geholte Artikel.</param>
    /// <param name="bestellkonditionen"></param>
    public FehlerObjekt AktualisiereAmbm(ServerParameter serverParameter, Artikel aktuellerArtikel, Bestellkonditionen bestellkonditionen)
    {
      try
      {
        if (aktuellerArtikel == null)
        {
          return new FehlerObjekt(StaticsResourcen.Resourcen["ArtikelWurdeNichtInitialisiert"]);
        }
        // This runs before the supplier key check and its result is ignored, so the in-memory Ambm
        // is changed even when the call then returns an error.
        SetzeMindesbestellmenge(aktuellerArtikel.ArtikelMindestBestellMenge, bestellkonditionen.KeyLief, bestellkonditionen.Mindestbestellmenge);
        if (bestellkonditionen.KeyLief <= 0)
        {
          return new FehlerObjekt(StaticsResourcen.Resourcen["KeyliefFehltBeiKonditionenAusZast"]);
        }
        return _PruefeUndSpeichereAmbm(serverParameter, aktuellerArtikel, bestellkonditionen);
      }
      catch (Exception ex)
      {
        // Any exception, including one from a null bestellkonditionen, is returned as its full
        // text instead of being thrown.
        return new FehlerObjekt(ex.ToString());
      }
    }

    /// <summary>
    /// Setze die Mindesbestellmenge.
    /// </summary>
    public FehlerObjekt SetzeMindesbestellmenge(Ambm ambm, int keyLief, decimal mindestbestellmenge)
    {
      try
      {
        if (ambm == null)
        {
          return new FehlerObjekt(StaticsResourcen.Resourcen["ArtikelmindestbestellmengeWurdeNichtInitialisiert"]);
        }
        ambm.ambm_key_lief = keyLief;
        // The cast truncates toward zero, so 2.9 becomes 2.
        ambm.ambm_mindest_menge = (int) mindestbestellmenge;
        return new FehlerObjekt();
      }
      catch (Exception ex)
      {
        return new FehlerObjekt(ex.ToString());
      }
    }

    private FehlerObjekt _PruefeUndSpeichereAmbm(
      ServerParameter serverParameter, 
      Artikel aktuellerArtikel, 
      Bestellkonditionen bestellkonditionen)
    {
      // Stays an empty FehlerObjekt when nothing needs saving or deleting.
      var ergebnis = new FehlerObjekt();
      var artikelAmbms = _ArtikeldatenService.HoleAmbms(
        serverParameter,
        aktuellerArtikel.Grunddaten.agru_key_agru,
        aktuellerArtikel.Ausfuehrung.aaus_key_aaus,
        bestellkonditionen.KeyLief);

      // With no stored record, one is created only for quantities above 1; for example, 1.5
      // truncates to 1 and nothing is created.
      if ((artikelAmbms == null || !artikelAmbms.Any()) && (int) bestellkonditionen.Mindestbestellmenge > 1)
      {
        aktuellerArtikel.ArtikelMindestBestellMenge = _ErstelleNeueAmbm(serverParameter.Editor, aktuellerArtikel, bestellkonditionen);
        ergebnis = _SpeichereAmbm(serverParameter, aktuellerArtikel.ArtikelMindestBestellMenge);
      }
      else if (artikelAmbms != null && artikelAmbms.Any())
      {
        // Only the first stored record is looked at when several exist.
        var artikelAmbm = artikelAmbms.FirstOrDefault();
        if (artikelAmbm == null)
        {
          return ergebnis;
        }
        // Example: stored 3 with conditions 5 is updated to 5 and saved; stored 3 with conditions
        // 1 falls to the next branch and is deleted; stored 5 with conditions 5 changes nothing.
        if (artikelAmbm.ambm_mindest_menge != (int) bestellkonditionen.Mindestbestellmenge && (int) bestellkonditionen.Mindestbestellmenge > 1)
        {
          artikelAmbm.ambm_mindest_menge = (int) bestellkonditionen.Mindestbestellmenge;
          artikelAmbm.Status = ElementStatus.Geaendert;
          ergebnis = _SpeichereAmbm(serverParameter, artikelAmbm);
        }
        else if (artikelAmbm.ambm_mindest_menge >= 1 && (int) bestellkonditionen.Mindestbestellmenge <= 1)
        {
          artikelAmbm.ambm_mindest_menge = 0;
          artikelAmbm.Status = ElementStatus.Geloescht;
          ergebnis = _LoescheAmbm(serverParameter, artikelAmbm);
        }
        // The stored record replaces the article's Ambm in every case here, also when it was left
        // unchanged.
        aktuellerArtikel.ArtikelMindestBestellMenge = artikelAmbm;
      }
      return ergebnis;
    }

    private Ambm _ErstelleNeueAmbm(
      short editor, 
      Artikel aktuellerArtikel,
      Bestellkonditionen bestellkonditionen)
    {
      // The edit date and the creation date come from two separate calls to
      // DatumsBereitsteller.Jetzt.
      return new Ambm
      {
        ambm_mandant = aktuellerArtikel.Grunddaten.agru_mandant,
        ambm_key_agru = aktuellerArtikel.Grunddaten.agru_key_agru,
        ambm_key_lief = bestellkonditionen.KeyLief,
        ambm_key_aaus = aktuellerArtikel.Ausfuehrung.aaus_key_aaus,
        ambm_mindest_menge = (int)bestellkonditionen.Mindestbestellmenge,
        ambm_editor = editor,
        ambm_editdat = DatumsBereitsteller.Jetzt(),
        ambm_anlagedatum = DatumsBereitsteller.Jetzt(),
        Status = ElementStatus.Neu
      };
    }

    private FehlerObjekt _SpeichereAmbm(
      ServerParameter serverParameter,
      Ambm element)
    {
      return _ArtikeldatenService.SpeichereAmbm(serverParameter, element);
    }

    private FehlerObjekt _LoescheAmbm(
      ServerParameter serverParameter,
      Ambm element)
    {
      return _ArtikeldatenService.LoescheAmbm(serverParameter, element);
    }
  }
}
