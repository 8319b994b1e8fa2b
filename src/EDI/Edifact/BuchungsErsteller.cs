/*
 * Turns kopf, positionen and konditionen into bookings and reconciles them with existing
 * Auftragsdaten. ErstelleBuchungen validates the input, lets the positions creator build bookings
 * and updates articles from the order. It then hands the creator's Buchungen to a reconciler
 * chosen by the factory, groups that reconciler's list and publishes it as Buchungen. A failing
 * step returns the error object from LogSchreiber and stops the chain without reassigning
 * Buchungen. When no bookings result, Buchungen becomes an empty list and an empty error object is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung;

namespace Implementationen.EDI.Edifact
{
  public class BuchungsErsteller : IBuchungsErsteller
  {
    private readonly IPositionsbuchungenErsteller _PositionsbuchungenErsteller;
    private readonly IBuchungDispoAenderungGruppierer _BuchungDispoAenderungGruppierer;
    private readonly IArtikelAusOrderAktualisierer _ArtikelAusOrderAktualisierer;
    private readonly IAuftragsAbgleicherFabrik _AuftragsAbgleicherFabrik;
    public IList<IBuchung> Buchungen { get; set; }

    public BuchungsErsteller()
      : this(new PositionsbuchungenErsteller(), new BuchungDispoAenderungGruppierer(), new ArtikelAusOrderAktualisierer(), new AuftragsAbgleicherFabrik())
    {
    }

    public BuchungsErsteller(IPositionsbuchungenErsteller positionsbuchungenErsteller, IBuchungDispoAenderungGruppierer buchungDispoAenderungGruppierer, IArtikelAusOrderAktualisierer artikelAusOrderAktualisierer, IAuftragsAbgleicherFabrik auftragsAbgleicherFabrik)
    {
      _PositionsbuchungenErsteller = positionsbuchungenErsteller;
      _BuchungDispoAenderungGruppierer = buchungDispoAenderungGruppierer;
      _ArtikelAusOrderAktualisierer = artikelAusOrderAktualisierer;
      _AuftragsAbgleicherFabrik = auftragsAbgleicherFabrik;
    }

    public FehlerObjekt ErstelleBuchungen(ServerParameter parameter, Ordk kopf, IList<Ordp> positionen, IList<Bestellkonditionen> konditionen, Auftragsdaten auftragsdaten, bool storniereKeineDispos, Lein lieferantenEinstellungen, byte rabattModell)
    {
      // Validation throws before any collaborator runs, so invalid input never reaches the
      // positions creator.
      _PruefeParameter(parameter, kopf, positionen, konditionen, auftragsdaten);

      // lieferantenEinstellungen and rabattModell are used only by the positions creator.
      var value = _PositionsbuchungenErsteller.ErstelleBuchungen(parameter, kopf, positionen, konditionen, auftragsdaten,
                                                                 lieferantenEinstellungen, rabattModell);
      if (value.HatFehler())
        return LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(parameter, value);

      // The created bookings are read from the creator's Buchungen property, so this must follow
      // ErstelleBuchungen on the same creator instance.
      if (!_PositionsbuchungenErsteller.Buchungen.Any())
      {
        Buchungen = new List<IBuchung>();
        return new FehlerObjekt();
      }

      // The article update runs only when at least one booking exists, and it receives the same
      // list that is reconciled next.
      value = _ArtikelAusOrderAktualisierer.Aktualisiere(parameter, kopf, _PositionsbuchungenErsteller.Buchungen, auftragsdaten, konditionen);
      if (value.HatFehler())
        return LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(parameter, value);

      return _GleicheAb(parameter, auftragsdaten, kopf, _PositionsbuchungenErsteller.Buchungen, storniereKeineDispos);
    }

    protected FehlerObjekt _GleicheAb(ServerParameter parameter, Auftragsdaten auftragsdaten, Ordk kopf, IList<IBuchung> buchungen, bool storniereKeineDispos)
    {
      // The factory picks the reconciler implementation from auftragsdaten.
      var auftragsAbgleicher = _AuftragsAbgleicherFabrik.Erzeuge<IAuftragsAbgleicher>(auftragsdaten);
      var gleicheAbFehlerObjekt = auftragsAbgleicher.GleicheAb(parameter, auftragsdaten, kopf, buchungen, storniereKeineDispos);
      if (gleicheAbFehlerObjekt.HatFehler())
        return LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck(parameter, gleicheAbFehlerObjekt);
      
      // Grouping works on the reconciler's list, and that same list object becomes Buchungen
      // below.
      _BuchungDispoAenderungGruppierer.Gruppiere(auftragsAbgleicher.Buchungen);

      Buchungen = auftragsAbgleicher.Buchungen;
      // On success the reconciler's own error object is returned, not a new one.
      return gleicheAbFehlerObjekt;
    }

    private static void _PruefeParameter(ServerParameter parameter, Ordk kopf, IList<Ordp> positionen, IList<Bestellkonditionen> konditionen, Auftragsdaten auftragsdaten)
    {
      if (parameter == null)
        throw new ArgumentNullException("parameter");

      if (kopf == null)
        throw new ArgumentNullException("kopf");

      if (positionen == null)
        throw new ArgumentNullException("positionen");

      // Empty positionen and konditionen raise InvalidDataException, while null raises
      // ArgumentNullException.
      if (positionen.Count == 0)
        throw new System.IO.InvalidDataException("positionen");

      if (konditionen == null)
        throw new ArgumentNullException("konditionen");

      if (konditionen.Count == 0)
        throw new System.IO.InvalidDataException("konditionen");

      // Null auftragsdaten throws here, whereas BuchungsAbgleicher reports missing Auftragsdaten
      // as an error object.
      if (auftragsdaten == null)
        throw new ArgumentNullException("auftragsdaten");
    }
  }
}
