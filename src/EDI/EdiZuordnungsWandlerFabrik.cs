/*
 * Chooses the converter for a change. Only IEdiZuordnungsWandler is served, picked by the change's
 * Bkor field name, with a new instance per call.
 */
using GlobaleDefinitionen;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen.EDI
{
  public class EdiZuordnungsWandlerFabrik : IFabrik
  {
    public T Erzeuge<T>() where T : class
    {
      throw new System.NotSupportedException();
    }

    public T Erzeuge<T>(object parameter) where T : class
    {
      if (typeof(T) == typeof(IEdiZuordnungsWandler)) {
        return _ErzeugeWandler<T>(parameter);
      }
      return null as T;
    }

    private T _ErzeugeWandler<T>(object parameter) where T : class
    {
      var aenderung = parameter as Aenderung;
      // Null parameters, parameters that are not an Aenderung, and changes without Bkor all yield
      // null.
      if (aenderung?.Bkor == null) {
        return null as T;
      }
      // Names are compared exactly and case-sensitively. Any field other than these four yields
      // null, so the change is ignored.
      if (aenderung.Bkor.Feldname.Equals("bkor_farbe")) {
        return (new EdiZuordnungsWandlerFarbe() as T);
      }
      if (aenderung.Bkor.Feldname.Equals("bkor_matr")) {
        return (new EdiZuordnungsWandlerMaterial() as T);
      }
      if (aenderung.Bkor.Feldname.Equals("bkor_warengrp")) {
        return (new EdiZuordnungsWandlerWarengruppe() as T);
      }
      if (aenderung.Bkor.Feldname.Equals("bkor_weite")) {
        return (new EdiZuordnungsWandlerWeite() as T);
      }
      return null as T;
    }
  }
}
