using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Bucht Dispositionen in Aufträge (bpar/bpag).
    /// </summary>
    public interface IDispoImplementation
    {
        /// <summary>
        /// Bucht in der Transaktion des Aufrufers; ohne Aufruf jede Buche-Liste in einer eigenen.
        /// </summary>
        void InitialisiereDispoImplementation(IDbZugriff dbZugriff);

        /// <summary>
        /// DispoPlus legt Positionen an oder erhöht Mengen, DispoMinus setzt Mengen herab,
        /// DispoAenderung ändert Liefertermin oder Preise.
        /// </summary>
        FehlerObjekt Buche(IList<IBuchung> buchungen);

        /// <summary>
        /// Wie Buche; vorher bekommt jede DispoPlus-Buchung mit Einkaufskonditionen eine neue
        /// Zuordnung (akez mit Kopien der akek-Zeilen), deren Schlüssel in ihre Positionen geht.
        /// </summary>
        FehlerObjekt BucheDispoplusMitErweitertenRabatten(IList<IBuchung> buchungen);
    }
}
