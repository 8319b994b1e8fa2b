/*
 * Aktualisiere works on a list of KatalogArtikelPreis with an IWaehrungsumrechner and a
 * hausWaehrung string, returning void and taking no ServerParameter.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IKatalogArtikelPreisAktualisierer
  {
    void Aktualisiere(IWaehrungsumrechner umrechner, IList<KatalogArtikelPreis> preise, string hausWaehrung);
  }
}
