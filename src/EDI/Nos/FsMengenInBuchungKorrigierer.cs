/*
 * Converts a booking's per-branch quantities into whole fixed assortments. KorrigiereFuer picks
 * the assortment and groups the positions by branch. _KorrigiereFiliale recalculates each group
 * and calls _ErzeugePosition for assortment sizes that have no position yet. The booking is
 * changed in place and the same instance is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Nos
{
    /// <summary>
    /// Bestellt ein Artikel nur in Festsortimenten (Bestellkonditionen.Sortimente), werden die
    /// Mengen je Filiale in ganze Sortimente gewandelt: der Bedarf der Filiale geteilt durch die
    /// Menge eines Sortiments, aufgerundet wenn nose_vpe_aufrunden gesetzt ist, sonst abgerundet.
    /// Jede Größe des Sortiments bekommt Anzahl mal ihre Sortimentsmenge, Größen außerhalb des
    /// Sortiments 0. Ohne Sortiment bleibt die Buchung, wie sie ist.
    /// </summary>
    public class FsMengenInBuchungKorrigierer : IFsMengenInBuchungKorrigierer
    {
        public BuchungDispoPlus KorrigiereFuer(ServerParameter serverParameter, BuchungDispoPlus buchung, Bestellkonditionen bestellkonditionen, Nose nosEinstellungen)
        {
            if (buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }
            if (nosEinstellungen == null)
            {
                throw new ArgumentNullException(nameof(nosEinstellungen));
            }

            // Only an assortment with a positive total quantity is chosen, which also keeps the
            // division in _KorrigiereFiliale from dividing by zero. Null conditions or a null
            // Sortimente list leave the booking untouched.
            ArtikelSortiment sortiment = bestellkonditionen?.Sortimente?.FirstOrDefault(s => s.Positionen != null && s.Positionen.Sum(p => p.afsg_menge) > 0);
            if (sortiment == null)
            {
                return buchung;
            }

            int sortimentMenge = sortiment.Positionen.Sum(p => p.afsg_menge);
            // The groups are fixed before the loop. Positions added later for missing sizes join
            // buchung.Positionen but not the group list being processed.
            foreach (var filiale in buchung.Positionen.GroupBy(p => p.KeyFili).ToList())
            {
                _KorrigiereFiliale(buchung, bestellkonditionen, nosEinstellungen, sortiment, sortimentMenge, filiale.ToList());
            }

            // The logged quantity is the total over all positions after the correction.
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, "Sortimentsmengen - KeyAgru: " + buchung.KeyAgru + " Sortiment: " + sortiment.Kopf.afsk_bez + " Menge: " + buchung.Positionen.Sum(p => p.Menge), serverParameter?.UserId, "IPOS");
            return buchung;
        }

        private static void _KorrigiereFiliale(BuchungDispoPlus buchung, Bestellkonditionen bestellkonditionen, Nose nosEinstellungen, ArtikelSortiment sortiment, int sortimentMenge, IList<BuchungDispoPlusPosition> positionen)
        {
            // Negative quantities count as 0. Example: branch quantities 3, 5 and -2 give a demand
            // of 8. With an assortment total of 6, teile is about 1.33, so anzahl is 2 when
            // rounding up and 1 otherwise.
            decimal bedarf = positionen.Sum(p => Math.Max(p.Menge, 0));
            decimal teile = bedarf / sortimentMenge;
            int anzahl = (int)(nosEinstellungen.nose_vpe_aufrunden ? Math.Ceiling(teile) : Math.Floor(teile));

            // Sizes that are not part of the assortment are set to 0 rather than removed.
            foreach (var position in positionen.Where(p => sortiment.Positionen.All(g => g.afsg_pos_ref != p.PosRef)))
            {
                position.Menge = 0;
            }

            foreach (Afsg groesse in sortiment.Positionen)
            {
                // positionen[0] only supplies the branch key for a new position; each group from
                // GroupBy has at least one entry. If no price exists for the size, nothing is
                // created and the size is skipped.
                var position = positionen.FirstOrDefault(p => p.PosRef == groesse.afsg_pos_ref) ?? _ErzeugePosition(buchung, bestellkonditionen, positionen[0], groesse.afsg_pos_ref);
                if (position == null)
                {
                    continue;
                }
                // Example: anzahl 2 and an assortment quantity of 3 for this size give Menge 6.
                // FsAnzahl and FsMenge keep the two factors.
                position.Menge = anzahl * groesse.afsg_menge;
                position.FsAnzahl = anzahl;
                position.FsMenge = groesse.afsg_menge;
                position.FsEan = sortiment.Kopf.afsk_eannr;
                position.FsBez = sortiment.Kopf.afsk_bez;
                position.FsName = sortiment.Kopf.afsk_bez;
            }
        }

        /// <summary>
        /// Eine Größe des Sortiments ohne Bestandszeile bekommt eine Position mit den Preisen ihrer
        /// Größe; ohne Preis keine.
        /// </summary>
        private static BuchungDispoPlusPosition _ErzeugePosition(BuchungDispoPlus buchung, Bestellkonditionen bestellkonditionen, BuchungDispoPlusPosition vorlage, byte posRef)
        {
            // The price is looked up per branch and size. Missing Artikelpreise or a missing price
            // for that size yield null, and no position is added.
            PreisPosition preis = bestellkonditionen.Artikelpreise?.ErmittleArtikelpreisFuer(vorlage.KeyFili, posRef);
            if (preis == null)
            {
                return null;
            }
            // Missing nullable purchase and target sale values default to 0, while EkKosten and
            // VkAktBrutto are copied as they are.
            var position = new BuchungDispoPlusPosition
            {
                KeyFili = vorlage.KeyFili,
                PosRef = posRef,
                Kurs = preis.Ek.arek_kurs ?? 0m,
                EkNetto = preis.Ek.arek_netto ?? 0,
                EkBrutto = preis.Ek.arek_brutto ?? 0,
                EkLief = preis.Ek.arek_ek_lief ?? 0,
                EkKosten = preis.Ek.arek_kosten,
                VkAktBrutto = preis.Vk.arvk_vk_akt,
                VkSollBrutto = preis.Vk.arvk_vk_soll ?? 0
            };
            // Appending the position to the booking makes it part of the returned result. The
            // branch's group list does not receive it, so later size lookups in the same loop do
            // not see it.
            buchung.Positionen.Add(position);
            return position;
        }
    }
}
