/*
 * Supplies the order-response specifics of the BTE import run: the OrdRsp subfolder, the file
 * mask, and the GetOrdrsp and OrderRespVerarbeitung tasks. BteImportiererBasis then downloads the
 * files, reads the folder and processes the open messages, in that order.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;
using Implementationen.EDI.Edifact;

namespace ElvoNex.Implementationen.Edifact.Import.BTE
{
    /// <summary>
    /// Die Auftragsbestätigungen (*ORDRSP_*.EDI) der FTP-Server mit dem edem-Format BTE: nach
    /// ordk/ordp eingelesen und wie beim OrdRspVerarbeiter verarbeitet.
    /// </summary>
    public class BteOrdRspImportierer : BteImportiererBasis
    {
        /// <summary>
        /// Without arguments, the processing step is an OrdRspDatenVerarbeiter and the base builds
        /// the remaining collaborators. The second constructor takes all four.
        /// </summary>
        public BteOrdRspImportierer() : base(new OrdRspDatenVerarbeiter())
        {
        }

        public BteOrdRspImportierer(IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter,
            IEdifactDatenVerarbeiter edifactDatenVerarbeiter, IEdifactPathProvider edifactPathProvider)
            : base(verzeichnisImportierer, edemVerarbeiter, edifactDatenVerarbeiter, edifactPathProvider)
        {
        }

        protected override string _ErmittleOrdner(IEdifactPathProvider edifactPathProvider)
        {
            return edifactPathProvider.ErmittleUnterordnerFuerOrdRsp();
        }

        protected override string _Maske => "*ORDRSP_*.EDI";

        protected override Tasks _DownloadTask => Tasks.GetOrdrsp;

        protected override Tasks _ImportTask => Tasks.OrderRespVerarbeitung;
    }
}
