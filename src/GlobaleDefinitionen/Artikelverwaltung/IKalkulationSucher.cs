using System.Collections.Generic;

namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Sucht die Verkaufskalkulation eines Artikels (Warengruppe, Lieferant) zu seinem Einkaufspreis.
    /// </summary>
    public interface IKalkulationSucher
    {
        string Warengruppe { get; set; }
        int Lieferant { get; set; }
        IList<VkKalkulation> Kalkulationen { get; set; }
        KalkulationsBerechnungsart KalkulationsBerechnungsArt { get; set; }

        VkKalkulation SucheVkKalkulationenFuer(decimal ekBrutto, decimal ekNetto);
    }
}
