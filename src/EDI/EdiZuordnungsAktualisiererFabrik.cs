/*
 * Chooses the updater for an article property. Only IEdiZuordnungsAktualisierer is served; it is
 * keyed by an Artikeleigenschaft value, and a new instance is built on each call.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class EdiZuordnungsAktualisiererFabrik : IFabrik
  {
    public T Erzeuge<T>() where T : class
    {
      throw new System.NotSupportedException();
    }

    public T Erzeuge<T>(object parameter) where T : class
    {
      if (typeof(T) == typeof(IEdiZuordnungsAktualisierer)) {
        return _ErzeugeAktualisierer<T>(parameter);
      }
      return null as T;
    }

    private T _ErzeugeAktualisierer<T>(object parameter) where T : class
    {
      // Any parameter that is not an Artikeleigenschaft, including null, yields null.
      if (!(parameter is Artikeleigenschaft)) {
        return null as T;
      }
      switch ((Artikeleigenschaft) parameter) {
        case Artikeleigenschaft.Farbe:
          return new EdiZuordnungsAktualisiererFarbe() as T;
        case Artikeleigenschaft.Material:
          return new EdiZuordnungsAktualisiererMaterial() as T;
        case Artikeleigenschaft.Warengruppe:
          return new EdiZuordnungsAktualisiererWarengruppe() as T;
        case Artikeleigenschaft.Weite:
          return new EdiZuordnungsAktualisiererWeite() as T;
        // Other property values have no updater, and the caller then skips the change.
        default:
          return null as T;
      }
    }
  }
}
