/*
 * File wrapper contract: Initialisiere takes a file name and directory, beside Exists, the
 * FileInfo as DateiInfo and Delete.
 */
using System.IO;

namespace Implementationen
{
    public interface IIposFileInfo
    {
        void Initialisiere(string dateiname, string verzeichnis);

        bool Exists { get; }
        FileInfo DateiInfo { get; }
        void Delete();
    }
}
