using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Lieferavis aus dem GS1-CSV-Import: der Kopf (desk) mit seinen Positionen (desp).
    /// </summary>
    [DataContract]
    public class DesAdv : AbbildungBasis
    {
        [DataMember] public Desk AuftragsKopf { get; set; }
        [DataMember] public IList<Desp> AuftragsPositionen { get; set; }
    }
}
