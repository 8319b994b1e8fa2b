/*
 * Looks up an FTP server's connection settings by filtering edem rows on edem_edem and returning
 * the first match, or null if no row matches.
 */
using System.Linq;
using ElvoNex.FTP;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact.Export
{
    /// <summary>
    /// Liest die Verbindungsdaten eines FTP-Servers aus seiner edem-Zeile.
    /// </summary>
    public class EdemFtpConfigurationManager : IFtpConfigurationManager
    {
        private readonly IEdemService _EdemService;

        public EdemFtpConfigurationManager() : this(new EdemImplementation())
        {
        }

        public EdemFtpConfigurationManager(IEdemService edemService)
        {
            _EdemService = edemService;
        }

        public Edem HoleKonfiguration(ServerParameter parameter, decimal edem)
        {
            // If several rows match, the first one the service returns wins.
            return _EdemService.HoleAlleFuerFilter(parameter,
                Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "edem_edem", edem)).FirstOrDefault();
        }
    }
}
