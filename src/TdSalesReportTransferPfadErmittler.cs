/*
 * Adds a "TdSalesReport" subfolder to the base class's transfer path in the _ErweitereTransferPfad
 * override.
 */
using GlobaleDefinitionen;

namespace Implementationen
{
    public class TdSalesReportTransferPfadErmittler : TransferPfadErmittlerBasis
    {
        protected override void _ErweitereTransferPfad()
        {
            _TransferPfad = _VerzeichnisBasisOperationen.Combine(_TransferPfad, "TdSalesReport");
        }
    }
}
