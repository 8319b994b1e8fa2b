/*
 * Loads the FTP server rows of edem, filtered by exact equality on edem_format.
 */
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Die FTP-Server der Tabelle edem, nach Format.
    /// </summary>
    public class EdemMapper : DatenMapper<Edem>, IEdemMapper
    {
        private const string _FormatDcc = "DCC";

        /// <summary>
        /// Shortcut for the format "DCC"; it goes through the same equality filter as
        /// ErmittleFtpDatenFuer.
        /// </summary>
        public ObservableCollection<Edem> ErmittleFtpDatenFuerDcc(ServerParameter parameter)
        {
            return ErmittleFtpDatenFuer(parameter, _FormatDcc);
        }

        public ObservableCollection<Edem> ErmittleFtpDatenFuer(ServerParameter parameter, string edemFormat)
        {
            return HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "edem_format", edemFormat));
        }
    }
}
