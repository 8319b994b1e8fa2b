/*
 * COM callback contract exposed as a dispatch-only interface, with one OnMeldeAktivitaet method
 * taking an int.
 */
using System.Runtime.InteropServices;

namespace Implementationen {

  

  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IInformierer
  {
    void OnMeldeAktivitaet(int i);
  }
}
