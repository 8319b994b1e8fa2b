/*
 * Declares directory and path operations: checking and creating directories, splitting and
 * combining paths, and listing, naming or deleting files, optionally narrowed by a file mask.
 */
using System.Collections.Generic;
using System.IO;

namespace Implementationen
{
    public interface IVerzeichnisBasisOperationen
    {
        bool ExistiertDasVerzeichnis(string verzeichnis);

        void ErstelleVerzeichnis(string verzeichnis);

        void PruefeUndErstelleVerzeichnisse(string verzeichnis);

        string BestimmeVerzeichnis(string dateiMitPfad);

        string Combine(string pfad, string teil);

        IEnumerable<FileSystemInfo> ErstelleDateiListeAusDemVerzeichnis(string verzeichnis);

        /// <summary>
        /// Same listing as above, but only entries matching the given mask are returned.
        /// </summary>
        IEnumerable<FileSystemInfo> ErstelleDateiListeAusDemVerzeichnis(string verzeichnis, string maske);

        List<string> LoescheAusVerzeichnis(string verzeichnis, string maske);

        IList<string> ErstelleDateiNameListeAusDemTopVerzeichnisFuer(string verzeichnis, string maske);
    }
}
