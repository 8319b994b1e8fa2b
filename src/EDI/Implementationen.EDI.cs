/*
 * Builds WCF endpoint addresses for the web catalog services from one base URI, taken once at
 * construction from an explicit URL or from application settings. Callers pass a service interface
 * type to the one-argument Erzeuge and get an EndpointAddress back, cast with as, so it arrives
 * only when T accepts an EndpointAddress and is null otherwise.
 */
using System;
using ElvoNex;

namespace Implementationen.EDI
{
    public class EndpointFabrik : GlobaleDefinitionen.IFabrik
    {
        private readonly string _WebUri;

        public EndpointFabrik() : this(new ApplicationSettings()) { }
        public EndpointFabrik(Basisoperationen.IApplicationSettings applicationSettings)
        {
            _WebUri = applicationSettings.WebCatalogUri();
        }

        public EndpointFabrik(string url) : this(url, new ApplicationSettings()) { }
        public EndpointFabrik(string url, Basisoperationen.IApplicationSettings applicationSettings)
        {
            // A null, empty or whitespace url falls back to the settings URI.
            _WebUri = !string.IsNullOrWhiteSpace(url) ? url : applicationSettings.WebCatalogUri();
        }

        public T Erzeuge<T>() where T : class
        {
            // Without a parameter no service can be chosen, so this overload always returns null.
            return default(T);
        }

        public T Erzeuge<T>(object parameter) where T : class
        {
            // The service file is joined with a dot, not a slash, so a base of "X" gives
            // "X.ArtikelService.svc".
            if (parameter as Type == typeof (GlobaleDefinitionen.WebService.IArtikelService)) return new System.ServiceModel.EndpointAddress(_WebUri + "." + "ArtikelService.svc") as T;
            if (parameter as Type == typeof (GlobaleDefinitionen.WebService.ILieferantenService)) return new System.ServiceModel.EndpointAddress(_WebUri + "." + "LieferantenService.svc") as T;
            if (parameter as Type == typeof (GlobaleDefinitionen.WebService.IManuelleArtikelExportService)) return new System.ServiceModel.EndpointAddress(_WebUri + "." + "ManuelleArtikelExportService.svc") as T;
            if (parameter as Type == typeof (GlobaleDefinitionen.WebService.IBildService)) return new System.ServiceModel.EndpointAddress(_WebUri + "." + "BildService.svc") as T;
            if (parameter as Type == typeof (GlobaleDefinitionen.WebService.IBenutzerService)) return new System.ServiceModel.EndpointAddress(_WebUri + "." + "BenutzerService.svc") as T;
            // An unlisted type, or a parameter that is not a Type, ends here with null.
            return default(T);
        }
    }
}
