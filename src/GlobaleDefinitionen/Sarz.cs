using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle sarz: ein Artikel eines Lieferanten (EAN), dem die Zuordnung den Artikel und die
    /// Ausführung der Warenwirtschaft zuweist; ohne Artikelschlüssel ist er noch nicht zugeordnet.
    /// </summary>
    [DataContract]
    public class Sarz : AbbildungBasis
    {
        [DataMember] public byte sarz_mandant { get; set; }
        [DataMember] public int sarz_key_sarz { get; set; }
        [DataMember] public string sarz_ean { get; set; }
        [DataMember] public int? sarz_key_agru { get; set; }
        [DataMember] public byte? sarz_key_aaus { get; set; }
    }
}
