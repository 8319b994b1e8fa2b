/*
 * Contract computing an int booking quantity for an Abes and a Nose setting, with its
 * INosBpagErmittler injected through a write-only property.
 */
namespace Implementationen
{
    using GlobaleDefinitionen;

    public interface INosBuchungsMengenErmittler
    {
        INosBpagErmittler NosBpagErmittler { set; }

        int ErmittleBuchungsMengeMit(ServerParameter serverparameter, Abes abes, Nose nose);
    }
}
