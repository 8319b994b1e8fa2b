using System;
using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen.Extensions
{
    /// <summary>
    /// Kleine Erweiterungsmethoden für Listen, Texte und Datumswerte.
    /// </summary>
    public static class Erweiterungen
    {
        /// <summary>
        /// true, wenn die Folge nicht null ist und mindestens ein Element hat.
        /// </summary>
        public static bool HatElemente<T>(this IEnumerable<T> folge)
        {
            return folge != null && folge.Any();
        }

        /// <summary>
        /// Kürzt einen Text auf die angegebene Länge; null bleibt null.
        /// </summary>
        public static string KuerzeAuf(this string text, int laenge)
        {
            return text == null || text.Length <= laenge ? text : text.Substring(0, laenge);
        }

        public static DateTime SetzeZeitAufTagesAnfang(this DateTime datum)
        {
            return datum.Date;
        }

        public static DateTime SetzeZeitAufTagesEnde(this DateTime datum)
        {
            return datum.Date.AddDays(1).AddTicks(-1);
        }

        public static void Each<T>(this IEnumerable<T> folge, Action<T> aktion)
        {
            foreach (var element in folge)
                aktion(element);
        }
    }
}
