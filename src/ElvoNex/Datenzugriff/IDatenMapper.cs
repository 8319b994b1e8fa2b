using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest und speichert die Zeilen einer Tabelle als Datenobjekte.
    /// </summary>
    public interface IDatenMapper<T>
    {
        IDbZugriff DbZugriff { get; }

        void InitialisiereMapper(IDbZugriff dbZugriff);

        ObservableCollection<T> HoleAlle(ServerParameter parameter);

        ObservableCollection<T> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filterkriterien);

        FehlerObjekt Speichere(ServerParameter parameter, T element);

        FehlerObjekt SpeichereListe(ServerParameter parameter, IList<T> liste);

        /// <summary>
        /// Ändert die Zeile, die der Filter findet, sonst fügt es das Element ein.
        /// </summary>
        FehlerObjekt SpeichereOderAktualisiere(ServerParameter parameter, T element, IList<Filterkriterium> filterkriterien);

        T ErzeugeDatenObjektAus(IDataRecord datensatz);
    }
}
