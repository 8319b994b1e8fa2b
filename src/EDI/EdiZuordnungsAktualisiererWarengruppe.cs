/*
 * Updater for the product-group property. Besides the base class's Kums row, it stores an Fwgr row
 * linking the article's attr_ofedas value to the group key, matched on client and that value. The
 * Fwgr service receives the same database access as the Kums service.
 */
using ElvoNex;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.Datenzugriff;
using ElvoNex.Backend.Basis;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class EdiZuordnungsAktualisiererWarengruppe : EdiZuordnungsAktualisiererBasis
  {
    private readonly IFwgrService _FwgrService;

    public EdiZuordnungsAktualisiererWarengruppe() : this(
      new KategorieErmittlerKums(),
      new KumsImplementation(),
      new FwgrImplementation()
    ) {}

    public EdiZuordnungsAktualisiererWarengruppe(
      IKategorieErmittlerKums kategorieErmittler,
      IKumsService kumsService,
      IFwgrService fwgrService
    ) : base(kategorieErmittler, kumsService)
    {
      _FwgrService = fwgrService;
    }

    public override void Initialisiere(ElvoNex.Datenzugriff.IDbZugriff dbZugriff)
    {
      base.Initialisiere(dbZugriff);
      _FwgrService.InitialisiereImplementation(dbZugriff);
    }

    public override void Aktualisiere(
      ServerParameter parameter,
      Artikeldaten artikel,
      EdiZuordnung zuordnung
    )
    {
      // The base call must come first because it fills _Parameter, _Artikel and _Zuordnung, which
      // the Fwgr steps read. The Fwgr step runs even when the base found no category. Articles
      // with an empty attr_ofedas get no Fwgr row.
      base.Aktualisiere(parameter, artikel, zuordnung);
      if (!string.IsNullOrEmpty(_Artikel.Attribute.attr_ofedas)) {
        _AktualisiereFedasZuordnung();
      }
    }

    private void _AktualisiereFedasZuordnung()
    {
      var filter = _ErstelleFilterFuerFedasZuordnungen();
      Fwgr fedasZuordnung = _ErstelleFedasZuordnung();
      // As in the base class, a failure is logged and not thrown.
      FehlerObjekt fehlerObjekt = _FwgrService.SpeichereOderAktualisiere(
        _Parameter,
        fedasZuordnung,
        filter
      );
      if (fehlerObjekt.HatFehler()) {
        LogSchreiber.SchreibeLogEintrag(
          LogLevel.Error,
          fehlerObjekt.ToString(),
          _Parameter.UserId,
          "IPOS",
          null
        );
      }
    }

    private Fwgr _ErstelleFedasZuordnung()
    {
      return new Fwgr
      {
        fwgr_mandant = _Parameter.Mandant,
        fwgr_fedas = _Artikel.Attribute.attr_ofedas,
        fwgr_warengrp = _Zuordnung.Schluessel.ToString(),
        fwgr_editor = _Parameter.Editor,
        fwgr_editdat = DatumsBereitsteller.Jetzt()
      };
    }

    private System.Collections.Generic.List<Filterkriterium> _ErstelleFilterFuerFedasZuordnungen()
    {
      // The group key is not in the filter, so the row for this client and attr_ofedas value is
      // matched whatever group key it currently holds.
      return new System.Collections.Generic.List<Filterkriterium>
      {
        _ErstelleFilterMit("fwgr_mandant", _Parameter.Mandant),
        _ErstelleFilterMit("fwgr_fedas", _Artikel.Attribute.attr_ofedas)
      };
    }
  }
}
