using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Daten eines HDR-Satzes der GS1-CSV-Datei, ergänzt um Nummer, Datei, Empfänger aus dem
    /// ENV-Satz und die Paketanzahl.
    /// </summary>
    [DataContract]
    public class DesAdvKopf
    {
        /// <summary>Laufende Nummer des Kopfes in der Datei; die Positionen verweisen darauf.</summary>
        [DataMember] public int Nummer { get; set; }
        [DataMember] public string Dateiname { get; set; }
        [DataMember] public string DokumentenId { get; set; }
        [DataMember] public DateTime DokumentenDatum { get; set; }
        [DataMember] public DateTime Versanddatum { get; set; }
        [DataMember] public string IlnDesLieferanten { get; set; }
        [DataMember] public string IlnDesKunden { get; set; }
        [DataMember] public string IlnDesLieferorts { get; set; }
        [DataMember] public string IlnDesEmpfaengers { get; set; }
        [DataMember] public string BestellnummerDesLieferanten { get; set; }
        [DataMember] public string BestellnummerDesKunden { get; set; }
        [DataMember] public int AnzahlDerPakete { get; set; }
    }
}
