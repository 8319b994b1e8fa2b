/*
 * Imports the message files of the transfer directory. Each subdirectory of TransferPfad is
 * treated as one server directory; inside it, every file in the Ordner subfolder that matches the
 * mask is imported, and the errors of all files are collected into one FehlerObjekt. A file is
 * read as ISO-8859-1 text and, depending on the task, parsed either as invoice text or as EDIFACT
 * messages, then turned into heads with positions and stored through the matching service. A file
 * that succeeds is moved to the Old subfolder and counted; a file that fails is logged and counted
 * as faulty, and it stays where it is. Setting TransferPfad resets the counters, so
 * ErmittleMeldungsText describes everything imported since the last time it was set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ElvoNex.Implementationen.Edifact.Import.Invoic;
using ElvoNex.Implementationen.Edifact.Import.OrdRsp;
using GlobaleDefinitionen;
using Implementationen;
using Implementationen.EDI;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Liest die EDIFACT-Dateien der Transferverzeichnisse ein: unter dem Transferpfad hat jeder
    /// FTP-Server (edem) sein Verzeichnis, darin den Ordner der Nachrichtenart. Jede Nachricht
    /// einer Datei wird ein Kopf mit Positionen (ORDRSP: ordk/ordp, DESADV: dadk/dadp); die
    /// Rechnungsdateien (INVOIC) sind Text im Aufbau des InvoicLeser, jede Rechnung wird invk/invp. Eine
    /// eingelesene Datei kommt nach Old; eine, die sich nicht lesen oder speichern lässt, wird
    /// gemeldet und bleibt für den nächsten Lauf liegen.
    /// </summary>
    public class VerzeichnisImportierer : IVerzeichnisImportierer
    {
        private const string _OrdRsp = "ORDRSP";
        private const string _DesAdv = "DESADV";

        private readonly IEdifactLeser _Leser;
        private readonly EdifactNachrichtenUmsetzer _Umsetzer;
        private readonly IOrdRspService _OrdRspService;
        private readonly IDesAdvService _DesAdvService;
        private readonly IEdifactPathProvider _EdifactPathProvider;
        private readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
        private readonly IDateiBasisOperationen _DateiBasisOperationen;
        private readonly IInvoicLeser _InvoicLeser;
        private readonly IInvoiceService _InvoiceService;

        private string _TransferPfad;
        /// <summary>
        /// These run counters are shared by all Importiere calls made after TransferPfad was last
        /// set.
        /// </summary>
        private int _AnzahlDateien;
        private int _AnzahlNachrichten;
        private int _AnzahlFehlerhafterDateien;

        /// <summary>
        /// Chains to the seven-argument constructor, which adds the default invoice reader and
        /// invoice service.
        /// </summary>
        public VerzeichnisImportierer()
            : this(new EdifactLeser(), new EdifactNachrichtenUmsetzer(), new OrdRspImplementation(), new DesAdvImplementation(),
                new EdifactPathProvider(), new VerzeichnisBasisOperationen(), new DateiBasisOperationen())
        {
        }

        public VerzeichnisImportierer(IEdifactLeser leser, EdifactNachrichtenUmsetzer umsetzer, IOrdRspService ordRspService,
            IDesAdvService desAdvService, IEdifactPathProvider edifactPathProvider, IVerzeichnisBasisOperationen verzeichnisBasisOperationen,
            IDateiBasisOperationen dateiBasisOperationen)
            : this(leser, umsetzer, ordRspService, desAdvService, edifactPathProvider, verzeichnisBasisOperationen, dateiBasisOperationen,
                new InvoicLeser(), new InvoiceImplementation())
        {
        }

        public VerzeichnisImportierer(IEdifactLeser leser, EdifactNachrichtenUmsetzer umsetzer, IOrdRspService ordRspService,
            IDesAdvService desAdvService, IEdifactPathProvider edifactPathProvider, IVerzeichnisBasisOperationen verzeichnisBasisOperationen,
            IDateiBasisOperationen dateiBasisOperationen, IInvoicLeser invoicLeser, IInvoiceService invoiceService)
        {
            _InvoicLeser = invoicLeser;
            _InvoiceService = invoiceService;
            _Leser = leser;
            _Umsetzer = umsetzer;
            _OrdRspService = ordRspService;
            _DesAdvService = desAdvService;
            _EdifactPathProvider = edifactPathProvider;
            _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
            _DateiBasisOperationen = dateiBasisOperationen;
        }

        /// <summary>
        /// Mit dem Transferpfad beginnt ein neuer Lauf; die Zähler des Meldungstextes beginnen
        /// wieder bei 0.
        /// </summary>
        public string TransferPfad
        {
            get { return _TransferPfad; }
            set
            {
                _TransferPfad = value;
                _AnzahlDateien = 0;
                _AnzahlNachrichten = 0;
                _AnzahlFehlerhafterDateien = 0;
            }
        }

        public string Ordner { get; set; }

        public FehlerObjekt Importiere(ServerParameter serverParameter, string maske, Tasks task)
        {
            var fehler = new FehlerObjekt();
            // A missing or nonexistent transfer path returns an empty error object, so the run
            // counts as having no errors.
            if (string.IsNullOrEmpty(TransferPfad) || !_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(TransferPfad))
                return fehler;

            // Only the directories directly under the transfer path are used; loose files there
            // are ignored.
            foreach (var edemVerzeichnis in _VerzeichnisBasisOperationen.ErstelleDateiListeAusDemVerzeichnis(TransferPfad).OfType<DirectoryInfo>())
            {
                // A null Ordner is passed to Combine as an empty string.
                var ordner = _VerzeichnisBasisOperationen.Combine(edemVerzeichnis.FullName, Ordner ?? string.Empty);
                if (!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(ordner))
                    continue;

                // OfType<FileInfo> keeps files only, so subdirectories returned by the listing are
                // not imported.
                foreach (var datei in _VerzeichnisBasisOperationen.ErstelleDateiListeAusDemVerzeichnis(ordner, maske).OfType<FileInfo>())
                {
                    fehler.AddRange(_ImportiereDatei(serverParameter, ordner, datei, task));
                }
            }
            return fehler;
        }

        public string ErmittleMeldungsText()
        {
            // Returns an empty string when no file was read and none failed, so a run with nothing
            // to do gives no message.
            if (_AnzahlDateien == 0 && _AnzahlFehlerhafterDateien == 0)
                return string.Empty;

            // For example, two files with 3 and 1 messages plus one faulty file give "2
            // EDI-Datei(en) mit 4 Nachricht(en) eingelesen." followed by the sentence about 1
            // faulty file.
            var text = $"{_AnzahlDateien} EDI-Datei(en) mit {_AnzahlNachrichten} Nachricht(en) eingelesen.";
            if (_AnzahlFehlerhafterDateien > 0)
                text += $" {_AnzahlFehlerhafterDateien} Datei(en) fehlerhaft, sie bleiben für den nächsten Lauf liegen.";
            return text;
        }

        private FehlerObjekt _ImportiereDatei(ServerParameter serverParameter, string ordner, FileInfo datei, Tasks task)
        {
            var fehler = new FehlerObjekt();
            try
            {
                // The file is read before the branch, so a read error reaches the catch block just
                // like a parse error.
                var inhalt = File.ReadAllText(datei.FullName, Encoding.GetEncoding("ISO-8859-1"));
                // Invoices skip the EDIFACT reader completely, and _ImportiereInvoice does its own
                // moving and counting.
                if (task == Tasks.INVOIC)
                    return _ImportiereInvoice(serverParameter, ordner, datei, inhalt);

                var nachrichten = _Leser.Lies(inhalt);
                // Tasks other than the two EDIFACT imports throw here, and the catch block turns
                // this into a file error.
                var erwartet = _ErmittleNachrichtenart(task);
                // A single message of another type rejects the whole file before anything is
                // converted or stored.
                var fremd = nachrichten.FirstOrDefault(n => n.Typ != erwartet);
                if (fremd != null)
                    throw new InvalidDataException($"die Nachricht {fremd.Typ} gehört nicht zum Import {task} ({erwartet}).");

                // Erst alle Nachrichten umsetzen, damit ein Fehler in einer späteren Nachricht
                // nichts von der Datei speichert.
                var ordRsps = erwartet == _OrdRsp ? nachrichten.Select(_Umsetzer.ErstelleOrderResponse).ToList() : new List<OrderResponse>();
                // Only the list for the expected type is filled and the other stays empty, so the
                // two loops below store only one kind of message.
                var desAdvs = erwartet == _DesAdv ? nachrichten.Select(_Umsetzer.ErstelleDespatchAdvice).ToList() : new List<DespatchAdvice>();
                // Each message is stored in its own Speichere call. Errors are collected rather
                // than thrown, so later messages are still stored after a failed one.
                foreach (var ordRsp in ordRsps)
                    fehler.AddRange(_OrdRspService.Speichere(serverParameter, ordRsp));
                foreach (var desAdv in desAdvs)
                    fehler.AddRange(_DesAdvService.Speichere(serverParameter, desAdv));

                // Only a file with no error at all is moved and counted; otherwise control falls
                // through to the failure path.
                if (!fehler.HatFehler())
                {
                    _VerschiebeNachOld(ordner, datei);
                    _AnzahlDateien++;
                    _AnzahlNachrichten += nachrichten.Count;
                    return fehler;
                }
            }
            catch (Exception ausnahme)
            {
                // The exception text becomes an ordinary error, so returned errors and thrown ones
                // take the same path below.
                fehler.Add(ausnahme.Message);
            }

            // On failure the faulty-file counter goes up and one log entry is written with the
            // file name and all error texts. A new FehlerObjekt holding only that combined message
            // is returned in place of the detailed errors.
            _AnzahlFehlerhafterDateien++;
            var meldung = $"EDI-Datei {datei.Name}: {string.Join(" ", fehler.Fehlermeldungen.Select(f => f.Fehlermeldung))}";
            LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, meldung, serverParameter.UserId, "IPOS");
            return new FehlerObjekt(meldung);
        }

        /// <summary>
        /// Die Rechnungen einer Datei werden zusammen gespeichert; ein Lese- oder Speicherfehler
        /// geht als Ausnahme an _ImportiereDatei, das die Datei als fehlerhaft meldet.
        /// </summary>
        private FehlerObjekt _ImportiereInvoice(ServerParameter serverParameter, string ordner, FileInfo datei, string inhalt)
        {
            // Throws InvalidDataException for malformed text, and that exception is caught in
            // _ImportiereDatei.
            var rechnungen = _InvoicLeser.Lies(inhalt);
            var fehler = _InvoiceService.Speichere(serverParameter, rechnungen);
            // Errors are turned into an exception so the file goes through the same failure path
            // as a parse error and is not moved.
            if (fehler.HatFehler())
                throw new InvalidDataException(string.Join(" ", fehler.Fehlermeldungen.Select(f => f.Fehlermeldung)));

            _VerschiebeNachOld(ordner, datei);
            _AnzahlDateien++;
            // Each invoice counts as one message in the report.
            _AnzahlNachrichten += rechnungen.Count;
            return fehler;
        }

        /// <summary>
        /// Maps the import task to the EDIFACT message type its files must contain.
        /// </summary>
        private static string _ErmittleNachrichtenart(Tasks task)
        {
            switch (task)
            {
                case Tasks.OrderRespVerarbeitung:
                    return _OrdRsp;
                case Tasks.IposAvisImport:
                    return _DesAdv;
                default:
                    throw new InvalidDataException($"der Import {task} liest keine EDIFACT-Nachrichten.");
            }
        }

        private void _VerschiebeNachOld(string ordner, FileInfo datei)
        {
            // The Old folder lies inside the message folder and is created if it is missing; the
            // file keeps its name there.
            var old = _VerzeichnisBasisOperationen.Combine(ordner, _EdifactPathProvider.ErmittleUnterordnerFuerOld());
            _VerzeichnisBasisOperationen.PruefeUndErstelleVerzeichnisse(old);
            _DateiBasisOperationen.DateiVerschieben(datei.FullName, _VerzeichnisBasisOperationen.Combine(old, datei.Name));
        }
    }
}
