using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Artikelausführungen (aaus) und speichert ihre Bildnamen.
    /// </summary>
    public class AausImplementation : ImplementationenBasis<Aaus, IAausMapper>, IAausService
    {
        public AausImplementation() : base(new AausMapper())
        {
        }

        public AausImplementation(IAausMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }

        public FehlerObjekt AktualisiereBildnamen(ServerParameter serverParameter, IList<Aaus> ausfuehrungen)
        {
            return _FuehreInTransaktionAus(() => Mapper.AktualisiereBildnamen(serverParameter, ausfuehrungen));
        }

        public FehlerObjekt AktualilsiereBilderFuer(ServerParameter serverParameter, IList<int> identNummern)
        {
            return _FuehreInTransaktionAus(() => Mapper.AktualisiereBilderFuer(serverParameter, identNummern, DatumsBereitsteller.Jetzt()));
        }
    }
}
