/*
 * WCF service contract with one operation, Erstelle, taking server parameters and returning a
 * FehlerObjekt.
 */
namespace Implementationen
{
    using System.ServiceModel;
    using GlobaleDefinitionen;

    [ServiceContract]
    public interface INosOrderErsteller 
    {
        [OperationContract]
        FehlerObjekt Erstelle(ServerParameter parameter);
    }
}
