/*
 * Contract that supplies WCF BasicHttpBinding instances, with or without a web URL argument.
 */
using System.ServiceModel;

namespace Implementationen.EDI
{
    public interface IBindingFactory
    {
        BasicHttpBinding WebCatalogBinding();
        BasicHttpBinding WebCatalogBinding(string webUrl);
    }
}
