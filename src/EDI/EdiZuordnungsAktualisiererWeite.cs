/*
 * Updater for the width property. It uses its base class's check, which skips the update when the
 * user has set their own name for the property.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.Datenzugriff;
using ElvoNex.Backend.Basis;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class EdiZuordnungsAktualisiererWeite :
    EdiZuordnungsAktualisiererMitOptionalerBezeichnungBasis
  {
    public EdiZuordnungsAktualisiererWeite() {}

    public EdiZuordnungsAktualisiererWeite(
      IKategorieErmittlerKums kategorieErmittler,
      IKumsService kumsService,
      IOptiService optiService
    ) : base(kategorieErmittler, kumsService, optiService) {}

    protected override void _TrageOptionsnummerEin()
    {
      // Option number read by the base class; because it is positive, the own-name check is
      // switched on.
      _OptionFuerOptionaleBezeichnung = 522;
    }
  }
}
