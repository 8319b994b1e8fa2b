
using ElvoNex.Datenzugriff;
using ElvoNex.Global;
using ElvoNex.GlobaleDefinitionen.WebService;
using ElvoNex.Implementationen.Artikelverwaltung;
using ElvoNex.Tools.Logging;

using GlobaleDefinitionen;

using OrdnungsMerkmale = GlobaleDefinitionen.Artikelverwaltung.Auswahllisten.OrdnungsMerkmale;

using Pel = ElvoNex.Implementationen.Artikelverwaltung.Pel;
using PelAufbereiter = ElvoNex.Implementationen.Artikelverwaltung.PelAufbereiter;
using PelKalkulationComputer = ElvoNex.Implementationen.Artikelverwaltung.PelKalkulationComputer;
using PelKalkulationsBerechner = ElvoNex.Implementationen.Artikelverwaltung.PelKalkulationsBerechner;
using PreiseRepariererUndErgaenzerErsteller = ElvoNex.Implementationen.Artikelverwaltung.PreiseRepariererUndErgaenzerErsteller;

using System.Collections.Generic;

using Transportart = GlobaleDefinitionen.Artikelverwaltung.Transportart;
using VkKalkulation = GlobaleDefinitionen.VkKalkulation;
using VkKalkulationsDatenErsteller = ElvoNex.Implementationen.Artikelverwaltung.VkKalkulationsDatenErsteller;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen.Artikelverwaltung.Preislogik;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Preislogik;

namespace Implementationen.EDI.Edifact
{
  /// <summary>
  /// Matches an order confirmation against the existing order and its bookings.
  /// </summary>
  public interface IAuftragsAbgleicher
  {
    /// <summary>
    /// Bookings after the last match.
    /// </summary>
    IList<IBuchung> Buchungen { get; set; }

    /// <summary>
    /// When storniereKeineDispos is true, no dispositions are cancelled while matching.
    /// </summary>
    FehlerObjekt GleicheAb(
      ServerParameter parameter,
      Auftragsdaten auftragsdaten,
      Ordk kopf,
      IList<IBuchung> buchungen,
      bool storniereKeineDispos);

    /// <summary>
    /// Sets the database access to use; call this before GleicheAb.
    /// </summary>
    void Initialisiere(IDbZugriff dbZugriff);
  }

  /// <summary>
  /// Factory for the matcher; it needs database access before it is used.
  /// </summary>
  public interface IAuftragsAbgleicherFabrik : IFabrik
  {
    void InitialisiereFabrik(IDbZugriff dbZugriff);
  }

}
