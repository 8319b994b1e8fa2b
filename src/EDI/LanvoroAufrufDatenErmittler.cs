/*
 * Gathers data for calls to a remote portal from the local tenant and user tables. One path yields
 * the decrypted login of the current user; the other yields the local users who still need a
 * portal account, each given a freshly generated, encrypted password. Both public methods reset
 * the public results and then share the same steps: check the server parameter, read the first
 * tenant to build the user-name prefix, then query users with a filter list. Results live in
 * instance state, so a caller reads Username, Passwort or BenutzerListe from the instance right
 * after the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    public class LanvoroAufrufDatenErmittler : ILanvoroAufrufDatenErmittler
    {
        private readonly IMansService _MansImplementation;
        private readonly IBenuService _BenuImplementation;
        private readonly IGuidErzeuger _GuidErzeuger;
        private readonly Verschluesselung.ICryptoProvider _CryptoProvider;

        /// <summary>
        /// Set only when the parameter check passes, and read by every later step for the queries
        /// and for log entries.
        /// </summary>
        private ServerParameter _ServerParameter;
        /// <summary>
        /// Recreated on every call, so a failed step returns empty strings and an empty user list
        /// rather than null.
        /// </summary>
        private LanvoroBenutzerAnlageParameter _AnlageParameter;

        /// <summary>
        /// Not reset between calls, but both entry points run the tenant lookup before building any
        /// user name, and that lookup overwrites it.
        /// </summary>
        private string _BenutzerPraefix;

        public string Username { get; private set; }

        public string Passwort { get; private set; }

        public List<Benu> BenutzerListe { get; private set; }

        public LanvoroAufrufDatenErmittler()
            :
                this(new MansImplementation(), new BenuImplementation(), new GuidErzeuger(), new Verschluesselung.ElvoNexCryptoProvider())
        {   
        }

        public LanvoroAufrufDatenErmittler(IMansService mansImplementation, IBenuService benuImplementation, IGuidErzeuger guidErzeuger, Verschluesselung.ICryptoProvider cryptoProvider)
        {
            _MansImplementation = mansImplementation;
            _BenuImplementation = benuImplementation;
            _GuidErzeuger = guidErzeuger;
            _CryptoProvider = cryptoProvider;
        }

        /// <summary>
        /// Returns true only when the tenant data is complete and a user whose domain login equals
        /// the caller's UserId has a stored web password; otherwise Username and Passwort stay
        /// empty.
        /// </summary>
        public bool ErmittleDatenFuerDenAufruf(ServerParameter serverParameter)
        {
            // Clearing first keeps values from an earlier call from showing after a failure here.
            _InitialisiereImplementation();

            if (!_PruefeParameter(serverParameter))
            {                
                return false;
            }

            if (!_ErmittleUnternehmensdaten())
            {                
                return false;
            }

            if (!_ErmittleZugangsdaten())
            {                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always returns a parameter object: the customer fields are filled only if the tenant
        /// check passes, and users are added only if the creation filter finds any. An empty user
        /// set is not treated as a failure.
        /// </summary>
        public LanvoroBenutzerAnlageParameter ErmittleBenutzerFuerDieAnlage(ServerParameter serverParameter)
        { 
            _InitialisiereImplementation();

            if (!_PruefeParameter(serverParameter))
            {
                return _AnlageParameter;
            }

            if (!_ErmittleUnternehmensdaten())
            {
                return _AnlageParameter;
            }

            if (!_ErmittleBenutzerdaten())
            {
                return _AnlageParameter;
            }

            // Besides filling the parameter object, this changes the Benu objects held in
            // BenutzerListe, giving each a new encrypted password and a changed status.
            _FuegeBenutzerDenAnlageParameternHinzu();

            return _AnlageParameter;
        }

        private void _InitialisiereImplementation()
        {
            Username = string.Empty;
            Passwort = string.Empty;

            BenutzerListe = new List<Benu>();

            _AnlageParameter = new LanvoroBenutzerAnlageParameter
            { 
                KundenNr = string.Empty,
                KundenIln = string.Empty,
                KundenMitg = string.Empty,
                Benutzer = new List<LanvoroBenutzerAnlage>(),
            };
        }

        private bool _PruefeParameter(ServerParameter serverParameter)
        {
            // A whitespace-only UserId counts as missing, since it is later used both as a filter
            // value and as part of the user name.
            if (serverParameter == null || string.IsNullOrWhiteSpace(serverParameter.UserId))
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.ERROR, "Keine ServerParameter übergeben", string.Empty, "BenutzerService");

                return false;
            }

            _ServerParameter = serverParameter;

            return true;
        }

        private bool _ErmittleUnternehmensdaten()
        {
            var mandanten = _MansImplementation.HoleAlle(_ServerParameter);

            if (mandanten == null || !mandanten.Any())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.ERROR, "Mandantendaten konnten nicht ermittelt werden", _ServerParameter.UserId, "BenutzerService");

                return false;
            }

            // Only the first tenant returned is used; any further ones are ignored.
            var mandant = mandanten.FirstOrDefault();

            if (mandant == null || string.IsNullOrWhiteSpace(mandant.mans_vertriebskundennr) || string.IsNullOrWhiteSpace(mandant.mans_ilnummer) || string.IsNullOrWhiteSpace(mandant.mans_mitg))
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.ERROR, "Mandantendaten nicht vollständig eingetragen (Vertriebskundenummer, Iln, Mitg)", _ServerParameter.UserId, "BenutzerService");

                return false;
            }

            _AnlageParameter.KundenNr = mandant.mans_vertriebskundennr.Trim();
            _AnlageParameter.KundenIln = mandant.mans_ilnummer.Trim();
            _AnlageParameter.KundenMitg = mandant.mans_mitg.Trim();

            // Example: a member number "42" becomes the prefix "000042_", so a login "mm" yields
            // "000042_mm". Values of six or more characters are kept whole.
            _BenutzerPraefix = _AnlageParameter.KundenMitg.PadLeft(6, '0') + "_";

            return true;
        }

        private bool _ErmittleBenutzerdaten()
        {
            var filter = _ErzeugeBenuAnlageFilter();

            // ToList fixes the query result once, so the Any check and the later loop see the same
            // users.
            var benutzer = _BenuImplementation.HoleAlleFuerFilter(_ServerParameter, filter).ToList();

            if (benutzer.Any())
            {
                // Replaced only when users were found; otherwise it remains the empty list from
                // initialisation.
                BenutzerListe = benutzer;
            }
            else
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.WARN, "Keine neuen Benutzer für die Anlage vorhanden", _ServerParameter.UserId, "BenutzerService");
            }

            // Always true: a lack of users is only logged as a warning and does not stop the
            // creation path.
            return true;
        }

        /// <summary>
        /// Selects users with a positive id, record type 1, a domain login, no deletion date or
        /// editor, and no web password yet. Once a password is stored in a row, that user no longer
        /// matches.
        /// </summary>
        private List<Filterkriterium> _ErzeugeBenuAnlageFilter()
        {
            return new List<Filterkriterium>
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.FILTER, Operator.GroesserAls, "benu_userid", 0),

                    Filterkriterium.FilterkriteriumFuer(Filtertyp.FILTER, Operator.Gleich, "benu_recordtyp", 1),
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.FILTER, Operator.IstNichtNull, "benu_domainlogin", null),
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.FILTER, Operator.IstNull, "benu_DelDat", null),
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.FILTER, Operator.IstNull, "benu_DelEditor", null),

                    Filterkriterium.FilterkriteriumFuer(Filtertyp.FILTER, Operator.IstNull, "benu_web_passwort", null)
                };
        }

        private void _FuegeBenutzerDenAnlageParameternHinzu()
        {
            if (BenutzerListe == null || !BenutzerListe.Any())
            {
                return;
            }

            foreach (var benutzer in BenutzerListe)
            {
                benutzer.benu_web_passwort = _ErzeugePasswort();
                // The user row exists already, so it is marked as changed: saving it updates the
                // row with the generated password.
                benutzer.Status = ElementStatus.Geaendert;

                _AnlageParameter.Benutzer.Add(_Erzeuge(benutzer));
            }
        }

        /// <summary>
        /// The plain text is a new GUID string for each user, and only its encrypted form is
        /// returned. The credential lookup later decrypts that stored value again.
        /// </summary>
        private string _ErzeugePasswort()
        {
            var guid = _GuidErzeuger.ErzeugeGuid();

            return _Verschluessele(guid.ToString());
        }

        /// <summary>
        /// Verschlüsselt einen Text mit der schon angelegten Logik
        /// </summary>
        private string _Verschluessele(string text)
        {
            return _CryptoProvider.Encrypt(text);
        }

        private LanvoroBenutzerAnlage _Erzeuge(Benu benutzer)
        {
            // Every field built from the domain login uses its trimmed form. Passwort carries the
            // encrypted value just stored on the user, not plain text.
            return new LanvoroBenutzerAnlage
                {
                    Domainlogin = benutzer.benu_domainlogin.Trim(),
                    Username = _BenutzerPraefix + benutzer.benu_domainlogin.Trim(),
                    Passwort = benutzer.benu_web_passwort,
                    Email = "support@vendor.example",
                    Vorname = "IPOS",
                    Name = benutzer.benu_domainlogin.Trim(),
                    Aktiv = true
                };
        }

        private bool _ErmittleZugangsdaten()
        {
            var filter = _ErzeugeBenuZugangsdatenFilter();

            var benutzer = _BenuImplementation.HoleAlleFuerFilter(_ServerParameter, filter).ToList();

            if (!benutzer.Any())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.ERROR, "Der Benutzer wurde nicht gefunden", _ServerParameter.UserId, "BenutzerService");

                return false;
            }

            // If several rows match the login, the first one supplies the password.
            var benutzerObjekt = benutzer.FirstOrDefault();

            if (benutzerObjekt == null || string.IsNullOrWhiteSpace(benutzerObjekt.benu_domainlogin) || string.IsNullOrWhiteSpace(benutzerObjekt.benu_web_passwort))
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.ERROR, "Der Benutzer hat kein Web-Passwort", _ServerParameter.UserId, "BenutzerService");

                return false;
            }

            // Built from the caller's UserId rather than the stored login; the filter only returns
            // rows whose login equals that id.
            Username = _BenutzerPraefix + _ServerParameter.UserId;
            // The stored value is the encrypted GUID string from the creation path, and decrypting
            // it gives the plain password used for the portal login.
            Passwort = _Entschluessele(benutzerObjekt.benu_web_passwort);

            return true;
        }

        private string _Entschluessele(string text)
        {
            return _CryptoProvider.Decrypt(text);
        }

        private List<Filterkriterium> _ErzeugeBenuZugangsdatenFilter()
        {
            // A single equality condition, with no filters on deletion or record type, unlike the
            // creation filter.
            return new List<Filterkriterium>
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.FILTER, Operator.Gleich, "benu_domainlogin", _ServerParameter.UserId)                    
                };
        }
    }
}
