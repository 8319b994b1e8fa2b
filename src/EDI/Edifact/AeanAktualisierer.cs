/*
 * Matches the EAN entries delivered with an article against the ones already stored for the same
 * article and variant. Unknown entries are inserted; known ones can have their supplier key and
 * original size updated. Each public call first checks its arguments and stores the server
 * parameters, the article and the size group in fields. It then loads the stored list into
 * _AeanListe, and every later step reads these fields, so loading must come after the check. Each
 * incoming entry is matched by EAN13 and sent to insert or update, and the errors from all save
 * calls are gathered into one FehlerObjekt.
 */
using ElvoNex;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using Implementationen.EDI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;

namespace Implementationen.EDI.Edifact
{
  public class AeanAktualisierer : IAeanAktualisierer
  {
    /// <summary>
    /// Loads the stored Aean rows and performs every insert and update.
    /// </summary>
    private readonly IAeanService  _AeanImplementation;

    /// <summary>
    /// Turns a size string into a position reference; a null result means no reference was found,
    /// and the entry is then skipped on insert.
    /// </summary>
    private readonly IPosRefZuGroesseErmittler _PosRefZuGroesseErmittler;

    /// <summary>
    /// Per-call state set by _PruefeWebArtikel; the private steps read these fields instead of
    /// taking parameters.
    /// </summary>
    private ServerParameter _ServerParameter;
    private Artikel         _Artikel;
    private string          _FedasGg;
    /// <summary>
    /// Never null after loading, because an empty or missing result is replaced by an empty
    /// collection.
    /// </summary>
    private IList<Aean>     _AeanListe;

    public AeanAktualisierer() 
      : this(new AeanImplementation(), new PosRefZuGroesseErmittler() )
    { }

    public AeanAktualisierer(IAeanService aeanImplementation, IPosRefZuGroesseErmittler posRefZuGroesseErmittler)
    {
      _AeanImplementation = aeanImplementation;
      _PosRefZuGroesseErmittler = posRefZuGroesseErmittler;
    }

    /// <summary>
    /// Processes every incoming entry even when nothing is stored yet, in which case all of them
    /// become inserts.
    /// </summary>
    public FehlerObjekt SpeichereOderAktualisiereAeanListe(ServerParameter serverParameter, string fedasGg, Artikel artikel, int keyLief)
    {
      _PruefeWebArtikel(serverParameter, fedasGg, artikel);

      _AeanListe = _HoleAeanListeUeberKatalogartikel();

      return _AktualisiereAeanListe(keyLief);
    }

    /// <summary>
    /// Unlike SpeichereOderAktualisiereAeanListe, this returns an empty error object without doing
    /// anything when no entry is stored yet for the article and variant, so it never creates the
    /// first entries.
    /// </summary>
    public FehlerObjekt SpeichereAeanListe(ServerParameter serverParameter, string fedasGg, Artikel artikel, int keyLief)
    {
      var fehler = new FehlerObjekt();
      _PruefeWebArtikel(serverParameter, fedasGg, artikel);

      _AeanListe = _HoleAeanListeUeberKatalogartikel();

      if (_AeanListe == null || _AeanListe.Count == 0)
        return fehler;

     fehler = _AktualisiereAeanListe(keyLief);

      return fehler;

    }

    /// <summary>
    /// Only results that actually contain errors are merged, so the returned object is empty when
    /// every entry went through.
    /// </summary>
    private FehlerObjekt _AktualisiereAeanListe(int keyLief)
    {
      var fehler = new FehlerObjekt();
      foreach (var aean in _Artikel.AeanGroessenListe)
      {
        var aeanFehler = _Verarbeite(aean, keyLief);
        if (aeanFehler != null && aeanFehler.HatFehler())
          fehler.AddRange(aeanFehler);
      }

      return fehler;
    }

    private FehlerObjekt _Verarbeite(Aean webArtikelAean, int keyLief)
    {
      // A null match means the EAN is not yet stored for this article and variant.
      var artikelAean = _ErmittleArtikelAean(webArtikelAean);

      var fehler = artikelAean == null                       // noch nicht gespeichert ?
                           ? _SpeichereWebArtikelAeanPerInsert(webArtikelAean, keyLief)
                           : _Aktualisiere(artikelAean, webArtikelAean, keyLief);

      return fehler;
    }

    /// <summary>
    /// The stored position reference always wins: the incoming entry takes it over first. The
    /// stored row is changed only when the data comes from the manufacturer or the row has no
    /// supplier yet; otherwise an empty error object comes back.
    /// </summary>
    private FehlerObjekt _Aktualisiere(Aean artikelAean, Aean webArtikelAean, int keyLief)
    {
      var fehler = new FehlerObjekt();

      if (artikelAean.aean_pos_ref != webArtikelAean.aean_pos_ref)
        webArtikelAean.aean_pos_ref = artikelAean.aean_pos_ref;

      if (_StammenDieDatenVomHersteller(keyLief) || !artikelAean.aean_key_lief.HasValue)
      {
        fehler = _AktualisiereAean(artikelAean, webArtikelAean, keyLief);
      }
      return fehler;
    }

