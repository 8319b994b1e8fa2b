using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Angaben eines Artikels aus verbundenen Tabellen: die Kurzbezeichnungen seines
    /// Lieferanten (agru_key_lief) und seines Herstellers (agru_key_herst) aus lief.
    /// </summary>
    [DataContract]
    public class ArtikeldatenWeitere
    {
        [DataMember]
        public string lief_kurz { get; set; }

        [DataMember]
        public string lief_herst_kurz { get; set; }
    }
}
