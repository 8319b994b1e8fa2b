using System.Collections.Generic;

namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Prüft eine Bestellmenge gegen die Verpackungseinheiten (VPE) eines Artikels und nennt, wie
    /// viel zur nächsten passenden Menge darüber und darunter fehlt.
    /// </summary>
    public interface IVpeKalkulator
    {
        /// <summary>
        /// Die Verpackungseinheiten; Werte bis 0 zählen nicht.
        /// </summary>
        void SetzeWerteFuerVpeListe(List<decimal> vpeListe);

        /// <summary>
        /// Berechnet IstDieMengePassend, DifferenzPlus und DifferenzMinus für die Menge.
        /// </summary>
        void KalkuliereFuer(decimal menge);

        /// <summary>
        /// Die Menge lässt sich aus ganzen Verpackungseinheiten zusammensetzen (ohne VPE immer).
        /// </summary>
        bool IstDieMengePassend { get; }

        /// <summary>
        /// Wie viel zur nächsten passenden Menge darüber fehlt (0 oder mehr).
        /// </summary>
        decimal DifferenzPlus { get; }

        /// <summary>
        /// Wie viel zur nächsten passenden Menge darunter abzuziehen ist, negativ (0 oder weniger).
        /// </summary>
        decimal DifferenzMinus { get; }
    }
}
