/*
 * Wraps a FileInfo for one target path. Initialisiere must run before Exists or Delete, because
 * both read DateiInfo.
 */
using System.IO;

namespace Implementationen
{
    public class IposFileInfo : IIposFileInfo
    {
        public FileInfo DateiInfo { get; private set; }

        public bool Exists
        {
            get { return DateiInfo.Exists; }
        }

        public void Initialisiere(string dateiname, string verzeichnis)
        {
            // GetFileName drops directory parts, e.g. "sub/a.cml" becomes "a.cml", so the file is
            // placed in verzeichnis; "." and ".." are refused.
            var reinerName = Path.GetFileName(dateiname);
            if ((reinerName == ".") || (reinerName == ".."))
            {
                throw new System.ArgumentException($"Ungültiger Dateiname: {dateiname}", nameof(dateiname));
            }
            var ordnerName = reinerName;
            // Without a folder, the bare name is relative to the current directory.
            if (!string.IsNullOrEmpty(verzeichnis))
            {
                ordnerName = Path.Combine(verzeichnis.Trim(), reinerName);
            }
            DateiInfo = new FileInfo(ordnerName);
        }
        public void Delete()
        {
            DateiInfo.Delete();
        }
    }
}
