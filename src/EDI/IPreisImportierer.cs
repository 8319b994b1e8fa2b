
/*
 * Three contracts around a price import. IPreisImportierer returns itself from Setze, Mit and
 * Fuer, so the catalogue prices, ServerParameter and Artikel can be given in a chain, and In,
 * which returns void, must be the last call. IPreisImportiererDurchfuehrer holds an
 * IPreisImportiererVorbereiter, whose settable properties carry rounding, currency, rates,
 * calculations, price lists and the price position calculator.
 */
using ElvoNex.GlobaleDefinitionen.WebService;
using GlobaleDefinitionen.WebService;
using ElvoNex.Implementationen.Artikelverwaltung;

using GlobaleDefinitionen;

using System.Collections.Generic;
using VkKalkulation = GlobaleDefinitionen.VkKalkulation;

namespace Implementationen.EDI
{
  public interface IPreisImportierer
  {
    IPreisImportierer Setze(IList<KatalogArtikelPreis> katalogPreise);

    IPreisImportierer Mit(ServerParameter serverParameter);
    IPreisImportierer Fuer(Artikel artikel);

    void In(Bestellkonditionen bestellkonditionen);
  }

  public interface IPreisImportiererDurchfuehrer
  {
    /// <summary>
    /// FuehreImportDurch takes no arguments, so its inputs can come only from state such as the
    /// Vorbereiter set below.
    /// </summary>
    void FuehreImportDurch();
    IPreisImportiererVorbereiter Vorbereiter { get; set; }
  }

  public interface IPreisImportiererVorbereiter
  {
    Rundungsart Rundungsart { get; set; }
    ServerParameter ServerParameter { get; set; }
    Artikel Artikel { get; set; }
    string HausWaehrung { get; set; }
    decimal Rabatte { get; set; }
    IList<VkKalkulation> Kalkulationen { get; set; }
    int KleinsterMuenzwert { get; set; }
    /// <summary>
    /// Fully qualified because System.Collections.ObjectModel has no using in this file.
    /// </summary>
    System.Collections.ObjectModel.ObservableCollection<Kurs> KursList { get; set; }
    IList<KatalogArtikelPreis> KatalogPreise { get; set; }
    Artikelpreise ArtikelPreise { get; set; }
    IList<PreisPosition> OriginalArtikelPreise { get; set; }
    Lein LieferantenEinstellung { get; set; }
    IPreisPositionsBerechnerErzeuger PreisPositionsBerechnerErzeuger { get; set; }
    /// <summary>
    /// Written with its namespace, GlobaleDefinitionen.Artikelverwaltung, which is not imported
    /// here.
    /// </summary>
    GlobaleDefinitionen.Artikelverwaltung.IPreisPositionsBerechner PreisPositionsBerechner { get; set; }
    int KeyLief { get; set; }
    GlobaleDefinitionen.KalkulationsBerechnungsart KalkulationsBerechnungsArt { get; set; }

    void BereiteImportVor();
  }
}
