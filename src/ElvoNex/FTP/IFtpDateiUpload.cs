/*
 * Contract for uploading a local file to either the file folder or the image folder.
 */
using GlobaleDefinitionen;

namespace ElvoNex.FTP
{
    public interface IFtpDateiUpload
    {
        FehlerObjekt Upload(string dateiname, string quellVerzeichnis, decimal edem, ServerParameter parameter);

        FehlerObjekt UploadBild(string dateiname, string quellVerzeichnis, decimal edem, ServerParameter parameter);
    }
}
