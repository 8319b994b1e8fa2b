/*
 * ErstelleFuer takes a list of Auftrag and one referenzAuftrag and returns an IList<Auftrag>.
 */
using Auftrag = GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag;
using System.Collections.Generic;

namespace Implementationen.EDI.Auftragshistorie
{
  public interface IAuftragsanzeigeAufbereiter
  {
    IList<Auftrag> ErstelleFuer(IList<Auftrag> auftragshistorie, Auftrag referenzAuftrag);
  }
}
