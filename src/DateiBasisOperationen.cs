/*
 * Thin wrappers over System.IO.File and FileInfo for checking, deleting and moving files and for
 * reading file info.
 */
using System.IO;

namespace Implementationen
{
    /// <summary>
    /// Dateioperationen des Dateisystems. Beim Verschieben wird eine vorhandene Zieldatei
    /// ersetzt.
    /// </summary>
    public class DateiBasisOperationen : IDateiBasisOperationen
    {
        public bool ExistiertDieDatei(string datei)
        {
            return File.Exists(datei);
        }

        public void DateiLoeschen(string datei)
        {
            File.Delete(datei);
        }

        public void DateiVerschieben(string quelle, string ziel)
        {
            // File.Move throws when the target exists, so an existing target is deleted first and
            // is thereby replaced.
            if (File.Exists(ziel))
                File.Delete(ziel);
            File.Move(quelle, ziel);
        }

        public FileInfo HoleFileInfo(string datei)
        {
            return new FileInfo(datei);
        }
    }
}
