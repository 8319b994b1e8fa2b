using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen.EDI.Edifact;

namespace Implementationen
{
  /// <summary>
  /// Builds one change entry per position from dispo bookings of a purchase order and saves them;
  /// positions already recorded for the same order header are skipped.
  /// </summary>
  public class OrderChangeProtokollierer : IOrderChangeProtokollierer
  {
    private readonly IOrdcService _OrdcService;
    private ServerParameter _ServerParameter;
    private IList<IBuchung> _Buchungen;
    private Ordk _Ordk;
    private Auftragsdaten _Auftrag;
    private readonly ILaufendeNummerErmittlerAuftrag _LaufendeNummerErmittlerAuftrag;
    private List<Ordc> _Aenderungen;
    private IList<Ordc> _OrdcListe;

    public OrderChangeProtokollierer() : this(new OrdcImplementation(), new LaufendeNummerErmittlerAuftrag())
    {
    }
    /// <summary>
    /// Replaceable clock so the creation date on each entry can be fixed from inside the assembly.
    /// </summary>
    internal Func<DateTime> _AktuellesDatum = () => DateTime.Now;

    public OrderChangeProtokollierer(IOrdcService ordcService, ILaufendeNummerErmittlerAuftrag laufendeNummerErmittlerAuftrag)
    {
      _OrdcService = ordcService;
      _LaufendeNummerErmittlerAuftrag = laufendeNummerErmittlerAuftrag;
      _OrdcListe = new List<Ordc>();
    }

    /// <summary>
    /// Throws ArgumentNullException when buchungen, ordk or auftrag is null; serverParameter is not
    /// checked and is passed on to the service unchanged.
    /// </summary>
    public FehlerObjekt ProtokolliereBuchung(ServerParameter serverParameter, IList<IBuchung> buchungen, Ordk ordk, Auftragsdaten auftrag)
    {
      _PruefeParameter(buchungen, ordk, auftrag);
      _UebernehmeParameter(serverParameter, buchungen, ordk, auftrag);
      return _ProtokolliereDieAenderungen(buchungen);
    }

    private FehlerObjekt _ProtokolliereDieAenderungen(IEnumerable<IBuchung> buchungen)
    {
      // Must come first: both lists are reset on every call so entries from an earlier call
      // neither get saved again nor count as already recorded.
      _Initialisiere();
      // Loads the entries already stored for this order header; they are the basis for skipping
      // duplicates.
      _LadeOrdc();
      _ErstelleAenderungsListe(buchungen);
      return _BucheDieAenderungen();
    }

    /// <summary>
    /// Saves each collected entry separately and gathers every error into one object instead of
    /// stopping at the first failure; with no entries the result holds no errors.
    /// </summary>
    private FehlerObjekt _BucheDieAenderungen()
    {
      var fehler = new FehlerObjekt();
      foreach (var ordc in _Aenderungen)
      {
        fehler.AddRange(_OrdcService.Speichere(_ServerParameter, ordc));
      }
      return fehler;
    }

    public void InitialisiereOrderChangeProtokollierer(IDbZugriff dbZugriff)
    {
      _OrdcService.InitialisiereImplementation(dbZugriff);
    }

    private void _PruefeParameter(IList<IBuchung> buchungen, Ordk ordk, Auftragsdaten auftrag)
    {
      if (buchungen == null)
        throw new ArgumentNullException("buchungen");
      if (ordk == null)
        throw new ArgumentNullException("ordk");
      if (auftrag == null)
        throw new ArgumentNullException("auftrag");
    }

    private void _UebernehmeParameter(ServerParameter serverParameter, IList<IBuchung> buchungen, Ordk ordk, Auftragsdaten auftrag)
    {
      _ServerParameter = serverParameter;
      _Buchungen = buchungen;
      _Ordk = ordk;
      _Auftrag = auftrag;
    }

    private void _Initialisiere()
    {
      _Aenderungen = new List<Ordc>();
      _OrdcListe = new List<Ordc>();
    }

    private void _LadeOrdc()
    {
      _OrdcListe = _OrdcService.HoleAlleFuerFilter(_ServerParameter, _ErstelleOrdcFilter());
    }

