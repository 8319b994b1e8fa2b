using System;
using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Buchung, die einem Auftrag eine Artikelposition mit Mengen je Filiale und Größe
    /// hinzufügt oder deren Mengen erhöht.
    /// </summary>
    public class BuchungDispoPlus : Buchung, IBuchungDispoPlus
    {
        public BuchungDispoPlus()
        {
            Positionen = new List<BuchungDispoPlusPosition>();
        }

        public int Bestellnummer { get; set; }
        public string Katalognummer { get; set; }
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        public short LfdNr { get; set; }
        public DateTime Liefertermin { get; set; }
        public string Waehrung { get; set; }
        public string Warengruppe { get; set; }
        public ErweiterteRabattParameter Einkaufskonditionen { get; set; }
        /// <summary>Der Verteiler des Auftrags (bkop_key_vert).</summary>
        public int? KeyVert { get; set; }

        /// <summary>
        /// Die Sortiments-EAN der Positionen; eine Buchung hält nur Positionen eines Sortiments.
        /// </summary>
        public string FsEan
        {
            get { return Positionen?.Select(p => p.FsEan).FirstOrDefault(e => e != null); }
        }

        public IList<BuchungDispoPlusPosition> Positionen { get; set; }
    }
}
