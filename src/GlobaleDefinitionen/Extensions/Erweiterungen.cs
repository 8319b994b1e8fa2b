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

        /// <summary>
        /// Der Text, eingesetzt in das Format ("Art.-Nr. {0}"); ohne Format der Text selbst.
        /// </summary>
        public static string FormatiereAus(this string text, string format)
        {
            return string.IsNullOrEmpty(format) ? text : string.Format(format, text);
        }

        /// <summary>
        /// Hängt die Elemente an die Liste an.
        /// </summary>
        public static void AddRange<T>(this IList<T> liste, IEnumerable<T> elemente)
        {
            foreach (var element in elemente ?? Enumerable.Empty<T>())
                liste.Add(element);
        }

        public static void Each<T>(this IEnumerable<T> folge, Action<T> aktion)
        {
            foreach (var element in folge)
                aktion(element);
        }

        /// <summary>
        /// Entfernt das Ende, wenn der Text darauf endet ("4711.JPG" ohne ".JPG" wird "4711");
        /// null bleibt null.
        /// </summary>
        public static string EntferneAmEnde(this string text, string ende)
        {
            return text != null && !string.IsNullOrEmpty(ende) && text.EndsWith(ende, StringComparison.Ordinal)
                ? text.Substring(0, text.Length - ende.Length)
                : text;
        }

        /// <summary>
        /// Wandelt die HTML-Sonderzeichen (Entitäten wie "&amp;auml;") des Textes in ihre Zeichen;
        /// null bleibt null.
        /// </summary>
        public static string WandleHtmlSonderzeichenFuer(this string text)
        {
            return text == null ? null : System.Net.WebUtility.HtmlDecode(text);
        }

        /// <summary>
        /// Der Name des Felds, auf das der Ausdruck zeigt (x =&gt; x.lief_ilnummer gibt
        /// lief_ilnummer), auch wenn der Wert dafür in object gewandelt wird.
        /// </summary>
        public static System.Reflection.MemberInfo GetMemberInfo<T>(this System.Linq.Expressions.Expression<Func<T, object>> ausdruck)
        {
            var rumpf = ausdruck.Body is System.Linq.Expressions.UnaryExpression umwandlung ? umwandlung.Operand : ausdruck.Body;
            return ((System.Linq.Expressions.MemberExpression)rumpf).Member;
        }

        /// <summary>
        /// Entfernt führende Nullen einer EAN ("0040" wird "40"); null bleibt null.
        /// </summary>
        public static string EntferneFuehrendeNullen(this string text)
        {
            return text?.TrimStart('0');
        }

        /// <summary>
        /// Der Text, oder der Ersatz, wenn er null ist.
        /// </summary>
        public static string ErsetzeNullMit(this string text, string ersatz)
        {
            return text ?? ersatz;
        }

        /// <summary>
        /// true, wenn beide Größenlisten dieselben Größen (EAN, Größe, Preise) in derselben
        /// Reihenfolge enthalten oder beide null sind.
        /// </summary>
        public static bool IstGleich(this IList<Impg> liste, IList<Impg> andere)
        {
            if (liste == null || andere == null)
                return liste == andere;
            return liste.Count == andere.Count && liste.Zip(andere, (a, b) =>
                a.impg_ean == b.impg_ean && a.impg_groesse == b.impg_groesse && a.impg_ek_netto == b.impg_ek_netto
                && a.impg_vk_soll == b.impg_vk_soll && a.impg_vk_mond == b.impg_vk_mond).All(x => x);
        }
    }
}
