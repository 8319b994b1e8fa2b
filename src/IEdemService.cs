/*
 * Data service for edem rows, with two queries returning FTP data as observable collections.
 */
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface IEdemService : IImplementation<Edem>
    {
        ObservableCollection<Edem> ErmittleFtpDatenFuerDcc(ServerParameter parameter);

        /// <summary>
        /// edemFormat selects which format's FTP data is returned.
        /// </summary>
        ObservableCollection<Edem> ErmittleFtpDatenFuer(ServerParameter parameter, string edemFormat);
    }
}
