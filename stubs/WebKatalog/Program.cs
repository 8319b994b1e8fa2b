// Stand-in for the web catalogue server: hosts ArtikelService, LieferantenService, BildService and
// BenutzerService over katalog.json at the addresses the module's EndpointFabrik builds from
// WebCatalogUri (<WebCatalogUri>.<Name>.svc), BasicHttpBinding, until Enter or end of input.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.Xml;
using GlobaleDefinitionen.WebService;
using Implementationen.Verschluesselung;

namespace WebKatalog
{
    /// <summary>
    /// Startet die Dienste des Katalogs. Aufruf: WebKatalog.exe [Katalogdatei].
    /// </summary>
    public static class Program
    {
        public static int Main(string[] argumente)
        {
            var basis = ConfigurationManager.AppSettings["WebCatalogUri"];
            var datei = argumente.Length > 0
                ? argumente[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Katalogdatei"]);
            var daten = Katalogdaten.Lade(datei, new ElvoNexCryptoProvider());

            var hosts = new List<ServiceHost>
            {
                _Starte(new ArtikelService(daten), typeof(IArtikelService), basis + ".ArtikelService.svc"),
                _Starte(new LieferantenService(daten), typeof(ILieferantenService), basis + ".LieferantenService.svc"),
                _Starte(new BildService(daten), typeof(IBildService), basis + ".BildService.svc"),
                _Starte(new BenutzerService(daten), typeof(IBenutzerService), basis + ".BenutzerService.svc")
            };

            Console.WriteLine("WebKatalog bereit: {0} Artikel, {1} Lieferanten unter {2}.*.svc", daten.Artikel.Count, daten.Lieferanten.Count, basis);
            Console.In.ReadLine();

            foreach (var host in hosts)
            {
                host.Close();
            }
            return 0;
        }

        private static ServiceHost _Starte(object dienst, Type vertrag, string adresse)
        {
            var host = new ServiceHost(dienst);
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = new XmlDictionaryReaderQuotas { MaxArrayLength = int.MaxValue, MaxStringContentLength = int.MaxValue, MaxDepth = 64 }
            };
            host.AddServiceEndpoint(vertrag, binding, adresse);
            host.Open();
            return host;
        }
    }
}
