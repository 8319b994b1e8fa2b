using System;
using ElvoNex.Implementationen.Edifact.Import;
using GlobaleDefinitionen;
using static ElvoNex.Fabriken;

namespace Implementationen.EDI
{
    public class EdifactPathProvider : IEdifactPathProvider
    {
        private const string _OrdRspPfad = "OrdRsp\\";
        private const string _DesAdvPfad = "DesAdv\\";
        private const string _InvoicPfad = "Invoic\\";
        /// <summary>
        /// Unlike the other subfolders, this one has no trailing separator.
        /// </summary>
        private const string _OldPfad    = "Old";

        private readonly IOptiService _OptiImplementation;
        private readonly IVerzeichnisBasisOperationen _VerzeichnisBasisOperationen;
        private ServerParameter _ServerParameter;
        private string _SpeicherPfad;

        public EdifactPathProvider() : this(new OptiImplementation(), BasisFabrik.Invoke().Erzeuge<IVerzeichnisBasisOperationen>())
        {}

        public EdifactPathProvider(IOptiService optiImplementation, IVerzeichnisBasisOperationen verzeichnisBasisOperationen)
        {
            this._OptiImplementation = optiImplementation;
            this._VerzeichnisBasisOperationen = verzeichnisBasisOperationen;
        }

        /// <summary>
        /// Builds the transfer root from option 5002 plus "Import\Edi" and creates missing
        /// directories. For example, "D:\Transfer" becomes "D:\Transfer\Import\Edi". Throws
        /// InvalidDataException if the option is empty or the base directory does not exist.
        /// </summary>
        public string ErmittleTransferPfad(ServerParameter serverParameter)
        {
            // State is kept in fields, so one instance must not serve concurrent calls with
            // different parameters.
            _ServerParameter = serverParameter;
            _LiesDenSpeicherPfadAusDenOptionenAus();
            _PruefeDenErmitteltenSpeicherPfad();
            // Adds the separator only when it is missing, so a configured trailing backslash does
            // not give a double one.
            if (!_SpeicherPfad.EndsWith("\\"))
            {
                _SpeicherPfad += "\\";
            }
            _SpeicherPfad += "Import\\Edi";
            _VerzeichnisBasisOperationen.PruefeUndErstelleVerzeichnisse(_SpeicherPfad);

            return _SpeicherPfad;
        }

        public string ErmittleUnterordnerFuerDesAdv()
        {
            return _DesAdvPfad;
        }

        public string ErmittleUnterordnerFuerOrdRsp()
        {
            return _OrdRspPfad;
        }

        public string ErmittleUnterordnerFuerInvoic()
        {
            return _InvoicPfad;
        }

        public string ErmittleUnterordnerFuerOld()
        {
            return _OldPfad;
        }
        
        /// <summary>
        /// Left-pads to four digits with zeros, for example "7" becomes "0007"; longer values are
        /// kept as they are.
        /// </summary>
        public string ErmittleUnterVerzeichnisFuerEdemEdem(string edemEdem)
        {
            return edemEdem.ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(4,'0');
        }

        private void _LiesDenSpeicherPfadAusDenOptionenAus()
        {
            _SpeicherPfad = _OptiImplementation.HoleStringWert(_ServerParameter, 5002);
        }

        private void _PruefeDenErmitteltenSpeicherPfad()
        {
            if (string.IsNullOrEmpty(_SpeicherPfad))
            {
                throw new System.IO.InvalidDataException("Der Transferpfad wurde nicht eingetragen.");
            }

            if (!_VerzeichnisBasisOperationen.ExistiertDasVerzeichnis(_SpeicherPfad))
            {
                throw new System.IO.InvalidDataException("Der Transferpfad existiert nicht.");
            }
        }
    }
}
