using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Antwort der Übernahme mehrerer Artikel: ein Listeneintrag je übernommenem Artikel.
    /// </summary>
    [DataContract]
    public class ListenArtikelAntwortNachricht : AntwortNachrichtBasis
    {
        [DataMember]
        public ObservableCollection<ListenArtikel> Inhalt { get; set; }
    }
}
