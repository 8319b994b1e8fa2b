// Stand-in for the Lanvoro portal's REST api: POST login issues a token for a known user and
// password, GET /dashboard/order-data returns the orders to a caller with such a token.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanvoro
{
    /// <summary>
    /// Beantwortet die Anfragen des Portals: Anmeldung (JSON username, password, type) gibt
    /// {"token": ...} oder 401; die Bestelldaten gibt es nur mit dem Token im Header auth-token
    /// als {"data": [...]}, sonst 401. Andere Pfade 404, andere Methoden 405.
    /// </summary>
    public class Portal
    {
        private readonly Portaldaten _Daten;
        private readonly ConcurrentDictionary<string, string> _Tokens = new ConcurrentDictionary<string, string>();

        public Portal(Portaldaten daten)
        {
            _Daten = daten;
        }

        public void Beantworte(HttpListenerContext kontext)
        {
            var pfad = kontext.Request.Url.AbsolutePath.TrimEnd('/');
            try
            {
                switch (pfad)
                {
                    case "/login":
                        _Anmelden(kontext);
                        break;
                    case "/dashboard/order-data":
                        _Bestelldaten(kontext);
                        break;
                    default:
                        _Antworte(kontext, 404, new JObject { ["message"] = "not found" });
                        break;
                }
            }
            catch (JsonException ex)
            {
                _Antworte(kontext, 400, new JObject { ["message"] = ex.Message });
            }
        }

        private void _Anmelden(HttpListenerContext kontext)
        {
            if (kontext.Request.HttpMethod != "POST")
            {
                _Antworte(kontext, 405, new JObject { ["message"] = "method not allowed" });
                return;
            }

            string body;
            using (var leser = new StreamReader(kontext.Request.InputStream, Encoding.UTF8))
            {
                body = leser.ReadToEnd();
            }
            var anmeldung = JObject.Parse(body);
            var benutzername = (string)anmeldung["username"];

            if (!_Daten.PruefeAnmeldung(benutzername, (string)anmeldung["password"]))
            {
                Console.WriteLine("login abgewiesen: {0}", benutzername);
                _Antworte(kontext, 401, new JObject { ["message"] = "invalid credentials" });
                return;
            }

            var token = Guid.NewGuid().ToString("N");
            _Tokens[token] = benutzername;
            Console.WriteLine("login: {0}", benutzername);
            _Antworte(kontext, 200, new JObject { ["token"] = token });
        }

        private void _Bestelldaten(HttpListenerContext kontext)
        {
            if (kontext.Request.HttpMethod != "GET")
            {
                _Antworte(kontext, 405, new JObject { ["message"] = "method not allowed" });
                return;
            }

            var token = kontext.Request.Headers["auth-token"];
            string benutzername;
            if (string.IsNullOrEmpty(token) || !_Tokens.TryGetValue(token, out benutzername))
            {
                _Antworte(kontext, 401, new JObject { ["message"] = "invalid token" });
                return;
            }

            Console.WriteLine("order-data: {0}, {1} Bestellungen", benutzername, _Daten.Bestellungen.Count);
            _Antworte(kontext, 200, new JObject { ["data"] = new JArray(_Daten.Bestellungen) });
        }

        private static void _Antworte(HttpListenerContext kontext, int status, JObject inhalt)
        {
            var bytes = Encoding.UTF8.GetBytes(inhalt.ToString(Formatting.None));
            kontext.Response.StatusCode = status;
            kontext.Response.ContentType = "application/json; charset=utf-8";
            kontext.Response.ContentLength64 = bytes.Length;
            kontext.Response.OutputStream.Write(bytes, 0, bytes.Length);
            kontext.Response.OutputStream.Close();
        }
    }
}
