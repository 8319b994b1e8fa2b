/*
 * Uploads the files of one directory to every FTP target (Edem) that the Edem service returns for
 * the format a subclass sets. LadeVerzeichnisHoch stores the parameters, lets the subclass choose
 * _EdemFormat and loads the target list. It then goes through the targets in turn: for each one it
 * sets the target number and the move-after-upload flag on the shared uploader, lists the
 * directory again and uploads every entry that is not a directory. When the loop ends, the
 * uploader's original move flag is put back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;
using Implementationen.EDI;

namespace Implementationen
{
    /// <summary>
    /// Lädt die Dateien eines Verzeichnisses zu jedem FTP-Server (edem) des Formats der
    /// Ableitung hoch. DateiExtension schränkt die Dateien ein (z. B. "*.xml"). Darf eine Datei
    /// mehrfach hochgeladen werden, geht sie erst nach dem letzten Server ins OLD-Verzeichnis.
    /// </summary>
    public abstract class VerzeichnisHochladerBasis
    {
        protected readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
        protected readonly IDateiHochlader _DateiHochlader;
        protected readonly IEdemService _EdemImplementation;

        /// <summary>
        /// These fields hold the state of a single run. LadeVerzeichnisHoch sets them and the
        /// overridable steps read them, so one instance cannot run two uploads at the same time.
        /// </summary>
        protected ServerParameter _Parameter;
        protected string _EdemFormat;
        protected decimal _EdemEdem;
        protected IList<Edem> _EdemListe;
        protected IEnumerable<FileSystemInfo> _Dateien;
        /// <summary>
        /// Nothing here sets this flag, so it stays false unless a subclass sets it.
        /// </summary>
        protected bool _DarfMehrfachHochgeladenWerden;

        public string DateiExtension { get; set; }

        protected VerzeichnisHochladerBasis() : this(new VerzeichnisBasisOperationen(), new DateiHochlader(), new EdemImplementation())
        {
        }

        protected VerzeichnisHochladerBasis(IVerzeichnisBasisOperationen verzeichnisBasisOperationen, IDateiHochlader dateiHochlader, IEdemService edemImplementation)
        {
            _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
            _DateiHochlader = dateiHochlader;
            _EdemImplementation = edemImplementation;
        }

        public void LadeVerzeichnisHoch(ServerParameter parameter, string verzeichnis)
        {
            _Parameter = parameter;
            _SetzeEdemFormat();
            _HoleEdem();

            var verschieben = _DateiHochlader.DateiVerschieben;
            foreach (var edem in _EdemListe)
            {
                _EdemEdem = edem.edem_edem;
                _DateiHochlader.EdemEdem = _EdemEdem;
                // Worked example with the move flag on and three targets. When multiple uploads
                // are allowed, the flag is false, false, true, so files move only after the last
                // target. Otherwise it is true for every target, and files the first target moves
                // are already gone when the later targets list the directory.
                _DateiHochlader.DateiVerschieben = verschieben && (!_DarfMehrfachHochgeladenWerden || edem == _EdemListe.Last());
                // The directory is listed again for each target because an earlier pass may have
                // moved files away. The default VerzeichnisBasisOperationen treats a null or empty
                // DateiExtension as "*".
                _Dateien = _VerzeichnisBasisOperationen.ErstelleDateiListeAusDemVerzeichnis(verzeichnis, DateiExtension);
                _KopiereDateienAufDenFtpserver();
            }
            // The loop overwrote the flag on the shared uploader, so the caller's value is
            // restored here.
            _DateiHochlader.DateiVerschieben = verschieben;
        }

        protected abstract void _SetzeEdemFormat();

        protected virtual void _HoleEdem()
        {
            _EdemListe = _EdemImplementation.ErmittleFtpDatenFuer(_Parameter, _EdemFormat);
        }

        protected virtual void _KopiereDateienAufDenFtpserver()
        {
            // Only the files directly in the directory are uploaded; subdirectories are skipped
            // and not searched.
            foreach (var datei in _Dateien.Where(d => !_IstDasEinVerzeichnis(d)))
                _DateiHochlader.LadeDateiAufDenFtp(_Parameter, datei.FullName);
        }

        protected bool _IstDasEinVerzeichnis(FileSystemInfo datei)
        {
            return (datei.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }
    }
}
