/*
 * Converts imported DESADV header records and position records into DesAdv objects, one for each
 * header. WandleImportdaten first runs three checks in order: both lists are non-null, both are
 * non-empty, and headers and positions pair up by Nummer in both directions. It then loops over
 * the headers and stores each header and its matching positions in the two instance fields. The
 * private builders read those fields to produce the Desk head and the Desp list. Each loop pass
 * overwrites the fields, so the builders only see the header currently being converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class DesAdvWandler : IDesAdvWandler
  {
    /// <summary>
    /// Header of the current loop pass in WandleImportdaten; _ErstelleDesk reads it and has no
    /// parameter of its own.
    /// </summary>
    private DesAdvKopf _DesAdvKopf;
    /// <summary>
    /// Positions whose Nummer equals the current header's Nummer; set together with _DesAdvKopf and
    /// read by ErstelleListeDesp.
    /// </summary>
    private IList<DesAdvPosition> _ListeDesAdvPosition;

    public IList<DesAdv> WandleImportdaten(
      IList<DesAdvKopf> listeDesAdvKopf,
      IList<DesAdvPosition> listeDesAdvPosition)
    {
      // The null check must run first, because the next check reads Count and would fail on a null
      // list.
      _SindDieListenGueltig(listeDesAdvKopf, listeDesAdvPosition);
      _WurdenDatenUebergeben(listeDesAdvKopf, listeDesAdvPosition);
      // Throws on the first mismatch. Example: headers 1 and 2 with positions numbered 1 and 1
      // fail, because header 2 has no position.
      _SindDieDatenPlausibel(listeDesAdvKopf, listeDesAdvPosition);
      IList<DesAdv> desAdvList = new List<DesAdv>();
      foreach (DesAdvKopf desAdvKopf in listeDesAdvKopf)
      {
        int nummer = desAdvKopf.Nummer;
        // Headers that share a Nummer each get the same positions. Example: headers 1 and 2 with
        // positions numbered 1, 1 and 2 give two DesAdv objects, with 2 and 1 positions.
        IList<DesAdvPosition> positionen = listeDesAdvPosition.Where(pos => pos.Nummer == nummer).ToList();
        this._DesAdvKopf = desAdvKopf;
        this._ListeDesAdvPosition = positionen;
        // The fields must be set before this call, because the builders take no arguments.
        desAdvList.Add(this._WandleImportatenInDesAdv());
      }
      return desAdvList;
    }

    private DesAdv _WandleImportatenInDesAdv()
    {
      Desk auftragsKopf = this._ErstelleDesk();
      IList<Desp> auftragsPositionen = this.ErstelleListeDesp();
      return new DesAdv()
      {
        AuftragsKopf = auftragsKopf,
        AuftragsPositionen = auftragsPositionen,
        Status = ElementStatus.New
      };
    }

    private IList<Desp> ErstelleListeDesp()
    {
      // Builds one Desp per position in list order, and marks each as New.
      return this._ListeDesAdvPosition.Select(desAdvPosition => new Desp()
      {
        desp_eannr = desAdvPosition.ArtikelEan,
        desp_auftragsnummer_kunde = desAdvPosition.AuftragsnummerDesKunden,
        desp_auftragsnummer_lieferant = desAdvPosition.AuftragsnummerDesLieferanten,
        desp_menge_versand = desAdvPosition.Menge,
        desp_paketnummer = desAdvPosition.PaketNummer,
        Status = ElementStatus.New
      }).ToList();
    }

    private Desk _ErstelleDesk()
    {
      return new Desk()
      {
        desk_datum_versand = this._DesAdvKopf.Versanddatum,
        desk_dateiname = this._DesAdvKopf.Dateiname,
        desk_dokument_id = this._DesAdvKopf.DokumentenId,
        desk_dokument_datum = this._DesAdvKopf.DokumentenDatum,
        desk_iln_lieferant = this._DesAdvKopf.IlnDesLieferanten,
        desk_iln_hersteller = this._DesAdvKopf.IlnDesLieferanten,
        desk_iln_kunde = this._DesAdvKopf.IlnDesKunden,
        desk_iln_empfaenger = this._DesAdvKopf.IlnDesEmpfaengers,
        desk_iln_lieferort = this._DesAdvKopf.IlnDesLieferorts,
        desk_pakete = this._DesAdvKopf.AnzahlDerPakete,
        desk_auftragsnummer_lieferant = this._DesAdvKopf.BestellnummerDesLieferanten,
        desk_auftragsnummer_kunde = this._DesAdvKopf.BestellnummerDesKunden,
        Status = ElementStatus.New
      };
    }

    private void _SindDieListenGueltig(
      IList<DesAdvKopf> listeDesAdvKopf,
      IList<DesAdvPosition> listeDesAdvPosition)
    {
      // Each exception carries the parameter's name; the header list is checked before the
      // position list.
      if (listeDesAdvKopf == null)
        throw new ArgumentNullException("listeDesAdvKopf");
      if (listeDesAdvPosition == null)
        throw new ArgumentNullException("listeDesAdvPosition");
    }

    private void _WurdenDatenUebergeben(
      IList<DesAdvKopf> listeDesAdvKopf,
      IList<DesAdvPosition> listeDesAdvPosition)
    {
      // The message text is looked up in the resource table by key.
      if (listeDesAdvKopf.Count == 0)
        throw new ArgumentException(StaticsResourcen.Resourcen["DieListeEnthaeltKeineElementeListeDesAdvKopf"]);
      if (listeDesAdvPosition.Count == 0)
        throw new ArgumentException(StaticsResourcen.Resourcen["DieListeEnthaeltKeineElementeListeDesAdvPosition"]);
    }

    private void _SindDieDatenPlausibel(
      IList<DesAdvKopf> listeDesAdvKopf,
      IList<DesAdvPosition> listeDesAdvPosition)
    {
      // All headers are checked before any position, so a header without positions is reported
      // before an orphaned position.
      foreach (DesAdvKopf desAdvKopf in listeDesAdvKopf)
        this._GibtEsDesAdvPositionenZumDesAdvKopf(desAdvKopf, listeDesAdvPosition);
      foreach (DesAdvPosition desAdvPosition in listeDesAdvPosition)
        this._GibtEsEinenDesAdvKopfZurDesPosition(desAdvPosition, listeDesAdvKopf);
    }

    private void _GibtEsDesAdvPositionenZumDesAdvKopf(
      DesAdvKopf desAdvKopf,
      IList<DesAdvPosition> listeDesAdvPosition)
    {
      if (listeDesAdvPosition.Any(pos => pos.Nummer == desAdvKopf.Nummer))
        return;
      throw new ArgumentException(StaticsResourcen.Resourcen["EsExistierenDesAdvKopfdatenOhneEntsprechendePositionen"]);
    }

    private void _GibtEsEinenDesAdvKopfZurDesPosition(
      DesAdvPosition desAdvPosition,
      IList<DesAdvKopf> listeDesAdvKopf)
    {
      if (listeDesAdvKopf.Any(kopf => kopf.Nummer == desAdvPosition.Nummer))
        return;
      throw new ArgumentException(StaticsResourcen.Resourcen["EsExistierenDesAdvPositionenOhneEntsprechendeKopfdaten"]);
    }
  }
}
