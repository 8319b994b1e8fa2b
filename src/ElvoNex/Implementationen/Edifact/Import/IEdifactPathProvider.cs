/*
 * Supplies the EDIFACT exchange paths: only the transfer root depends on the server parameters,
 * while the subfolder names for DesAdv, OrdRsp, Invoic, Old and an edemEdem value come without
 * them.
 */
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact.Import
{
    /// <summary>
    /// Die Verzeichnisse des EDIFACT-Austauschs unter dem Transferpfad (Option 5002).
    /// </summary>
    public interface IEdifactPathProvider
    {
        string ErmittleTransferPfad(ServerParameter serverParameter);

        string ErmittleUnterordnerFuerDesAdv();

        string ErmittleUnterordnerFuerOrdRsp();

        string ErmittleUnterordnerFuerInvoic();

        string ErmittleUnterordnerFuerOld();

        string ErmittleUnterVerzeichnisFuerEdemEdem(string edemEdem);
    }
}
