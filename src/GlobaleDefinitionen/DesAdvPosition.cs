using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Daten eines LIN-Satzes der GS1-CSV-Datei mit der Nummer seines Kopfes und der
    /// Paketnummer.
    /// </summary>
    [DataContract]
    public class DesAdvPosition
    {
        [DataMember] public int Nummer { get; set; }
        [DataMember] public string PaketNummer { get; set; }
        [DataMember] public string ArtikelEan { get; set; }
        [DataMember] public int Menge { get; set; }
        [DataMember] public string AuftragsnummerDesLieferanten { get; set; }
        [DataMember] public string AuftragsnummerDesKunden { get; set; }
    }
}
