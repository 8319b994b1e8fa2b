using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Liefert den Kalkulationsberechner des Mandanten.
    /// </summary>
    public interface IKalkulationsBerechnerErmittler
    {
        IKalkulationsBerechner ErmittleKalkulationsBerechnerMit(ServerParameter serverParameter);
    }
}
