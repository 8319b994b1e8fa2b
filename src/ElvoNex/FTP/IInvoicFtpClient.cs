namespace ElvoNex.FTP
{
    /// <summary>
    /// Der FTP-Client für die Rechnungen (INVOIC) eines Servers im Format GETINVOIC.
    /// </summary>
    public interface IInvoicFtpClient : IFtpClient
    {
    }
}
