/*
 * Holds one branch's quantity and prices for one size, as listed in IBuchungDispoPlus.Positionen.
 * The Fs properties describe the assortment the quantity came from.
 */
namespace GlobaleDefinitionen
{
    /// <summary>
    /// Menge und Preise einer Größe für eine Filiale in einer DispoPlus-Buchung.
    /// </summary>
    public interface IBuchungDispoPlusPosition
    {
        int KeyFili { get; set; }
        int KeyFiliLieferung { get; set; }
        byte PosRef { get; set; }
        int Menge { get; set; }
        decimal EkBrutto { get; set; }
        decimal EkNetto { get; set; }
        decimal EkKosten { get; set; }
        decimal EkLief { get; set; }
        decimal Kurs { get; set; }
        decimal VkAktBrutto { get; set; }
        decimal VkSollBrutto { get; set; }
        /// <summary>
        /// FsAnzahl, FsMenge and the Fs strings below describe the source assortment;
        /// IBuchungDispoPlus.FsEan treats null as free sizes.
        /// </summary>
        int FsAnzahl { get; set; }
        int FsMenge { get; set; }
        string FsBez { get; set; }
        string FsEan { get; set; }
        string FsName { get; set; }
        string Referenz { get; set; }
        int? KeyAkez { get; set; }
        byte OrdpStatus { get; set; }
    }
}
