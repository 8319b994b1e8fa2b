/*
 * Loads supplier lists from a web catalogue service through an IWebLieferantenProxy that
 * IWebServiceFactory creates afresh for each call. SucheLieferanten and HoleLieferanten wrap
 * private workers, log any exception and return an empty list instead. Each worker first validates
 * the two parameter objects and stores them in instance fields, which the proxy lambdas and the
 * error logging then read, so every call overwrites them. Search results are mapped to
 * WsLieferantenAuswahl, sorted by name and passed to ILieferantenSucheListenAbgleicher; a non-OK
 * result code is logged and also yields an empty list.
 */
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace Implementationen.EDI.WebKatalog
{
    public class WsLieferantenLader : IWsLieferantenLader
    {
        /// <summary>
        /// Wires the default concrete implementations for use without injection.
        /// </summary>
        public WsLieferantenLader()
            : this(new WebServiceFactory(), new MansImplementation(), new LieferantenSucheListenAbgleicher())
        {}

        /// <summary>
        /// Stores the dependencies as given, with no null checks.
        /// </summary>
        public WsLieferantenLader(IWebServiceFactory webServiceFactory, IMansService mansService, ILieferantenSucheListenAbgleicher lieferantenSucheListenAbgleicher)
        {
            _WebServiceFactory = webServiceFactory;
            _MansService = mansService;
            _LieferantenSucheListenAbgleicher = lieferantenSucheListenAbgleicher;
        }

        public List<WsLieferantenAuswahl> SucheLieferanten(ServerParameter parameter, LieferantenSuchParameter suchparameter)
        {
            try
            {
                return _SucheLieferanten(parameter, suchparameter);
            }
            catch (Exception ex)
            {
                // A null parameter arrives here as the ArgumentNullException thrown by
                // _PruefeUndUebernehmeParameter, so the user id falls back to an empty string; the
                // caller gets an empty list either way.
                LogSchreiber.SchreibeException(ex, parameter == null ? string.Empty : parameter.UserId, "IPOS");
                return new List<WsLieferantenAuswahl>();
            }
        }

        public List<WsLieferant> HoleLieferanten(ServerParameter parameter, LieferantenSuchParameter suchparameter)
        {
            try
            {
                return _HoleLieferanten(parameter, suchparameter);
            }
            catch (Exception ex)
            {
                LogSchreiber.SchreibeException(ex, parameter == null ? string.Empty : parameter.UserId, "IPOS");
                return new List<WsLieferant>();
            }
        }

        /// <summary>
        /// Validation must run first, because the web call and the reconciliation read the fields
        /// it sets.
        /// </summary>
        private List<WsLieferantenAuswahl> _SucheLieferanten(ServerParameter serverparameter, LieferantenSuchParameter suchparameter)
        {
            _PruefeUndUebernehmeParameter(serverparameter, suchparameter);
            var liste = _HoleLieferantenSuchVomWebServer();
            var websucheWsAuswahl = _WandleInWsLieferantenAuswahlAus(liste);

            return _LieferantenSucheListenAbgleicher.GleicheLieferantenListeAb(_ServerParameter, websucheWsAuswahl);
        }

        private List<WsLieferantenAuswahl> _WandleInWsLieferantenAuswahlAus(IEnumerable<LieferantenSuche> liste)
        {
            // Copies five fields per entry and sorts by Name with the default string comparer,
            // which puts null names first.
            return liste.Select(suche =>
                new WsLieferantenAuswahl
                {
                    Gln = suche.GLN,
                    Land = suche.Land,
                    LieferantenNr = suche.LieferantenNr,
                    Name = suche.Name,
                    WsKey = suche.ws_key
                }).OrderBy(x => x.Name).ToList();
        }

        private IEnumerable<LieferantenSuche> _HoleLieferantenSuchVomWebServer()
        {
            // The lambda reads _ServerParameter and _SuchParameter when the proxy is invoked, not
            // when the lambda is built.
            var ergebnis = _RufeWebkatalogAuf(proxy => proxy.SucheLieferanten(_ServerParameter, _SuchParameter));

            // On failure the code and the text are logged as two separate error entries, and the
            // empty list returned looks the same to callers as a search with no hits.
            if (ergebnis.ErgebnisCode != ErgebnisCodes.OK)
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, ergebnis.ErgebnisCode.ToString(), _ServerParameter.UserId, "IPOS", null);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, ergebnis.ErgebnisText, _ServerParameter.UserId, "IPOS", null);
                return new List<LieferantenSuche>();
            }
            // A null Suchergebnis would make the later Select throw, which the public wrapper then
            // catches and logs.
            return ergebnis.Suchergebnis;
        }

        private List<WsLieferant> _HoleLieferanten(ServerParameter serverparameter, LieferantenSuchParameter suchparameter)
        {
            _PruefeUndUebernehmeParameter(serverparameter, suchparameter);
            return _HoleLieferantenVomWebServer();
        }

        private List<WsLieferant> _HoleLieferantenVomWebServer()
        {
            var ergebnis = _RufeWebkatalogAuf(proxy => proxy.HoleLieferanten(_ServerParameter, _SuchParameter));

            if (ergebnis.ErgebnisCode != ErgebnisCodes.OK)
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, ergebnis.ErgebnisCode.ToString(), _ServerParameter.UserId, "IPOS", null);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, ergebnis.ErgebnisText, _ServerParameter.UserId, "IPOS", null);
                return new List<WsLieferant>();
            }
            return ergebnis.Lieferanten;
        }

        private IWebLieferantenProxy _CreateWebkatalogProxy()
        {
            return _WebServiceFactory.CreateService<IWebLieferantenProxy>();
        }

        /// <summary>
        /// Runs one call on a new proxy and releases it in finally, so cleanup also happens when
        /// the call throws, and the exception still propagates afterwards. A faulted channel is
        /// aborted because Close on it throws; Close failing for any other reason also falls back
        /// to Abort. A proxy that is not an ICommunicationObject is not released, and a null proxy
        /// from the factory makes the lambda throw NullReferenceException.
        /// </summary>
        private T _RufeWebkatalogAuf<T>(Func<IWebLieferantenProxy, T> aufruf)
        {
            var proxy = _CreateWebkatalogProxy();
            try
            {
                return aufruf(proxy);
            }
            finally
            {
                var kanal = proxy as ICommunicationObject;
                if (kanal != null)
                {
                    if (kanal.State == CommunicationState.Faulted)
                    {
                        kanal.Abort();
                    }
                    else
                    {
                        try
                        {
                            kanal.Close();
                        }
                        catch (Exception)
                        {
                            kanal.Abort();
                        }
                    }
                }
            }
        }

        private void _PruefeUndUebernehmeParameter(ServerParameter serverparameter, LieferantenSuchParameter suchparameter)
        {
            if (serverparameter == null)
            {
                // Both checks run before either field is assigned, so a rejected call leaves the
                // previous values in place.
                throw new ArgumentNullException("serverparameter");
            }
            if (suchparameter == null)
            {
                throw new ArgumentNullException("suchparameter");
            }

            _ServerParameter = serverparameter;
            _SuchParameter = suchparameter;
        }

        private readonly IWebServiceFactory _WebServiceFactory;
        private readonly IMansService _MansService;
        private readonly ILieferantenSucheListenAbgleicher _LieferantenSucheListenAbgleicher;
        /// <summary>
        /// Call-scoped values held on the instance and rewritten by each public call before its web
        /// request.
        /// </summary>
        private ServerParameter _ServerParameter;
        private LieferantenSuchParameter _SuchParameter;
    }
}
