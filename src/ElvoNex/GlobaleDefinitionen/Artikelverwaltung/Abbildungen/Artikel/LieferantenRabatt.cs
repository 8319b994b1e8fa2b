using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel
{
    /// <summary>
    /// Die Rabatte eines Lieferanten (rabf) und der daraus nacheinander angewandt entstehende
    /// Gesamtrabatt in Prozent.
    /// </summary>
    public class LieferantenRabatt
    {
        public decimal GesamtRabatt { get; set; }
        public IList<Rabf> RabattListe { get; set; }
    }
}
