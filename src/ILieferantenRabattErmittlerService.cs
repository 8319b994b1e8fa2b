using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Einkaufsrabatt eines Lieferanten im Standard-Rabattmodell.
    /// </summary>
    public interface ILieferantenRabattErmittlerService
    {
        decimal ErmittleRabattFuer(ServerParameter serverParameter, int keyLief);
    }
}
