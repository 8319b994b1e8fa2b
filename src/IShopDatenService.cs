using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert die Shopdaten eines Artikels.
    /// </summary>
    public interface IShopDatenService
    {
        FehlerObjekt Speichere(ServerParameter serverParameter, ShopDaten shopDaten);
    }
}
