/*
 * Adds EAN lookups to ImplementationenBasis: by EAN value, by agru and aaus keys, as a plain
 * string list, or joined with the size of each position. Deleting by filter runs through the
 * mapper in a transaction. HoleBarcodesInklGg reads agru and grps through two helper services to
 * resolve the sizes.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest, speichert und löscht die EANs (aean).
    /// </summary>
    public class AeanImplementation : ImplementationenBasis<Aean, IAeanMapper>, IAeanService
    {
        /// <summary>
        /// These helper services are created with their default constructors even when the second
        /// constructor is used.
        /// </summary>
        private readonly IImplementation<Agru> _AgruService = new AgruImplementation();
        private readonly IImplementation<Grps> _GrpsService = new ImplementationenBasis<Grps, IDatenMapper<Grps>>(new DatenMapper<Grps>());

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

        public IList<string> HoleEanListeFuer(ServerParameter serverParameter, int keyAgru, byte keyAaus)
        {
            // Returns only the aean_ean13 values, in the order HoleBarcodesFuer returns them.
            return HoleBarcodesFuer(serverParameter, keyAgru, keyAaus).Select(a => a.aean_ean13).ToList();
        }

        public IList<AeanAnzeige> HoleBarcodesInklGg(ServerParameter serverParameter, int keyAgru, byte keyAaus)
        {
            var agru = _AgruService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "agru_key_agru", keyAgru)).FirstOrDefault();
            // A missing agru or an agru without agru_gg yields an empty size list, so every
            // Groesse stays at its default.
            var groessen = agru == null || string.IsNullOrEmpty(agru.agru_gg)
                ? new List<Grps>()
                : _GrpsService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "grps_gg", agru.agru_gg)).ToList();
            // Barcodes are sorted by aean_pos_ref, and each takes the size of the grps row of
            // agru_gg with the same position. For example, a barcode at position 3 gets the
            // grps_groesse of grps_pos_ref 3. When several rows match, the first one wins.
            return HoleBarcodesFuer(serverParameter, keyAgru, keyAaus)
                .OrderBy(a => a.aean_pos_ref)
                .Select(a => new AeanAnzeige
                {
                    Ean = a.aean_ean13,
                    PosRef = a.aean_pos_ref,
                    Groesse = groessen.Where(g => g.grps_pos_ref == a.aean_pos_ref).Select(g => g.grps_groesse).FirstOrDefault()
                })
                .ToList();
        }
    }
}
