using System;
using System.Globalization;
using System.Xml;

namespace Implementationen
{
    /// <summary>
    /// Liest und schreibt die Kindelemente eines Parameter-Elements (&lt;parameter&gt;&lt;Server&gt;...),
    /// wie EmailClientBasis sie liest und MailVerarbeiter sie schreibt.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Der Text des Kindelements name; null, wenn es fehlt.
        /// </summary>
        public static string ReadString(XmlElement element, string name)
        {
            return element?[name]?.InnerText;
        }

        /// <summary>
        /// Die Zahl im Kindelement name; der Vorgabewert, wenn es fehlt oder keine Zahl ist.
        /// </summary>
        public static int ReadInt(XmlElement element, string name, int vorgabe)
        {
            int wert;
            return int.TryParse(ReadString(element, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out wert) ? wert : vorgabe;
        }

        /// <summary>
        /// true/false (gleich welcher Schreibweise) oder 1/0 im Kindelement name; der Vorgabewert,
        /// wenn es fehlt oder nichts davon ist.
        /// </summary>
        public static bool ReadBool(XmlElement element, string name, bool vorgabe)
        {
            var text = ReadString(element, name)?.Trim();
            bool wert;
            if (bool.TryParse(text, out wert))
                return wert;
            return text == "1" || (text != "0" && vorgabe);
        }

        /// <summary>
        /// Hängt an element das Kindelement name mit dem Text wert an (leer bei null).
        /// </summary>
        public static void WriteString(XmlElement element, string name, string wert)
        {
            var kind = element.OwnerDocument.CreateElement(name);
            kind.InnerText = wert ?? string.Empty;
            element.AppendChild(kind);
        }

        public static void WriteInt(XmlElement element, string name, int wert)
        {
            WriteString(element, name, wert.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Schreibt true oder false.
        /// </summary>
        public static void WriteBool(XmlElement element, string name, bool wert)
        {
            WriteString(element, name, wert ? "true" : "false");
        }
    }
}
