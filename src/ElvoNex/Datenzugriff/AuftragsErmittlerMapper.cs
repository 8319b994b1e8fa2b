/*
 * Builds a tree of orders, positions and quantities from one flat joined query.
 * ErmittleAuftraegeFuer builds the WHERE from the selection filter. _LeseZeile turns each row into
 * a tuple of a new order, position and quantity, and _OrdneEin merges consecutive tuples into the
 * list. This merging relies on the ORDER BY to bring rows of one order and position together.
 * Afterwards each order's delivery date is set to the earliest delivery date among its positions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Liest die Aufträge der Auftragshistorie in einer Abfrage über bkop, bpar und bpag mit
    /// Lieferant (lief), Artikel (agru, aaus) und Größe (grps). Der Filter der Auswahl darf jede
    /// dieser Spalten nennen; der Mandant gilt für bkop. Aufträge ohne Position fehlen.
    /// </summary>
    public class AuftragsErmittlerMapper : DatenMapper<Bkop>, IAuftragsErmittlerMapper
    {
        /// <summary>
        /// bpar and bpag are inner joins, while lief, agru, aaus and grps are left joins. Missing
        /// master data therefore leaves those columns NULL, which _ErmittleWert turns into null for
        /// strings and into the default for value types. The grps join goes through agru_gg, so a
        /// size is found only when the agru row exists.
        /// </summary>
        private const string _SqlAuftraege =
            "SELECT bkop_bestnr, bkop_auftragsnr, bkop_bemerkung, bkop_datum, lief_kurz, " +
            "bpar_lfd_nr, bpar_key_agru, bpar_key_aaus, bpar_liefzeit, agru_artnr, agru_bez, aaus_farbe, aaus_bild_name, " +
            "bpag_key_fili, bpag_pos_ref, bpag_menge, bpag_eing_menge, bpag_ek, bpag_ek_brutto, bpag_ek_kosten, bpag_ek_lief, " +
            "bpag_vk_soll_brutto, grps_groesse " +
            "FROM dbo.bkop " +
            "JOIN dbo.bpar ON bpar_mandant = bkop_mandant AND bpar_bestnr = bkop_bestnr " +
            "JOIN dbo.bpag ON bpag_mandant = bpar_mandant AND bpag_bestnr = bpar_bestnr AND bpag_lfd_nr = bpar_lfd_nr " +
            "LEFT JOIN dbo.lief ON lief_mandant = bkop_mandant AND lief_key_lief = bkop_key_lief " +
            "LEFT JOIN dbo.agru ON agru_mandant = bpar_mandant AND agru_key_agru = bpar_key_agru " +
            "LEFT JOIN dbo.aaus ON aaus_mandant = bpar_mandant AND aaus_key_agru = bpar_key_agru AND aaus_key_aaus = bpar_key_aaus " +
            "LEFT JOIN dbo.grps ON grps_mandant = agru_mandant AND grps_gg = agru_gg AND grps_pos_ref = bpag_pos_ref";

        public IList<Auftrag> ErmittleAuftraegeFuer(ServerParameter parameter, Auswahl auswahl)
        {
            var werte = new List<IDataParameter>();
            // The mapper's table is bkop, so the mandant condition is added as bkop_mandant, and
            // every filter value becomes a parameter in werte.
            var where = _ErstelleWhere(parameter, auswahl.Filter, werte);
            // When there is neither a mandant column nor a filter, where is empty and no WHERE
            // clause is appended.
            var sql = _SqlAuftraege + (where.Length > 0 ? " WHERE " + where : string.Empty) +
                " ORDER BY bkop_bestnr, bpar_lfd_nr, bpag_key_fili, bpag_pos_ref";
            var auftraege = new List<Auftrag>();
            // _OrdneEin compares only with the last order and position. If rows of one order were
            // not adjacent, that order would be split into several Auftrag objects.
            foreach (var zeile in _DbZugriff.FuehreAbfrageAus(sql, werte, _LeseZeile))
            {
                _OrdneEin(auftraege, zeile);
            }
            foreach (var auftrag in auftraege)
            {
                // The order's Liefertermin becomes the earliest bpar_liefzeit among its positions.
                auftrag.Liefertermin = auftrag.Auftragspositionen.Min(x => x.Liefertermin);
            }
            return auftraege;
        }

        /// <summary>
        /// Each call builds fresh objects. The order and position fields repeat on every row of
        /// that order, and only those from the first row are kept by _OrdneEin.
        /// </summary>
        private Tuple<Auftrag, Auftragsposition, Auftragsmenge> _LeseZeile(IDataRecord datensatz)
        {
            var auftrag = new Auftrag
            {
                BestellNr = _ErmittleWert<int>(datensatz, "bkop_bestnr"),
                Auftragsnummer = _ErmittleWert<string>(datensatz, "bkop_auftragsnr"),
                Bemerkung = _ErmittleWert<string>(datensatz, "bkop_bemerkung"),
                Veroeffentlicht = _ErmittleWert<DateTime?>(datensatz, "bkop_datum"),
                Lieferant = _ErmittleWert<string>(datensatz, "lief_kurz")
            };
            var position = new Auftragsposition
            {
                LfdNr = _ErmittleWert<short>(datensatz, "bpar_lfd_nr"),
                KeyFili = _ErmittleWert<int>(datensatz, "bpag_key_fili"),
                KeyAgru = _ErmittleWert<int>(datensatz, "bpar_key_agru"),
                KeyAaus = _ErmittleWert<byte>(datensatz, "bpar_key_aaus"),
                Artikelnummer = _ErmittleWert<int>(datensatz, "agru_artnr"),
                Bezeichnung = _ErmittleWert<string>(datensatz, "agru_bez"),
                Farbe = _ErmittleWert<string>(datensatz, "aaus_farbe"),
                Bildname = _ErmittleWert<string>(datensatz, "aaus_bild_name"),
                Liefertermin = _ErmittleWert<DateTime>(datensatz, "bpar_liefzeit")
            };
            var menge = _ErmittleWert<decimal>(datensatz, "bpag_menge");
            var auftragsmenge = new Auftragsmenge
            {
                PosRef = _ErmittleWert<byte>(datensatz, "bpag_pos_ref"),
                Groesse = _ErmittleWert<string>(datensatz, "grps_groesse"),
                Menge = menge,
                Offen = menge - (_ErmittleWert<decimal?>(datensatz, "bpag_eing_menge") ?? 0),
                EkBrutto = _ErmittleWert<decimal>(datensatz, "bpag_ek_brutto"),
                EkNetto = _ErmittleWert<decimal>(datensatz, "bpag_ek"),
                EkLief = _ErmittleWert<decimal>(datensatz, "bpag_ek_lief"),
                EkKosten = _ErmittleWert<decimal>(datensatz, "bpag_ek_kosten"),
                VkSollBrutto = _ErmittleWert<decimal>(datensatz, "bpag_vk_soll_brutto")
            };
            return Tuple.Create(auftrag, position, auftragsmenge);
        }

        /// <summary>
        /// Die Zeilen kommen nach Auftrag, laufender Nummer und Filiale sortiert: eine neue
        /// Bestellnummer beginnt einen Auftrag, eine neue Nummer oder Filiale eine Position.
        /// </summary>
        private static void _OrdneEin(List<Auftrag> auftraege, Tuple<Auftrag, Auftragsposition, Auftragsmenge> zeile)
        {
            // Only the last order is compared, so grouping runs in a single pass and depends on
            // sorted input.
            var auftrag = auftraege.LastOrDefault();
            if (auftrag == null || auftrag.BestellNr != zeile.Item1.BestellNr)
            {
                auftrag = zeile.Item1;
                auftraege.Add(auftrag);
            }
            var position = auftrag.Auftragspositionen.LastOrDefault();
            // A new position starts whenever the lfd_nr or the branch changes. For example, rows
            // (1, branch 3), (1, branch 3), (1, branch 7) give two positions, the first with two
            // quantities.
            if (position == null || position.LfdNr != zeile.Item2.LfdNr || position.KeyFili != zeile.Item2.KeyFili)
            {
                position = zeile.Item2;
                auftrag.Auftragspositionen.Add(position);
            }
            position.Auftragsmengen.Add(zeile.Item3);
        }
    }
}
