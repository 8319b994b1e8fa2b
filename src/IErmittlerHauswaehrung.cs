using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Ermittelt die Hauswährung des Mandanten.
    /// </summary>
    public interface IErmittlerHauswaehrung
    {
        string ErmittleHauswaehrungFuer(ServerParameter serverParameter);

        /// <summary>Liest in der Transaktion des Aufrufers.</summary>
        void Initialisiere(ElvoNex.Datenzugriff.IDbZugriff dbZugriff);
    }
}
