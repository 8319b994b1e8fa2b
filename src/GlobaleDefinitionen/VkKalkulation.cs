using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Verkaufskalkulation (Tabelle kalk): für Warengruppe und Lieferant (leer/0 = alle) ab
    /// einem Einkaufspreis der Aufschlag (VK = EK × Kalkulation), ob der Artikel zugabefähig ist
    /// und der Multiplikator, aus dem der Mondpreis (VK × Multiplikator) entsteht.
    /// </summary>
    [DataContract]
    public class VkKalkulation
    {
        [DataMember] public string Warengruppe { get; set; }
        [DataMember] public int KeyLief { get; set; }
        [DataMember] public decimal AbPreis { get; set; }
        [DataMember] public decimal Kalkulation { get; set; }
        [DataMember] public bool Zugabe { get; set; }
        [DataMember] public decimal Multiplikator { get; set; }

        /// <summary>
        /// Der Mondpreis zum Verkaufspreis: VK × Multiplikator, auf Cent gerundet.
        /// </summary>
        public decimal HoleVkMond(decimal vk)
        {
            return System.Math.Round(vk * Multiplikator, 2, System.MidpointRounding.AwayFromZero);
        }
    }
}
