/*
 * Compares each still unprocessed position of a despatch advice with the order it belongs to and
 * writes the outcome into the position's status. GleicheAb walks the positions and resolves each
 * position's order number. It loads each distinct order once through _ErmittleAuftrag and hands
 * it, with the branch keys, to _GleichePositionAb, which returns the status. All messages collect
 * in one FehlerObjekt that is returned. Positions are changed in place and marked as changed;
 * nothing is saved here.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Edifact.Import.DesAdv
{
    /// <summary>
    /// Sucht zu jeder Position einer Lieferavis den Auftrag (DesAdvAuftragsErmittler, ohne einen
    /// Auftrag anzulegen) und darin die Größe des Artikels der EAN, und vergleicht die Mengen.
    /// </summary>
    public class DesAdvDatenAbgleicher : IDesAdvDatenAbgleicher
    {
        private readonly IDesAdvAuftragsErmittler _AuftragsErmittler;
        private readonly IDbSessionFactory _DbSessionFactory;

        /// <summary>
        /// The parameterless constructor takes the order finder from the EDI factory and opens
        /// sessions through a new DbSessionFactory; the other constructor lets both be supplied.
        /// </summary>
        public DesAdvDatenAbgleicher()
            : this(global::GlobaleDefinitionen.Fabriken.EdiFabrik.Invoke().Erzeuge<IDesAdvAuftragsErmittler>(), new DbSessionFactory())
        {
        }

        public DesAdvDatenAbgleicher(IDesAdvAuftragsErmittler auftragsErmittler, IDbSessionFactory dbSessionFactory)
        {
            _AuftragsErmittler = auftragsErmittler;
            _DbSessionFactory = dbSessionFactory;
        }

        public FehlerObjekt GleicheAb(ServerParameter serverParameter, DespatchAdvice desAdv, IList<Fili> filialen)
        {
            var fehler = new FehlerObjekt();
            // A null branch list throws from Select, and duplicate branch keys collapse in the
            // set.
            var filialKeys = new HashSet<int>(filialen.Select(f => f.fili_key_fili));
            // Positionen mit derselben Bestellnummer teilen sich den einmal gelesenen Auftrag.
            var auftraege = new Dictionary<string, Auftragsdaten>();
            // Ein schon gesetzter Status bleibt (DesAdvDatenVerwalter setzt nur die unter 6 zurück).
            foreach (var dadp in desAdv.Positionen.Where(p => p.dadp_status == (byte)DesAdvAbgleichStatus.Unbearbeitet))
            {
                // The position's own order number wins. An empty one falls back to the header, so
                // a position without a number in a header numbered 4711 uses 4711.
                var auftragsnummer = string.IsNullOrEmpty(dadp.dadp_auftragsnummer_kunde)
                    ? desAdv.Kopf.dadk_auftragsnummer_kunde
                    : dadp.dadp_auftragsnummer_kunde;
                Auftragsdaten auftrag;
                // Null and empty numbers share the empty key, so they are looked up once together.
                // A failed lookup is cached as null too, so later positions with that number
                // become Error without another query or message.
                if (!auftraege.TryGetValue(auftragsnummer ?? string.Empty, out auftrag))
                {
                    auftrag = _ErmittleAuftrag(serverParameter, desAdv.Kopf, dadp, auftragsnummer, fehler);
                    auftraege[auftragsnummer ?? string.Empty] = auftrag;
                }

                var status = _GleichePositionAb(dadp, auftrag, filialKeys, desAdv.Kopf, fehler);
                dadp.dadp_status = (byte)status;
                dadp.Status = ElementStatus.Geaendert;
            }
            return fehler;
        }

        private Auftragsdaten _ErmittleAuftrag(ServerParameter serverParameter, Dadk dadk, Dadp dadp, string auftragsnummer, FehlerObjekt fehler)
        {
            Auftragsdaten auftrag = null;
            // Each distinct order number gets its own session and transaction. The finder is
            // initialised with that transaction's access object before the lookup, and its Auftrag
            // is read inside the same callback. Messages the finder returns are appended to the
            // shared list.
            fehler.AddRange(_DbSessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff =>
            {
                _AuftragsErmittler.InitialisiereAuftragsErmittler(dbZugriff);
                var ergebnis = _AuftragsErmittler.ErmittleAuftragsdatenOhneAuftragsNeuanlage(serverParameter, auftragsnummer,
                    dadk.dadk_auftragsnummer_lieferant, dadk.dadk_gln_lieferant, dadk.dadk_key_dadk, dadp.dadp_key_dadp);
                auftrag = _AuftragsErmittler.Auftrag;
                return ergebnis;
            }));
            if (auftrag == null)
            {
                fehler.Add($"Zur Lieferavis Key={dadk.dadk_key_dadk} gibt es keinen Auftrag {auftragsnummer ?? "[leer]"} " +
                           $"(Auftragsnummer Lieferant={dadk.dadk_auftragsnummer_lieferant ?? "[leer]"}).\r\n", null);
            }
            return auftrag;
        }

        private DesAdvAbgleichStatus _GleichePositionAb(Dadp dadp, Auftragsdaten auftrag, ICollection<int> filialKeys, Dadk dadk, FehlerObjekt fehler)
        {
            // No message here, because _ErmittleAuftrag has already reported the missing order
            // once for this number.
            if (auftrag == null)
            {
                return DesAdvAbgleichStatus.Error;
            }
            if (dadp.KeyAgru == null)
            {
                fehler.Add($"Die EAN {dadp.dadp_ean} der Lieferavis Key={dadk.dadk_key_dadk} gehört zu keinem Artikel.\r\n", null);
                return DesAdvAbgleichStatus.Error;
            }

            // Counted are the order's size rows of the same article, Aaus key and PosRef that
            // belong to one of the given branches. Matching rows of other branches are left out.
            var groessen = auftrag.Groessen
                .Where(g => g.bpag_key_agru == dadp.KeyAgru && g.bpag_key_aaus == dadp.KeyAaus && g.bpag_pos_ref == dadp.PosRef
                            && filialKeys.Contains(g.bpag_key_fili))
                .ToList();
            if (!groessen.Any())
            {
                fehler.Add($"Die EAN {dadp.dadp_ean} der Lieferavis Key={dadk.dadk_key_dadk} ist im Auftrag " +
                           $"{auftrag.Kopf.bkop_bestnr} nicht bestellt.\r\n", null);
                return DesAdvAbgleichStatus.Error;
            }

            var bestellt = groessen.Sum(g => g.bpag_menge);
            // A missing delivered quantity counts as zero. Example: matching rows of 4 and 6 give
            // 10 ordered; a delivered 10 yields ImportStatus, while 12 or no quantity yields
            // MengeAbweichend.
            return (dadp.dadp_menge ?? 0m) == bestellt ? DesAdvAbgleichStatus.ImportStatus : DesAdvAbgleichStatus.MengeAbweichend;
        }
    }
}
