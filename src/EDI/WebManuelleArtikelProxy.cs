using GlobaleDefinitionen.WebService;
using Implementationen.Verschluesselung;

namespace Implementationen.EDI
{
    /// <summary>
    /// Client des ManuelleArtikelExportService unter der Adresse, die EndpointFabrik aus
    /// WebCatalogUri bildet.
    /// </summary>
    public class WebManuelleArtikelProxy : WebProxyBasis<IManuelleArtikelExportService>, IWebManuelleArtikelProxy
    {
        public WebManuelleArtikelProxy()
        {
        }

        public WebManuelleArtikelProxy(IBindingFactory bindingFactory, ICryptoProvider cryptoProvider, IMansService mansService)
            : base(bindingFactory, cryptoProvider, mansService)
        {
        }
    }
}
