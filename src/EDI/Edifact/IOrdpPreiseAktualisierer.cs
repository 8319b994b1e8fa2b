using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Aktualisiert den bestellten Rabatt + Preis einer ORDP
    /// </summary>
    public interface IOrdpPreiseAktualisierer
    {
        /// <summary>
        /// Updates ordered price and discount of one position using the given season, condition and
        /// discount model.
        /// </summary>
        void Aktualisiere(ServerParameter parameter, Ordp ordp, int keySaison, Bestellkonditionen kondition, byte rabattmodell);
    }
}
