using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact.Import.OrdRsp
{
    /// <summary>
    /// Eine Auftragsbestätigung (ORDRSP): der Kopf (ordk) mit seinen Positionen (ordp).
    /// </summary>
    public class OrderResponse
    {
        public Ordk Kopf { get; set; }

        public IList<Ordp> Positionen { get; set; } = new List<Ordp>();
    }
}
