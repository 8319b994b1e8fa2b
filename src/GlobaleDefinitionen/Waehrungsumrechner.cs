/*
 * Converts amounts between currencies using a list of Kurs rows held in one field. The list can be
 * given at construction or replaced later with SetzeKursListe. Waehrungsumrechnen multiplies by
 * the rate that Wechselkurs finds and rounds the result to cents. Currency codes are compared
 * without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Rechnet mit den Kursen einer Kursliste um: ein Kurs von→nach wird multipliziert, ein Kurs
    /// nach→von geteilt. Fehlt beides, ist das ein Fehler.
    /// </summary>
    public class Waehrungsumrechner : IWaehrungsumrechner
    {
        private IList<Kurs> _Kurse;

        public Waehrungsumrechner()
            : this(null)
        {
        }

        public Waehrungsumrechner(IList<Kurs> kurse)
        {
            SetzeKursListe(kurse);
        }

        public void SetzeKursListe(IList<Kurs> kurse)
        {
            // Null becomes an empty list, so the lookups never run on null.
            _Kurse = kurse ?? new List<Kurs>();
        }

        public decimal Waehrungsumrechnen(decimal betrag, string von, string nach)
        {
            // Midpoints round away from zero, for example 10.005 at rate 1 gives 10.01.
            return Math.Round(betrag * Wechselkurs(von, nach), 2, MidpointRounding.AwayFromZero);
        }

        public decimal Wechselkurs(string von, string nach)
        {
            // A missing code on either side, or the same code on both sides, returns rate 1
            // without searching the list.
            if (string.IsNullOrEmpty(von) || string.IsNullOrEmpty(nach) || string.Equals(von, nach, StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }
            // Rows with rate 0 are skipped here and below, which also keeps the division by
            // zurueck.kurs_kurs away from zero.
            var hin = _Kurse.FirstOrDefault(k => _Gleich(k.kurs_waervon, von) && _Gleich(k.kurs_waerin, nach) && k.kurs_kurs != 0);
            if (hin != null)
            {
                return hin.kurs_kurs;
            }
            var zurueck = _Kurse.FirstOrDefault(k => _Gleich(k.kurs_waervon, nach) && _Gleich(k.kurs_waerin, von) && k.kurs_kurs != 0);
            if (zurueck != null)
            {
                // A reverse entry is inverted: a rate of 4 from nach to von gives 0.25.
                return 1 / zurueck.kurs_kurs;
            }
            throw new DataException(string.Format("Kein Kurs von {0} nach {1}.", von, nach));
        }

        private static bool _Gleich(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
