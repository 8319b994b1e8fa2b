/*
 * Fetches the .jpg files for one Edem entry through an FTP client. The default constructor builds
 * the configuration from EdiFabrik, restricted to the .jpg extension.
 */
using ElvoNex;
using ElvoNex.FTP;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
  public class PhotoboxDownloader : IPhotoboxDownloader
  {
    private readonly IFtpKonfiguration _Konfiguration;
    private readonly IFtpClient _FtpClient;

    public PhotoboxDownloader()
    {
      _Konfiguration = GlobaleDefinitionen.Fabriken.EdiFabrik.Invoke().Erzeuge<IFtpKonfiguration>();
      _Konfiguration.SetzeDateiEndungen(new[]
                                          {
                                            ".jpg"
                                          });

      _FtpClient = new ElvoNex.FTP.FtpClient(_Konfiguration, new DateiBasisOperationen());
    }

    public PhotoboxDownloader(IFtpKonfiguration ftpKonfiguration, IFtpClient ftpClient)
    {
      _Konfiguration = ftpKonfiguration;
      _FtpClient = ftpClient;
    }

    public void Lade(ServerParameter serverParameter, Edem edem, string pfad)
    {
      // The configuration for this entry has to be loaded before Download, because the client
      // works with this same configuration object.
      _Konfiguration.ReadConfiguration(serverParameter, edem.edem_edem);
      var fehler = new FehlerObjekt();
      // Download errors are only logged, never thrown, so callers cannot see that a download
      // failed.
      fehler.AddRange(_FtpClient.Download(edem.edem_edem, pfad, serverParameter, ""));

      if(fehler.HatFehler())
      {
        LogSchreiber.SchreibeLogEintrag(LogLevel.Error, fehler.ToString(), serverParameter.UserId, "PhotoboxDownloader");
      }
    }
  }
}