    /// <summary>
    /// The supplier is set first, then the original size. The row is written only if one of them
    /// moved the status away from Unveraendert, so an unchanged row causes no save.
    /// </summary>
    private FehlerObjekt _AktualisiereAean(Aean artikelAean, Aean webArtikelAean,int keyLief)
    {
      _AktualisiereDenLieferant(artikelAean, keyLief);

      _AktualisiereOriginalGroesse(artikelAean, webArtikelAean, keyLief);

      if (artikelAean.Status != ElementStatus.Unveraendert)
        return _SpeichereArtikelAeanPerUpdate(artikelAean);

      return new FehlerObjekt();
    }

    private void _AktualisiereOriginalGroesse(Aean artikelAean, Aean webArtikelAean, int keyLief)
    {
      // Only manufacturer data may overwrite the original size: with agru_key_herst 5, keyLief 5
      // copies a changed size and keyLief 6 leaves it.
      if (!_StammenDieDatenVomHersteller(keyLief))
        return;

      if (artikelAean.aean_originalgroesse == webArtikelAean.aean_originalgroesse)
        return;

      artikelAean.aean_originalgroesse = webArtikelAean.aean_originalgroesse;
      artikelAean.Status = ElementStatus.Geaendert;
      }

    private void _AktualisiereDenLieferant(Aean artikelAean, int keyLief)
    {
      // Keeps the stored supplier when one is set and the incoming supplier is either not the
      // manufacturer or both are already the manufacturer. With manufacturer 5: stored 7 and
      // incoming 9 returns here; stored 7 and incoming 5 goes on; stored 5 and incoming 5 returns.
      if (artikelAean.aean_key_lief.HasValue &&
          _SollDerLieferantAktualisiertWerden(artikelAean.aean_key_lief, keyLief))
        return;

      // Another stored entry with the same position reference already carries a supplier, so this
      // one stays as it is.
      if (_EsIstBereitsEineLieferantenEanFuerDieGroesseEingetragen(artikelAean))
        return;

      // An entry without a supplier is left alone when a different EAN with the same original size
      // is stored.
      if (_AeanListe.Any(x => x.aean_originalgroesse == artikelAean.aean_originalgroesse && x.aean_ean13 != artikelAean.aean_ean13) &&
          !artikelAean.aean_key_lief.HasValue)
        return;


      artikelAean.aean_key_lief = keyLief;
      artikelAean.Status        = ElementStatus.Geaendert;
    }

    /// <summary>
    /// Returns true for any supplier other than the manufacturer. For the manufacturer it returns
    /// true only if the stored key already is the manufacturer. The caller treats true as the
    /// reason to leave the supplier unchanged.
    /// </summary>
    private bool _SollDerLieferantAktualisiertWerden(int? aeanKeyLief, int keyLief)
    {
      if (keyLief == _Artikel.Grunddaten.agru_key_herst)
        return aeanKeyLief == _Artikel.Grunddaten.agru_key_herst && aeanKeyLief.HasValue;

      return true;
    }
    private bool _EsIstBereitsEineLieferantenEanFuerDieGroesseEingetragen(Aean artikelAean)
    {
      // ReferenceEquals excludes the entry itself, so its own supplier key does not count.
      return _AeanListe.Any(x => !ReferenceEquals(x, artikelAean) && x.aean_pos_ref == artikelAean.aean_pos_ref && x.aean_key_lief.HasValue);
    }

    private bool _StammenDieDatenVomHersteller(int keyLief)
    {
      return keyLief == _Artikel.Grunddaten.agru_key_herst;
    }


    private Aean _ErmittleArtikelAean(Aean webArtikelAean)
    {
      // Leading zeros are ignored first, so 04012345678901 and 4012345678901 reach the same stored
      // row; the exact comparison is the fallback. Only the first match is used when several rows
      // qualify.
      var artikelAean = _AeanListe.Where(x => x.aean_ean13.EntferneFuehrendeNullen() == webArtikelAean.aean_ean13.EntferneFuehrendeNullen()).FirstOrDefault();

      if (artikelAean != null)
        return artikelAean;

      artikelAean = _AeanListe.Where(x => x.aean_ean13 == webArtikelAean.aean_ean13).FirstOrDefault();

      return artikelAean;
    }

    private ObservableCollection<Aean> _HoleAeanListeUeberKatalogartikel()
    {
      // Filters only by article and variant, so all sizes of the variant are loaded.
      var filter = _ErstelleFilterFuerArtikelGroessen(_Artikel.Grunddaten.agru_key_agru,
                                                      _Artikel.Ausfuehrung.aaus_key_aaus);

      ObservableCollection<Aean> aeanListe = _AeanImplementation.HoleAlleFuerFilter(_ServerParameter, filter);

      if (aeanListe == null || aeanListe.Count == 0)
        return new ObservableCollection<Aean>();

      return aeanListe;
    }

