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
    }
}
