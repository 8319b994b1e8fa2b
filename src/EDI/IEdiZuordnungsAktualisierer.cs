/*
 * Aktualisiere takes an Artikeldaten and an EdiZuordnung and returns void, and the IDbZugriff
 * comes through Initialisiere. The aliases map EdiZuordnung and EdiZuordnungBestand to the same
 * class, and likewise EditZuordnungPositionBestand and EdiZuordnungPosition to EdiZuordnungPos, so
 * each pair of names is interchangeable.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.GlobaleDefinitionen.Basis;
using ElvoNex.Implementationen.Artikelverwaltung;
using GlobaleDefinitionen;
using EdiZuordnung = ElvoNex.GlobaleDefinitionen.Artikelverwaltung.EdiZuordnung;
using EdiZuordnungBestand = ElvoNex.GlobaleDefinitionen.Artikelverwaltung.EdiZuordnung;
using EditZuordnungPositionBestand = ElvoNex.GlobaleDefinitionen.Artikelverwaltung.EdiZuordnungPos;
using EdiZuordnungPosition = ElvoNex.GlobaleDefinitionen.Artikelverwaltung.EdiZuordnungPos;

namespace Implementationen.EDI
{
  public interface IEdiZuordnungsAktualisierer
  {
    void Aktualisiere(ServerParameter parameter, Artikeldaten artikel, EdiZuordnung zuordnung);
    void Initialisiere(IDbZugriff dbZugriff);
  }
}
