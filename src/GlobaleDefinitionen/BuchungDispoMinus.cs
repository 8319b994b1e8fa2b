/*
 * Describes one booking that lowers quantities of an article for one branch. The header carries
 * the article, branch and sortiment data. Each entry in Positionen names an order position and a
 * size with the amount to subtract.
 */
using System;
using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Buchung, die Mengen einer Auftragsposition für eine Filiale herabsetzt.
    /// </summary>
    public class BuchungDispoMinus : Buchung
    {
        public BuchungDispoMinus()
        {
            // Positionen starts as an empty list, so entries can be added at once.
            Positionen = new List<BuchungDispoMinusPosition>();
        }

        public DateTime Buchungsdatum { get; set; }
        public string Memo { get; set; }
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        public int KeyFili { get; set; }
        public int FsAnzahl { get; set; }
        public string FsEan { get; set; }
        public string FsName { get; set; }
        public int FsNummer { get; set; }
        public List<BuchungDispoMinusPosition> Positionen { get; set; }
    }
}
