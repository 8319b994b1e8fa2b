/*
 * Formats one log line and writes it to standard error, and also appends it to a file when the
 * LogDatei app setting is non-empty; every overload ends in the five-argument SchreibeLogEintrag.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using GlobaleDefinitionen;

namespace ElvoNex
{
    /// <summary>
    /// Schreibt das Anwendungslog: jede Zeile nach Standardfehler und, wenn die Einstellung
    /// LogDatei des Programms gesetzt ist, an diese Datei angehängt.
    /// </summary>
    public static class LogSchreiber
    {
        private static readonly object _Sperre = new object();

        public static void SchreibeLogEintrag(LogLevel level, string text, string benutzer, string quelle)
        {
            SchreibeLogEintrag(level, text, benutzer, quelle, null);
        }

        public static void SchreibeLogEintrag(LogLevel level, string text, string benutzer, string quelle, Exception ausnahme)
        {
            // The line holds local time, the level left-aligned in 11 characters, the source, the
            // user in brackets, the text, and then the full exception on a new line; several
            // LogLevel names share a value, so the printed name is whichever one the runtime picks
            // for that value.
            var zeile = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} {1,-11} {2} [{3}] {4}{5}",
                DateTime.Now, level, quelle, benutzer, text, ausnahme == null ? string.Empty : Environment.NewLine + ausnahme);

            // The lock keeps lines from concurrent threads from interleaving on the console and in
            // the file.
            lock (_Sperre)
            {
                Console.Error.WriteLine(zeile);

                var datei = ConfigurationManager.AppSettings["LogDatei"];
                if (!string.IsNullOrEmpty(datei))
                    File.AppendAllText(datei, zeile + Environment.NewLine);
            }
        }

        public static void SchreibeException(Exception ausnahme, string benutzer, string quelle)
        {
            SchreibeException(LogLevel.Error, ausnahme, benutzer, quelle);
        }

        public static void SchreibeException(LogLevel level, Exception ausnahme, string benutzer, string quelle)
        {
            // The exception must not be null, because its Message is read directly; the whole
            // exception then follows on the next line.
            SchreibeLogEintrag(level, ausnahme.Message, benutzer, quelle, ausnahme);
        }

        /// <summary>
        /// Schreibt die Fehler des Objekts ins Log, wenn es welche hat, und gibt es zurück.
        /// </summary>
        public static FehlerObjekt SchreibeLogEintragUndGebeFehlerObjektZurueck(ServerParameter parameter, FehlerObjekt fehler)
        {
            // A null object or one without errors is returned without logging; the source is
            // always IPOS, and a null parameter leaves the user null.
            if (fehler != null && fehler.HatFehler())
                SchreibeLogEintrag(LogLevel.Error, fehler.ToString(), parameter?.UserId, "IPOS");

            return fehler;
        }
    }
}
