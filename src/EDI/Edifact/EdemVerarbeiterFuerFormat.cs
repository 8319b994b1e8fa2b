namespace Implementationen.EDI.Edifact
{
    using System.Globalization;

    using ElvoNex.FTP;
    using ElvoNex.Implementationen.Edifact.Import;
    using ElvoNex.Resourcen;

    /// <summary>
    /// Holt die EDI-Dateien wie der EdemVerarbeiter, aber nur von den FTP-Servern (edem) eines
    /// Formats (FUN, BTE) statt von denen des Formats DCC.
    /// </summary>
    public class EdemVerarbeiterFuerFormat : EdemVerarbeiter
    {
        private readonly string _EdemFormat;

        public EdemVerarbeiterFuerFormat(string edemFormat)
        {
            _EdemFormat = edemFormat;
        }

        public EdemVerarbeiterFuerFormat(string edemFormat, IEdifactPathProvider edifactPathProvider, IEdemService edemImplementation,
            IFtpClient ftpClient, IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
            : base(edifactPathProvider, edemImplementation, ftpClient, verzeichnisBasisOperationen)
        {
            _EdemFormat = edemFormat;
        }

        /// <summary>
        /// Nur die edem-Einträge mit dem eigenen Format; ohne einen wird das wie beim DCC-Download
        /// als Fehler gemeldet.
        /// </summary>
        protected override void _ErstelleListeAllerDownloads()
        {
            _Edems = _EdemImplementation.ErmittleFtpDatenFuer(_ServerParameter, _EdemFormat);
            if (_Edems == null || _Edems.Count == 0)
            {
                _FehlerObjekt.Add(string.Format(CultureInfo.CurrentCulture,
                    StaticsResourcen.Resourcen["EsKonntenKeineDatenFuerEinenDownloadDesFormatsErmitteltWerden"], _EdemFormat));
            }
        }
    }
}
