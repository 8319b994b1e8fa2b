using System;
using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Eine Buchung, die einem Auftrag eine Artikelposition mit Mengen je Filiale und Größe
    /// hinzufügt oder deren Mengen erhöht.
    /// </summary>
    public interface IBuchungDispoPlus : IBuchung
    {
        int Bestellnummer { get; set; }
        string Katalognummer { get; set; }
        int KeyAgru { get; set; }
        byte KeyAaus { get; set; }
        /// <summary>
        /// Die laufende Nummer der Auftragsposition (bpar_lfd_nr); 0 oder kleiner: neue Position.
        /// </summary>
        short LfdNr { get; set; }
        DateTime Liefertermin { get; set; }
        string Waehrung { get; set; }
        string Warengruppe { get; set; }
        ErweiterteRabattParameter Einkaufskonditionen { get; set; }
        /// <summary>
        /// Die EAN des Sortiments, aus dem die Positionen stammen (null: freie Größen).
        /// </summary>
        string FsEan { get; }
        IList<BuchungDispoPlusPosition> Positionen { get; set; }
    }
}
