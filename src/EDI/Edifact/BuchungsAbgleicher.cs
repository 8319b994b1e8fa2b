/*
 * Reconciles a list of position bookings against Auftragsdaten by delegating to a sortiment
 * reconciler and a free-sortiment reconciler. It then collects their bookings, together with the
 * BuchungDispoAenderung entries of the input, into Buchungen. GleicheAb stores its arguments in
 * fields that the private steps read, so those steps only work after it has assigned them. Each
 * call replaces the previous result. Null or empty input throws, while missing Auftragsdaten
 * yields an error object instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
  public class BuchungsAbgleicher : IBuchungsAbgleicher
  {
    private FehlerObjekt _FehlerObjekt;

    private IList<IBuchung> _PositionsBuchungen;
    private Auftragsdaten _Auftragsdaten;
    private readonly IFreiesSortimentBuchungAbgleicher _FreiesSortimentBuchungAbgleicher;
    private readonly ISortimentBuchungsAbgleicher _SortimentBuchungsAbgleicher;
    private IList<BuchungDispoAenderung> _DispoAenderungsBuchungen;
    private bool _StorniereKeineDispos;

    public IList<IBuchung> Buchungen { get; set; }

    public BuchungsAbgleicher()
      : this(new FreiesSortimentBuchungAbgleicher(), new SortimentBuchungsAbgleicher())
    {
    }

    /// <summary>
    /// Clock delegate that defaults to DateTime.Now; because it is internal and assignable, code in
    /// the same assembly can substitute a fixed time.
    /// </summary>
    internal Func<DateTime> _AktuellesDatum = () => DateTime.Now;

    public BuchungsAbgleicher(IFreiesSortimentBuchungAbgleicher freiesSortimentBuchungAbgleicher, ISortimentBuchungsAbgleicher sortimentBuchungsAbgleicher)
    {
      _FreiesSortimentBuchungAbgleicher = freiesSortimentBuchungAbgleicher;
      _SortimentBuchungsAbgleicher = sortimentBuchungsAbgleicher;
    }

    public FehlerObjekt GleicheAb(IList<IBuchung> positionsBuchungen, Auftragsdaten auftragsdaten, bool storniereKeineDispos)
    {
      // The fields are set before validation because _ParameterNichtOk reads the _Auftragsdaten
      // field rather than a parameter.
      _Auftragsdaten = auftragsdaten;
      _PositionsBuchungen = positionsBuchungen;
      _StorniereKeineDispos = storniereKeineDispos;
      // Buchungen is reset before validation, so on the missing-Auftragsdaten path it is an empty
      // list rather than the previous call's result.
      Buchungen = new List<IBuchung>();
      _FehlerObjekt = new FehlerObjekt();

      if (_ParameterNichtOk(positionsBuchungen))
        return _FehlerObjekt;

      _GleicheBuchungenAb();

      return _FehlerObjekt;
    }

    /// <summary>
    /// Returns true only for null Auftragsdaten, after replacing _FehlerObjekt with one holding a
    /// single message; null or empty bookings throw instead of being reported.
    /// </summary>
    private bool _ParameterNichtOk(ICollection<IBuchung> positionsBuchungen)
    {
      if (positionsBuchungen == null)
        throw new ArgumentNullException("positionsBuchungen");

      if (positionsBuchungen.Count == 0)
        throw new System.IO.InvalidDataException("positionsBuchungen");

      if (_Auftragsdaten != null)
        return false;

      _FehlerObjekt = new FehlerObjekt
        {
          Fehlermeldungen = new List<Fehler>
          {
            new Fehler
            {
              Fehlermeldung = "Keine Auftragsdaten zum vergleichen"
            }
          }
        };
      return true;
    }

    private void _GleicheBuchungenAb()
    {
      // Order in Buchungen is: sortiment bookings, then free-sortiment bookings, then the saved
      // dispo changes, appended last.
      _SichereDispoAenderungsBuchungen();
      _GleicheSortimentsbuchungenAb();
      _GleicheBuchungenFuerFreieEinteilungAb();
      _FuegeDispoAenderungsBuchungenZurBuchungsListeHinzu();
    }

    private void _FuegeDispoAenderungsBuchungenZurBuchungsListeHinzu()
    {
      foreach (var buchungDispoAenderung in _DispoAenderungsBuchungen)
      {
        Buchungen.Add(buchungDispoAenderung);
      }
    }

    private void _SichereDispoAenderungsBuchungen()
    {
      // OfType also matches subclasses; the input list is only read, and these entries are still
      // passed to both reconcilers below.
      _DispoAenderungsBuchungen = _PositionsBuchungen.OfType<BuchungDispoAenderung>().ToList();
    }

    private void _GleicheSortimentsbuchungenAb()
    {
      var buchungen = _SortimentBuchungsAbgleicher.ErstelleDifferenzBuchungen(_PositionsBuchungen, _Auftragsdaten, _StorniereKeineDispos);
      _UebernimmBuchungen(buchungen);
    }

    private void _GleicheBuchungenFuerFreieEinteilungAb()
    {
      var buchungen = _FreiesSortimentBuchungAbgleicher.GleicheBuchungenFuerFreieEinteilungAb(_PositionsBuchungen, _Auftragsdaten, _StorniereKeineDispos);
      _UebernimmBuchungen(buchungen);
    }

    private void _UebernimmBuchungen(IEnumerable<IBuchung> buchungen)
    {
      foreach (var buchung in buchungen)
      {
        Buchungen.Add(buchung);
      }
    }

  }

}
