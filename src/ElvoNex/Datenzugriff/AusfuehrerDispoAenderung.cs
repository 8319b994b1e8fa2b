/*
 * Writes new purchase and target sale prices into the bpag rows of one order position, running one
 * UPDATE per entry in buchungsparameter.Positionen. For each entry whose key matched no row, a
 * message is collected. The database access comes from DatenzugriffFabrik by default or from the
 * constructor argument, and InitialisiereAusfuehrer replaces it for later calls of Execute.
 */
using System.Collections.Generic;
using System.Data;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Schreibt neue Einkaufspreise in die Zeilen (bpag) einer Auftragsposition, je Filiale und
    /// Größe; eine Größe ohne Zeile ist ein Buchungsfehler.
    /// </summary>
    public class AusfuehrerDispoAenderung : IAusfuehrerDispoAenderung
    {
        /// <summary>
        /// Not readonly, because InitialisiereAusfuehrer can replace it after construction.
        /// </summary>
        private IDbZugriff _DbZugriff;

        public AusfuehrerDispoAenderung() : this(DatenzugriffFabrik.Erzeuge<IDbZugriff>())
        {
        }

        public AusfuehrerDispoAenderung(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        public void InitialisiereAusfuehrer(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        public IBuchungsergebnis Execute(ServerParameter parameter, BuchungsparameterDispoAenderung buchungsparameter)
        {
            var fehler = new FehlerObjekt();
            // Each position is updated on its own. When one finds no row, the loop goes on, and
            // the updates already run are not undone here.
            foreach (var position in buchungsparameter.Positionen)
            {
                var werte = new List<IDataParameter>
                {
                    Abfragen.ErzeugeParameter("@EkLief", position.EkLief),
                    Abfragen.ErzeugeParameter("@EkBrutto", position.EkBrutto),
                    Abfragen.ErzeugeParameter("@EkNetto", position.EkNetto),
                    Abfragen.ErzeugeParameter("@EkKosten", position.EkKosten),
                    Abfragen.ErzeugeParameter("@VkSoll", position.VkSollBrutto),
                    Abfragen.ErzeugeParameter("@Mandant", parameter.Mandant),
                    Abfragen.ErzeugeParameter("@BestNr", buchungsparameter.BestNr),
                    Abfragen.ErzeugeParameter("@LfdNr", buchungsparameter.LfdNr),
                    Abfragen.ErzeugeParameter("@KeyFili", position.KeyFili),
                    Abfragen.ErzeugeParameter("@PosRef", position.PosRef)
                };
                // The row is addressed by mandant, bestnr, lfd_nr, branch and pos_ref. BestNr and
                // LfdNr come from buchungsparameter and are the same for every position; only the
                // branch and the size vary.
                int anzahl = _DbZugriff.FuehreBefehlAus("UPDATE dbo.bpag SET bpag_ek_lief = @EkLief, bpag_ek_brutto = @EkBrutto, bpag_ek = @EkNetto, " +
                    "bpag_ek_kosten = @EkKosten, bpag_vk_soll_brutto = @VkSoll WHERE bpag_mandant = @Mandant AND bpag_bestnr = @BestNr AND " +
                    "bpag_lfd_nr = @LfdNr AND bpag_key_fili = @KeyFili AND bpag_pos_ref = @PosRef", werte);
                // Zero affected rows means no bpag row was found for that key. The message then
                // names the order, position, branch and size, e.g. order 12, position 1, branch 3,
                // size 2.
                if (anzahl == 0)
                {
                    fehler.Add(string.Format("Keine Disposition für Auftrag {0}, Position {1}, Filiale {2}, Größe {3}.",
                        buchungsparameter.BestNr, buchungsparameter.LfdNr, position.KeyFili, position.PosRef));
                }
            }
            // Buchungsfehler stays empty when every update found its row.
            return new Buchungsergebnis { Buchungsfehler = fehler };
        }
    }
}