    private IList<Filterkriterium> _ErstelleOrdcFilter()
    {
      return Filterkriterium.FilterkriterienFuer(Filtertyp.DatenVanilleSql, Operator.Gleich, "ordc_key_ordk", _Ordk.ordk_key_ordk);
    }

    private void _ErstelleAenderungsListe(IEnumerable<IBuchung> buchungen)
    {
      foreach (var buchung in buchungen)
      {
        _ErweitereAenderungsListeUm(buchung);
      }
    }

    /// <summary>
    /// Bookings of any other type add nothing.
    /// </summary>
    private void _ErweitereAenderungsListeUm(IBuchung buchung)
    {
      if (buchung is BuchungDispoPlus)
      {
        _FuegeDispoPlusBuchungHinzu((BuchungDispoPlus) buchung);
        return;
      }
      if (buchung is BuchungDispoMinus)
      {
        _FuegeDispoMinusBuchungHinzu((BuchungDispoMinus) buchung);
        return;
      }
      if (buchung is BuchungDispoAenderung)
      {
        _FuegeAenderungsBuchungHinzu((BuchungDispoAenderung) buchung);
        return;
      }
    }

    private void _FuegeDispoPlusBuchungHinzu(BuchungDispoPlus dp)
    {
      var lfdNr = dp.LfdNr;
      // A zero running number means none was given, so a matching one is determined from all
      // bookings of this call and the order.
      if (lfdNr == 0)
      {
        lfdNr = _ErmittlePassendeLaufendeNummer(dp);
      }

      foreach (var pos in dp.Positionen)
      {
        // The duplicate check uses dp.LfdNr, not the number determined above, so with a zero LfdNr
        // it looks for stored entries with number 0.
        if (_WurdeOrderchangeAusErstellt(dp.Bestellnummer, dp.LfdNr, pos.KeyFili, dp.KeyAgru, dp.KeyAaus, pos.PosRef)) continue;
        var ordc = new Ordc
        {
          ordc_bestnr = dp.Bestellnummer,
          ordc_lfd_nr = lfdNr,
          ordc_key_fili = pos.KeyFili,
          ordc_key_agru = dp.KeyAgru,
          ordc_key_aaus = dp.KeyAaus,
          ordc_pos_ref = pos.PosRef,
          ordc_key_ordk = _Ordk.ordk_key_ordk,
          ordc_menge = pos.Menge,
          ordc_liefertermin = _Ordk.ordk_liefertermin,
          ordc_ek_netto = pos.EkNetto,
          ordc_ek_brutto = pos.EkBrutto,
          ordc_vk_soll = pos.VkSollBrutto,
          ordc_ek_lief = pos.EkLief,
          ordc_waer = dp.Waehrung,
          ordc_kurs = pos.Kurs,
          ordc_anlagedatum = _AktuellesDatum(),
          Status = ElementStatus.Neu
        };
        _Aenderungen.Add(ordc);
      }
    }

    private void _FuegeDispoMinusBuchungHinzu(BuchungDispoMinus dm)
    {
      foreach (var pos in dm.Positionen)
      {
        // The running number is cast to short; the same cast value is used for the check and the
        // new entry so both agree.
        if (_WurdeOrderchangeAusErstellt(pos.Bestellnummer, (short)pos.LaufendeNummer, dm.KeyFili, dm.KeyAgru, dm.KeyAaus, pos.PosRef)) continue;
        var ordc = new Ordc
        {
          ordc_bestnr = pos.Bestellnummer,
          ordc_lfd_nr = (short)pos.LaufendeNummer,
          ordc_key_fili = dm.KeyFili,
          ordc_key_agru = dm.KeyAgru,
          ordc_key_aaus = dm.KeyAaus,
          ordc_pos_ref = pos.PosRef,
          ordc_key_ordk = _Ordk.ordk_key_ordk,
          ordc_menge = pos.Menge * -1,
          ordc_liefertermin = _Ordk.ordk_liefertermin,
          ordc_ek_netto = 0,
          ordc_ek_brutto = 0,
          ordc_vk_soll = 0,
          ordc_ek_lief = 0,
          ordc_waer = string.Empty,
          ordc_kurs = null,
          ordc_anlagedatum = _AktuellesDatum(),
          Status = ElementStatus.Neu
        };
        _Aenderungen.Add(ordc);
      }
    }

