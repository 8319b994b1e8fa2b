/*
 * Reads and updates delivery-advice position rows and fills in their article keys from the barcode
 * table. Each position with an EAN is looked up through IAeanService, and only a single match
 * supplies KeyAgru, KeyAaus and PosRef. The barcode service gets the same database access in
 * InitialisiereImplementation, so that call must come before any query.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Lieferavise (Tabelle dadp).
    /// </summary>
    public class DadpImplementation : ImplementationenBasis<Dadp, IDatenMapper<Dadp>>, IDadpService
    {
        private readonly IAeanService _AeanService;

        public DadpImplementation() : this(new DatenMapper<Dadp>(), new AeanImplementation())
        {
        }

        public DadpImplementation(IDatenMapper<Dadp> mapper) : this(mapper, new AeanImplementation())
        {
        }

        public DadpImplementation(IDatenMapper<Dadp> mapper, IAeanService aeanService) : base(mapper)
        {
            _AeanService = aeanService;
        }

        public override void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            base.InitialisiereImplementation(dbZugriff);
            // Without this line, the barcode lookups would not use the database access given to
            // the positions.
            _AeanService.InitialisiereImplementation(dbZugriff);
        }

        public IList<Dadp> HoleAlleFuerFilterMitArtikeldaten(ServerParameter parameter, IList<Filterkriterium> filterkriterien)
        {
            var positionen = HoleAlleFuerFilter(parameter, filterkriterien).ToList();
            // Positions with a null or empty EAN keep their article keys as they were read.
            foreach (var dadp in positionen.Where(p => !string.IsNullOrEmpty(p.dadp_ean)))
            {
                var barcodes = _AeanService.HoleAlleFuer(parameter, dadp.dadp_ean);
                // If no barcode matches, or two do (for example, one EAN under two article
                // variants), the position is left unchanged.
                if (barcodes.Count != 1)
                {
                    continue;
                }
                dadp.KeyAgru = barcodes[0].aean_key_agru;
                dadp.KeyAaus = barcodes[0].aean_key_aaus;
                dadp.PosRef = barcodes[0].aean_pos_ref;
            }
            return positionen;
        }

        public FehlerObjekt SetzeStatus(ServerParameter parameter, Dadp dadp)
        {
            // Forcing Geaendert makes Speichere update rather than insert, so the position must
            // already exist.
            dadp.Status = ElementStatus.Geaendert;
            return Speichere(parameter, dadp);
        }

        public IList<Dadp> HoleAuftragsnummerFuerDesAdv(ServerParameter parameter, int keyDadk)
        {
            // The header key is filtered in the database. Rows without a customer order number are
            // then dropped in memory.
            return HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "dadp_key_dadk", keyDadk))
                .Where(p => !string.IsNullOrEmpty(p.dadp_auftragsnummer_kunde))
                .ToList();
        }
    }
}
