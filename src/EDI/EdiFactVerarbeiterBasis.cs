/*
 * Provides the shared run of an EDIFACT import: resolve the transfer path, let the subclass choose
 * the folder, download files, import them, process the imported data and return a combined
 * message. Subclasses supply the folder, the import and the download, while the data processor is
 * passed in and runs after the import. The importer's path and folder are state that later steps
 * read, so the order inside VerarbeiteEdiDaten matters.
 */
namespace Implementationen.EDI
{
    using System;
    using System.ServiceModel;

    using ElvoNex;
    using ElvoNex.Implementationen.Edifact.Import;

    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Edi;

    using Implementationen.EDI.Edifact;

    public abstract class EdiFactVerarbeiterBasis : IEdiFactVerarbeiterService
    {
        #region Fields

        protected readonly IVerzeichnisImportierer _VerzeichnisImportierer;

        private readonly IEdifactDatenVerarbeiter _EdifactDatenVerarbeiter;
        protected readonly IEdemVerarbeiter _EdemVerarbeiter;
        protected readonly IEdifactPathProvider _EdifactPathProvider;

        private FehlerObjekt _FehlerObjekt;

        #endregion

        #region Constructors

        /// <summary>
        /// The default constructors create their own importer, handler and path provider; only the
        /// data processor, and in the second constructor also the handler, comes from the caller.
        /// </summary>
        protected EdiFactVerarbeiterBasis(IEdifactDatenVerarbeiter datenverarbeiter) : this(new VerzeichnisImportierer(), new EdemVerarbeiter(), datenverarbeiter, new EdifactPathProvider())
        {
        }

        protected EdiFactVerarbeiterBasis(IEdifactDatenVerarbeiter datenverarbeiter, IEdemVerarbeiter edemVerarbeiter)
            : this(new VerzeichnisImportierer(), edemVerarbeiter, datenverarbeiter, new EdifactPathProvider())
        {
        }

        protected EdiFactVerarbeiterBasis(IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter, IEdifactDatenVerarbeiter edifactDatenVerarbeiter, IEdifactPathProvider edifactPathProvider)
        {
            _EdemVerarbeiter = edemVerarbeiter;
            _VerzeichnisImportierer = verzeichnisImportierer;
            _EdifactDatenVerarbeiter = edifactDatenVerarbeiter;
            _EdifactPathProvider = edifactPathProvider;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a line break only when the importer's message is non-empty, so an empty importer
        /// message yields just the data processor's text.
        /// </summary>
        private string _ErmittleMeldung(ServerParameter serverParameter)
        {
            var meldung = _VerzeichnisImportierer.ErmittleMeldungsText();
            if (!string.IsNullOrEmpty(meldung))
            {
                meldung += "\r\n";
            }
            meldung += _EdifactDatenVerarbeiter.ErmittleMeldungsText(serverParameter);
            return meldung;
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public string VerarbeiteEdiDaten(ServerParameter serverParameter)
        {
            try
            {
                // The transfer path is set first because the log line and the import both read the
                // importer's path and folder.
                _VerzeichnisImportierer.TransferPfad = _EdifactPathProvider.ErmittleTransferPfad(serverParameter);

                _SetzeImportierOrdner();

                LogSchreiber.SchreibeLogEintrag(LogLevel.Info,
                                                "EDI Datenimport aus: " + _VerzeichnisImportierer.TransferPfad + " , Ordner: " + _VerzeichnisImportierer.Ordner,
                                                serverParameter.UserId,
                                                "IPOS");
                _InitialisiereFehlerObjekt();

                // Each step runs even when an earlier one reported errors; those errors are added
                // to _FehlerObjekt.
                var fehler = _DateienRunterladen(serverParameter);

                if (fehler.HatFehler())
                {
                    _FehlerObjekt.AddRange(fehler);
                }

                fehler = Importiere(serverParameter);
                if (fehler.HatFehler())
                {
                    _FehlerObjekt.AddRange(fehler);
                }

                fehler = _EdifactDatenVerarbeiter.Verarbeite(serverParameter);
                if (fehler.HatFehler())
                {
                    _FehlerObjekt.AddRange(fehler);
                }

                return _ErmittleMeldung(serverParameter);
            }
            catch (Exception ex)
            {
                // Any exception is logged and its message is returned instead of rethrown, so
                // callers always receive a string.
                LogSchreiber.SchreibeException(ex, serverParameter.UserId, "EdifactVerarbeiter");
                return ex.Message;
            }
        }

        private void _InitialisiereFehlerObjekt()
        {
            _FehlerObjekt = new FehlerObjekt();
        }

        protected abstract void _SetzeImportierOrdner();

        public abstract FehlerObjekt Importiere(ServerParameter serverParameter);

        protected abstract FehlerObjekt _DateienRunterladen(ServerParameter serverParameter);

        #endregion
    }
}
