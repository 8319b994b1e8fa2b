
/*
 * Two factory overloads create an IPreisPositionsBerechner for an IWaehrungsumrechner and a
 * hausWaehrung string, and the second also takes a PreisPosition. The return type names
 * GlobaleDefinitionen.Artikelverwaltung explicitly, which keeps it apart from any same-named type
 * in the imported ElvoNex namespaces.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.Implementationen.Artikelverwaltung;

using GlobaleDefinitionen;


namespace Implementationen.EDI
{
  public interface IPreisPositionsBerechnerErzeuger
  {
    GlobaleDefinitionen.Artikelverwaltung.IPreisPositionsBerechner ErzeugePreisPositionsBerechnerFuer(IWaehrungsumrechner waehrungsumrechner, string hausWaehrung);
    GlobaleDefinitionen.Artikelverwaltung.IPreisPositionsBerechner ErzeugePreisPositionsBerechnerFuer(PreisPosition preisPosition, IWaehrungsumrechner waehrungsumrechner, string hausWaehrung);
  }
}
