using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle lage: die Lagerplätze der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Lage : AbbildungBasis
    {
        [DataMember] public byte lage_mandant { get; set; }
        [DataMember] public string lage_lagerplatz { get; set; }
    }
}
