/*
 * Updater for the material property; it behaves exactly like the base class.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class EdiZuordnungsAktualisiererMaterial : EdiZuordnungsAktualisiererBasis
  {
    public EdiZuordnungsAktualisiererMaterial() {}

    public EdiZuordnungsAktualisiererMaterial(
      IKategorieErmittlerKums kategorieErmittler,
      IKumsService kumsService
    ) : base(kategorieErmittler, kumsService) {}
  }
}
