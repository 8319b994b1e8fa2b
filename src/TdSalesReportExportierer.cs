/*
 * Runs one sales report export as a WCF service operation: it loads the report data through the
 * data loader, hands it to the file creator, and on success asks the loader to update the export
 * log. The parameter and the loaded data are kept in fields for the duration of a call, and the
 * private steps read them in order, so Exportiere must store the parameter before anything else
 * runs. Each step reports through its returned string: empty means success, any other text is a
 * message for the caller.
 */
namespace Implementationen
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Activation;

    using ElvoNex;

    using Implementationen.EDI;

    using GlobaleDefinitionen.Extensions;

    /// <summary>
    /// The WCF attributes make the service run with or without ASP.NET compatibility and send no
    /// exception details in faults to callers.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class TdSalesReportExportierer : ITdSalesReportExportierer
    {
        #region Felder

        private readonly ITdSalesReportDatenLader _DatenLader;
        private readonly ITdSalesReportDateiErsteller _DateiErsteller;

        private GlobaleDefinitionen.TdSalesReportAuswertungsdaten _ExportDaten;
        private GlobaleDefinitionen.ServerParameter _ServerParameter;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// The parameterless constructor wires the default loader and file creator; the other one
        /// takes both from the caller.
        /// </summary>
        public TdSalesReportExportierer() : this(new TdSalesReportDatenLader(), new TdSalesReportDateiErsteller())
        {
        }

        public TdSalesReportExportierer(
            ITdSalesReportDatenLader datenLader,
            ITdSalesReportDateiErsteller dateiErsteller)
        {
            _DatenLader = datenLader;
            _DateiErsteller = dateiErsteller;
        }

        #endregion

        #region öffentliche Methoden

        public string Exportiere(GlobaleDefinitionen.ServerParameter parameter, DateTime? letzteausfuehrung)
        {
            // A null parameter throws ArgumentNullException here, outside the catch in
            // _Exportiere, so it reaches the caller instead of becoming a message.
            _PruefeUndSpeichereParameter(parameter);

            // Any exception from loading or writing the file is logged here and turned into a
            // message, so the export log is not updated for a failed run.
            var ergebnis = _Exportiere();

            return _AktualisiereExportLog(ergebnis);
        }

        #endregion

        #region private Methoden

        private void _PruefeUndSpeichereParameter(GlobaleDefinitionen.ServerParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            _ServerParameter = parameter;
        }

        private string _Exportiere()
        {
            var result = string.Empty;

            try
            {
                result = _ErstelleDieDateiUndLadeSieAufDenFtpServer();
            }
            catch (Exception ex)
            {
                _SchreibeLogeintragFuerException(ex);
                result = "Beim Export ist ein Fehler aufgetreten: " + ex.Message;
            }

            return result;
        }

        private void _SchreibeLogeintragFuerException(Exception ex)
        {
            // _ServerParameter is already set when this runs, because _PruefeUndSpeichereParameter
            // completes before the try block starts.
            LogSchreiber.SchreibeException(ex, _ServerParameter.UserId, "IPOS");
        }

        private string _ErstelleDieDateiUndLadeSieAufDenFtpServer()
        {
            _ErmittleDieExportDaten();

            // Missing data returns a message, so the file creator is not called and the export log
            // is not updated.
            if (_ExportDaten == null)
            {
                return "Es wurden keine Exportdaten gefunden.";
            }

            if (!_ExportDaten.Positionen.HatElemente())
            {
                return "Es wurden keine Positionsdaten gefunden.";
            }

            return _ErstelleExportdatei();
        }

        private void _ErmittleDieExportDaten()
        {
            _ExportDaten = _DatenLader.HoleDaten(_ServerParameter);
        }

        private string _ErstelleExportdatei()
        {
            return _DateiErsteller.Exportiere(_ServerParameter, _ExportDaten);
        }

        private string _AktualisiereExportLog(string ergebnis)
        {
            // Any text from an earlier step, including a message from the file creator, is passed
            // on unchanged and skips the log update.
            if (!string.IsNullOrEmpty(ergebnis))
            {
                return ergebnis;
            }

            var fehlerObjekt = _DatenLader.AktualisiereExportLog(_ServerParameter);

            // A missing error object, or one that reports no errors, counts as success and yields
            // empty text.
            if (fehlerObjekt == null || !fehlerObjekt.HatFehler())
            {
                return string.Empty;
            }

            return fehlerObjekt.ToString();
        }

        #endregion
    }
}
