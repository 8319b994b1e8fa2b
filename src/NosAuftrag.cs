using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Eine NOS-Bestellung für einen Lieferanten: die Buchungen, der Auftrag, in den gebucht wird
    /// (0: ein neuer), der Auftragswert und die Einstellung.
    /// </summary>
    public class NosAuftrag
    {
        public NosAuftrag()
        {
            Buchungen = new List<IBuchung>();
        }

        public IList<IBuchung> Buchungen { get; set; }
        public int Bestellnummer { get; set; }
        public decimal Auftragswert { get; set; }
        public Nose NosEinstellung { get; set; }
    }
}
