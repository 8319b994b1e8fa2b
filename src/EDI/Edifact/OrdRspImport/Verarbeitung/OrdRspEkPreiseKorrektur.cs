/*
 * Adjusts the purchase prices of booking positions using the matching order size record, depending
 * on two supplier setting flags. The bulk overload walks every position of a booking, picks at
 * most one order size record for it and passes it to the single-position overload. Nothing changes
 * unless the settings exist and at least one flag is set. No state is kept between calls.
 */
namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
  using System.Linq;

  using GlobaleDefinitionen;
  using GlobaleDefinitionen.Artikelverwaltung;

  public class OrdRspEkPreiseKorrektur : IOrdRspEkPreiseKorrektur
  {
    public void PasseEkPreiseAnFuer(IBuchungDispoPlusPosition pos, Bpag bestellGroesse, Lein lieferanteneinstellungen)
    {
      // This guard excludes null settings and the case with neither flag set, so the chain below
      // covers the three remaining flag combinations.
      if (!this._IstAktualisierungNotwendig(lieferanteneinstellungen))
      {
        return;
      }

      // With both flags set, the position takes every price field and the key from the order size
      // record unchanged.
      if (lieferanteneinstellungen.lein_keine_ekbrutto_aenderung && lieferanteneinstellungen.lein_keine_eknetto_aenderung)
      {
        pos.EkBrutto = bestellGroesse.bpag_ek_brutto;
        pos.EkNetto = bestellGroesse.bpag_ek;
        pos.EkKosten = bestellGroesse.bpag_ek_kosten;
        pos.EkLief = bestellGroesse.bpag_ek_lief;
        pos.KeyAkez = bestellGroesse.bpag_key_akez;
      }
      else if (lieferanteneinstellungen.lein_keine_ekbrutto_aenderung && !lieferanteneinstellungen.lein_keine_eknetto_aenderung)
      {
        // With only the gross flag set, the discount is read from the position's old prices before
        // they are overwritten; that old discount is then applied to the order's gross, keeping
        // the position's costs.
        var rabatt = RabattErmittler.BerechneRabattFuer(pos.EkBrutto, pos.EkNetto, pos.EkKosten);
        pos.EkBrutto = bestellGroesse.bpag_ek_brutto;
        pos.EkLief = bestellGroesse.bpag_ek_lief;
        pos.EkNetto = RabattErmittler.BerechneEkNettoFuer(pos.EkBrutto, rabatt, pos.EkKosten);
      }
      else if (!lieferanteneinstellungen.lein_keine_ekbrutto_aenderung && lieferanteneinstellungen.lein_keine_eknetto_aenderung)
      {
        // With only the net flag set, the discount comes from the order size record, while the
        // position keeps its gross and costs and only its net is recomputed.
        var rabatt = RabattErmittler.BerechneRabattFuer(
          bestellGroesse.bpag_ek_brutto, 
          bestellGroesse.bpag_ek, 
          bestellGroesse.bpag_ek_kosten);
        pos.EkNetto = RabattErmittler.BerechneEkNettoFuer(pos.EkBrutto, rabatt, pos.EkKosten);
      }
    }

    private bool _IstAktualisierungNotwendig(Lein lieferanteneinstellungen)
    {
      return lieferanteneinstellungen != null
             && (lieferanteneinstellungen.lein_keine_ekbrutto_aenderung ||
                 lieferanteneinstellungen.lein_keine_eknetto_aenderung);
    }

    public void PasseEkPreiseAnFuer(
      ServerParameter serverParameter, 
      IBuchungDispoPlus buchung, 
      Auftragsdaten auftragsdaten, 
      Lein lieferanteneinstellungen)
    {
      if (!this._IstAktualisierungNotwendig(lieferanteneinstellungen))
      {
        return;
      }

      // Positions without a matching order size record keep their prices.
      foreach (BuchungDispoPlusPosition pos in buchung.Positionen)
      {
        var bestellGroesse = this._ErmittlerAuftragspositionFuer(
          serverParameter, 
          pos, 
          buchung, 
          auftragsdaten);
        if (bestellGroesse != null)
        {
          this.PasseEkPreiseAnFuer(pos, bestellGroesse, lieferanteneinstellungen);
        }
      }
    }

    private Bpag _ErmittlerAuftragspositionFuer(
      ServerParameter serverParameter, 
      BuchungDispoPlusPosition pos, 
      IBuchungDispoPlus buchung, 
      Auftragsdaten auftragsdaten)
    {
      // Candidates share client, group keys, order number and running number with the booking; the
      // choices below differ only by bpag_key_fili and pos_ref.
      var auftragspositionen = auftragsdaten.Groessen.Where(g => g.bpag_mandant == serverParameter.Mandant && g.bpag_key_agru == buchung.KeyAgru && g.bpag_key_aaus == buchung.KeyAaus && g.bpag_bestnr == buchung.Bestellnummer && g.bpag_lfd_nr == buchung.LfdNr)
        .ToList();

      // True if one pos_ref appears with two different bpag_key_fili values at different bpag_ek,
      // e.g. pos_ref 3 with values 10/5 and 20/6; every pair is compared.
      var hatMehrereFilialenFuerPosRef = auftragspositionen.Any(
        b => auftragspositionen.Any(
          x =>
          x.bpag_pos_ref == b.bpag_pos_ref && x.bpag_key_fili != b.bpag_key_fili && x.bpag_ek != b.bpag_ek));

      if (hatMehrereFilialenFuerPosRef)
      {
        // Here only records with the position's KeyFili count; the lowest pos_ref not below PosRef
        // wins, and ties keep source order because OrderBy is stable.
        var suchePositionMitGleicherKileOderErstePositionNachPosRefMitUnterschiedlichemPreis = auftragsdaten
          .Groessen.Where(
            g => g.bpag_mandant == serverParameter.Mandant && g.bpag_key_agru == buchung.KeyAgru
                 && g.bpag_key_aaus == buchung.KeyAaus && g.bpag_bestnr == buchung.Bestellnummer
                 && g.bpag_lfd_nr == buchung.LfdNr && g.bpag_key_fili == pos.KeyFili
                 && g.bpag_pos_ref >= pos.PosRef).OrderBy(x => x.bpag_pos_ref).FirstOrDefault();
        if (suchePositionMitGleicherKileOderErstePositionNachPosRefMitUnterschiedlichemPreis != null)
        {
          return suchePositionMitGleicherKileOderErstePositionNachPosRefMitUnterschiedlichemPreis;
        }

        // Reached when all records of that KeyFili lie below PosRef; if that KeyFili has none,
        // null is returned even though other candidates exist.
        var letzterAuftragsEintragMitMehrerenFilialenFuerPosRef = auftragsdaten.Groessen.Where(
          g => g.bpag_mandant == serverParameter.Mandant && g.bpag_key_agru == buchung.KeyAgru
               && g.bpag_key_aaus == buchung.KeyAaus && g.bpag_bestnr == buchung.Bestellnummer
               && g.bpag_lfd_nr == buchung.LfdNr && g.bpag_key_fili == pos.KeyFili)
          .OrderByDescending(x => x.bpag_pos_ref).FirstOrDefault();

        if (letzterAuftragsEintragMitMehrerenFilialenFuerPosRef != null)
        {
          return letzterAuftragsEintragMitMehrerenFilialenFuerPosRef;
        }
      }
      else
      {
        // KeyFili is ignored here: for PosRef 4 and pos_ref values 2, 5 and 7, the record with 5
        // is chosen.
        var sucheNachPosRefmitGeringsterFilInPositionMindestensUPosRef = auftragsdaten.Groessen.Where(
          g => g.bpag_mandant == serverParameter.Mandant && g.bpag_key_agru == buchung.KeyAgru
               && g.bpag_key_aaus == buchung.KeyAaus && g.bpag_bestnr == buchung.Bestellnummer
               && g.bpag_lfd_nr == buchung.LfdNr && g.bpag_pos_ref >= pos.PosRef).OrderBy(x => x.bpag_pos_ref)
          .FirstOrDefault();
        if (sucheNachPosRefmitGeringsterFilInPositionMindestensUPosRef != null)
        {
          return sucheNachPosRefmitGeringsterFilInPositionMindestensUPosRef;
        }

        // For PosRef 8 in that example, the record with 7 is returned; null only if no candidate
        // matched.
        var sucheNachPosRefBeiDerFilialePostitionMitHoechsterPosRef = auftragsdaten.Groessen.Where(
          g => g.bpag_mandant == serverParameter.Mandant && g.bpag_key_agru == buchung.KeyAgru
               && g.bpag_key_aaus == buchung.KeyAaus && g.bpag_bestnr == buchung.Bestellnummer
               && g.bpag_lfd_nr == buchung.LfdNr).ToList().OrderByDescending(x => x.bpag_pos_ref).FirstOrDefault();
        if (sucheNachPosRefBeiDerFilialePostitionMitHoechsterPosRef != null)
        {
          return sucheNachPosRefBeiDerFilialePostitionMitHoechsterPosRef;
        }
      }

      return null;
    }
  }
}
