/*
 * Compares incoming dispo-plus bookings with the positions already stored for the order and
 * returns only the bookings needed to bring dispositions in line. Bookings whose positions all
 * carry an assortment EAN are compared by running number. New ones become dispo-plus bookings, and
 * changed quantities become plus or minus bookings for the difference. Afterwards, stored
 * assortment positions whose EAN and delivery date no longer appear among the bookings get a minus
 * booking for their full quantity, unless the order is split or the caller turned this off. All
 * working data lives in fields that are reset at the start of each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
  public class SortimentBuchungsAbgleicher : ISortimentBuchungsAbgleicher
  {
    private readonly DispoMinusBuchungErsteller _DispoMinusBuchungErsteller;
    private readonly DispoPlusBuchungErsteller _DispoPlusBuchungErsteller;
    private Auftragsdaten _Auftragsdaten;
    private IList<IBuchung> _DifferenzBuchungen;
    private IList<IBuchung> _Buchungen;
    private bool _StorniereKeineDispos;

    internal Func<DateTime> _AktuellesDatum = () => DateTime.Now;

    public SortimentBuchungsAbgleicher() : this(new DispoMinusBuchungErsteller(), new DispoPlusBuchungErsteller()) {}

    public SortimentBuchungsAbgleicher(
      DispoMinusBuchungErsteller dispoMinusBuchungErsteller,
      DispoPlusBuchungErsteller dispoPlusBuchungErsteller
    )
    {
      _DispoMinusBuchungErsteller = dispoMinusBuchungErsteller;
      _DispoPlusBuchungErsteller = dispoPlusBuchungErsteller;
    }

    public IList<IBuchung> ErstelleDifferenzBuchungen(
      IList<IBuchung> buchungen,
      Auftragsdaten auftragsdaten,
      bool storniereKeineDispos
    )
    {
      // Null or empty input returns an empty list at once, before any field is touched.
      if (buchungen == null || !buchungen.Any()) {
        return new List<IBuchung>();
      }
      _StorniereKeineDispos = storniereKeineDispos;
      // The order matters: _InitialisiereMit resets the result list and fills the defaults that
      // both following steps read.
      _InitialisiereMit(buchungen, auftragsdaten);
      _GleicheVorhandeneSortimenteAb();
      _StorniereDisposFuerEntfallenenSortimente();
      return _DifferenzBuchungen;
    }

    private void _InitialisiereMit(IList<IBuchung> positionsBuchungen, Auftragsdaten auftragsdaten)
    {
      _DifferenzBuchungen = new List<IBuchung>();
      _Buchungen = positionsBuchungen;
      // Missing order data is treated as an order with no positions. Bookings with a nonzero
      // running number then find nothing and produce nothing, and nothing is cancelled.
      _Auftragsdaten = auftragsdaten ?? new Auftragsdaten
      {
        Kopf = new Bkop(),
        Positionen = new List<Bpar>(),
        Sortimente = new List<Bafs>(),
        Groessen = new List<Bpag>()
      };
      // Null lists are replaced on the passed object itself, so the caller's Auftragsdaten is
      // changed as well.
      if (_Auftragsdaten.Kopf == null) {
        _Auftragsdaten.Kopf = new Bkop();
      }
      if (_Auftragsdaten.Positionen == null) {
        _Auftragsdaten.Positionen = new List<Bpar>();
      }
      if (_Auftragsdaten.Groessen == null) {
        _Auftragsdaten.Groessen = new List<Bpag>();
      }
      if (_Auftragsdaten.Sortimente == null) {
        _Auftragsdaten.Sortimente = new List<Bafs>();
      }
    }

    private void _GleicheVorhandeneSortimenteAb()
    {
      IEnumerable<IBuchung> buchungenMitSortiment = _ErmittleBuchungenMitSortiment(_Buchungen);
      foreach (IBuchung buchung in buchungenMitSortiment) {
        _GleichePositionenAb(buchung);
      }
    }

    private IEnumerable<IBuchung> _ErmittleBuchungenMitSortiment(IEnumerable<IBuchung> buchungen)
    {
      List<IBuchung> buchungenMitSortiment = buchungen.Where(_IstBuchungFuerSortiment).ToList();
      return buchungenMitSortiment;
    }

    private bool _IstBuchungFuerSortiment(IBuchung buchung)
    {
      BuchungDispoPlus buchungDispoPlus = buchung as BuchungDispoPlus;
      if (buchungDispoPlus == null) {
        return false;
      }
      IList<BuchungDispoPlusPosition> positionen = buchungDispoPlus.Positionen;
      // Only dispo-plus bookings with at least one position, each with a non-null FsEan, count as
      // assortment bookings. This also guarantees that Positionen[0] and First() exist further on.
      return positionen != null && positionen.Any() && positionen.All(p => p.FsEan != null);
    }

    private void _GleichePositionenAb(IBuchung buchung)
    {
      // The cast holds because only BuchungDispoPlus passes _IstBuchungFuerSortiment.
      _GleichePositionenAbFuer((BuchungDispoPlus) buchung);
    }

    private void _GleichePositionenAbFuer(BuchungDispoPlus buchung)
    {
      // Running number 0 marks a booking with no stored position yet. It is passed on in full,
      // with the first position's quantity.
      if (buchung.LfdNr == 0) {
        _ErstelleNeueBuchung(buchung);
        return;
      }
      // The argument's static type is BuchungDispoPlus, so this call binds to the comparing
      // overload below rather than recursing into the IBuchung overload.
      _GleichePositionenAb(buchung);
    }

    private void _ErstelleNeueBuchung(BuchungDispoPlus buchung)
    {
      IBuchung dispoPlusBuchung = _DispoPlusBuchungErsteller.ErstelleDispoPlusFuer(
        buchung,
        buchung.Positionen[0].FsAnzahl
      );
      _DifferenzBuchungen.Add(dispoPlusBuchung);
    }

    private void _GleichePositionenAb(BuchungDispoPlus buchung)
    {
      // Stored positions are matched by running number alone; a number with no stored position
      // produces nothing.
      Bpar vorhandeneAuftragsPosition = _Auftragsdaten.Positionen.FirstOrDefault(
        x => x.bpar_lfd_nr == buchung.LfdNr
      );
      if (vorhandeneAuftragsPosition == null) {
        return;
      }
      // Only the first position's quantity is compared, and a missing stored quantity counts as 0.
      // Example: stored 10, booked 6 gives diff 4 and a minus booking for 4. Stored 6, booked 10
      // gives diff -4, which is passed as -4 to the plus builder. Equal quantities produce
      // nothing.
      int diff = (vorhandeneAuftragsPosition.bpar_fs_anzahl ?? 0) -
                 buchung.Positionen.First().FsAnzahl;
      if (diff > 0) {
        _ErstelleDispoMinusFuer(vorhandeneAuftragsPosition, diff);
        return;
      }
      if (diff < 0) {
        _ErstelleDispoPlusFuer(buchung, diff);
      }
    }

    private void _StorniereDisposFuerEntfallenenSortimente()
    {
      // Split orders, and callers passing storniereKeineDispos, skip cancelling dropped
      // assortments.
      if (_Auftragsdaten.IstAuftragsSplitting || _StorniereKeineDispos) {
        return;
      }
      IEnumerable<Bpar> entfallenePositionen = _ErmittleEntfallenePositionen();
      foreach (Bpar entfallenePosition in entfallenePositionen) {
        // The whole stored quantity is booked out, or 0 when it is missing.
        _ErstelleDispoMinusFuer(entfallenePosition, entfallenePosition.bpar_fs_anzahl ?? 0);
      }
    }

    private IEnumerable<Bpar> _ErmittleEntfallenePositionen()
    {
      // Keeps stored positions with an assortment EAN for which the check below returns true, that
      // is, positions whose EAN and delivery-date pair appears in no dispo-plus booking of the
      // input.
      return _Auftragsdaten.Positionen
        .Where(x => x.bpar_fs_eannr != null)
        .Where(
          auftragsPosition => _IstDasSortimentNochImNeuenAuftrag(
            auftragsPosition.bpar_fs_eannr,
            auftragsPosition.bpar_liefzeit
          )
        );
    }

    private bool _IstDasSortimentNochImNeuenAuftrag(string sortimentsEan, DateTime liefertermin)
    {
      // True when every IBuchungDispoPlus in the input differs in EAN or delivery date, and also
      // when the input has none. It scans all input bookings, not only those that passed the
      // assortment filter. Example: a stored position (EAN X, date D) with bookings (X, other
      // date) and (Y, D) gives true, so that position is cancelled.
      return _Buchungen.OfType<IBuchungDispoPlus>().All(
        buchungDispoPlus => buchungDispoPlus.FsEan != sortimentsEan ||
                            buchungDispoPlus.Liefertermin != liefertermin
      );
    }

    private void _ErstelleDispoPlusFuer(BuchungDispoPlus buchung, int anzahl)
    {
      IBuchung dispoPlusBuchung = _DispoPlusBuchungErsteller.ErstelleDispoPlusFuer(
        buchung,
        anzahl
      );
      _DifferenzBuchungen.Add(dispoPlusBuchung);
    }

    private void _ErstelleDispoMinusFuer(Bpar auftragsPosition, int diff)
    {
      // The minus builder is configured through properties on each call. Server parameters come
      // from the first input booking, which exists because of the empty-input guard in
      // ErstelleDifferenzBuchungen.
      _DispoMinusBuchungErsteller.ServerParameter = _Buchungen[0].Parameter;
      _DispoMinusBuchungErsteller.Groessen = _Auftragsdaten.Groessen;
      _DispoMinusBuchungErsteller.Sortimente = _Auftragsdaten.Sortimente;
      IBuchung dispoMinusBuchung = _DispoMinusBuchungErsteller.ErstelleDispoMinusFuer(
        auftragsPosition,
        diff
      );
      _DifferenzBuchungen.Add(dispoMinusBuchung);
    }
  }
}
