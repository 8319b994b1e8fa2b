/*
 * Serves order-status figures for a home dashboard by fetching the current orders through an
 * injected caller and counting them by status flags. It returns the counts together with a URL
 * option and the caller's login token. Each step first checks the shared Fehler object, so the
 * first recorded error skips every later step and the result becomes an empty list. Counters and
 * Fehler are reset on every call, and Fehler can be read afterwards to learn why a call failed.
 */
using ElvoNex.Implementationen.Auswertungen;
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    /// <summary>
    /// WCF-Service, der Auswertungen von der Lanvoro-REST-Api holt
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [System.ServiceModel.ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class LanvoroImplementation : ILanvoroImplementation, IHomeUmsatzLanvoroService, IHomeUmsatzService
    {
        private readonly ILanvoroAufrufer _Aufrufer;

        private readonly IOptiService _OptiImplementation;

        private ServerParameter _ServerParameter;
        private LanvoroOrderListe _Bestellungen;
        /// <summary>
        /// _Ausstehend counts orders that are not cancelled, shipped, returned or exported; _Offen
        /// counts the same orders once they are exported.
        /// </summary>
        private int _Ausstehend;
        private int _Offen;
        private string _Url;
        
        public LanvoroImplementation()
            
            : 
                this(new LanvoroAufrufer(), new OptiImplementation())
        {            
        }

        public LanvoroImplementation(ILanvoroAufrufer aufrufer, IOptiService optiImplementation)
        {
            _Aufrufer = aufrufer;
            _OptiImplementation = optiImplementation;
        }

        public FehlerObjekt Fehler { get; private set; }

        #region Bestellstatus

        /// <summary>
        /// Ermittelt den Bestellstatus
        /// </summary>
        [System.ServiceModel.OperationBehavior(Impersonation = System.ServiceModel.ImpersonationOption.Allowed)]
        public ErgebnisUmsatz Ermittle(ServerParameter serverParameter, string abfrageTyp, string filterwert)
        {
            // The query type and filter value are ignored, so every request returns the same
            // status figures.
            return ErmittleBestellstatus(serverParameter);
        }

        /// <summary>
        /// Ermittelt die Bestellstatus-Werte für den aktuellen Benutzer
        /// </summary>
        /// <param name="serverParameter">Server-Konfiguration</param>
        /// <returns>Ergebnis-Objekt mit Bestellstatus oder Fehlerbeschreibung</returns>
        public ErgebnisUmsatz ErmittleBestellstatus(ServerParameter serverParameter)
        {
            // Reset must come first because each later step reads Fehler. A null parameter only
            // records an error here, so the remaining steps are skipped instead of throwing.
            _Initialisiere();
            _PruefeParameter(serverParameter);
            _ErmittleDaten();

            return _WandleErgebnis();
        }

        private void _Initialisiere()
        {
            Fehler = new FehlerObjekt();

            _Ausstehend = 0;
            _Offen = 0;
        }

        private void _PruefeParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
            {
                Fehler.Add("Keine ServerParameter");
            }

            _ServerParameter = serverParameter;
        }

        private void _ErmittleDaten()
        {
            _ErmittleLanvoroUrl();
            _ErmittleBestellungen();
            _ErmittleWerte();
        }

        private void _ErmittleLanvoroUrl()
        {
            if (Fehler.HatFehler())
            {
                return;
            }

            // Option 5050 is read with an empty default, so a missing option gives an empty url
            // entry rather than an error.
            _Url = _OptiImplementation.HoleStringWertMitDefault(_ServerParameter, 5050, string.Empty);
        }

        private void _ErmittleBestellungen()
        {
            if (Fehler.HatFehler())
            {
                return;
            }

            // Any exception from the caller is logged with the user id and turned into a generic
            // error text, so the service call itself does not fail.
            try
            {
                _Bestellungen = _Aufrufer.ErmittleBestellungen(_ServerParameter);
            }
            catch (Exception ex)
            {
                LogSchreiber.SchreibeException(ex, _ServerParameter.UserId, "Lanvoro");

                Fehler.Add("Probleme beim Abruf der Bestellungen");
            }
        }

        private void _ErmittleWerte()
        {
            if (Fehler.HatFehler())
            {
                return;
            }

            // The caller returns a list object with no data, not null, when its own option, login
            // or parsing steps fail, so those cases end below as zero counts rather than errors.
            if (_Bestellungen == null)
            {
                Fehler.Add("Bestellungen konnten nicht ermittelt werden.");

                return;
            }

            if (_Bestellungen.data == null || !_Bestellungen.data.Any())
            {
                return;
            }

            // Example: flags 0,0,0,0 count as pending and 0,0,0,1 as open. An order with any of
            // the first three flags set, or an export flag other than 0 or 1, is counted in
            // neither.
            _Ausstehend = _Bestellungen.data.Count(order => order.is_canceled == 0 && order.is_shipped == 0 && order.is_return == 0 && order.is_exported == 0);
            _Offen = _Bestellungen.data.Count(order => order.is_canceled == 0 && order.is_shipped == 0 && order.is_return == 0 && order.is_exported == 1);
        }

        /// <summary>
        /// Wandelt die gemachten Auswertungen in ein klassenübergreifendes Ergebnisobjekt
        /// </summary>
        private ErgebnisUmsatz _WandleErgebnis()
        {
            // On error the list has no entries at all, not entries with zero values.
            if (Fehler.HatFehler())
            {
                return new ErgebnisUmsatz { Umsaetze = new List<HomeUmsatz>() };
            }

            // The token comes from the caller's most recent login attempt.
            var ergebnis = new ErgebnisUmsatz
            {
                Umsaetze = new List<HomeUmsatz>
                               {
                                   new HomeUmsatz { Bezeichnung = "ausstehend", Wert = _Ausstehend },
                                   new HomeUmsatz { Bezeichnung = "offen", Wert = _Offen },
                                   new HomeUmsatz { Bezeichnung = "url", Kurz = _Url },
                                   new HomeUmsatz { Bezeichnung = "token", Kurz = _Aufrufer.Token }
                               }
            };

            return ergebnis;
        }

        #endregion Bestellstatus
    }
}
