using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Stammdaten eines Artikels mit einer Ausführung: Grunddaten (agru), Ausführung (aaus),
    /// Attribute (attr), die EANs seiner Größen (aean), seine Preise (arek/arvk) und weitere
    /// Bezeichnungen aus Nachbartabellen. So wird er in Antwortnachrichten übertragen.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Artikel))]
    public class Artikeldaten : AbbildungBasis, IArtikel
    {
        [DataMember] public Agru Grunddaten { get; set; }
        [DataMember] public Aaus Ausfuehrung { get; set; }
        [DataMember] public Attr Attribute { get; set; }
        [DataMember] public IList<Aean> AeanGroessenListe { get; set; }
        [DataMember] public Artikelpreise Artikelpreise { get; set; }
        [DataMember] public ArtikelWeitereDaten Weitere { get; set; }

        /// <summary>
        /// Die Preisstaffel (Artikelpreise.Preise), null ohne Artikelpreise.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PreisPosition> Preise
        {
            get { return Artikelpreise?.Preise; }
        }
    }
}
