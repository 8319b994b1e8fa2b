using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die neuen Einkaufspreise einer Auftragsposition, je Filiale und Größe.
    /// </summary>
    public class BuchungsparameterDispoAenderung
    {
        public int BestNr { get; set; }
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        public short LfdNr { get; set; }
        public string Waehrung { get; set; }
        public List<BuchungsparameterDispoAenderungPosition> Positionen { get; set; }
    }
}
