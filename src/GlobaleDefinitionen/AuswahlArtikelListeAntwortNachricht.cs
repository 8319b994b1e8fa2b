/*
 * Carries the article hits of a catalogue search back to the caller as a data contract.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Antwort der Katalogsuche: die gefundenen Auswahlartikel.
    /// </summary>
    [DataContract]
    public class AuswahlArtikelListeAntwortNachricht : AntwortNachrichtBasis
    {
        public AuswahlArtikelListeAntwortNachricht()
        {
            // The list starts empty, so a search without hits returns an empty list instead of
            // null.
            Inhalt = new ObservableCollection<AuswahlArtikel>();
        }

        [DataMember]
        public ObservableCollection<AuswahlArtikel> Inhalt { get; set; }
    }
}
