/*
 * Turns one article change into an EDI assignment. The factory picks a converter based on the
 * change; when it yields none, Wandle returns null instead of converting.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class AenderungInEdiZuordnungWandler
  {
    private readonly IFabrik _Fabrik;

    public AenderungInEdiZuordnungWandler() : this(new EdiZuordnungsWandlerFabrik()) {}

    public AenderungInEdiZuordnungWandler(IFabrik fabrik)
    {
      _Fabrik = fabrik;
    }

    public EdiZuordnung Wandle(Artikeldaten artikel, Aenderung aenderung)
    {
      var wandler = _Fabrik.Erzeuge<IEdiZuordnungsWandler>(aenderung);
      return wandler?.Wandle(artikel, aenderung);
    }
  }
}
