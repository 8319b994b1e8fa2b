/*
 * Turns a list of KatalogArtikelPreis for one Artikel into an Artikelpreise object.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IKatalogPreisWandler
  {
    Artikelpreise Wandle(ServerParameter serverParameter, Artikel artikel, IList<KatalogArtikelPreis> katalogPreise);
  }
}
