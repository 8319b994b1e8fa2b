using ElvoNex.Implementationen.Edifact.Import.OrdRsp;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Speichert eine Auftragsbestätigung (ORDRSP) mit ihren Positionen.
    /// </summary>
    public interface IOrdRspService
    {
        FehlerObjekt Speichere(ServerParameter serverParameter, OrderResponse nachricht);
    }
}
