/*
 * Setze and Und return the interface so calls can be chained, and In takes the T1 and returns
 * void; T1 is declared contravariant with in.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public interface IUmsetzer<in T1>
  {
    ServerParameter ServerParameter { get; set;}

    IUmsetzer<T1> Setze(Umsetzungseigenschaft eigenschaft);
    IUmsetzer<T1> Und(Umsetzungseigenschaft eigenschaft);
    void In(T1 element);
  }
}
