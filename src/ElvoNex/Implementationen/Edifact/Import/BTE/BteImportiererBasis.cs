using System;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;
using Implementationen.EDI;
using Implementationen.EDI.Edifact;

namespace ElvoNex.Implementationen.Edifact.Import.BTE
{
    /// <summary>
    /// Der Ablauf der BTE-Importe: die Dateien der FTP-Server mit dem edem-Format BTE holen, den
    /// Ordner der Nachrichtenart einlesen und die offenen Nachrichten verarbeiten, wie es der
    /// EdiFactVerarbeiterBasis tut; zurück kommen aber die Fehler statt des Meldungstextes.
    /// </summary>
    public abstract class BteImportiererBasis : IBteImportierer
    {
        private const string _EdemFormat = "BTE";

        private readonly IVerzeichnisImportierer _VerzeichnisImportierer;
        private readonly IEdemVerarbeiter _EdemVerarbeiter;
        private readonly IEdifactDatenVerarbeiter _EdifactDatenVerarbeiter;
        private readonly IEdifactPathProvider _EdifactPathProvider;

        protected BteImportiererBasis(IEdifactDatenVerarbeiter edifactDatenVerarbeiter)
            : this(new VerzeichnisImportierer(), new EdemVerarbeiterFuerFormat(_EdemFormat), edifactDatenVerarbeiter, new EdifactPathProvider())
        {
        }

        protected BteImportiererBasis(IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter,
            IEdifactDatenVerarbeiter edifactDatenVerarbeiter, IEdifactPathProvider edifactPathProvider)
        {
            _VerzeichnisImportierer = verzeichnisImportierer;
            _EdemVerarbeiter = edemVerarbeiter;
            _EdifactDatenVerarbeiter = edifactDatenVerarbeiter;
            _EdifactPathProvider = edifactPathProvider;
        }

        /// <summary>
        /// Auch wenn der Download fehlschlägt, werden die schon vorhandenen Dateien eingelesen und
        /// die offenen Nachrichten verarbeitet; eine Ausnahme beendet den Lauf mit ihrem Text.
        /// </summary>
        public string Importiere(ServerParameter serverParameter)
        {
            var fehler = new FehlerObjekt();
            try
            {
                _VerzeichnisImportierer.TransferPfad = _EdifactPathProvider.ErmittleTransferPfad(serverParameter);
                _VerzeichnisImportierer.Ordner = _ErmittleOrdner(_EdifactPathProvider);

                fehler.AddRange(_EdemVerarbeiter.RufeDateienVonFtpServerAb(serverParameter, _DownloadTask));
                fehler.AddRange(_VerzeichnisImportierer.Importiere(serverParameter, _Maske, _ImportTask));
                fehler.AddRange(_EdifactDatenVerarbeiter.Verarbeite(serverParameter));
            }
            catch (Exception ausnahme)
            {
                LogSchreiber.SchreibeException(ausnahme, serverParameter.UserId, GetType().Name);
                fehler.Add(ausnahme.Message);
            }
            return fehler.HatFehler() ? fehler.ToString() : string.Empty;
        }

        /// <summary>
        /// Der Ordner der Nachrichtenart je FTP-Server (OrdRsp\, DesAdv\).
        /// </summary>
        protected abstract string _ErmittleOrdner(IEdifactPathProvider edifactPathProvider);

        /// <summary>
        /// Die Dateimaske der Nachrichtenart.
        /// </summary>
        protected abstract string _Maske { get; }

        /// <summary>
        /// Der Task, mit dem der FTP-Client die Dateien der Nachrichtenart auswählt.
        /// </summary>
        protected abstract Tasks _DownloadTask { get; }

        /// <summary>
        /// Der Task, mit dem der VerzeichnisImportierer die Nachrichtenart liest.
        /// </summary>
        protected abstract Tasks _ImportTask { get; }
    }
}
