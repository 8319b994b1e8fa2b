using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Das Ergebnis eines Bilder-Downloads aus dem Webkatalog: die Artikel, deren Bild geladen
    /// wurde, die Anzahl der Artikel ohne Bild und die Fehler.
    /// </summary>
    [DataContract]
    public class BilderListenDowloadInfo
    {
        [DataMember]
        public List<ListenArtikel> Liste { get; set; }

        [DataMember]
        public int AnzahlFehlschlaege { get; set; }

        [DataMember]
        public FehlerObjekt Fehler { get; set; }
    }
}
