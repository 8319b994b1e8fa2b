/*
 * Inputs arrive through the write-only properties Lieferanteneinstellungen,
 * ArtikelnummerVerwalter, KeyLief and KeyHerst. ErmittleParameterFuer returns the interface
 * itself, so Aus can follow in one chain to produce an Umsetzungseigenschaft from a
 * KatalogArtikel; ErmittleEinstellungenFuerHersteller returns one Lein.
 */
using ElvoNex.GlobaleDefinitionen.WebService;
using ElvoNex.Implementationen.Artikelverwaltung;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;

using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;


using System.Collections.Generic;

namespace Implementationen.EDI
{
  public interface IUmsetzungseigenschaftsErmittler
  {
    IList<Lein> Lieferanteneinstellungen { set; }
    IArtikelnummerVerwalter ArtikelnummerVerwalter { set; }
    int KeyLief { set; }
    int KeyHerst { set; }

    IUmsetzungseigenschaftsErmittler ErmittleParameterFuer(Artikeleigenschaft eigenschaft);
    Umsetzungseigenschaft Aus(KatalogArtikel katalogArtikel);
    Lein ErmittleEinstellungenFuerHersteller();
  }
}
