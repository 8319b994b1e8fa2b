using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die erweiterten Einkaufskonditionen (Rabattmodell 2) einer Disposition.
    /// </summary>
    public class ErweiterteRabattParameter
    {
        public ErweiterteRabattParameter()
        {
            AkekListe = new List<Akek>();
        }

        public List<Akek> AkekListe { get; set; }
    }
}
