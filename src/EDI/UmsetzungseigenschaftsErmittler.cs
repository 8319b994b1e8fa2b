/*
 * Builds an Umsetzungseigenschaft for one article property of one catalog article. Callers first
 * set the settings list, number manager and the two keys, then choose a property with
 * ErmittleParameterFuer and pass an article to Aus. Properties in a fixed set take their Id and
 * Bezeichnung from a matching entry in the article's Eigenschaften list. Every other property is
 * read straight from fields of the article or its catalog. Each result also gets a supplier
 * setting, picked by the supplier key or the manufacturer key, with a fallback to the entry keyed
 * 0.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Implementationen.Artikelverwaltung;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
  public class UmsetzungseigenschaftsErmittler : IUmsetzungseigenschaftsErmittler
  {
    /// <summary>
    /// Settings to search in _ErmittleEinstellungen; when null, every result gets null settings and
    /// no exception is thrown.
    /// </summary>
    IList<Lein>                     _Lieferanteneinstellungen;
    IArtikelnummerVerwalter         _ArtikelnummerVerwalter;
    Artikeleigenschaft              _Eigenschaft;
    /// <summary>
    /// Holds the most recent entry found in katalogArtikel.Eigenschaften, or null when the last
    /// lookup found none; each lookup in _SetzteKatalogArtikeleigenschaft overwrites it, and the
    /// steps right after that lookup read it.
    /// </summary>
    KatalogArtikelEigenschaft       _KatalogArtikeleigenschaft = null;
    /// <summary>
    /// Compared with lein_key_lief only when the chosen property is Liefbestnr.
    /// </summary>
    int                             _KeyLief;
    /// <summary>
    /// Compared with lein_key_lief for every property other than Liefbestnr.
    /// </summary>
    int                             _KeyHerst;

    #region Setter

    /// <summary>
    /// The four setters have no getters and are only read during Aus, so they must be set before
    /// Aus is called; unset keys stay 0 and then match the same entry as the fallback.
    /// </summary>
    public IList<Lein> Lieferanteneinstellungen 
    {
      set { _Lieferanteneinstellungen = value; }
    }

    public IArtikelnummerVerwalter ArtikelnummerVerwalter 
    {
      set { _ArtikelnummerVerwalter = value; }
    }

    public int KeyLief 
    {
      set { _KeyLief = value; }
    }

    public int KeyHerst 
    {
      set { _KeyHerst = value; }
    }

    #endregion

    /// <summary>
    /// Stores the property on the instance and returns this, so a call can chain as
    /// ErmittleParameterFuer(x).Aus(artikel); the choice stays in effect for later Aus calls until
    /// it is replaced.
    /// </summary>
    public IUmsetzungseigenschaftsErmittler ErmittleParameterFuer(Artikeleigenschaft eigenschaft)
    {
      _Eigenschaft = eigenschaft;

      return this;
    }

    /// <summary>
    /// Each call builds a new Umsetzungseigenschaft, but it uses the instance's current property,
    /// keys and cached lookup, so one instance should serve one chain at a time.
    /// </summary>
    public Umsetzungseigenschaft Aus(KatalogArtikel katalogArtikel)
    {
      return _ErzeugeNeueUmsetzungseigenschaft(katalogArtikel);
    }

  #region Umsetzungseigenschaft erzeugen

    /// <summary>
    /// Fills Id, Bezeichnung or Eigenschaftswert through one of two paths, then sets the four
    /// fields shared by all paths, so they are filled even when the property matches no path.
    /// </summary>
    Umsetzungseigenschaft _ErzeugeNeueUmsetzungseigenschaft(KatalogArtikel katalogArtikel)
    {
      Umsetzungseigenschaft umsetzungseigenschaft = new Umsetzungseigenschaft();

      // A property in the catalog-property set is looked up in the article's Eigenschaften list;
      // every other property takes its value from named fields of the article.
      if (_IstDieAktuelleEigenschaftEineKatalogArtikeleigenschaft())
      {
        // The lookup has to run before _UebernehmeAusDemKatalogartikel, because that method reads
        // the cached entry and would otherwise copy one left over from an earlier call.
        _SetzteKatalogArtikeleigenschaft(_Eigenschaft, katalogArtikel);

        _UebernehmeAusDemKatalogartikel(umsetzungseigenschaft);
      }
      else
        _UebernehmeEigenschaftAusDemKatalogartikel(umsetzungseigenschaft, katalogArtikel);

      umsetzungseigenschaft.Eigenschaft               = _Eigenschaft;
      // The settings depend only on the chosen property and the keys, not on the article, so every
      // article yields the same Lein for a given property.
      umsetzungseigenschaft.Lieferanteneinstellungen  = _ErmittleEinstellungen();
      umsetzungseigenschaft.ArtikelnummerVerwalter    = _ArtikelnummerVerwalter;
      umsetzungseigenschaft.ExakteEigenschaften       = katalogArtikel.ExakteEigenschaften;

      return umsetzungseigenschaft;
    }

    Lein _ErmittleEinstellungen()
    {
      // Liefbestnr is the only property resolved by the supplier key; every other property,
      // catalog properties included, is resolved by the manufacturer key.
      if (_Eigenschaft == Artikeleigenschaft.Liefbestnr)
        return _ErmittleEinstellungenFuerLieferanten();

      return ErmittleEinstellungenFuerHersteller();

    }

    /// <summary>
    /// Public and usable on its own; it reads _KeyHerst and the settings list but not the chosen
    /// property.
    /// </summary>
    public Lein ErmittleEinstellungenFuerHersteller()
    {
      if (_Lieferanteneinstellungen == null)
        return null;

      // The manufacturer key is compared with lein_key_lief, the same column the supplier lookup
      // uses; with entries keyed 0 and 17 and _KeyHerst 17, the entry keyed 17 is returned.
      Lein einstellung = _Lieferanteneinstellungen.FirstOrDefault(e => e.lein_key_lief == _KeyHerst);

      // Fallback to the entry keyed 0: with _KeyHerst 5 and entries keyed 0 and 17, the entry
      // keyed 0 is returned; when no entry is keyed 0 the result is null.
      if (einstellung == null)
        einstellung = _Lieferanteneinstellungen.FirstOrDefault(e => e.lein_key_lief == 0);

      return einstellung;
    }

    /// <summary>
    /// Same two-step search as the manufacturer lookup, but with _KeyLief; when several entries
    /// share a key, FirstOrDefault returns the first in list order.
    /// </summary>
    Lein _ErmittleEinstellungenFuerLieferanten()
    {
      if (_Lieferanteneinstellungen == null)
        return null;

      Lein einstellung = _Lieferanteneinstellungen.FirstOrDefault(e => e.lein_key_lief == _KeyLief);

      if (einstellung == null)
        einstellung = _Lieferanteneinstellungen.FirstOrDefault(e => e.lein_key_lief == 0);

      return einstellung;
    }

    /// <summary>
    /// Properties not listed in the switch leave Id, Bezeichnung and Eigenschaftswert as the new
    /// object has them, and only the four shared fields are filled later.
    /// </summary>
    void _UebernehmeEigenschaftAusDemKatalogartikel(
      Umsetzungseigenschaft  umsetzungseigenschaft, 
      KatalogArtikel katalogArtikel)
    {
      switch (_Eigenschaft)
      {
        case Artikeleigenschaft.UmsetzungFedasGg:
          _UebernehmeFedasGgEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.UmsetzungHerstArtnr:
          _UebernehmeHerstBestellNrEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.Liefbestnr:
          _UebernehmeLiefBestellNrEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.Modell:
          _UebernehmeModellEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.Katalognr:
          _UebernehmeKatalogNrEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.UmsetzungMwst:
          _UebernehmeMwstEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.Jahreszeitenkenz:
          _UebernehmeJahreszeitenkennzeichenEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.Saisonjahr:
          _UebernehmeJahrEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.UmsetzungFedas:
          _UebernehmeWarengruppeFedasEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;

        case Artikeleigenschaft.UmsetzungWg:
          _UebernehmeWarengruppeEasEigenschaft(umsetzungseigenschaft, katalogArtikel);
          break;
      }
    }

    /// <summary>
    /// The value is written to Eigenschaftswert rather than Id or Bezeichnung, and it comes from
    /// the article's catalog, so all articles of one catalog give the same value.
    /// </summary>
    void _UebernehmeJahreszeitenkennzeichenEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      umsetzungseigenschaft.Eigenschaftswert = katalogArtikel.Katalog.Jahreszeitenkennzeichen;
    }

    void _UebernehmeJahrEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      umsetzungseigenschaft.Eigenschaftswert = katalogArtikel.Katalog.SaisonJahr;
    }

    /// <summary>
    /// Only Bezeichnung is set, from the VAT type of the article; Id is left untouched.
    /// </summary>
    void _UebernehmeMwstEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      umsetzungseigenschaft.Bezeichnung = katalogArtikel.MwSt.Typ;
    }

    /// <summary>
    /// The article's Warengruppe goes into both Bezeichnung and Id, so code that reads either field
    /// sees the same value.
    /// </summary>
    void _UebernehmeWarengruppeEasEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      umsetzungseigenschaft.Bezeichnung = katalogArtikel.Warengruppe;
      umsetzungseigenschaft.Id          = katalogArtikel.Warengruppe;
    }

    /// <summary>
    /// Only Bezeichnung is set; the FedasGg value is handled separately under UmsetzungFedasGg and
    /// goes into Id.
    /// </summary>
    void _UebernehmeWarengruppeFedasEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      umsetzungseigenschaft.Bezeichnung = katalogArtikel.Fedas;
    }

    /// <summary>
    /// Number and name both come from the article's catalog, not from the article itself.
    /// </summary>
    void _UebernehmeKatalogNrEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      umsetzungseigenschaft.Id          = katalogArtikel.Katalog.Nummer;
      umsetzungseigenschaft.Bezeichnung = katalogArtikel.Katalog.Bezeichnung;
    }

    void _UebernehmeModellEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      umsetzungseigenschaft.Id = katalogArtikel.Model;
    }

    /// <summary>
    /// The manufacturer article number entry is looked up first, only to decide whether the color
    /// is needed; Bezeichnung is always the supplier order number, whatever that lookup finds.
    /// </summary>
    void _UebernehmeLiefBestellNrEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      _SetzteKatalogArtikeleigenschaft(Artikeleigenschaft.HERSTELLERARTIKELNUMMER, katalogArtikel);

      // Without a matching entry, or when its Id is anything other than false, Id is not set and
      // only Bezeichnung is filled.
      if (_IstDasEinEdiArtikel())
        _TrageDieFarbeInDieUmsetzungseigenschaft(umsetzungseigenschaft, katalogArtikel);

      umsetzungseigenschaft.Bezeichnung = katalogArtikel.LieferantenBestellNr;
    }

    /// <summary>
    /// True only when a manufacturer article number entry exists and its Id reads false in any
    /// letter case; false.ToString() gives "False", which ToLower turns into "false".
    /// </summary>
    bool _IstDasEinEdiArtikel()
    {
      return _KatalogArtikeleigenschaft != null
              && _KatalogArtikeleigenschaft.Id.ToLower() == false.ToString().ToLower();
    }

    /// <summary>
    /// This lookup replaces the manufacturer article number entry in the cached field; a missing
    /// color entry gives an empty Id instead of null.
    /// </summary>
    void _TrageDieFarbeInDieUmsetzungseigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      _SetzteKatalogArtikeleigenschaft(Artikeleigenschaft.FARBE, katalogArtikel);

      umsetzungseigenschaft.Id          = _KatalogArtikeleigenschaft == null ? string.Empty : _KatalogArtikeleigenschaft.Id;
    }

    /// <summary>
    /// The FarbeUmsetzung entry supplies the Id, and the manufacturer order number supplies the
    /// Bezeichnung; when the entry is missing, Id is an empty string.
    /// </summary>
    void _UebernehmeHerstBestellNrEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      _SetzteKatalogArtikeleigenschaft(Artikeleigenschaft.FarbeUmsetzung, katalogArtikel);

      umsetzungseigenschaft.Bezeichnung = katalogArtikel.HerstellerBestellNr;
      umsetzungseigenschaft.Id          = _KatalogArtikeleigenschaft == null ? string.Empty : _KatalogArtikeleigenschaft.Id;
    }

    void _UebernehmeFedasGgEigenschaft(Umsetzungseigenschaft umsetzungseigenschaft, KatalogArtikel katalogArtikel)
    {
      umsetzungseigenschaft.Id = katalogArtikel.FedasGg;
    }

    #endregion

    #region Katalogartikeleigenschaft

    /// <summary>
    /// Membership in this set decides between the Eigenschaften lookup and the direct field copy in
    /// _ErzeugeNeueUmsetzungseigenschaft; a property added here needs its own case in
    /// _SetzteKatalogArtikeleigenschaft (or must be an order condition), because otherwise the
    /// lookup leaves the cached entry from an earlier call in place.
    /// </summary>
    bool _IstDieAktuelleEigenschaftEineKatalogArtikeleigenschaft()
    {
      return _Eigenschaft == Artikeleigenschaft.FarbeUmsetzung 
              || _Eigenschaft == Artikeleigenschaft.FARBE
              || _Eigenschaft == Artikeleigenschaft.MATERIAL_BODENTEIL
              || _Eigenschaft == Artikeleigenschaft.HANDELSBARKEIT_PIRNA
              || _Eigenschaft == Artikeleigenschaft.HANDELSBARKEIT_ECOMMERCE
              || _Eigenschaft == Artikeleigenschaft.AKTIVITAETSSTUFE
              || _Eigenschaft == Artikeleigenschaft.WARENGRUPPE
              || _Eigenschaft == Artikeleigenschaft.DRUCK
              || _Eigenschaft == Artikeleigenschaft.FUTTER
              || _Eigenschaft == Artikeleigenschaft.MAKE_UP
              || _Eigenschaft == Artikeleigenschaft.LIEFERBARKEIT
              || _Eigenschaft == Artikeleigenschaft.FASSUNG
              || _Eigenschaft == Artikeleigenschaft.VERARBEITUNG
              || _Eigenschaft == Artikeleigenschaft.ZUBEHOER_BEINHALTET
              || _Eigenschaft == Artikeleigenschaft.HERSTELLERARTIKELNUMMER
              || _Eigenschaft == Artikeleigenschaft.LIEFERANTENARTIKELNUMMER
              || _Eigenschaft == Artikeleigenschaft.MWST
              || _Eigenschaft == Artikeleigenschaft.AENDERUNG_LIEFERANTENARTIKELNR
              || _Eigenschaft == Artikeleigenschaft.BEZEICHNUNG_INTEGRAL
              || _Eigenschaft == Artikeleigenschaft.FarbePassend
              || _Eigenschaft == Artikeleigenschaft.UMSETZUNG_BESTELLNUMMER
              || _Eigenschaft == Artikeleigenschaft.UMSETZUNG_LEDER
              || _Eigenschaft == Artikeleigenschaft.FARBE_FEDAS
              || _Eigenschaft == Artikeleigenschaft.HANDELSBARKEIT_ECOMMERCE
              || _Eigenschaft == Artikeleigenschaft.MATERIAL_SCHAFT
              || _Eigenschaft == Artikeleigenschaft.GEOMETRIE_SCHAFT
              || _Eigenschaft == Artikeleigenschaft.MATERIAL_SOHLE
              || _Eigenschaft == Artikeleigenschaft.GEOMETRIE_SOHLE
              || _Eigenschaft == Artikeleigenschaft.MATERIAL_DECKBRANDSOHLE
              || _Eigenschaft == Artikeleigenschaft.GEOMETRIE_DECKBRANDSOHLE
              || _Eigenschaft == Artikeleigenschaft.MATERIAL_AUSSENOBERTEIL
              || _Eigenschaft == Artikeleigenschaft.GEOMETRIE_AUSSENOBERTEI
              || _Eigenschaft == Artikeleigenschaft.MATERIAL_INNENOBERTEIL
              || _Eigenschaft == Artikeleigenschaft.GEOMETRIE_INNENOBERTEIL
              || _Eigenschaft == Artikeleigenschaft.MATERIAL_FUTTER
              || _Eigenschaft == Artikeleigenschaft.GEOMETRIE_FUTTER
              || _IstEineBestellkondition(_Eigenschaft);

    }

    /// <summary>
    /// The order conditions UmsetzerBestellkonditionen reads (packaging units, minimum quantity,
    /// last order date) come from the article's property list under their own names.
    /// </summary>
    static bool _IstEineBestellkondition(Artikeleigenschaft eigenschaft)
    {
      // Checked before the switch in _SetzteKatalogArtikeleigenschaft, so these eight types need
      // no case of their own there.
      return eigenschaft == Artikeleigenschaft.Vpe1 || eigenschaft == Artikeleigenschaft.Vpe2
              || eigenschaft == Artikeleigenschaft.Vpe3 || eigenschaft == Artikeleigenschaft.Vpe4
              || eigenschaft == Artikeleigenschaft.Vpe5 || eigenschaft == Artikeleigenschaft.Vpe6
              || eigenschaft == Artikeleigenschaft.Mindestbestellmenge
              || eigenschaft == Artikeleigenschaft.LetzteBestellungVon;

    }

    /// <summary>
    /// Each branch maps the property to its entry type through KatalogArtikelEigenschaftstypen.Typ
    /// and keeps the first entry of that type, or null when none exists.
    /// </summary>
    void _SetzteKatalogArtikeleigenschaft(Artikeleigenschaft eigenschaft, KatalogArtikel katalogArtikel) 
    {
      // The order conditions have no case in the switch below, so this generic lookup is the only
      // place they are resolved; without it the cached entry would stay unchanged for them.
      if (_IstEineBestellkondition(eigenschaft))
      {
        _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[eigenschaft]);
        return;
      }

      switch (eigenschaft)
      {
        case Artikeleigenschaft.HERSTELLERARTIKELNUMMER:
          // Also used by _UebernehmeLiefBestellNrEigenschaft to find the entry whose Id decides
          // whether the color is copied.
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.HERSTELLERARTIKELNUMMER]);
          break;

        case Artikeleigenschaft.FarbeUmsetzung:
          // Also used by _UebernehmeHerstBestellNrEigenschaft to supply the Id of the manufacturer
          // order number result.
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.FarbeUmsetzung]);
          break;

        case Artikeleigenschaft.FARBE:
          // Also used by _TrageDieFarbeInDieUmsetzungseigenschaft after the manufacturer article
          // number check.
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.FARBE]);
          break;

        case Artikeleigenschaft.MATERIAL_BODENTEIL:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MATERIAL_BODENTEIL]);
          break;

        case Artikeleigenschaft.HANDELSBARKEIT_PIRNA:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.HANDELSBARKEIT_PIRNA]);
          break;

        case Artikeleigenschaft.HANDELSBARKEIT_ECOMMERCE:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.HANDELSBARKEIT_ECOMMERCE]);
          break;

        case Artikeleigenschaft.AKTIVITAETSSTUFE:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.AKTIVITAETSSTUFE]);
          break;

        case Artikeleigenschaft.WARENGRUPPE:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.WARENGRUPPE]);
          break;

        case Artikeleigenschaft.DRUCK:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.DRUCK]);
          break;

        case Artikeleigenschaft.FUTTER:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.FUTTER]);
          break;

        case Artikeleigenschaft.MAKE_UP:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MAKE_UP]);
          break;

        case Artikeleigenschaft.LIEFERBARKEIT:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.LIEFERBARKEIT]);
          break;

        case Artikeleigenschaft.FASSUNG:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.FASSUNG]);
          break;

        case Artikeleigenschaft.VERARBEITUNG:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.VERARBEITUNG]);
          break;

        case Artikeleigenschaft.LIEFERANTENARTIKELNUMMER:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.LIEFERANTENARTIKELNUMMER]);
          break;

        case Artikeleigenschaft.ZUBEHOER_BEINHALTET:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.ZUBEHOER_BEINHALTET]);
          break;

        case Artikeleigenschaft.MWST:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MWST]);
          break;

        case Artikeleigenschaft.AENDERUNG_LIEFERANTENARTIKELNR:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.AENDERUNG_LIEFERANTENARTIKELNR]);
          break;

        case Artikeleigenschaft.BEZEICHNUNG_INTEGRAL:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.BEZEICHNUNG_INTEGRAL]);
          break;

        case Artikeleigenschaft.UmsetzungWg:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.UmsetzungWg]);
          break;

        case Artikeleigenschaft.FarbePassend:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.FarbePassend]);
          break;

        case Artikeleigenschaft.UMSETZUNG_BESTELLNUMMER:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.UMSETZUNG_BESTELLNUMMER]);
          break;

        case Artikeleigenschaft.UMSETZUNG_LEDER:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.UMSETZUNG_LEDER]);
          break;

        case Artikeleigenschaft.FARBE_FEDAS:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.FARBE_FEDAS]);
          break;

        case Artikeleigenschaft.MATERIAL_SCHAFT:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MATERIAL_SCHAFT]);
          break;

        case Artikeleigenschaft.GEOMETRIE_SCHAFT:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.GEOMETRIE_SCHAFT]);
          break;

        case Artikeleigenschaft.MATERIAL_SOHLE:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MATERIAL_SOHLE]);
          break;

        case Artikeleigenschaft.GEOMETRIE_SOHLE:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.GEOMETRIE_SOHLE]);
          break;

        case Artikeleigenschaft.MATERIAL_DECKBRANDSOHLE:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MATERIAL_DECKBRANDSOHLE]);
          break;

        case Artikeleigenschaft.GEOMETRIE_DECKBRANDSOHLE:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.GEOMETRIE_DECKBRANDSOHLE]);
          break;

        case Artikeleigenschaft.MATERIAL_AUSSENOBERTEIL:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MATERIAL_AUSSENOBERTEIL]);
          break;

        case Artikeleigenschaft.GEOMETRIE_AUSSENOBERTEI:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.GEOMETRIE_AUSSENOBERTEI]);
          break;

        case Artikeleigenschaft.MATERIAL_INNENOBERTEIL:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MATERIAL_INNENOBERTEIL]);
          break;

        case Artikeleigenschaft.GEOMETRIE_INNENOBERTEIL:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.GEOMETRIE_INNENOBERTEIL]);
          break;

        case Artikeleigenschaft.MATERIAL_FUTTER:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.MATERIAL_FUTTER]);
          break;

        case Artikeleigenschaft.GEOMETRIE_FUTTER:
          _KatalogArtikeleigenschaft = katalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == KatalogArtikelEigenschaftstypen.Typ[Artikeleigenschaft.GEOMETRIE_FUTTER]);
          break;

        // From here on, the cases take their values from article fields instead of the
        // Eigenschaften list, so no lookup runs and the cached entry keeps its previous value.
        case Artikeleigenschaft.UmsetzungFedasGg:
          break;

        case Artikeleigenschaft.UmsetzungHerstArtnr:
          break;

        case Artikeleigenschaft.UmsetzungMwst:
          break;

        case Artikeleigenschaft.Saisonjahr:
          break;

        case Artikeleigenschaft.UmsetzungFedas:
          break;

        case Artikeleigenschaft.Liefbestnr:
          break;

        case Artikeleigenschaft.Modell:
          break;

        case Artikeleigenschaft.Katalognr:
          break;

      }
    }

    /// <summary>
    /// A missing entry leaves Id and Bezeichnung as the new object has them, so the caller sees the
    /// same result as for a property with no value.
    /// </summary>
    void _UebernehmeAusDemKatalogartikel(Umsetzungseigenschaft umsetzungseigenschaft)
    {
      if (_KatalogArtikeleigenschaft == null)
        return;

      // The entry's Id becomes the Id and its Wert becomes the Bezeichnung; with Id "12" and Wert
      // "rot", the result carries Id "12" and Bezeichnung "rot".
      umsetzungseigenschaft.Id          = _KatalogArtikeleigenschaft.Id;
      umsetzungseigenschaft.Bezeichnung = _KatalogArtikeleigenschaft.Wert;
    }

    #endregion
  }
}
