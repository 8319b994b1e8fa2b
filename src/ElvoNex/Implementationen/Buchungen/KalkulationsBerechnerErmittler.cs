using System;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Alle Mandanten kalkulieren mit dem Faktor Verkaufspreis durch Einkaufspreis.
    /// </summary>
    public class KalkulationsBerechnerErmittler : IKalkulationsBerechnerErmittler
    {
        public IKalkulationsBerechner ErmittleKalkulationsBerechnerMit(ServerParameter serverParameter)
        {
            if (serverParameter == null) { throw new ArgumentNullException("serverParameter"); }
            return new KalkulationsBerechner();
        }

        /// <summary>
        /// Der Kalkulationsberechner rechnet ohne Datenbank; es gibt nichts weiterzugeben.
        /// </summary>
        public void InitialisiereKalkulationsBerechnerErmittler(ServerParameter serverParameter, ElvoNex.Datenzugriff.IDbZugriff dbZugriff)
        {
            if (serverParameter == null) { throw new ArgumentNullException("serverParameter"); }
            if (dbZugriff == null) { throw new ArgumentNullException("dbZugriff"); }
        }
    }
}
