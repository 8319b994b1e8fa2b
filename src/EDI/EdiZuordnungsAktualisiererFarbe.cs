/*
 * Updater for the colour property. It adds nothing to the base class, so colour assignments are
 * stored only as Kums rows.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class EdiZuordnungsAktualisiererFarbe : EdiZuordnungsAktualisiererBasis
  {
    public EdiZuordnungsAktualisiererFarbe() {}

    public EdiZuordnungsAktualisiererFarbe(
      IKategorieErmittlerKums kategorieErmittler,
      IKumsService kumsService
    ) : base(kategorieErmittler, kumsService) {}
  }
}
