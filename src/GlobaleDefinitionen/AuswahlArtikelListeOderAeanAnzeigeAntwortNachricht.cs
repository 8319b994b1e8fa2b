using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Antwort beim Ergänzen von EANs: eine Auswahlliste (mehrere Katalogtreffer) oder die EANs
    /// des Artikels mit ihren Größen.
    /// </summary>
    [DataContract]
    public class AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht : AntwortNachrichtBasis
    {
        [DataMember]
        public ObservableCollection<AuswahlArtikel> Inhalt { get; set; }

        [DataMember]
        public List<AeanAnzeige> AeanAnzeigeListe { get; set; }
    }
}
