using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Bezeichnungen zu den Schlüsseln eines Artikels: Farbe (farb), Material (matr),
    /// Warengruppe (wgru), Weite (weit) und die Kurzbezeichnung des Herstellers.
    /// </summary>
    [DataContract]
    public class WeitereArtikeldaten
    {
        [DataMember] public string farb_bez { get; set; }
        [DataMember] public string matr_bez { get; set; }
        [DataMember] public string wgru_bez { get; set; }
        [DataMember] public string weit_bez { get; set; }
        [DataMember] public string lief_herst_kurz { get; set; }
    }
}
