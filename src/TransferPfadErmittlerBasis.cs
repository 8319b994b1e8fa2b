/*
 * ErmittleTransferPfad is a template method. It reads the base path from the option, lets the
 * derived class change _TransferPfad in _ErweitereTransferPfad, then has the directory checked and
 * created before returning the path.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Transferpfad ist das Verzeichnis der Option 5002, von Ableitungen um ihren Unterordner
    /// erweitert; es wird angelegt, wenn es fehlt.
    /// </summary>
    public abstract class TransferPfadErmittlerBasis : ITransferPfadErmittlerBasis
    {
        private const int _OptionTransferPfad = 5002;

        private readonly IOptiService _OptiService;
        protected readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
        /// <summary>
        /// Shared with derived classes and overwritten on every ErmittleTransferPfad call, so it
        /// holds a meaningful value only from that call on.
        /// </summary>
        protected string _TransferPfad;

        protected TransferPfadErmittlerBasis() : this(new OptiImplementation(), new VerzeichnisBasisOperationen())
        {
        }

        protected TransferPfadErmittlerBasis(IOptiService optiService, IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
        {
            _OptiService = optiService;
            _VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
        }

        public string ErmittleTransferPfad(ServerParameter parameter)
        {
            _TransferPfad = _OptiService.HoleStringWert(parameter, _OptionTransferPfad);
            // Must come after the read, since derived classes extend the value just loaded. The
            // directory check comes last so the final, extended path is the one created.
            _ErweitereTransferPfad();
            _VerzeichnisBasisOperationen.PruefeUndErstelleVerzeichnisse(_TransferPfad);
            return _TransferPfad;
        }

        protected abstract void _ErweitereTransferPfad();
    }
}
