/*
 * Wandle returns an EdiZuordnung for an Artikeldaten and one Aenderung; the return type is spelled
 * out with its namespace instead of an alias.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen;
using EdiZuordnungPosition = ElvoNex.GlobaleDefinitionen.Artikelverwaltung.EdiZuordnungPos;

namespace Implementationen.EDI
{
  public interface IEdiZuordnungsWandler
  {
    ElvoNex.GlobaleDefinitionen.Artikelverwaltung.EdiZuordnung Wandle(Artikeldaten artikel, Aenderung aenderung);
  }
}
