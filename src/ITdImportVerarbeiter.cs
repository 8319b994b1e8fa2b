/*
 * WCF service contract with a single Verarbeite operation that takes server parameters and returns
 * a FehlerObjekt.
 */
using GlobaleDefinitionen;
using System.ServiceModel;

namespace Implementationen
{
    [ServiceContract]
    public interface ITdImportVerarbeiter
    {
        [OperationContract]
        FehlerObjekt Verarbeite(ServerParameter serverParameter);
    }
}
