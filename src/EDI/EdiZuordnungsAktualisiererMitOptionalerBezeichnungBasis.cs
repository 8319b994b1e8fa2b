/*
 * Base for updaters that must leave an assignment alone once the user has set their own name for
 * the property. A subclass sets the option number in _TrageOptionsnummerEin. Before storing,
 * Aktualisiere reads that option's string value and skips the whole update when the value is
 * non-empty. The option service is initialised together with the Kums service.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.Datenzugriff;
using ElvoNex.Backend.Basis;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public abstract class EdiZuordnungsAktualisiererMitOptionalerBezeichnungBasis :
    EdiZuordnungsAktualisiererBasis
  {
    protected readonly IOptiService _OptiService;
    protected int _OptionFuerOptionaleBezeichnung;

    protected abstract void _TrageOptionsnummerEin();

    protected EdiZuordnungsAktualisiererMitOptionalerBezeichnungBasis() : this(
      new KategorieErmittlerKums(),
      new KumsImplementation(),
      new OptiImplementation()
    ) {}

    protected EdiZuordnungsAktualisiererMitOptionalerBezeichnungBasis(
      IKategorieErmittlerKums kategorieErmittler,
      IKumsService kumsService,
      IOptiService optiService
    ) : base(kategorieErmittler, kumsService)
    {
      _OptiService = optiService;
      // Runs inside this constructor, before the subclass constructor body, so the override may
      // only set the option number and cannot rely on subclass fields.
      _TrageOptionsnummerEin();
    }

    public override void Initialisiere(IDbZugriff dbZugriff)
    {
      base.Initialisiere(dbZugriff);
      _OptiService.InitialisiereImplementation(dbZugriff);
    }

    public override void Aktualisiere(
      ServerParameter parameter,
      Artikeldaten artikel,
      EdiZuordnung zuordnung
    )
    {
      if (_EigenschaftWurdeVomAnwenderUmbenannt(parameter)) {
        return;
      }
      base.Aktualisiere(parameter, artikel, zuordnung);
    }

    private bool _EigenschaftWurdeVomAnwenderUmbenannt(ServerParameter parameter)
    {
      // An option number of zero or less turns the check off. An empty or missing option value
      // also lets the update through.
      return _OptionFuerOptionaleBezeichnung > 0 &&
             !string.IsNullOrEmpty(_ErmittleOptionaleBezeichnung(parameter));
    }

    private string _ErmittleOptionaleBezeichnung(ServerParameter parameter)
    {
      return _OptiService.HoleStringWertMitDefault(
        parameter,
        _OptionFuerOptionaleBezeichnung,
        string.Empty
      );
    }
  }
}
