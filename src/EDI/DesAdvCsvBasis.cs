/*
 * Shared base for the DESADV CSV record readers: a subclass stores the split fields of one record
 * in Elemente and reads them through the protected helpers. _ErmittleDatumsWert turns an
 * eight-character year-month-day string into a DateTime and reports failures as an
 * ArgumentException that names the date field. _KonvertiereZumInteger wraps integer parse failures
 * with a message supplied by the caller.
 */
using System;

namespace Implementationen.EDI
{
    public class  DesAdvCsvBasis
    {
        /// <summary>
        /// Replaced wholesale by each _SpeichereDatensatzImElementeArray call; the array reference
        /// is stored as is, not copied.
        /// </summary>
        protected string[] Elemente;

        protected void _SpeichereDatensatzImElementeArray(string[] datensatz)
        {
            Elemente = datensatz;
        }

        protected static DateTime _ErmittleDatumsWert(string wert, string datumsfeld)
        {
            // The length check runs first, so a null, empty or wrong-length value gets the
            // "fehlerhaft" message and never reaches Substring.
            _PrufeDenZuKonvertierendenDatumswert(wert, datumsfeld);

            return _BestimmeDenDatumswert(wert, datumsfeld);
        }

        private static DateTime _BestimmeDenDatumswert(string wert, string datumsfeld)
        {
            try
            {
                // Catches the ArgumentException from a non-numeric part as well as the
                // ArgumentOutOfRangeException that DateTime throws for an impossible month or day,
                // such as month 13. Both are rewrapped with the field name and the inner message.
                return _KonvertiereDasDatum(wert);
            }
            catch (Exception e)
            {
                throw new ArgumentException("Das " + datumsfeld + " im Header kann nicht konvertiert werden.\n" + e.Message);
            }
        }

        private static void _PrufeDenZuKonvertierendenDatumswert(string wert, string datumsfeld)
        {
            if (string.IsNullOrEmpty(wert) || wert.Length != 8)
            {
                throw new ArgumentException("Das " + datumsfeld + " im Header ist fehlerhaft.");
            }
        }

        private static DateTime _KonvertiereDasDatum(string wert)
        {
            var jahr = _ErmittleDasJahr(wert);
            var monat = _ErmittleDenMonat(wert);
            var tag = _ErmittleDenTag(wert);
            return _ErzeugeNeuenDatumswert(jahr, monat, tag);
        }

        private static DateTime _ErzeugeNeuenDatumswert(int jahr, int monat, int tag)
        {
            return new DateTime(jahr, monat, tag);
        }

        private static int _ErmittleDenTag(string wert)
        {
            // Characters at index 6-7 are the day, 4-5 the month and 0-3 the year.
            return _KonvertiereZumInteger(wert.Substring(6, 2), "Der Tag im Datumswert kann nicht als Integer interpretiert werden.");
        }

        private static int _ErmittleDenMonat(string wert)
        {
            return _KonvertiereZumInteger(wert.Substring(4, 2), "Der Monat im Datumswert kann nicht als Integer interpretiert werden.");
        }

        private static int _ErmittleDasJahr(string wert)
        {
            return _KonvertiereZumInteger(wert.Substring(0, 4), "Das Jahr im Datumswert kann nicht als Integer interpretiert werden.");
        }

        /// <summary>
        /// Parses through Int32, so values outside the int range fail with the given message.
        /// </summary>
        protected static int _KonvertiereZumInteger(string wert, string meldung)
        {
            try
            {
                return Convert.ToInt32(wert);
            }
            catch (Exception e)
            {
                throw new ArgumentException(meldung, e);
            }
        }
    }
}
