/*
 * Wraps basic file-system calls: existence check, delete, move and FileInfo lookup.
 */
using System.IO;

namespace Implementationen
{
    public interface IDateiBasisOperationen
    {
        bool ExistiertDieDatei(string datei);

        void DateiLoeschen(string datei);

        /// <summary>
        /// Source path first, then target.
        /// </summary>
        void DateiVerschieben(string quelle, string ziel);

        FileInfo HoleFileInfo(string datei);
    }
}
