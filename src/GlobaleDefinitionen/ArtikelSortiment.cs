using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Festsortiment eines Artikels: Kopf (afsk) und seine Größenpositionen (afsg).
    /// </summary>
    [DataContract]
    public class ArtikelSortiment : AbbildungBasis
    {
        public ArtikelSortiment()
        {
            Kopf = new Afsk();
            Positionen = new List<Afsg>();
        }

        [DataMember] public Afsk Kopf { get; set; }
        [DataMember] public IList<Afsg> Positionen { get; set; }
    }
}
