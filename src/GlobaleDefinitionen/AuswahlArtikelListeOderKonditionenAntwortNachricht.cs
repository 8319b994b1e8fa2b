using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Antwort mit einer Auswahlliste (mehrere Katalogtreffer) oder dem übernommenen Artikel mit
    /// seinen Bestellkonditionen.
    /// </summary>
    [DataContract]
    public class AuswahlArtikelListeOderKonditionenAntwortNachricht : AntwortNachrichtBasis
    {
        [DataMember]
        public ObservableCollection<AuswahlArtikel> Inhalt { get; set; }

        [DataMember]
        public Artikeldaten Artikel { get; set; }

        [DataMember]
        public Bestellkonditionen Bestellkonditionen { get; set; }

        [DataMember]
        public string Ean { get; set; }
    }
}
