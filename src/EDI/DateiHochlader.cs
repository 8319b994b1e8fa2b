/*
 * Uploads one local file or image to an FTP server and then, depending on flags, moves the source
 * into an OLD folder and deletes it. Both public upload methods follow the same path. First
 * _BereiteUploadVor validates the input and fills the per-call state: _DateiName,
 * _QuellVerzeichnis, _DateiNameMitPfad, _Parameter and a fresh Fehler. Then the uploader is
 * called, and post-processing runs only while Fehler holds no error. Apart from exceptions, Fehler
 * is the only result the caller gets, and each failing step overwrites it. Subclasses hook in
 * through _SetzeKonfiguration and _VerschiebeDateiInsOldVerzeichnis.
 */
using System;
using ElvoNex;
using ElvoNex.FTP;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class DateiHochlader : IDateiHochlader
    {
        private readonly IFtpDateiUpload _FtpDateiUpload;
        /// <summary>
        /// ReadConfiguration is called on this instance before each upload of a path with an
        /// extension.
        /// </summary>
        protected readonly IFtpKonfiguration _Konfiguration;

        private readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
        private readonly IDateiBasisOperationen _DateiBasisOperationen;
        protected ServerParameter _Parameter;

        /// <summary>
        /// Per-call state set by _BestimmeEigenschaften; an empty _DateiName marks a path without
        /// extension and stops the upload.
        /// </summary>
        private string _DateiName;
        private string _QuellVerzeichnis;
        private string _DateiNameMitPfad;

        /// <summary>
        /// Passed to ReadConfiguration and to the uploader; the constructor starts it at -1 until a
        /// caller sets it.
        /// </summary>
        public decimal EdemEdem { get; set; }
        public bool DateiVerschieben { get; set; }

        public bool DateiLoeschen { get; set; }

        /// <summary>
        /// When empty, the first move derives it as the source directory plus OLD and stores it
        /// here, so later moves reuse that folder until it is cleared.
        /// </summary>
        public string OldVerzeichnis { get; set; }

        public FehlerObjekt Fehler { get; private set; }

        public DateiHochlader() : this(new EdemFtpServerKonfiguration())
        {
        }

        /// <summary>
        /// The uploader receives the same configuration instance that is held in _Konfiguration.
        /// </summary>
        public DateiHochlader(IFtpKonfiguration ftpKonfiguration) : this(ftpKonfiguration,
            new FtpDateiUpload(ftpKonfiguration), new VerzeichnisBasisOperationen(), new DateiBasisOperationen())
        {
        }

        public DateiHochlader(IFtpKonfiguration ftpKonfiguration, IFtpDateiUpload ftpDateiUpload,
            IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiBasisOperationen dateiBasisOperationen)
        {
            _Konfiguration = ftpKonfiguration;
            _FtpDateiUpload = ftpDateiUpload;
            _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
            _DateiBasisOperationen = dateiBasisOperationen;

            // DateiLoeschen keeps its default false, so deleting after upload has to be switched
            // on explicitly.
            EdemEdem = -1;
            DateiVerschieben = true;
        }

        public void LadeBildAufDenFtp(ServerParameter parameter, string dateimitpfad)
        {
            _BereiteUploadVor(parameter, dateimitpfad);

            if (Fehler.HatFehler())
                return;

            // Images are moved to OLD after a successful upload but never deleted, unlike files
            // sent through LadeDateiAufDenFtp.
            Fehler = _FtpDateiUpload.UploadBild(_DateiName, _QuellVerzeichnis, EdemEdem, _Parameter);

            if (Fehler.HatFehler())
                return;

            _VerschiebeDateiInsOldVerzeichnis();
        }

        public void LadeDateiAufDenFtp(ServerParameter parameter, string dateimitpfad)
        {
            _BereiteUploadVor(parameter, dateimitpfad);

            if (Fehler.HatFehler())
                return;

            Fehler = _FtpDateiUpload.Upload(_DateiName, _QuellVerzeichnis, EdemEdem, _Parameter);

            if (Fehler.HatFehler())
                return;

            // Fehler is not checked between move and delete, so the delete still runs when the
            // move failed; if both fail, the delete error replaces the move error.
            _VerschiebeDateiInsOldVerzeichnis();
            _LoescheDateiNachDemKopieren();
        }

        private void _BereiteUploadVor(ServerParameter parameter, string dateimitpfad)
        {
            // Throws for a null parameter or an empty path before any state is touched, so in that
            // case Fehler keeps its value from the previous call.
            _PruefeParameter(parameter, dateimitpfad);

            _BestimmeEigenschaften(parameter, dateimitpfad);
            // Example: C:\exp\daten has no extension, so _DateiName is empty and the upload is
            // skipped with this error; _Parameter is already set at this point, which the log call
            // relies on.
            if (string.IsNullOrEmpty(_DateiName))
            {
                Fehler = new FehlerObjekt($"Kein Dateiname", null);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, $"Kein Dateiname in {dateimitpfad}", _Parameter.UserId, "DateiHochlader");
            }
        }

        protected virtual void _VerschiebeDateiInsOldVerzeichnis()
        {
            if (!DateiVerschieben)
                return;
            try
            {
                _ErstelleOldVerzeichnis();
                var newFilePath = System.IO.Path.Combine(OldVerzeichnis, _DateiName);

                _DateiBasisOperationen.DateiVerschieben(_DateiNameMitPfad, newFilePath);
            }
            catch (Exception ex)
            {
                Fehler = new FehlerObjekt(ex.ToString());
                LogSchreiber.SchreibeException(LogLevel.Error, ex, _Parameter.UserId, "DateiHochlader");
            }
        }

        private void _ErstelleOldVerzeichnis()
        {
            if (string.IsNullOrEmpty(OldVerzeichnis))
            {
                OldVerzeichnis = System.IO.Path.Combine(_QuellVerzeichnis, "OLD");
            }

            if (!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(OldVerzeichnis))
            {
                _VerzeichnisBasisOperationen.ErstelleVerzeichnis(OldVerzeichnis);
            }
        }

        private void _LoescheDateiNachDemKopieren()
        {
            if (!DateiLoeschen)
                return;

            try
            {
                // Skips without error when the file is no longer at its source path, for example
                // after it was moved to OLD.
                if (!_DateiBasisOperationen.ExistiertDieDatei(_DateiNameMitPfad))
                    return;

                _DateiBasisOperationen.DateiLoeschen(_DateiNameMitPfad);
            }
            catch (Exception ex)
            {
                Fehler = new FehlerObjekt(ex.ToString());
                LogSchreiber.SchreibeException(LogLevel.Error, ex, _Parameter.UserId, "DateiBasisOperationen");
            }
        }

        private void _BestimmeEigenschaften(ServerParameter parameter, string dateimitpfad)
        {
            _QuellVerzeichnis = _VerzeichnisBasisOperationen.BestimmeVerzeichnis(dateimitpfad);
            _DateiNameMitPfad = dateimitpfad;
            _Parameter = parameter;
            // Resets the error for each upload, so an error from an earlier file does not block
            // this one.
            Fehler = new FehlerObjekt();
            // The configuration is read only for paths with an extension, because extensionless
            // paths return here first.
            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(dateimitpfad)))
            {
                _DateiName = string.Empty;
                return;
            }

            _DateiName = System.IO.Path.GetFileName(dateimitpfad);
            _SetzeKonfiguration();
        }

        protected virtual void _SetzeKonfiguration()
        {
            _Konfiguration.ReadConfiguration(_Parameter, EdemEdem);
        }

        private static void _PruefeParameter(ServerParameter parameter, string dateimitpfad)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));

            if (string.IsNullOrEmpty(dateimitpfad))
                throw new ArgumentNullException(nameof(dateimitpfad));
        }
    }
}
