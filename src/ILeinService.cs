using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Lieferanteneinstellungen (lein).
    /// </summary>
    public interface ILeinService : IImplementation<Lein>
    {
        /// <summary>
        /// Die Einstellungen des Lieferanten, ohne eigene die allgemeinen (Lieferant 0), sonst
        /// null.
        /// </summary>
        Lein HoleEinstellungenFuer(ServerParameter serverParameter, int keyLief);

        /// <summary>
        /// Die Einstellungen des eindeutigen Lieferanten mit dieser GLN (wie
        /// HoleEinstellungenFuer), null ohne eindeutigen Lieferanten.
        /// </summary>
        Lein HoleLein(ServerParameter serverParameter, string glnLieferant);

        /// <summary>
        /// Ob der Lieferant mit dieser GLN Aufträge je Filiale teilt.
        /// </summary>
        bool LieferantArbeitetMitAuftragssplitting(ServerParameter serverParameter, string glnLieferant);
    }
}
