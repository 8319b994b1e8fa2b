using System;
using System.Linq;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Basis der Dateiimporte: Importiere nimmt eine Datei oder ein Verzeichnis. Aus einem
    /// Verzeichnis werden alle Dateien mit der Endung _Dateiendung (ohne Rücksicht auf
    /// Groß-/Kleinschreibung) nacheinander importiert; die abgeleitete Klasse importiert in
    /// _ImportiereDieAktuelleDatei die Datei _Dateiname.
    /// </summary>
    public abstract class DateiImportiererBasis
    {
        protected readonly IDateiBasisOperationen _DateiBasisOperationen;
        protected readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;

        protected string _Dateiendung;
        protected ServerParameter _ServerParameter;
        protected string _Dateiname;

        protected DateiImportiererBasis(IDateiBasisOperationen dateiBasisOperationen, IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
        {
            _DateiBasisOperationen = dateiBasisOperationen;
            _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
        }

        protected abstract void _ImportiereDieAktuelleDatei();

        /// <summary>
        /// Ein Pfad, der weder Datei noch Verzeichnis ist, ist ein Fehler.
        /// </summary>
        public void Importiere(ServerParameter serverParameter, string pfad)
        {
            if (serverParameter == null) { throw new ArgumentNullException("serverParameter"); }
            if (string.IsNullOrEmpty(pfad)) { throw new ArgumentNullException("pfad"); }
            _ServerParameter = serverParameter;

            if (_DateiBasisOperationen.ExistiertDieDatei(pfad))
            {
                _Importiere(pfad);
                return;
            }

            if (!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(pfad))
            {
                throw new ArgumentException("Die Datei oder das Verzeichnis " + pfad + " gibt es nicht.", "pfad");
            }

            var dateien = _VerzeichnisBasisOperationen.ErstelleDateiListeAusDemVerzeichnis(pfad)
                .Where(x => string.Equals(x.Extension, _Dateiendung, StringComparison.OrdinalIgnoreCase))
                .OrderBy(x => x.Name, StringComparer.Ordinal)
                .ToList();
            foreach (var datei in dateien)
            {
                _Importiere(datei.FullName);
            }
        }

        private void _Importiere(string dateiname)
        {
            _Dateiname = dateiname;
            _ImportiereDieAktuelleDatei();
        }
    }
}
