/*
 * Keeps client settings (URL, user) and per-call settings (body, headers) in fields. Each GET or
 * POST builds a fresh HttpWebRequest from them and stores the UTF-8 response text in Antwort.
 * Network errors, error statuses and the listed argument and state errors become entries of the
 * returned FehlerObjekt instead of exceptions. Body and headers persist until
 * InitialisiereRestRequest clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using GlobaleDefinitionen;

namespace ElvoNex.Tools
{
    /// <summary>
    /// REST-Aufrufe über HttpWebRequest mit UTF-8-Texten. Body ohne eigenen Content-Type geht als
    /// application/json.
    /// </summary>
    public class RestWrapper : IRestWrapper
    {
        private const int _ZeitlimitMs = 30000;

        private string _Url = string.Empty;
        private string _Benutzer;
        private string _Passwort;

        private Uri _BasisUri;
        private ICredentials _Anmeldung;

        private string _Body;
        private List<KeyValuePair<string, string>> _Header = new List<KeyValuePair<string, string>>();

        public string Antwort { get; private set; } = string.Empty;

        public void SetzeUrl(string url)
        {
            _Url = url;
        }

        public void SetzeBenutzer(string benutzer, string passwort)
        {
            _Benutzer = benutzer;
            _Passwort = passwort;
        }

        public void InitialisiereRestClient()
        {
            _BasisUri = new Uri(_Url.TrimEnd('/') + "/");
            _Anmeldung = string.IsNullOrEmpty(_Benutzer) ? null : new NetworkCredential(_Benutzer, _Passwort);
        }

        public void InitialisiereRestRequest()
        {
            _Body = null;
            _Header = new List<KeyValuePair<string, string>>();
        }

        public void SetzeBody(string body)
        {
            _Body = body;
        }

        public void SetzeHeader(string name, string wert)
        {
            _Header.Add(new KeyValuePair<string, string>(name, wert));
        }

        public FehlerObjekt FuehrePostAus(string ressource)
        {
            return _FuehreAus("POST", ressource);
        }

        public FehlerObjekt FuehreGetAus(string ressource)
        {
            return _FuehreAus("GET", ressource);
        }

        private FehlerObjekt _FuehreAus(string methode, string ressource)
        {
            var fehler = new FehlerObjekt();
            // Antwort is cleared first, so a call that fails before any response leaves no stale
            // text from the previous call.
            Antwort = string.Empty;

            try
            {
                // The client is initialised lazily on the first call; a URL set later only takes
                // effect after InitialisiereRestClient runs again.
                if (_BasisUri == null)
                {
                    InitialisiereRestClient();
                }

                var anfrage = _ErzeugeAnfrage(methode, ressource);
                using (var antwort = (HttpWebResponse)anfrage.GetResponse())
                {
                    Antwort = _LiesText(antwort);
                }
            }
            catch (WebException ex)
            {
                // When there is no response at all, e.g. after a timeout or a refused connection,
                // only the exception message is recorded.
                var antwort = ex.Response as HttpWebResponse;
                if (antwort == null)
                {
                    fehler.Add(string.Format("{0} {1}: {2}", methode, ressource, ex.Message));
                    return fehler;
                }

                using (antwort)
                {
                    Antwort = _LiesText(antwort);
                    // An error status still carries a body; it is kept in Antwort and appended to
                    // the message, e.g. POST rechnungen: 400 Bad Request {...}. Trim drops the
                    // trailing space when the body is empty.
                    fehler.Add(string.Format("{0} {1}: {2} {3} {4}", methode, ressource, (int)antwort.StatusCode, antwort.StatusDescription, Antwort).Trim());
                }
            }
            catch (Exception ex) when (ex is UriFormatException || ex is ArgumentException || ex is InvalidOperationException || ex is NotSupportedException)
            {
                // Only these exception types are turned into errors; any other exception reaches
                // the caller.
                fehler.Add(string.Format("{0} {1}: {2}", methode, ressource, ex.Message));
            }

            return fehler;
        }

        private HttpWebRequest _ErzeugeAnfrage(string methode, string ressource)
        {
            // The leading slash is stripped because /x would resolve from the host root and drop
            // the base path; a null resource addresses the base itself.
            var anfrage = (HttpWebRequest)WebRequest.Create(new Uri(_BasisUri, (ressource ?? string.Empty).TrimStart('/')));
            anfrage.Method = methode;
            anfrage.Timeout = _ZeitlimitMs;
            anfrage.Credentials = _Anmeldung;
            anfrage.Accept = "application/json";

            // Headers are applied before the body, so a Content-Type header is already set when
            // the default is chosen; headers also cannot change once the request stream is open.
            foreach (var header in _Header)
            {
                _SetzeHeaderIn(anfrage, header.Key, header.Value);
            }

            if (_Body != null)
            {
                if (string.IsNullOrEmpty(anfrage.ContentType))
                {
                    anfrage.ContentType = "application/json";
                }

                // ContentLength uses the UTF-8 byte count, not the character count: ä is one
                // character but two bytes.
                var bytes = Encoding.UTF8.GetBytes(_Body);
                anfrage.ContentLength = bytes.Length;
                using (var strom = anfrage.GetRequestStream())
                {
                    strom.Write(bytes, 0, bytes.Length);
                }
            }

            return anfrage;
        }

        /// <summary>
        /// Content-Type und Accept setzt HttpWebRequest nur über seine Eigenschaften.
        /// </summary>
        private static void _SetzeHeaderIn(HttpWebRequest anfrage, string name, string wert)
        {
            if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
            {
                anfrage.ContentType = wert;
            }
            else if (string.Equals(name, "Accept", StringComparison.OrdinalIgnoreCase))
            {
                anfrage.Accept = wert;
            }
            else
            {
                // Headers that the request reserves for itself make this indexer throw
                // ArgumentException, which _FuehreAus records as an error; a repeated name keeps
                // its last value.
                anfrage.Headers[name] = wert;
            }
        }

        private static string _LiesText(HttpWebResponse antwort)
        {
            // The response is decoded as UTF-8 regardless of any charset the server sends.
            using (var leser = new StreamReader(antwort.GetResponseStream(), Encoding.UTF8))
            {
                return leser.ReadToEnd();
            }
        }
    }
}
