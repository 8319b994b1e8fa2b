// Stand-in for the web catalogue's BildService.svc: article pictures from the files under bilder/.
using System.IO;
using System.Linq;
using System.ServiceModel;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen.WebService;

namespace WebKatalog
{
    /// <summary>
    /// Der Bilderdienst: je gesuchter EAN das Bild des Artikels, der sie führt (sofern er eins hat).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class BildService : IBildService
    {
        private readonly Katalogdaten _Daten;

        public BildService(Katalogdaten daten)
        {
            _Daten = daten;
        }

        public WebServiceBild[] GetWebServiceBilder(WsArtikelListenSuchParameter suchparameter)
        {
            if (!_Daten.IstKundeErlaubt(suchparameter.KundenGln, suchparameter.KundenNr))
            {
                throw new FaultException("Der Kunde darf nicht auf den Webkatalog zugreifen.");
            }

            return (suchparameter.Eanliste ?? new string[0])
                .Select(ean => new { Ean = ean, Eintrag = _Daten.Artikel.FirstOrDefault(e => e.HatEan(ean) && !string.IsNullOrEmpty(e.BildDatei)) })
                .Where(x => x.Eintrag != null)
                .Select(x => new WebServiceBild { Ean = x.Ean, Bild = File.ReadAllBytes(Path.Combine(_Daten.Verzeichnis, x.Eintrag.BildDatei)) })
                .ToArray();
        }
    }
}
