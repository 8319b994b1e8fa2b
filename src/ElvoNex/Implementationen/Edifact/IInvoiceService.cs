using System.Collections.Generic;
using ElvoNex.Implementationen.Edifact.Import.Invoic;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Speichert die Rechnungen einer Datei mit ihren Positionen.
    /// </summary>
    public interface IInvoiceService
    {
        FehlerObjekt Speichere(ServerParameter serverParameter, IList<Invoice> rechnungen);
    }
}
