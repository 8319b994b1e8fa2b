using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GlobaleDefinitionen;
using Implementationen.EDI;

namespace Implementationen
{
    /// <summary>
    /// Erstellt aus Daten eine Instanz der TdSalesReport Datenstruktur
    /// </summary>
    public class TdSalesReportDatenLader : ITdSalesReportDatenLader
    {
        /// <summary>
        /// Each call of HoleDaten and AktualisiereExportLog goes through this one instance, so the
        /// lader keeps per-run state in fields and is not meant for parallel runs.
        /// </summary>
        private readonly EDI.TdExport.ITdSalesExportVerwalter _SalesExportVerwalter;
        private readonly ITdSalesReportExportArtikelService _PositionenService;

        private ServerParameter _ServerParameter;
        private TdSalesReportAuswertungsdaten _Auswertungsdaten;

        /// <summary>
        /// These three stay at their defaults (0 and DateTime.MinValue) when a run finds no
        /// positions; AktualisiereExportLog then passes those defaults on.
        /// </summary>
        private int _LetzteBkorNummer;
        private DateTime _MinBuchungsdatum;
        private DateTime _MaxBuchungsdatum;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public TdSalesReportDatenLader()
            : this(new EDI.TdExport.TdSalesExportVerwalter(), new TdSalesReportExportArtikelImplementation())
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="salesExportVerwalter"></param> 
        /// <param name="positionenService"></param>
        public TdSalesReportDatenLader(EDI.TdExport.ITdSalesExportVerwalter salesExportVerwalter, 
            ITdSalesReportExportArtikelService positionenService)
        {
            _SalesExportVerwalter = salesExportVerwalter;
            _PositionenService = positionenService;
        }

        /// <summary>
        /// Lader füllt die entsprechende Struktur an Post-Daten aus.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public TdSalesReportAuswertungsdaten HoleDaten(ServerParameter parameter)
        {
            // Order matters: the export manager must load the last export data before the header
            // asks it for the mandant and the next file number.
            _PruefeUndSpeichereParameter(parameter);
            _InitialisiereExportVerwalter();

            _ErstelleTdSalesReportAuswertungsdaten();

            // Must run after the positions are filled, because it derives the progress values from
            // them.
            _SpeichereExportsdaten();

            return _Auswertungsdaten;
        }

        /// <summary>
        /// Prüft und speichert die Übergebenen Parameter.
        /// </summary>
        /// <param name="serverParameter"></param>
        private void _PruefeUndSpeichereParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
                throw new ArgumentNullException("serverParameter");

            _ServerParameter = serverParameter;
        }
        
        /// <summary>
        /// Intialisiert den ExportVerwalter anhand des Mandanten
        /// </summary>
        private void _InitialisiereExportVerwalter()
        {
            _SalesExportVerwalter.ErmittleLetztenExportdaten(_ServerParameter);
        }

        /// <summary>
        /// Ermittelt die Auswertungsdaten auf Basis der letzen exportierten Bkor Nummer.
        /// </summary>
        private void _ErstelleTdSalesReportAuswertungsdaten()
        {
            _ErstelleNeuenTdSalesReportAuswertungsdaten();
            _TrageKopfdatenEin();
            _TragePositionenEin();
        }

        /// <summary>
        /// Erstellt den Container der später den Auswertungsdaten repräsentiert
        /// </summary>
        private void _ErstelleNeuenTdSalesReportAuswertungsdaten()
        {
            _Auswertungsdaten = new TdSalesReportAuswertungsdaten();
        }

        /// <summary>
        /// Trägt die benötigten Kopfdaten ein.
        /// </summary>
        private void _TrageKopfdatenEin()
        {
            var jetzt = DatumsBereitsteller.Jetzt();
            // Example: a run at 2024-03-05 14:07:09 gives DokumentId "20240305140709" and
            // DokumentDatum "20240305"; both come from the same instant so they always agree.
            _Auswertungsdaten.DokumentId = jetzt.ToString("yyyyMMddHHmmss");
            _Auswertungsdaten.DokumentNummer = _SalesExportVerwalter.ErmittleNaechsteDateiNr().ToString(CultureInfo.InvariantCulture);
            _Auswertungsdaten.DokumentDatum = jetzt.ToString("yyyyMMdd");
            // Sender and receiver are both set to the mandant's mans_ilnummer.
            _Auswertungsdaten.AbsenderId = _SalesExportVerwalter.Mandant.mans_ilnummer;
            _Auswertungsdaten.EmpfaengerId = _SalesExportVerwalter.Mandant.mans_ilnummer;
        }

        /// <summary>
        /// Ermittelt die zu trageneden Auswertungen
        /// </summary>
        private void _TragePositionenEin()
        {
            // Only bookings with a Bkor number above the last exported one are read, so each run
            // picks up where the previous one stopped.
            _Auswertungsdaten.Positionen = _ErmittlerPositionen(_SalesExportVerwalter.ErmittleLetzteBkornummer());
        }

        /// <summary>
        /// Sucht die zu exportierenden Positionen 
        /// </summary>
        /// <param name="bkorNummer"></param>
        /// <returns></returns>
        private IList<TdSalesReportExportArtikel> _ErmittlerPositionen(int bkorNummer)
        {
            var positionen = _PositionenService.HoleDaten(_ServerParameter, bkorNummer);

            // A null result from the service becomes an empty list, so later code can rely on
            // Positionen never being null after this step.
            return positionen ?? new List<TdSalesReportExportArtikel>();
        }

        /// <summary>
        /// Speichert und prüft die Exportdaten
        /// </summary>
        private void _SpeichereExportsdaten()
        {
            // With no positions the progress fields keep their previous values; Max and Min would
            // throw on an empty sequence.
            if (_Auswertungsdaten.Positionen == null || !_Auswertungsdaten.Positionen.Any())
                return;

            // The highest Bkor number becomes the new starting point; example: positions 101, 105,
            // 103 store 105, and the next run reads from 106 on.
            _LetzteBkorNummer = _Auswertungsdaten.Positionen.Max(p => p.BkorNummer);
            _MinBuchungsdatum = _Auswertungsdaten.Positionen.Min(p => p.Buchungsdatum);
            _MaxBuchungsdatum = _Auswertungsdaten.Positionen.Max(p => p.Buchungsdatum);
        }

        /// <summary>
        /// Must be called after HoleDaten on the same instance, otherwise it records the default
        /// progress values.
        /// </summary>
        public FehlerObjekt AktualisiereExportLog(ServerParameter parameter)
        {
            return _SalesExportVerwalter.AktualisiereExportLog(parameter, _LetzteBkorNummer,
               _MinBuchungsdatum, _MaxBuchungsdatum);
        }
    }
}
