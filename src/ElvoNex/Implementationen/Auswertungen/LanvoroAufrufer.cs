/*
 * Fetches the order list from the portal's REST API. It reads the base URL from an option and gets
 * the user's credentials from the data finder. It then posts them to the login endpoint for a
 * token, sends a GET with that token and deserialises the response. All HTTP work goes through one
 * injected REST wrapper: URL, user, client and request are set in that order, and its Antwort
 * holds the last response body. Failures the code checks are logged and yield an order list with
 * no data; a null server parameter throws.
 */
using System;
using Implementationen.EDI;
using ElvoNex;
using ElvoNex.Tools;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Auswertungen
{
    /// <inheritdoc/>
    public class LanvoroAufrufer : ILanvoroAufrufer
    {
        private readonly Tools.IRestWrapper _RestWrapper;
        private readonly IJsonSerialisierer _JsonSerialisierer;
        private readonly ILanvoroAufrufDatenErmittler _DatenErmittler;
        private readonly IOptiService _OptiImplementation;

        private ServerParameter _ServerParameter;
        /// <summary>
        /// Replaced by a new empty list on every call, so any early return hands back an object
        /// whose data is null.
        /// </summary>
        private global::Implementationen.EDI.LanvoroOrderListe _Bestellungen;

        public LanvoroAufrufer()
            
            : 
                this(new Tools.RestWrapper(), new JsonSerialisierer(), new LanvoroAufrufDatenErmittler(), new global::Implementationen.OptiImplementation())
        {
        }

        /// <summary>
        /// Basisadresse des Lanvoro-Servers mit <c>http://</c> und ohne Schrägstrich hinten
        /// </summary>
        private string _BasisUrl = string.Empty;

        /// <summary>
        /// Copied from the data finder only after it reports success; _Passwort holds the decrypted
        /// password.
        /// </summary>
        private string _Benutzername = string.Empty;
        private string _Passwort = string.Empty;

        public LanvoroAufrufer(Tools.IRestWrapper restWrapper, IJsonSerialisierer jsonSerialisierer, ILanvoroAufrufDatenErmittler datenErmittler, IOptiService optiImplementation)
        {
            _RestWrapper = restWrapper;
            _JsonSerialisierer = jsonSerialisierer;
            _DatenErmittler = datenErmittler;
            _OptiImplementation = optiImplementation;
        }

        /// <inheritdoc/>
        public string Token { get; set; }

        /// <include file='ILanvoroAufrufer.xml' path='//XmlDoku/LanvoroAufrufer[@id="ErmittleBestellungen"]/*'/>
        public global::Implementationen.EDI.LanvoroOrderListe ErmittleBestellungen(ServerParameter serverParameter)
        {
            // A null parameter throws before any state is reset.
            _PruefeParameter(serverParameter);
            _InitialisiereBestellungen();

            if (!_ErmittleZugangsdaten())
            {
                return _Bestellungen;
            }

            return _ErmittleBestellungen();
        }

        private void _PruefeParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            _ServerParameter = serverParameter;
        }

        private void _InitialisiereBestellungen()
        {
            _Bestellungen = new global::Implementationen.EDI.LanvoroOrderListe();
        }

        private bool _ErmittleZugangsdaten()
        {
            // An empty option value ends the call before the data finder or the network is used.
            _BasisUrl = _OptiImplementation.HoleStringWertMitDefault(_ServerParameter, OptiEintraege.LanvoroPortalUrl, string.Empty);

            if (string.IsNullOrWhiteSpace(_BasisUrl))
            {
                var urlAusOption = new FehlerObjekt("Die LanvoroPortalUrl (Option 5051) ist nicht gesetzt.");
                _LoggeFehler(urlAusOption);

                return false;
            }

            // The data finder's Username and Passwort are read only when it reports success, since
            // it leaves them empty otherwise.
            var zugangsdatenUebernommen = _DatenErmittler.ErmittleDatenFuerDenAufruf(_ServerParameter);

            if (!zugangsdatenUebernommen)
            {
                var daten = new FehlerObjekt("Die Benutzerdaten für den Lanvoro-Aufruf konnten nicht ermittelt werden.");
                _LoggeFehler(daten);

                return false;
            }

            _Benutzername = _DatenErmittler.Username;
            _Passwort = _DatenErmittler.Passwort;

            return true;
        }

        private global::Implementationen.EDI.LanvoroOrderListe _ErmittleBestellungen()
        {
            _SetzeUrl();

            if (!_Login())
            {
                return _Bestellungen;
            }

            _LiesBestellungenVonLanvoro();

            return _Bestellungen;
        }

        private void _SetzeUrl()
        {            
            _RestWrapper.SetzeUrl(_BasisUrl);
        }

        private bool _Login()
        {
            // Clearing first keeps a failed login from leaving an earlier token in place.
            Token = string.Empty;

            _RestWrapper.SetzeBenutzer(_Benutzername, _Passwort);
            _RestWrapper.InitialisiereRestClient();

            var loginErfolgreich = _ErmittleToken();

            return loginErfolgreich;
        }

        /// <summary>
        /// Login am Lanvoro-Server, erzeugt Token
        /// </summary>
        private bool _ErmittleToken()
        {
            _RestWrapper.InitialisiereRestRequest();

            var body = _ErzeugeBody();
            _RestWrapper.SetzeBody(body);

            // The login path is relative and is combined with the base URL set in _SetzeUrl.
            var fehler = _RestWrapper.FuehrePostAus("login");

            if (fehler.HatFehler())
            {
                _LoggeFehler(fehler);

                return false;
            }

            fehler = _LiesTokenAus(_RestWrapper.Antwort);

            if (fehler.HatFehler())
            {
                _LoggeFehler(fehler);

                return false;
            }

            // A parsed response whose token is missing, empty or whitespace also counts as a
            // failed login.
            var tokenUebernommen = !string.IsNullOrWhiteSpace(Token);

            return tokenUebernommen;
        }

        private string _ErzeugeBody()
        {
            // The outer braces are added after formatting, because literal braces inside a
            // string.Format template would be taken as placeholders. Example: user "000042_mm" and
            // password "x" give a body with "username": "000042_mm", "password": "x" and the fixed
            // type.
            const string BODYTEMPLATE = @"
  ""username"": ""{0}"", 
  ""password"": ""{1}"",
  ""type"": ""ipos""
";
            var formatierterBody = string.Format(BODYTEMPLATE, _Benutzername, _Passwort);
            var body = '{' + formatierterBody + '}';

            return body;
        }

        private FehlerObjekt _LiesTokenAus(string antwort)
        {
            var fehler = new FehlerObjekt();

            try
            {
                // The response is read as a dynamic JObject and its token field is assigned; any
                // failure is recorded with the full exception text.
                dynamic objekt = Newtonsoft.Json.Linq.JObject.Parse(antwort);

                Token = objekt.token;
            }
            catch(Exception ex)
            {
                fehler.Add(ex.ToString());
            }

            return fehler;
        }

        /// <summary>
        /// Schickt einen Aufruf an den Lanvoro-Server, der die Bestellungen liefert
        /// </summary>
        private void _LiesBestellungenVonLanvoro()
        {
            _ErzeugeRequest();
            _ErmittleBestelldaten();
        }

        private void _ErzeugeRequest()
        {
            // A new request is started for the data call, carrying the token from the login in its
            // headers.
            _RestWrapper.InitialisiereRestRequest();

            _RestWrapper.SetzeHeader("Content-Type", "application/json");
            _RestWrapper.SetzeHeader("auth-token", Token);
            _RestWrapper.SetzeHeader("Authorization", "Basic " + Token);
        }

        private void _ErmittleBestelldaten()
        {
            var fehler = _RestWrapper.FuehreGetAus("/dashboard/order-data");

            if (fehler.HatFehler())
            {
                _LoggeFehler(fehler);

                return;
            }

            // If deserialisation throws, _Bestellungen keeps the empty list created at the start
            // of the call.
            fehler = _LiesBestellungenAus(_RestWrapper.Antwort);

            if (fehler.HatFehler())
            {
                _LoggeFehler(fehler);
            }
        }

        private FehlerObjekt _LiesBestellungenAus(string bestellungen)
        {
            var fehler = new FehlerObjekt();

            try
            {
                _Bestellungen = _JsonSerialisierer.DeSerialisiere<global::Implementationen.EDI.LanvoroOrderListe>(bestellungen);
            }
            catch (Exception)
            {
                fehler.Add("Es konnten keine Bestellungen aus der Antwort von Lanvoro ermittelt werden");
            }

            return fehler;
        }

        private void _LoggeFehler(FehlerObjekt fehler)
        {
            // Null and error-free objects are ignored, so callers can pass any result without
            // checking it first.
            if (fehler == null || !fehler.HatFehler())
            {
                return;
            }

            LogSchreiber.SchreibeLogEintrag(LogLevel.ERROR, fehler.ToString(), _ServerParameter.UserId, "Lanvoro");
        }
    }
}
