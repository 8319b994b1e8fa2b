using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine gespeicherte EAN (aean) mit dem Artikel, zu dem sie gehört: die EAN ohne führende
    /// Nullen und die Artikelnummer.
    /// </summary>
    [DataContract]
    public class ArtikelInfo
    {
        [DataMember] public string aean_ean13_bereinigt { get; set; }
        [DataMember] public int aean_key_agru { get; set; }
        [DataMember] public byte aean_key_aaus { get; set; }
        [DataMember] public string agru_anr { get; set; }
    }
}
