// Stand-in for the web catalogue's BenutzerService.svc: creates Lanvoro portal users, kept in
// memory for the run of the program.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.ServiceModel;
using GlobaleDefinitionen.WebService;

namespace WebKatalog
{
    /// <summary>
    /// Der Benutzerdienst: legt jeden Benutzer mit Domainlogin, Benutzername und Passwort an, den
    /// es noch nicht gibt; für einen nicht erlaubten Kunden wird niemand angelegt. Das Portal nimmt
    /// nur Benutzernamen aus Buchstaben, Ziffern, Punkt, Bindestrich und Unterstrich an (ein
    /// Domainlogin wie FILIALE\anna wird abgewiesen).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, IncludeExceptionDetailInFaults = true)]
    public class BenutzerService : IBenutzerService
    {
        private static readonly Regex _GueltigerBenutzername = new Regex("^[A-Za-z0-9._-]+$");

        private readonly Katalogdaten _Daten;
        private readonly Dictionary<string, LanvoroBenutzerAnlage> _Benutzer = new Dictionary<string, LanvoroBenutzerAnlage>();

        public BenutzerService(Katalogdaten daten)
        {
            _Daten = daten;
        }

        public List<LanvoroBenutzerStatus> LegeBenutzerFuerLanvoroAn(LanvoroBenutzerAnlageParameter benutzerParameter)
        {
            var erlaubt = _Daten.IstKundeErlaubt(benutzerParameter.KundenIln, benutzerParameter.KundenNr);
            return (benutzerParameter.Benutzer ?? new List<LanvoroBenutzerAnlage>()).Select(b =>
            {
                var angelegt = erlaubt
                               && !string.IsNullOrWhiteSpace(b.Domainlogin)
                               && !string.IsNullOrWhiteSpace(b.Username)
                               && _GueltigerBenutzername.IsMatch(b.Username)
                               && !string.IsNullOrWhiteSpace(b.Passwort)
                               && !_Benutzer.ContainsKey(b.Username);
                if (angelegt)
                {
                    _Benutzer.Add(b.Username, b);
                }
                return new LanvoroBenutzerStatus { Domainlogin = b.Domainlogin, Status = angelegt };
            }).ToList();
        }
    }
}
