using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Der Datendienst einer Tabelle: lesen und speichern, wahlweise in der Transaktion eines
    /// Aufrufers.
    /// </summary>
    public interface IImplementation<T>
    {
        void InitialisiereImplementation(IDbZugriff dbZugriff);

        ObservableCollection<T> HoleAlle(ServerParameter parameter);

        ObservableCollection<T> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien);

        FehlerObjekt Speichere(ServerParameter parameter, T element);

        FehlerObjekt SpeichereListe(ServerParameter parameter, IList<T> liste);
    }
}
