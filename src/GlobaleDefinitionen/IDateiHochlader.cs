/*
 * Contract for uploading a file or an image with server parameters, with settable OldVerzeichnis,
 * EdemEdem and flags for moving or deleting the file, plus a read-only Fehler.
 */
namespace GlobaleDefinitionen
{
    public interface IDateiHochlader
    {
        string OldVerzeichnis { get; set; }
        decimal EdemEdem { get; set; }
        bool DateiVerschieben { get; set; }
        bool DateiLoeschen { get; set; }
        FehlerObjekt Fehler { get; }

        void LadeDateiAufDenFtp(ServerParameter parameter, string datei);
        void LadeBildAufDenFtp(ServerParameter parameter, string datei);
    }
}
