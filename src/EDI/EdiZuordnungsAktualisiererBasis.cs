/*
 * Shared base for the updaters that store one EDI assignment as a Kums row. Aktualisiere copies
 * its arguments into fields and asks the category finder for the Kums category of the assignment's
 * article property. It then saves or updates a row matched on category, import kind, supplier and
 * original name. Subclasses extend Initialisiere and Aktualisiere and read the stored fields
 * afterwards. Save errors go to the log and are not thrown.
 */
using ElvoNex;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.Datenzugriff;
using ElvoNex.Backend.Basis;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public abstract class EdiZuordnungsAktualisiererBasis : IEdiZuordnungsAktualisierer
  {
    /// <summary>
    /// Import kind written into each row and used as one of the match criteria, so only rows of
    /// this kind are matched.
    /// </summary>
    protected const string _Importart = "L";
    protected readonly IKategorieErmittlerKums _KategorieErmittler;
    protected readonly IKumsService _KumsService;
    protected ServerParameter _Parameter;
    protected Artikeldaten _Artikel;
    protected EdiZuordnung _Zuordnung;

    protected EdiZuordnungsAktualisiererBasis() : this(
      new KategorieErmittlerKums(),
      new KumsImplementation()
    ) {}

    protected EdiZuordnungsAktualisiererBasis(
      IKategorieErmittlerKums kategorieErmittler,
      IKumsService kumsService
    )
    {
      _KategorieErmittler = kategorieErmittler;
      _KumsService = kumsService;
    }

    /// <summary>
    /// Hands the database access to the Kums service; subclasses with further services call this
    /// first.
    /// </summary>
    public virtual void Initialisiere(IDbZugriff dbZugriff)
    {
      _KumsService.InitialisiereImplementation(dbZugriff);
    }

    public virtual void Aktualisiere(
      ServerParameter parameter,
      Artikeldaten artikel,
      EdiZuordnung zuordnung
    )
    {
      // The fields must be set before _AktualisiereZuordnung, which reads them. They stay set
      // after the call, so subclasses can read them afterwards even when no row was stored.
      _UebernehmeParameter(parameter, artikel, zuordnung);
      _AktualisiereZuordnung();
    }

    private void _AktualisiereZuordnung()
    {
      string kategorie = _KategorieErmittler.ErmittleKategorieFuer(_Zuordnung.Artikeleigenschaft);
      // No category for the property means nothing is stored and nothing is logged.
      if (string.IsNullOrEmpty(kategorie)) {
        return;
      }
      // A failed save is only logged under the caller's user id, so Aktualisiere returns normally
      // either way.
      FehlerObjekt fehlerObjekt = _AktualisiereZuordnungFuer(kategorie);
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

    private FehlerObjekt _AktualisiereZuordnungFuer(string kategorie)
    {
      // Key and name are not part of the filter, so an existing row with the same category, kind,
      // supplier and original name is matched even when its key or name differ.
      var filter = _ErstelleFilterFuer(kategorie);
      Kums umsetzung = _ErstelleUmsetzung(kategorie);
      return _KumsService.SpeichereOderAktualisiere(_Parameter, umsetzung, filter);
    }

    private Kums _ErstelleUmsetzung(string kategorie)
    {
      return new Kums
      {
        kums_kategorie = kategorie,
        kums_imp_bez = _Zuordnung.OriginalBezeichnung,
        kums_imp_art = _Importart,
        kums_key_dimk = _Zuordnung.Lieferant,
        kums_mandant = _Parameter.Mandant,
        kums_wawi_key = _Zuordnung.Schluessel.ToString(),
        kums_wawi_bez = _Zuordnung.Bezeichnung,
        kums_status = true,
        kums_editdat = DatumsBereitsteller.Jetzt(),
        kums_editor = _Parameter.Editor
      };
    }

    private System.Collections.Generic.IList<Filterkriterium> _ErstelleFilterFuer(
      string kategorie
    )
    {
      return new System.Collections.Generic.List<Filterkriterium>
      {
        _ErstelleFilterMit("kums_kategorie", kategorie),
        _ErstelleFilterMit("kums_imp_art", _Importart),
        _ErstelleFilterMit("kums_key_dimk", _Zuordnung.Lieferant),
        _ErstelleFilterMit("kums_imp_bez", _Zuordnung.OriginalBezeichnung)
      };
    }

    protected Filterkriterium _ErstelleFilterMit(string tabellenfeld, object wert)
    {
      // Each criterion is an equality joined with AND, so a row must match all of them.
      return new Filterkriterium
      {
        Filtertyp = Filtertyp.Und,
        Operator = Operator.Gleich,
        Tabellenfeld = tabellenfeld,
        Wert = wert
      };
    }

    private void _UebernehmeParameter(
      ServerParameter parameter,
      Artikeldaten artikel,
      EdiZuordnung zuordnung
    )
    {
      _Parameter = parameter;
      _Artikel = artikel;
      _Zuordnung = zuordnung;
    }
  }
}
