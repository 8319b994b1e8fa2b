using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Wählt die Kalkulation mit der genauesten Übereinstimmung: Warengruppe und Lieferant vor
    /// Warengruppe allein vor Lieferant allein vor der allgemeinen (leer/0). Innerhalb davon gilt
    /// die Stufe mit dem größten AbPreis, der den Einkaufspreis nicht übersteigt; welcher
    /// Einkaufspreis zählt, sagt die KalkulationsBerechnungsArt. Ohne Treffer eine leere
    /// Kalkulation (Kalkulation 0, Multiplikator 0).
    /// </summary>
    public class KalkulationSucher : IKalkulationSucher
    {
        public string Warengruppe { get; set; }
        public int Lieferant { get; set; }
        public IList<VkKalkulation> Kalkulationen { get; set; }
        public KalkulationsBerechnungsart KalkulationsBerechnungsArt { get; set; }

        public VkKalkulation SucheVkKalkulationenFuer(decimal ekBrutto, decimal ekNetto)
        {
            var ek = KalkulationsBerechnungsArt == KalkulationsBerechnungsart.AufEkBrutto ? ekBrutto : ekNetto;
            var kalkulationen = Kalkulationen ?? new List<VkKalkulation>();
            var stufen = new[]
            {
                kalkulationen.Where(k => k.Warengruppe == Warengruppe && k.KeyLief == Lieferant),
                kalkulationen.Where(k => k.Warengruppe == Warengruppe && k.KeyLief == 0),
                kalkulationen.Where(k => string.IsNullOrEmpty(k.Warengruppe) && k.KeyLief == Lieferant),
                kalkulationen.Where(k => string.IsNullOrEmpty(k.Warengruppe) && k.KeyLief == 0)
            };
            foreach (var stufe in stufen)
            {
                var treffer = stufe.Where(k => k.AbPreis <= ek).OrderByDescending(k => k.AbPreis).FirstOrDefault();
                if (treffer != null)
                {
                    return treffer;
                }
            }
            return new VkKalkulation();
        }
    }
}