    private FehlerObjekt _SpeichereArtikelAeanPerUpdate(Aean artikelAean)
    {
      _PruefeAean(artikelAean);

      // The filter of article, variant, position reference and counter is passed with the entry to
      // locate the row to write.
      return _AeanImplementation.SpeichereOderAktualisiere(_ServerParameter, artikelAean, _ErstelleFilterFuerAean(artikelAean));
    }

    private FehlerObjekt _SpeichereWebArtikelAeanPerInsert(Aean webArtikelAean, int keyLief)
    {
      _PruefeAean(webArtikelAean);

      // FedasGroesse is tried first, and the original size only when it yields no reference.
      var posRef = _ErmittlePosRefAusGroesse(webArtikelAean.FedasGroesse) ?? _ErmittlePosRefAusGroesse(webArtikelAean.aean_originalgroesse);

      if (posRef == null)
      {
        // Without a reference the entry is not saved. The miss is only logged at info level, and
        // an empty error object is returned, so it counts as no error.
        webArtikelAean.aean_pos_ref = 0;
        var fehlerTest = string.Format(StaticsResourcen.Resourcen["PosRef_zu_Groesse_konnte_nicht_ermittelt_werden"]
                                       + " EAN " + webArtikelAean.aean_ean13, webArtikelAean.aean_originalgroesse, _Artikel.Grunddaten.agru_gg);

        LogSchreiber.SchreibeLogEintrag(LogLevel.Info, fehlerTest, _ServerParameter.UserId, "IPOS");

        return new FehlerObjekt();
      }

      // If the same original size is already stored and the entry brings a supplier key above
      // zero, the key is cleared; otherwise, also when it has no key, it gets keyLief. Example:
      // stored size 42 and incoming size 42 with key 3 is saved without a supplier.
      if (_AeanListe.Any(x => x.aean_originalgroesse == webArtikelAean.aean_originalgroesse) &&
          webArtikelAean.aean_key_lief > 0)
        webArtikelAean.aean_key_lief = null;
      else
        webArtikelAean.aean_key_lief = keyLief;

      webArtikelAean.aean_pos_ref = posRef.Value;
      webArtikelAean.Status = ElementStatus.Neu;
      // One above the highest stored counter for this reference, or 1 when there is none: stored
      // counters 1 and 3 give 4.
      webArtikelAean.aean_counter = _ErmittleAeanCounter(posRef);

      return _AeanImplementation.SpeichereOderAktualisiere(_ServerParameter, webArtikelAean, _ErstelleFilterFuerAean(webArtikelAean));
    }

    private short _ErmittleAeanCounter(byte? posRef)
    {
      if (!_AeanListe.Any(aean => aean.aean_pos_ref == posRef))
        return 1;

      return (short)(_AeanListe.Where(aean => aean.aean_pos_ref == posRef).ToList().Max(aean => aean.aean_counter) +1);
    }

    private byte? _ErmittlePosRefAusGroesse(string groesse)
    {
      return _PosRefZuGroesseErmittler.ErmittleFuer(_ServerParameter, _FedasGg, _Artikel.Grunddaten.agru_gg, groesse);
    }

    /// <summary>
    /// Throws before any field is set, so a failed call leaves the fields of the previous call in
    /// place.
    /// </summary>
    private void _PruefeWebArtikel(ServerParameter serverParameter, string fedasGg, Artikel artikel)
    {
      if (serverParameter == null)
        throw new ArgumentNullException("serverParameter");

      if (fedasGg == null)
        throw new ArgumentNullException("fedasGg");

      if (artikel == null)
        throw new ArgumentNullException("artikel");

      if (artikel.AeanGroessenListe == null)
        throw new InvalidDataException("artikel.AeanGroessenListe");

      _ServerParameter = serverParameter;
      _Artikel = artikel;
      _FedasGg = fedasGg;
    }

    private void _PruefeAean(Aean aean)
    {
      if (aean == null)
        throw new ArgumentNullException("aean");

    }


    private IList<Filterkriterium> _ErstelleFilterFuerAean(Aean aean)
    {
      return new List<Filterkriterium>
             {
               _ErstelleFilterMit("aean_key_agru"  ,aean.aean_key_agru),
               _ErstelleFilterMit("aean_key_aaus"  ,aean.aean_key_aaus),
               _ErstelleFilterMit("aean_pos_ref"   ,aean.aean_pos_ref),
               _ErstelleFilterMit("aean_counter"   ,aean.aean_counter)
             };
    }

    private IList<Filterkriterium> _ErstelleFilterFuerArtikelGroessen(int keyAgru, byte keyAaus)
    {
      return new List<Filterkriterium>
             {
               _ErstelleFilterMit("aean_key_agru"  ,keyAgru),
               _ErstelleFilterMit("aean_key_aaus"  ,keyAaus),               
             };
    }

    /// <summary>
    /// Every criterion built here is an equality test joined by AND.
    /// </summary>
    private  Filterkriterium _ErstelleFilterMit(string tabellenfeld, object wert)
    {
      return new Filterkriterium
             {
               Filtertyp    = Filtertyp.AndFilter,
               Operator     = Operator.Gleich,
               Tabellenfeld = tabellenfeld,
               Wert         = wert
             };
    }


  }
}
