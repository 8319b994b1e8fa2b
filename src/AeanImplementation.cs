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

        public IList<Aean> HoleAlleFuer(ServerParameter serverParameter, string ean)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "aean_ean13", ean));
        }

        public IList<Aean> HoleBarcodesFuer(ServerParameter serverParameter, int keyAgru, byte keyAaus)
        {
            return HoleAlleFuerFilter(serverParameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "aean_key_agru", keyAgru),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "aean_key_aaus", keyAaus)
            });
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
