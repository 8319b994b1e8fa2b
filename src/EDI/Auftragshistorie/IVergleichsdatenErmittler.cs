/*
 * Ermittle takes a ServerParameter and an Auswahl and returns void, so the settable
 * Vergleichsdaten list is the only member that exposes data.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;
using Auswahl = GlobaleDefinitionen.Edi.Auftragshistorie.Auswahl;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IVergleichsdatenErmittler
  {
    /// <summary>
    /// The type is written fully qualified because the property shares the name Vergleichsdaten.
    /// </summary>
    IList<Implementationen.EDI.Auftragshistorie.Vergleichsdaten> Vergleichsdaten { get; set;}
    void Ermittle(ServerParameter parameter, Auswahl auswahl);
  }
}
