/*
 * Declares the edem mapper's lookups of FTP server rows, one fixed to DCC and one for any given
 * format.
 */
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    public interface IEdemMapper : IDatenMapper<Edem>
    {
        ObservableCollection<Edem> ErmittleFtpDatenFuerDcc(ServerParameter parameter);

        ObservableCollection<Edem> ErmittleFtpDatenFuer(ServerParameter parameter, string edemFormat);
    }
}
