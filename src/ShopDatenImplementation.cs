/*
 * Speichere stamps the caller's mandant on the article's shop text and hands it to the shag data
 * service. It returns that service's errors collected in a fresh FehlerObjekt.
 */
using GlobaleDefinitionen;
using ElvoNex.Datenzugriff;

namespace Implementationen
{
    /// <summary>
    /// Speichert die Shopdaten eines Artikels: den Shop-Langtext (shag) nach seinem Status, mit
    /// dem Mandanten des Aufrufers.
    /// </summary>
    public class ShopDatenImplementation : IShopDatenService
    {
        private readonly IImplementation<Shag> _ShagService;

        public ShopDatenImplementation() : this(new ImplementationenBasis<Shag, IDatenMapper<Shag>>(new DatenMapper<Shag>()))
        {
        }

        public ShopDatenImplementation(IImplementation<Shag> shagService)
        {
            _ShagService = shagService;
        }

        public FehlerObjekt Speichere(ServerParameter serverParameter, ShopDaten shopDaten)
        {
            var fehler = new FehlerObjekt();
            // Missing shop data or a missing article is not an error: nothing is saved and an
            // empty FehlerObjekt comes back.
            if (shopDaten?.Artikel == null)
            {
                return fehler;
            }
            // The mandant is written into the passed object itself, so the caller sees the change
            // too.
            shopDaten.Artikel.shag_mandant = serverParameter.Mandant;
            fehler.AddRange(_ShagService.Speichere(serverParameter, shopDaten.Artikel));
            return fehler;
        }
    }
}
