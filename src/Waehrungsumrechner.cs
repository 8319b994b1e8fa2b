using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Rechnet Beträge mit einer gesetzten Kursliste um: mit dem Kurs von-nach, sonst durch den
    /// Kurs nach-von; gleiche oder leere Währungen lassen den Betrag unverändert, ein fehlender
    /// Kurs ist ein Fehler.
    /// </summary>
    public class Waehrungsumrechner : IWaehrungsumrechner
    {
        private IList<Kurs> _Kurse = new List<Kurs>();

        public void SetzeKursListe(IList<Kurs> kurse)
        {
            _Kurse = kurse ?? new List<Kurs>();
        }

        public decimal Waehrungsumrechnen(decimal betrag, string waehrungVon, string waehrungNach)
        {
            if (string.IsNullOrEmpty(waehrungVon) || string.IsNullOrEmpty(waehrungNach) || waehrungVon == waehrungNach)
            {
                return betrag;
            }
            var kurs = _Kurse.FirstOrDefault(k => k.kurs_waervon == waehrungVon && k.kurs_waerin == waehrungNach && k.kurs_kurs != 0);
            if (kurs != null)
            {
                return betrag * kurs.kurs_kurs;
            }
            var umgekehrt = _Kurse.FirstOrDefault(k => k.kurs_waervon == waehrungNach && k.kurs_waerin == waehrungVon && k.kurs_kurs != 0);
            if (umgekehrt != null)
            {
                return betrag / umgekehrt.kurs_kurs;
            }
            throw new InvalidOperationException("Kein Kurs von " + waehrungVon + " nach " + waehrungNach + ".");
        }
    }
}
