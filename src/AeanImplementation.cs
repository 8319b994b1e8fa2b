using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest, speichert und löscht die EANs (aean).
    /// </summary>
    public class AeanImplementation : ImplementationenBasis<Aean, IAeanMapper>, IAeanService
    {
        public AeanImplementation() : base(new AeanMapper())
        {
        }

        public AeanImplementation(IAeanMapper mapper, IDbSessionFactory sessionFactory) : base(mapper, sessionFactory)
        {
        }

        public FehlerObjekt LoescheFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            return _FuehreInTransaktionAus(() => Mapper.LoescheFuerFilter(serverParameter, filterkriterien));
        }

        public IList<Aean> HoleEdiArtikelOhneBilder(ServerParameter serverParameter)
        {
            return Mapper.HoleEdiArtikelOhneBilder(serverParameter);
        }
    }
}
