using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Preis einer Größe: Einkaufspreis (arek) und Verkaufspreis (arvk), die zusammen gelten.
    /// </summary>
    [DataContract]
    public class PreisPosition : AbbildungBasis
    {
        [DataMember] public Arek Ek { get; set; }
        [DataMember] public Arvk Vk { get; set; }
    }
}
