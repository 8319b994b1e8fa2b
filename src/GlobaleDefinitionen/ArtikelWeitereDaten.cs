using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Bezeichnungen eines Artikels aus Nachbartabellen (Lieferant, Hersteller, Farbe, Material,
    /// Warengruppe, Weite), nur zur Anzeige.
    /// </summary>
    [DataContract]
    public class ArtikelWeitereDaten
    {
        [DataMember] public string lief_kurz { get; set; }
        [DataMember] public string lief_herst_kurz { get; set; }
        [DataMember] public string farb_bez { get; set; }
        [DataMember] public string matr_bez { get; set; }
        [DataMember] public string wgru_bez { get; set; }
        [DataMember] public string weit_bez { get; set; }
    }
}
