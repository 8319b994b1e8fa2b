using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.FTP;
using ElvoNex.Implementationen.Edifact.Export;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Die Verbindung zu dem Server, auf den die Clearingstelle die EDIFACT-Dateien (ORDRSP,
    /// DESADV) hochlädt, aus der edem-Zeile. Geholt werden die Dateien mit der Endung .EDI.
    /// </summary>
    public class EdiFtpUploadServerKonfiguration : FtpKonfigurationBasis
    {
        public EdiFtpUploadServerKonfiguration() : this(new EdemFtpConfigurationManager())
        {
        }

        public EdiFtpUploadServerKonfiguration(IFtpConfigurationManager configurationManager) : this(configurationManager, new[] { ".EDI" })
        {
        }

        protected EdiFtpUploadServerKonfiguration(IFtpConfigurationManager configurationManager, IEnumerable<string> dateiEndungen)
            : base(configurationManager)
        {
            _DateiEndungen = dateiEndungen.ToList();
        }

        /// <summary>
        /// Die Endung wird ohne Rücksicht auf Groß- und Kleinschreibung verglichen.
        /// </summary>
        public override bool PasstDieDateiEndung(string dateiEndung)
        {
            return _DateiEndungen.Any(e => string.Equals(e, dateiEndung, StringComparison.OrdinalIgnoreCase));
        }
    }
}
