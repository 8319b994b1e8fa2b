/*
 * Two lookups return a key string for an Umsetzungseigenschaft, one via Bezeichnung and one via
 * Id; only the Id variant makes keyLief optional, with a default of 0.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IEigenschaftsErmittlerKums
  {
    string ErmittleSchluesselUeberBezeichnungFuer(ServerParameter serverParameter, Umsetzungseigenschaft eigenschaft, int keyLief);
    string ErmittleSchluesselUeberIdFuer(ServerParameter serverParameter, Umsetzungseigenschaft eigenschaft, int keyLief = 0);
  }
}
