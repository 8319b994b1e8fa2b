using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die Hauswährung des Mandanten.
    /// </summary>
    public interface IErmittlerHauswaehrung
    {
        string ErmittleHauswaehrungFuer(ServerParameter serverParameter);
    }
}
