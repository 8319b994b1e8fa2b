using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Shopdaten eines Artikels: sein Shop-Langtext (shag).
    /// </summary>
    [DataContract]
    public class ShopDaten
    {
        [DataMember] public Shag Artikel { get; set; }
    }
}
