// Stand-in for the data behind the Lanvoro portal: its users with their passwords and the orders
// of the dashboard, read from the shipped data file (lanvoro.json).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanvoro
{
    /// <summary>
    /// Die Benutzer des Portals und die Bestellungen, die das Dashboard zeigt (je Bestellung die
    /// Felder des Portals: order_id, is_canceled ...).
    /// </summary>
    public class Portaldaten
    {
        public List<Portalbenutzer> Benutzer { get; set; } = new List<Portalbenutzer>();

        public List<JObject> Bestellungen { get; set; } = new List<JObject>();

        public static Portaldaten Lade(string datei)
        {
            return JsonConvert.DeserializeObject<Portaldaten>(File.ReadAllText(datei));
        }

        /// <summary>
        /// true, wenn es den Benutzer mit genau diesem Passwort gibt (Groß-/Kleinschreibung zählt).
        /// </summary>
        public bool PruefeAnmeldung(string benutzername, string passwort)
        {
            return !string.IsNullOrEmpty(benutzername)
                   && Benutzer.Any(b => b.Username == benutzername && b.Passwort == passwort);
        }
    }
}
