/*
 * Finds the stored season for a season code. The first letter gives the season marker and the text
 * from index 3 on gives the year. That code is turned into a database filter on marker, start year
 * and the first letter of the season name, and the first match is returned. If the year cannot be
 * parsed or nothing matches, the current season is returned instead. The current season is looked
 * up only once per instance, on the first call, and then reused by every later call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using Implementationen;

namespace Implementationen
{
  /// <summary>
  /// Maps a season code such as "FS 24" to a season: the first letter selects the year marker (F=1,
  /// H=2, anything else=3), characters from index 3 on give the year.
  /// </summary>
  public  class TdSaisonErmittler : ITdSaisonErmittler
  {
    private readonly ISaisService _SaisService;
    private Sais _AktuelleSaison;
    /// <summary>
    /// Set by _PruefeParameter on every call and used by the service calls and the logging.
    /// </summary>
    private ServerParameter _ServerParameter;

    public TdSaisonErmittler() : this(new SaisImplementation()) { }

    public TdSaisonErmittler(ISaisService saisService) {
      _SaisService = saisService;
    }

    public Sais ErmittleAus(ServerParameter serverParameter, string saison) {
      _PruefeParameter(serverParameter, saison);
      _ErmittleAktuelleSaison();

      int jzkzDesSais = _ErmittelJzKz(saison);
      int jahr = _ErmittelJahr(saison, jzkzDesSais);

      // -1 only comes from a parse failure, for example "FS" with no year part, or "FS xy".
      if (jahr == -1)
      {
        return _AktuelleSaison;
      }

      return _ErmittleSaisonAus(saison, jzkzDesSais, jahr);
    }

    private Sais _ErmittleSaisonAus(String saison, Int32 jzkz, int jahr) {
      // For "FS 24" this gives marker 1, year 2024 and first letter "F". Only the first match
      // returned by the service is used.
      List<Filterkriterium> filter = _ErstelleFilter(saison, jzkz, jahr);
      ObservableCollection<Sais> liste = _SaisService.HoleAlleFuerFilter(_ServerParameter, filter);

      if (liste != null && liste.Any())
      {
        return liste.First();
      }

      return _AktuelleSaison;
    }

    private List<Filterkriterium> _ErstelleFilter(string saison, int jzkz, int jahr) {
      var kriterien = Filterkriterium.FilterkriterienFuer(Filtertyp.WhereFilter, Operator.Gleich, "sais_jzkz", jzkz);
      kriterien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.WhereFilter, Operator.Gleich, "DATEPART(YEAR, sais_von)", jahr));
      // The first letter is compared in upper case on both sides, but _ErmittelJzKz compares it
      // case-sensitively.
      kriterien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.WhereFilter, Operator.Gleich, "UPPER(SUBSTRING(sais_bez,1,1))", saison.Substring(0, 1).ToUpper()));
      return kriterien;
    }

    private Int32 _ErmittelJahr(String saison, Int32 jzkz) {

      if (jzkz == 3) // SomSais hat immer 1980 als Jahr
      {
        return 1980;
      }

      try
      {
        // Substring throws for codes shorter than three characters. That exception is caught below
        // like a parse error.
        Int32 jahr = Int32.Parse(saison.Substring(3).Trim());

        // Two-digit years are widened: "24" becomes 2024 and "89" becomes 1989. A four-digit year
        // such as "2024" is returned unchanged.
        if (jahr < 50) // Beispiel 49 => 2049
        {
          return jahr + 2000;
        } 
        if (jahr > 50 && jahr < 100) // Beispiel 89 => 1989 
        {
          return jahr + 1900;
        }
        return jahr;
      }
      catch (Exception ex)
      {
        LogSchreiber.SchreibeException(ex, _ServerParameter.UserId, "TD-Saisonermittler");
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, string.Format("Fehler beim Saisonermitteln aus '{0}'.", saison), _ServerParameter.UserId, "TD-Saisonermittler");
        return -1;
      }
    }

    private Int32 _ErmittelJzKz(String saison) {

      // Case-sensitive, so a lowercase "f" or "h" maps to 3, just like any other letter.
      switch (saison.Substring(0, 1))
      {
        case "F" :
          return 1;
        case "H" :
          return 2;
        default :
          return 3; 
      }
    }

    private void _ErmittleAktuelleSaison() {

      // The cached season is kept even when a later call passes other server parameters.
      if (_AktuelleSaison != null)
      {
        return;
      }

      try
      {
        _AktuelleSaison = _SaisService.ErmittleSaisonBeiNeuanlage(_ServerParameter);

        // A null result or key 0 counts as no season found, and the general current season is
        // fetched instead. If both service calls fail, the error is only logged and
        // _AktuelleSaison stays null.
        if (_AktuelleSaison == null || _AktuelleSaison.sais_key_saison == 0)
        {
          _AktuelleSaison = _SaisService.ErmittleAktuelleSaison(_ServerParameter);
        }
      }
      catch (Exception ex)
      {
        LogSchreiber.SchreibeException(ex, _ServerParameter.UserId, "TD-Saisonermittler");
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, "Keine aktuelle Saison zu ermittlen.", _ServerParameter.UserId, "TD-Saisonermittler");
      }
    }

    private void _PruefeParameter(ServerParameter serverParameter, string saison) {
      if (serverParameter == null) {
        throw new ArgumentNullException("serverParameter");
      }

      // Empty or whitespace codes are rejected here, so the Substring(0, 1) calls later always
      // have at least one character.
      if (String.IsNullOrWhiteSpace(saison)) {
        throw new ArgumentNullException("saison");
      }

      _ServerParameter = serverParameter;
    }
  }
}
