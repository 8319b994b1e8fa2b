namespace Implementationen.Buchungen
{
    /// <summary>
    /// Die Bestellungen an Lieferanten liegen im Unterordner Bestellung des Transferpfads.
    /// </summary>
    public class LieferantenBestellungTransferPfadErmittler : TransferPfadErmittlerBasis
    {
        protected override void _ErweitereTransferPfad()
        {
            _TransferPfad = _VerzeichnisBasisOperationen.Combine(_TransferPfad, "Bestellung");
        }
    }
}
