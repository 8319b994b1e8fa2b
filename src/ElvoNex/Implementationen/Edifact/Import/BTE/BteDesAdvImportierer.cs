/*
 * Supplies the despatch-advice specifics of the BTE import run: the DesAdv subfolder from the path
 * provider, the file mask, and the download and import tasks. BteImportiererBasis then downloads
 * the files, reads the folder and processes the open messages, in that order.
 */
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi;
using Implementationen.EDI;
using Implementationen.EDI.Edifact;

namespace ElvoNex.Implementationen.Edifact.Import.BTE
{
    /// <summary>
    /// Die Lieferavise (*DESADV_*.EDI) der FTP-Server mit dem edem-Format BTE: nach dadk/dadp
    /// eingelesen und wie beim DesAdvVerarbeiter mit den Aufträgen abgeglichen.
    /// </summary>
    public class BteDesAdvImportierer : BteImportiererBasis
    {
        /// <summary>
        /// The default constructor processes with a DesAdvDatenVerarbeiter and leaves the base to
        /// build the other collaborators. The second constructor passes all four to the base.
        /// </summary>
        public BteDesAdvImportierer() : base(new DesAdvDatenVerarbeiter())
        {
        }

        public BteDesAdvImportierer(IVerzeichnisImportierer verzeichnisImportierer, IEdemVerarbeiter edemVerarbeiter,
            IEdifactDatenVerarbeiter edifactDatenVerarbeiter, IEdifactPathProvider edifactPathProvider)
            : base(verzeichnisImportierer, edemVerarbeiter, edifactDatenVerarbeiter, edifactPathProvider)
        {
        }

        protected override string _ErmittleOrdner(IEdifactPathProvider edifactPathProvider)
        {
            return edifactPathProvider.ErmittleUnterordnerFuerDesAdv();
        }

        protected override string _Maske => "*DESADV_*.EDI";

        protected override Tasks _DownloadTask => Tasks.GetDesadv;

        protected override Tasks _ImportTask => Tasks.IposAvisImport;
    }
}
