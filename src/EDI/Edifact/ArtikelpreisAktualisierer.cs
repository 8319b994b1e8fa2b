/*
 * Updates the purchase and sales price steps of an order's articles from its bookings, but only
 * when the supplier settings ask for purchase prices to be taken over. AktualisierePreise resets
 * the per-call fields, checks them and loads the supplier settings. For each booking of exactly
 * the type BuchungDispoPlus, it loads the stored price steps, passes them with the matching order
 * condition to ArtikelPreisAktualisiererFuerBuchung, and saves them marked as new with the current
 * date. Exceptions are logged and turned into entries of the returned FehlerObjekt.
 */
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace Implementationen.EDI.Edifact
{

  public class ArtikelpreisAktualisierer : IArtikelpreisAktualisierer
  {
    private ServerParameter   _ServerParameter;
    /// <summary>
    /// Collects errors across all bookings of one call and is replaced at the start of each call.
    /// </summary>
    private FehlerObjekt      _Fehler;
    
    private readonly PreisPositionImplementation _PreisPositionImplementation;
    private readonly IArtikelpreiseService _ArtikelpreiseImplementation;
    private readonly LeinImplementation _LeinImplementation;
    private readonly ArtikelPreisAktualisiererFuerBuchung _PreisAktualisierer;

    /// <summary>
    /// Price steps of the booking being processed, replaced for each booking, passed to the booking
    /// updater and then checked and saved.
    /// </summary>
    protected ObservableCollection<PreisPosition>   _PreisspruengeFuerBuchung;
    protected PreisPosition                         _AktuellerPreissprung;
    protected Auftragsdaten                         _Auftragsdaten;
    protected Lein                                  _LieferantenEinstellung;
    protected IList<IBuchung>                       _Buchungen;

    private IList<Bestellkonditionen>               _Konditionen;

    /// <summary>
    /// Setting this replaces the clock both here and in the booking updater, so both stamp the same
    /// time; assigning _ErzeugeAktuellesDatum directly changes only this class.
    /// </summary>
    internal Func<DateTime> _ErzeugeDatum
    {
      get { return _ErzeugeAktuellesDatum; }
      set
      {
        _ErzeugeAktuellesDatum = value;
        _PreisAktualisierer._ErzeugeDatum = value;
      }
    }

    internal Func<DateTime> _ErzeugeAktuellesDatum = () => DateTime.Now;

    public ArtikelpreisAktualisierer() : this(new KalkulationsBerechnerErmittler(), new ArtikelpreiseImplementation())
    {
    }

    /// <summary>
    /// Only the price service is null-checked, and only after all helpers have been created.
    /// </summary>
    public ArtikelpreisAktualisierer(IKalkulationsBerechnerErmittler kalkulationsBerechnerErmittler, IArtikelpreiseService artikelpreiseImplementation)
    {
      _Fehler = new FehlerObjekt();
      _PreisAktualisierer = new ArtikelPreisAktualisiererFuerBuchung(kalkulationsBerechnerErmittler);
      _ArtikelpreiseImplementation = artikelpreiseImplementation;
      _PreisPositionImplementation = new PreisPositionImplementation();
      _LeinImplementation = new LeinImplementation();
      _PruefeKonstruktorParameter();
    }

    /// <summary>
    /// Hands the same database access to the booking updater and to all three data services.
    /// </summary>
    public void InitialisiereArtikelpreisAktualisierer(ServerParameter serverParameter, IDbZugriff dbZugriff)
    {
      _PreisAktualisierer.Initialisiere(serverParameter, dbZugriff);
      _ArtikelpreiseImplementation.InitialisiereImplementation(dbZugriff);
      _LeinImplementation.InitialisiereImplementation(dbZugriff);
      _PreisPositionImplementation.InitialisiereImplementation(dbZugriff);
    }

    public FehlerObjekt AktualisierePreise(ServerParameter serverParameter, IList<IBuchung> buchungen, Auftragsdaten auftragsdaten, IList<Bestellkonditionen> konditionen)
    {
      // Runs outside the try, so every call starts with an empty error object and its own
      // arguments.
      _Initialisiere(serverParameter, buchungen, auftragsdaten, konditionen);

      try
      {
        // Null arguments and missing data throw here or further down. They are caught below and
        // returned as entries, and a throw stops the remaining bookings.
        _PruefeAktualisierePreiseParameter();
        _HoleLieferanteneinstellungen();
        // When this setting is off, nothing is changed and the result is empty.
        if (_LieferantenEinstellung.lein_ek_uebernehmen)
          _AktualisiereAuftragsPreise();
      }
      catch (Exception ex)
      {
        string userId = "";
        // The check may have thrown because the server parameters are null, so the user id falls
        // back to an empty string.
        if (_ServerParameter != null)
        {
          userId = _ServerParameter.UserId;
        }
        LogSchreiber.SchreibeException(ex, userId, "IPOS");
        _Fehler.Add(new Fehler { Fehlermeldung = ex.Message });
      }

      return _Fehler;
    }

    private void _Initialisiere(ServerParameter serverParameter, IList<IBuchung> buchungen, Auftragsdaten auftragsdaten, IList<Bestellkonditionen> konditionen)
    {
      _Fehler = new FehlerObjekt();
      _ServerParameter = serverParameter;
      _Buchungen = buchungen;
      _Auftragsdaten = auftragsdaten;
      _Konditionen = konditionen;

    }

    private void _AktualisiereAuftragsPreise()
    {
      // The exact type comparison leaves out subclasses of BuchungDispoPlus as well as all other
      // bookings.
      var dispoPlusBuchungen = _Buchungen.Where(x => x.GetType() == typeof(BuchungDispoPlus));
      foreach (IBuchungDispoPlus buchung in dispoPlusBuchungen)
      {
        _AktualisierePreiseFuer(buchung);
      }
    }

    private void _AktualisierePreiseFuer(IBuchungDispoPlus buchung)
    {
      // Throws when no prices are stored, which ends the whole run through the outer handler.
      _PreisspruengeFuerBuchung = _HoleVorhandenePreisspruengeFuerBuchung(buchung);
     
      _AktualisierePreiseFuerEineBuchung(buchung);

      _SpeicherePreise();
      // _Fehler holds the errors of all bookings so far, so earlier errors are logged again with
      // each later booking.
      if (_Fehler.HatFehler())
        LogSchreiber.SchreibeLogEintrag(LogLevel.Info, _Fehler.ToString(), _ServerParameter.UserId, "IPOS");
    }

    private void _AktualisierePreiseFuerEineBuchung(IBuchungDispoPlus buchung)
    {

      var konditionen = _ErmittleKonditionFuer(buchung);

      _Fehler.AddRange(_PreisAktualisierer.Aktualisiere(_ServerParameter, _PreisspruengeFuerBuchung, buchung, konditionen));
    }

    private Bestellkonditionen _ErmittleKonditionFuer(IBuchungDispoPlus buchung)
    {
      // Matches by article and variant; when no condition fits, the result is null and is passed
      // on unchanged.
      return _Konditionen.FirstOrDefault(k => k.KeyAgru == buchung.KeyAgru && k.KeyAaus == buchung.KeyAaus);
    }

    private void _SpeicherePreise()
    {
      // Save failures are caught here, so the next booking is still processed.
      try
      {
        _SpeicherePreisspruenge();
      }
      catch (Exception exception)
      {
        LogSchreiber.SchreibeException(exception, _ServerParameter.UserId, "IPOS");
        _Fehler.Add(new Fehler { Fehlermeldung = exception.Message });
      }
    }

    private void _PruefeKonstruktorParameter()
    {
      if (_ArtikelpreiseImplementation == null)
        throw new ArgumentNullException("ArtikelpreiseImplementation");
    }

    private void _PruefeAktualisierePreiseParameter()
    {
      if (_ServerParameter == null)
        throw new ArgumentNullException("Serverparameter");

      if (_Buchungen == null)
        throw new ArgumentNullException("Buchungen");

      if (_Auftragsdaten == null)
        throw new ArgumentNullException("Auftragsdaten");

      if (_Auftragsdaten.Positionen == null)
        throw new ArgumentNullException("Auftragsdaten.Positionen");

      if (_Auftragsdaten.Groessen == null)
        throw new ArgumentNullException("Auftragsdaten.Groessen");
    }

    private void _HoleLieferanteneinstellungen()
    {
      // Uses the settings of the order's supplier and otherwise falls back to key 0. Each attempt
      // is accepted only with exactly one row, so two rows for supplier 12 lead to the key 0
      // lookup.
      var lieferantenEinstellungen = _HoleLein(_Auftragsdaten.Kopf.bkop_key_lief);

      if (lieferantenEinstellungen == null ||
          lieferantenEinstellungen.Count != 1)
        lieferantenEinstellungen = _HoleLein(0);         //0 -> alle Lieferanten

      if (lieferantenEinstellungen == null ||
          lieferantenEinstellungen.Count != 1)
        throw new DataException(string.Format("Keine Lieferanteneinstellungen gefunden zu KeyLief {0}", _Auftragsdaten.Kopf.bkop_key_lief));

      _LieferantenEinstellung = lieferantenEinstellungen[0];
    }

    private ObservableCollection<Lein> _HoleLein(int keyLief)
    {
      return _LeinImplementation.HoleAlleFuerFilter(_ServerParameter, _ErstelleFilterFuerLein(keyLief));
    }

    private ObservableCollection<PreisPosition> _HoleVorhandenePreisspruengeFuerBuchung(IBuchungDispoPlus buchung)
    {
      var artikelpreise = _PreisPositionImplementation.HoleArtikelpreiseFuer(_ServerParameter, buchung.KeyAgru, buchung.KeyAaus);
      if (artikelpreise == null || artikelpreise.Count == 0)
        throw new DataException(string.Format("Keine Preise gefunden zu Buchung KeyAgru {0}, KeyAaus {1}", buchung.KeyAgru, buchung.KeyAaus));

      return artikelpreise;
    }

    private void _SpeicherePreisspruenge()
    {
      // Only the purchase part is checked, so nothing is written when no purchase price changed,
      // even if a sales price did.
      var sindAlleUnveraendert = _PreisspruengeFuerBuchung.All(x => x.Ek.Status == ElementStatus.Unveraendert);

      if (sindAlleUnveraendert)
        return;

      _SetzeStatusUndDatumDerPreise();

      // The save result is added to _Fehler, so errors gathered earlier are kept.
      _Fehler.AddRange(_ArtikelpreiseImplementation.Speichere(_ServerParameter, new Artikelpreise { Preise = _PreisspruengeFuerBuchung }));
    }

    /// <summary>
    /// Marks every position and both its purchase and sales part as Neu, so the service receives
    /// them as new entries. The valid-from value is the current day at midnight, while the edit
    /// value keeps the clock time: a clock of 14:30 gives valid-from 00:00 and edit time 14:30.
    /// </summary>
    private void _SetzeStatusUndDatumDerPreise()
    {
      var datum = _ErzeugeDatum();
      var datumKomplett = datum.Date;

      foreach (PreisPosition position in _PreisspruengeFuerBuchung)
      {
        position.Status = ElementStatus.Neu;
        position.Ek.Status = ElementStatus.Neu;
        position.Ek.arek_ab = datumKomplett;
        position.Ek.arek_editdat = datum;

        position.Vk.Status = ElementStatus.Neu;
        position.Vk.arvk_ab = datumKomplett;
        position.Vk.arvk_editdat = datum;
      }
    }
   
    /// <summary>
    /// Selects the settings of one supplier key; key 0 is used for the fallback row.
    /// </summary>
    private IList<Filterkriterium> _ErstelleFilterFuerLein(int keyLief)
    {
      return new List<Filterkriterium>
             {
               _ErstelleFilterMit("lein_key_lief"  ,keyLief),               
             };
    }

    private Filterkriterium _ErstelleFilterMit(string tabellenfeld, object wert)
    {
      return new Filterkriterium
             {
               Filtertyp = Filtertyp.AndFilter,
               Operator = Operator.Gleich,
               Tabellenfeld = tabellenfeld,
               Wert = wert
             };
    }


  }
}
