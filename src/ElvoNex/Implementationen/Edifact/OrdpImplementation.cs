/*
 * Serves the order-response positions of table ordp and works with the barcode service
 * (IAeanService). It enriches positions with article keys, resets faulty or duplicate positions of
 * a head, and sets a chosen status on selected positions. The barcode service is initialised
 * together with this service, so both use the same database access.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Auftragsbestätigungen (Tabelle ordp).
    /// </summary>
    public class OrdpImplementation : ImplementationenBasis<Ordp, IDatenMapper<Ordp>>, IOrdpService
    {
        /// <summary>
        /// Position status values: 0 successful, 1 duplicate, 2 faulty.
        /// </summary>
        private const byte _StatusErfolgreich = 0;
        private const byte _StatusDoppelt = 1;
        private const byte _StatusFehlerhaft = 2;
        private readonly IAeanService _AeanService;

        public OrdpImplementation() : this(new DatenMapper<Ordp>(), new AeanImplementation())
        {
        }

        public OrdpImplementation(IDatenMapper<Ordp> mapper) : this(mapper, new AeanImplementation())
        {
        }

        public OrdpImplementation(IDatenMapper<Ordp> mapper, IAeanService aeanService) : base(mapper)
        {
            _AeanService = aeanService;
        }

        public override void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            base.InitialisiereImplementation(dbZugriff);
            // The barcode service is bound to the same dbZugriff, so its lookups run on the same
            // database access as the position queries.
            _AeanService.InitialisiereImplementation(dbZugriff);
        }

        public IList<Ordp> HoleAlleFuerFilterMitArtikeldaten(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            // The positions are copied into a list, and the objects enriched in the loop are the
            // ones returned.
            var positionen = HoleAlleFuerFilter(parameter, filterkriterien).ToList();
            foreach (var ordp in positionen.Where(p => !string.IsNullOrEmpty(p.ordp_ean)))
            {
                var barcodes = _AeanService.HoleAlleFuer(parameter, ordp.ordp_ean);
                // No barcode, or several for the same EAN, leaves the article fields unchanged;
                // only a unique match fills them.
                if (barcodes.Count != 1)
                {
                    continue;
                }
                ordp.KeyAgru = barcodes[0].aean_key_agru;
                ordp.KeyAaus = barcodes[0].aean_key_aaus;
                ordp.PosRef = barcodes[0].aean_pos_ref;
            }
            return positionen;
        }

        public FehlerObjekt SetzeStatusFuerAlle(ServerParameter parameter, Ordk ordk)
        {
            var fehler = new FehlerObjekt();
            var positionen = HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "ordp_key_ordk", ordk.ordk_key_ordk));
            // Only positions with status 1 or 2 are reset to 0. Each one is saved on its own, and
            // errors are collected while the loop goes on.
            foreach (var ordp in positionen.Where(p => p.ordp_status == _StatusDoppelt || p.ordp_status == _StatusFehlerhaft))
            {
                ordp.ordp_status = _StatusErfolgreich;
                ordp.Status = ElementStatus.Geaendert;
                fehler.AddRange(Speichere(parameter, ordp));
            }
            return fehler;
        }

        public FehlerObjekt SetzeStatusFuerListe(ServerParameter parameter, int keyOrdk, IList<int> keysOrdp, byte status)
        {
            var fehler = new FehlerObjekt();
            var positionen = HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "ordp_key_ordk", keyOrdk));
            // Only positions of this head whose key is listed and whose status differs are saved.
            // For example, with keys {5, 6}, status 2 and position 5 already at 2, only position 6
            // is saved; listed keys that belong to another head are ignored.
            foreach (var ordp in positionen.Where(p => keysOrdp.Contains(p.ordp_key_ordp) && p.ordp_status != status))
            {
                ordp.ordp_status = status;
                ordp.Status = ElementStatus.Geaendert;
                fehler.AddRange(Speichere(parameter, ordp));
            }
            return fehler;
        }
    }
}
