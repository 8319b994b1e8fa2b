using ElvoNex.FTP;
using ElvoNex.Implementationen.Edifact.Export;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Die Verbindung zum Rechnungsserver (edem-Format GETINVOIC); geholt werden die
    /// Rechnungsdateien mit der Endung .ASC.
    /// </summary>
    public class InvoicFtpUploadServerKonfiguration : EdiFtpUploadServerKonfiguration
    {
        public InvoicFtpUploadServerKonfiguration() : this(new EdemFtpConfigurationManager())
        {
        }

        public InvoicFtpUploadServerKonfiguration(IFtpConfigurationManager configurationManager) : base(configurationManager, new[] { ".ASC" })
        {
        }
    }
}