    private void _FuegeAenderungsBuchungHinzu(BuchungDispoAenderung da)
    {
      if (_WurdeOrderchangeAusErstellt(da.Bestellnummer, da.LfdNr, da.KeyFili, da.KeyAgru, da.KeyAaus, da.PosRef)) return;
      // Delivery dates on or before 1900-01-01 count as not set and are stored as null.
      var neuerLiefertermin = (da.Liefertermin > new DateTime(1900, 1, 1)) ? da.Liefertermin : (DateTime?)null;
      // Merges with an entry already collected in this call for the same position and order
      // header, so repeated changes yield one entry.
      var ordc = _ErmittleAenderungsBuchung(da);
      if (ordc != null)
      {
        _AktualisiereVorhandeneAenderungsBuchung(da, ordc, neuerLiefertermin);
        return;
      }
      _ErstelleNeueAenderungsBuchung(da, neuerLiefertermin);
    }

    /// <summary>
    /// Matches stored entries on order number, running number, branch, keys and position reference;
    /// the order header key is not compared because the loaded list is already filtered by it.
    /// </summary>
    private bool _WurdeOrderchangeAusErstellt(int bestellNr, short lfdNr, int keyFili, int keyAgru, byte keyAaus, byte posRef)
    {
      return _OrdcListe.Any(x =>
        x.ordc_bestnr == bestellNr &&
        x.ordc_lfd_nr == lfdNr &&
        x.ordc_key_fili == keyFili &&
        x.ordc_key_agru == keyAgru &&
        x.ordc_key_aaus == keyAaus &&
        x.ordc_pos_ref == posRef);
    }

    private Ordc _ErmittleAenderungsBuchung(IBuchungDispoAenderung da)
    {
      return _Aenderungen.FirstOrDefault(x =>
        x.ordc_bestnr == da.Bestellnummer &&
        x.ordc_lfd_nr == da.LfdNr &&
        x.ordc_key_fili == da.KeyFili &&
        x.ordc_key_agru == da.KeyAgru &&
        x.ordc_key_aaus == da.KeyAaus &&
        x.ordc_pos_ref == da.PosRef &&
        x.ordc_key_ordk == da.KeyOrdk);
    }

    private void _AktualisiereVorhandeneAenderungsBuchung(BuchungDispoAenderung da, Ordc ordc, DateTime? liefertermin)
    {
      // Position reference 0 is treated as a header-level change: only the delivery date is taken
      // over and prices stay as they are.
      if (ordc.ordc_pos_ref == 0)
      {
        ordc.ordc_liefertermin = liefertermin;
        return;
      }
      ordc.ordc_ek_netto = da.EkNetto;
      ordc.ordc_ek_brutto = da.EkBrutto;
      ordc.ordc_vk_soll = da.VkSollBrutto;
      ordc.ordc_ek_lief = da.EkLief;
      ordc.ordc_waer = da.Waehrung;
      ordc.ordc_kurs = da.Kurs;
    }

    /// <summary>
    /// Unlike the plus and minus paths, the currency is not set here.
    /// </summary>
    private void _ErstelleNeueAenderungsBuchung(BuchungDispoAenderung da, DateTime? liefertermin)
    {
      var ordc = new Ordc
      {
        ordc_bestnr = da.Bestellnummer,
        ordc_lfd_nr = da.LfdNr,
        ordc_key_fili = da.KeyFili,
        ordc_key_agru = da.KeyAgru,
        ordc_key_aaus = da.KeyAaus,
        ordc_pos_ref = da.PosRef,
        ordc_key_ordk = da.KeyOrdk,
        ordc_menge = da.Menge,
        ordc_liefertermin = liefertermin,
        ordc_ek_netto = da.EkNetto,
        ordc_ek_brutto = da.EkBrutto,
        ordc_vk_soll = da.VkSollBrutto,
        ordc_ek_lief = da.EkLief,
        ordc_kurs = da.Kurs,
        Status = ElementStatus.Neu,
        ordc_anlagedatum = _AktuellesDatum()
      };
      _Aenderungen.Add(ordc);
    }

    private short _ErmittlePassendeLaufendeNummer(BuchungDispoPlus dp)
    {
      return _LaufendeNummerErmittlerAuftrag.ErmittlePassendeLaufendeNummer(_Buchungen, dp, _Auftrag);
    }
  }
}
