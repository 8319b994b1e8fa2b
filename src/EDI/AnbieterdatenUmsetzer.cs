using System;
using System.IO;
using ElvoNex;
using Implementationen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
  /// <summary>
  /// AnbieterdatenUmsetzer
  ///
  /// Klasse zum Setzen der pro Artikel eindeutigen Daten des Herstellers.
  /// </summary>
  public class AnbieterdatenUmsetzer : IAnbieterdatenUmsetzer
  {
    /// <summary>
    /// Keys found by Setze are cached here and copied into the article by In, so Setze must run
    /// before In.
    /// </summary>
    private readonly ILiefService _LiefService;
    /// <summary>
    /// lief_key_lief.
    /// </summary>
    private int _KeyLief;
    /// <summary>
    /// lief_key_herst.
    /// </summary>
    private int _KeyHerst;

    /// <summary>
    /// Die Serverparameter.
    /// </summary>
    public ServerParameter ServerParameter { get; set; }

    /// <summary>
    /// Standardkonstruktor.
    /// </summary>
    public AnbieterdatenUmsetzer() : this(new LiefImplementation())
    {
    }

    /// <summary>
    /// Konstruktor zum Mock.
    /// </summary>
    /// <param name="liefService"></param>
    public AnbieterdatenUmsetzer(ILiefService liefService)
    {
      _LiefService = liefService;
    }

    /// <summary>
    /// Setzt in den von <see cref="Setze"/> angegebenden Artikel die einen Artikel eindeutige Hiererchie des
    /// Herstellers.
    /// </summary>
    /// <param name="artikel">Der von <see cref="Setze"/> geholte Artikel.</param>
    public void In(Artikel artikel)
    {
      if (artikel == null || artikel.Grunddaten == null)
      {
        throw new ArgumentNullException(nameof(artikel));
      }

      // agru_key_lief receives the manufacturer key, not the supplier key; the supplier key goes
      // only to agru_key_lief_gh.
      artikel.Grunddaten.agru_key_lief = _KeyHerst;
      artikel.Grunddaten.agru_key_herst = _KeyHerst;
      artikel.Grunddaten.agru_key_lief_gh = _KeyLief;
    }

    /// <summary>
    /// Setze
    ///
    /// Das Setzen des einen Artikel zugehoerigen Herstellers.
    /// </summary>
    /// <param name="katalogArtikel">Der aktuelle Artikel.</param>
    /// <returns>Umsetzer mit gesetztem Hersteller.</returns>
    public IAnbieterdatenUmsetzer Setze(KatalogArtikel katalogArtikel)
    {
      if (katalogArtikel == null) { throw new ArgumentNullException(nameof(katalogArtikel)); }

      // The supplier is resolved first, so a missing or unknown supplier GLN fails before the
      // manufacturer lookup runs and leaves the earlier keys in place.
      _KeyLief = _SetzeLieferantenSchlussel(katalogArtikel.LieferantenGln);
      _KeyHerst = _SetzeHerstellerSchluessel(katalogArtikel.HerstellerGln);

      // Returning this allows the chained call Setze(katalogArtikel).In(artikel).
      return this;
    }

    /// <summary>
    /// Suche in der DB nach dem Hersteller und übergebe den key_lief an den <seealso cref="_KeyHerst"/>.
    /// </summary>
    /// <param name="gln">Die GLN des Herstellers.</param>
    /// <returns>Der key_lief des Herstellers.</returns>
    private int _SetzeHerstellerSchluessel(string gln)
    {
      _PruefeServerUndMapperParameter();
      if (!_PruefeGln(gln))
      {
        // Only an empty manufacturer GLN is logged; an empty supplier GLN throws without a log
        // entry.
        LogSchreiber.SchreibeLogEintrag(LogLevel.Warnung, "AnbieterdatenUmsetzer: Hersteller Gln ist leer",
          string.IsNullOrEmpty(ServerParameter.UserId) ? string.Empty : ServerParameter.UserId, "IPOS");
        throw new ArgumentNullException(nameof(gln));
      }

      return _ErmittleHerstellerSchluessel(gln);
    }

    /// <summary>
    /// Versuche die Daten des Herstellers aus der DB zu laden.
    /// </summary>
    /// <param name="gln">Die GLN unter der der Hersteller gesucht werden muss.</param>
    /// <returns>Der key der Firma aus der DB.</returns>
    /// <exception cref="InvalidDataException">Wenn der Hersteller nicht gefunden wird.</exception>
    private int _ErmittleHerstellerSchluessel(string gln)
    {
      var anbieter = _HoleLieferantenAusLieferantenstamm(gln);
      if (!_PruefeLieferanten(anbieter))
      {
        LogSchreiber.SchreibeLogEintrag(LogLevel.Warnung, string.Format("AnbieterdatenUmsetzer: Kein Hersteller für GLN: {0}.", gln),
          string.IsNullOrEmpty(ServerParameter.UserId) ? string.Empty : ServerParameter.UserId, "IPOS");
        // The error text from the lookup result is used, so a null result here would fail with
        // NullReferenceException instead of InvalidDataException.
        throw new InvalidDataException(anbieter.Fehler.Anzeigetext());
      }

      return anbieter.Inhalt.lief_key_lief;
    }

    /// <summary>
    /// Suche in der DB nach dem Lieferanten und übergebe den key_lief an den <seealso cref="_KeyLief"/>.
    /// </summary>
    /// <param name="gln">Die GLN des Lieferanten.</param>
    /// <returns>Der key_lief des Lieferanten.</returns>
    private int _SetzeLieferantenSchlussel(string gln)
    {
      _PruefeServerUndMapperParameter();
      if (!_PruefeGln(gln))
      {
        throw new ArgumentNullException(nameof(gln));
      }

      return _ErmittleLieferantenSchluessel(gln);
    }

    /// <summary>
    /// Versuche die Daten des Lieferanten aus der DB zu laden.
    /// </summary>
    /// <param name="gln">Die GLN unter der der Lieferanten gesucht werden muss.</param>
    /// <returns>Der key der Firma aus der DB.</returns>
    /// <exception cref="InvalidDataException">Wenn der Lieferanten nicht gefunden wird.</exception>
    private int _ErmittleLieferantenSchluessel(string gln)
    {
      var lieferant = _HoleLieferantenAusLieferantenstamm(gln);
      if (!_PruefeLieferanten(lieferant))
      {
        throw new InvalidDataException(lieferant.Fehler.Anzeigetext());
      }

      return lieferant.Inhalt.lief_key_lief;
    }

    /// <summary>
    /// Hole Lieferanten aus dem LIEFStamm auf Grundlage der GLN.
    /// </summary>
    /// <param name="gln">Die GLN.</param>
    /// <returns>Ergebnis.</returns>
    private Ergebnis<Lief> _HoleLieferantenAusLieferantenstamm(string gln)
    {
      // The lookup must yield exactly one supplier for the GLN; anything else is reported as an
      // unsuccessful result.
      return _LiefService.HoleEindeutigenLieferantFuerIln(ServerParameter, gln);
    }

    private bool _PruefeLieferanten(Ergebnis<Lief> ergebnis)
    {
      // A null result counts as a failure.
      return ergebnis?.Erfolgreich() == true;
    }

    private bool _PruefeGln(string gln)
    {
      return !string.IsNullOrEmpty(gln);
    }

    private void _PruefeServerUndMapperParameter()
    {
      // ServerParameter is set through the property, not the constructor, so it is checked on
      // every lookup.
      if (ServerParameter == null) { throw new NullReferenceException("ServerParameter ist null"); }
      if (_LiefService == null) { throw new NullReferenceException("_LiefService ist null"); }
    }
  }
}
