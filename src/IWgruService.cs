using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Warengruppen (wgru).
    /// </summary>
    public interface IWgruService : IImplementation<Wgru>
    {
        /// <summary>
        /// Legt die Warengruppe und die fehlenden übergeordneten Gruppen an.
        /// </summary>
        FehlerObjekt SpeichereWarengruppeMitHierarchie(ServerParameter serverParameter, string warengruppe, string bezeichnung);

        /// <summary>
        /// Ob es die Warengruppe gibt.
        /// </summary>
        bool WarengruppeExistiert(ServerParameter serverParameter, string warengruppe);
    }
}
