using GlobaleDefinitionen;
using System;

namespace Implementationen.EDI.TdExport
{
    /// <summary>
    /// Schnittstelle welche die Verarbeitung und Aktualiserung des letzten Exports von
    /// Sales-Daten verwaltet.
    /// </summary>
    public interface ITdSalesExportVerwalter
    {
        /// <summary>
        /// ErmittleLetztenExportdaten reads the last-export data; the other methods read their
        /// results from it.
        /// </summary>
        Mans Mandant { get; set; }
        void ErmittleLetztenExportdaten(ServerParameter serverparameter);
        /// <summary>
        /// Call only after ErmittleLetztenExportdaten, because the next file number comes from the
        /// last export.
        /// </summary>
        int ErmittleNaechsteDateiNr();
        /// <summary>
        /// Logs the export with its last booking number and booking date range, so the next run
        /// continues after it.
        /// </summary>
        FehlerObjekt AktualisiereExportLog(ServerParameter parameter, int letzteBkorNummer, DateTime minBuchungsdatum, DateTime maxBuchungsdatum);
        int ErmittleLetzteBkornummer();
    }
}
