/*
 * Contract returning an ObservableCollection of open Bpag dispositions relevant to an Abes and a
 * Nose setting.
 */
using System.Collections.ObjectModel;

namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface INosBpagErmittler
    {
        ObservableCollection<Bpag> EmittleNosRelevanteOffeneDispos(ServerParameter serverParameter, Abes abes, Nose nose);
    }
}
