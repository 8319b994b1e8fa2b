using Implementationen;

namespace ElvoNex.FTP
{
    /// <summary>
    /// Holt die Rechnungsdateien eines Rechnungsservers. Deren Namen (IV*.ASC) nennen die
    /// Nachrichtenart nicht; welche Dateien geholt werden, bestimmt allein die Dateiendung der
    /// Konfiguration.
    /// </summary>
    public class InvoicFtpClient : FtpClient, IInvoicFtpClient
    {
        public InvoicFtpClient(IFtpKonfiguration konfiguration) : this(konfiguration, new DateiBasisOperationen())
        {
        }

        public InvoicFtpClient(IFtpKonfiguration konfiguration, IDateiBasisOperationen dateiBasisOperationen)
            : base(konfiguration, dateiBasisOperationen)
        {
        }

        protected override bool _PasstZumTask(string datei, string task)
        {
            return true;
        }
    }
}
