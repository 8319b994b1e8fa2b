using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Schreiben der TdSalesReport-Datei
    /// </summary>
    public class TdSalesReportDateiErsteller : ITdSalesReportDateiErsteller
    {
        /// <summary>
        /// The shared prefix for new files and for the age mask used when cleaning OLD.
        /// </summary>
        private const string _DatainamenBasis = "TdSlsRptExport_0100_001";

        private readonly ITransferPfadErmittlerBasis _TransferPfadErmittlerBasis;
        private readonly ITdXmlDateiErsteller _XmlDateiErsteller;
        private readonly ITdVerzeichnisHochlader _VerzeichnisHochlader;

        private readonly IDateiBasisOperationen _DateiBasisOperationen;
        private readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;

        private ServerParameter _ServerParameter;
        private TdSalesReportAuswertungsdaten _ExportDaten;

        private string _TransferPfad;
        private string _OldPfad;
        private string _Dateiname;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public TdSalesReportDateiErsteller()
            : this(new TdSalesReportTransferPfadErmittler(), new TdXmlDateiErsteller(),
                   Fabriken.EdiFabrik().Erzeuge<ITdVerzeichnisHochlader>(), new DateiBasisOperationen(), new VerzeichnisBasisOperationen())
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="transferPfadErmittlerBasis"></param>
        /// <param name="xmlDateiErsteller"></param>
        /// <param name="verzeichnisHochlader"></param>
        /// <param name="dateiBasisOperationen"></param>
        /// <param name="verzeichnisBasisOperationen"></param>
        public TdSalesReportDateiErsteller(ITransferPfadErmittlerBasis transferPfadErmittlerBasis, ITdXmlDateiErsteller xmlDateiErsteller, 
            ITdVerzeichnisHochlader verzeichnisHochlader, IDateiBasisOperationen dateiBasisOperationen, IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
        {
            _TransferPfadErmittlerBasis = transferPfadErmittlerBasis;
            _XmlDateiErsteller = xmlDateiErsteller;
            _VerzeichnisHochlader = verzeichnisHochlader;

            _DateiBasisOperationen = dateiBasisOperationen;
            _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
        }

        /// <summary>
        /// Hauptmethode, ermittelt transfer-Pfad für Transfer-Datei und erstellt Datei.
        /// </summary>
        /// <param name="serverParameter"></param>
        /// <param name="exportDaten"></param>
        /// <returns></returns>
        public string Exportiere(ServerParameter serverParameter, TdSalesReportAuswertungsdaten exportDaten)
        {
            _UebernimmParameter(serverParameter, exportDaten);
            return _Exportiere();
        }

        /// <summary>
        /// Methode kapselt die Erstellung der Dateien
        /// </summary>
        /// <returns></returns>
        private string _Exportiere()
        {
            // Errors are logged and returned as a message; the caller gets an empty string on success.
            try
            {
                _ErstelleDateiUndLadeSieHoch();
            }
            catch (Exception ausnahme)
            {
                // A partly written file is deleted so the next upload does not send it. _Dateiname
                // is empty if the failure came before the file was named.
                if (_IstDerDateinameGuetig() && _DateiBasisOperationen.ExistiertDieDatei(_Dateiname))
                    _DateiBasisOperationen.DateiLoeschen(_Dateiname);

                LogSchreiber.SchreibeException(ausnahme, _ServerParameter.UserId, "IPOS");
                return "Beim Export ist ein Fehler aufgetreten: " + ausnahme.Message;
            }
            return string.Empty;
        }

        /// <summary>
        /// Prüft ob der Dateiname gültig ist.
        /// </summary>
        /// <returns></returns>
        private bool _IstDerDateinameGuetig()
        {
            return !string.IsNullOrEmpty(_Dateiname);
        }

        /// <summary>
        /// Nimmt die Parameter entgegen
        /// </summary>
        /// <param name="serverParameter"></param>
        /// <param name="exportdaten"></param>
        private void _UebernimmParameter(ServerParameter serverParameter, TdSalesReportAuswertungsdaten exportdaten)
        {
            _ServerParameter = serverParameter;
            _ExportDaten = exportdaten;
            // Only .xml files in the transfer folder are uploaded.
            _VerzeichnisHochlader.DateiExtension = "*.xml";
        }

         /// <summary>
        /// Erstellt die Xml-Datei und lädt sie hoch.
        /// </summary>
        private void _ErstelleDateiUndLadeSieHoch()
        {
            _ErmittlePfade();
            // Cleanup runs before the new file is written; its failures are only logged and do not
            // stop the export.
            _BereinigeOldVerzeichnis();
            _ErstelleXmlDatei();
            _LadeDateiHoch();
        }

        /// <summary>
        /// Prüft ob das Old-Verzeichnis existiert und Bereinigt es gegebenenfalls
        /// </summary>
        private void _BereinigeOldVerzeichnis()
        {
            if (!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(_OldPfad))
                return;

            var gesamtFehler = new FehlerObjekt();

            // Each of the days 30 to 60 back (31 days in all) gets its own date mask. Files older
            // than 60 days are not matched here.
            for (var i = 30; i <= 60; i++)
            {
                var fehler = _LoescheAlteDateien(i);

                // A null or empty list means that day had no deletion errors.
                if (fehler == null || !fehler.Any())
                    continue;

                foreach (var f in fehler)
                {
                    gesamtFehler.AddRange(new FehlerObjekt(f, null));
                }
            }

            if (gesamtFehler.HatFehler())
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Warn, gesamtFehler.ToString(), 
                    _ServerParameter.UserId, @"TdSalesReportDateiErsteller", null);
        }

        /// <summary>
        /// Löscht Dateien mir bestimmten Datum
        /// </summary>
        /// <param name="tagezurueck"></param>
        /// <returns></returns>
        private List<string> _LoescheAlteDateien(int tagezurueck)
        {
            return _VerzeichnisBasisOperationen.LoescheAusVerzeichnis(_OldPfad,
                _ErstelleDateinamenMaske(DatumsBereitsteller.Jetzt().AddDays(-tagezurueck)));
        }
        
        /// <summary>
        /// Ermittelt den Pfad in dem die Datei erstellt wird.
        /// </summary>
        private void _ErmittlePfade()
        {
            _TransferPfad = _TransferPfadErmittlerBasis.ErmittleTransferPfad(_ServerParameter);
            // The archive folder OLD lies inside the transfer folder.
            _OldPfad = Path.Combine(_TransferPfad, "OLD");
        }

        /// <summary>
        /// Nutzt Hilfsklasse um eine xml-Datei zu erstellen.
        /// </summary>
        private void _ErstelleXmlDatei()
        {
            _Dateiname = Path.Combine(_TransferPfad, _ErstelleDateinamen());
            _XmlDateiErsteller.ErstelleDatei(_ServerParameter, _Dateiname, _ExportDaten);
        }

        /// <summary>
        /// Erstellt Dateiname mit Zeitstempel.
        /// </summary>
        /// <returns></returns>
        private string _ErstelleDateinamen()
        {
            // The second-precision timestamp makes names unique unless two runs happen in the same
            // second.
            var dateiname = string.Format("{0}_{1:yyyyMMddHHmmss}.xml",
                _DatainamenBasis, DatumsBereitsteller.Jetzt());
            return dateiname;
        }

        
        /// <summary>
        /// Erstellt Dateinamen Maske nach Datum 
        /// </summary>
        /// <param name="datum"></param>
        /// <returns></returns>
        private string _ErstelleDateinamenMaske(DateTime datum)
        {
            var dateiname = string.Format("{0}_{1:yyyyMMdd}*.xml",
                _DatainamenBasis, datum);
            return dateiname;
        }


        /// <summary>
        /// Nutzt ein Hilfsklasse um die Exportdateien hochzuladen.
        /// </summary>
        private void _LadeDateiHoch()
        {
            // The whole folder is uploaded, not just this file, so any other .xml files left in it
            // go out too.
            _VerzeichnisHochlader.LadeVerzeichnisHoch(_ServerParameter, _TransferPfad);
        }
    }
}
