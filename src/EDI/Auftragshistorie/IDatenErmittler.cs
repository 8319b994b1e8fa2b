/*
 * Same signature shape as IAuftragsErmittler: a ServerParameter and an Auswahl go in, and an
 * IList<Auftrag> of the Auftragshistorie type comes out.
 */
using GlobaleDefinitionen;
using System.Collections.Generic;
using Auswahl = GlobaleDefinitionen.Edi.Auftragshistorie.Auswahl;
using Auftrag = GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IDatenErmittler
  {
    IList<Auftrag> Ermittle(ServerParameter parameter, Auswahl auswahl);
  }
}
