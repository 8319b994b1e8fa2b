using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Artikel mit einer Ausführung: Grunddaten (agru), Ausführung (aaus), Attribute (attr),
    /// die EANs seiner Größen (aean) und seine Preise (arek/arvk).
    /// </summary>
    [DataContract]
    public class Artikel : AbbildungBasis
    {
        [DataMember] public Agru Grunddaten { get; set; }
        [DataMember] public Aaus Ausfuehrung { get; set; }
        [DataMember] public Attr Attribute { get; set; }
        [DataMember] public IList<Aean> AeanGroessenListe { get; set; }
        [DataMember] public Artikelpreise Artikelpreise { get; set; }
    }
}
