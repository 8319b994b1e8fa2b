using System.Collections.Generic;

namespace ElvoNex.Implementationen.Edifact.Import.Invoic
{
    /// <summary>
    /// Liest den Inhalt einer Rechnungsdatei (IV*.ASC).
    /// </summary>
    public interface IInvoicLeser
    {
        /// <summary>
        /// Die Rechnungen der Datei; ein Fehler im Aufbau wirft eine InvalidDataException mit der
        /// Zeilennummer.
        /// </summary>
        IList<Invoice> Lies(string inhalt);
    }
}
