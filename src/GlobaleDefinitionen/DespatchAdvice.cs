using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Lieferavis (DESADV): der Kopf (dadk) mit seinen Positionen (dadp).
    /// </summary>
    public class DespatchAdvice
    {
        public Dadk Kopf { get; set; }

        public IList<Dadp> Positionen { get; set; } = new List<Dadp>();
    }
}
