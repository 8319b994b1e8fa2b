using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact.Import.Invoic
{
    /// <summary>
    /// Eine Rechnung (INVOIC): der Kopf (invk) mit seinen Positionen (invp).
    /// </summary>
    public class Invoice
    {
        public Invk Kopf { get; set; }

        public IList<Invp> Positionen { get; set; } = new List<Invp>();
    }
}
