using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Liefert den Kalkulationsberechner des Mandanten.
    /// </summary>
    public interface IKalkulationsBerechnerErmittler
    {
        IKalkulationsBerechner ErmittleKalkulationsBerechnerMit(ServerParameter serverParameter);

        /// <summary>Gibt den erzeugten Berechnern den Datenzugriff des Aufrufers.</summary>
        void InitialisiereKalkulationsBerechnerErmittler(ServerParameter serverParameter, ElvoNex.Datenzugriff.IDbZugriff dbZugriff);
    }
}
