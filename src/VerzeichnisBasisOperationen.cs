using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Implementationen
{
    /// <summary>
    /// Verzeichnisoperationen des Dateisystems.
    /// </summary>
    public class VerzeichnisBasisOperationen : IVerzeichnisBasisOperationen
    {
        public bool ExistiertDasVerzeichnis(string verzeichnis)
        {
            return Directory.Exists(verzeichnis);
        }

        public void ErstelleVerzeichnis(string verzeichnis)
        {
            Directory.CreateDirectory(verzeichnis);
        }

        public void PruefeUndErstelleVerzeichnisse(string verzeichnis)
        {
            if (!ExistiertDasVerzeichnis(verzeichnis))
                ErstelleVerzeichnis(verzeichnis);
        }

        public string BestimmeVerzeichnis(string dateiMitPfad)
        {
            return Path.GetDirectoryName(dateiMitPfad);
        }

        public string Combine(string pfad, string teil)
        {
            return Path.Combine(pfad, teil);
        }

        /// <summary>
        /// Dateien und Unterverzeichnisse des Verzeichnisses, nach Namen sortiert.
        /// </summary>
        public IEnumerable<FileSystemInfo> ErstelleDateiListeAusDemVerzeichnis(string verzeichnis)
        {
            return ErstelleDateiListeAusDemVerzeichnis(verzeichnis, "*");
        }

        public IEnumerable<FileSystemInfo> ErstelleDateiListeAusDemVerzeichnis(string verzeichnis, string maske)
        {
            return new DirectoryInfo(verzeichnis).GetFileSystemInfos(string.IsNullOrEmpty(maske) ? "*" : maske).OrderBy(d => d.Name).ToList();
        }

        /// <summary>
        /// Die Namen (mit Pfad) der Dateien des Verzeichnisses selbst, die die Maske treffen, nach
        /// Namen sortiert.
        /// </summary>
        public IList<string> ErstelleDateiNameListeAusDemTopVerzeichnisFuer(string verzeichnis, string maske)
        {
            return Directory.GetFiles(verzeichnis, maske, SearchOption.TopDirectoryOnly).OrderBy(d => d).ToList();
        }

        /// <summary>
        /// Löscht die Dateien, die die Maske treffen, und gibt die Fehler als Texte zurück.
        /// </summary>
        public List<string> LoescheAusVerzeichnis(string verzeichnis, string maske)
        {
            var fehler = new List<string>();
            foreach (var datei in Directory.GetFiles(verzeichnis, maske))
            {
                try
                {
                    File.Delete(datei);
                }
                catch (Exception ausnahme)
                {
                    fehler.Add(datei + ": " + ausnahme.Message);
                }
            }
            return fehler;
        }
    }
}
