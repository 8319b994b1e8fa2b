// Stand-in for the web catalogue's LieferantenService.svc: supplier search over katalog.json.
using System.Linq;
using System.ServiceModel;
using GlobaleDefinitionen.WebService;

namespace WebKatalog
{
    /// <summary>
    /// Der Lieferantendienst: sucht nach Name (Teil), GLN, Land und Lieferantennummer. Ein nicht
    /// erlaubter Kunde bekommt ErgebnisCodes.KundeNichtErlaubt.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class LieferantenService : ILieferantenService
    {
        private readonly Katalogdaten _Daten;

        public LieferantenService(Katalogdaten daten)
        {
            _Daten = daten;
        }

        public LieferantenErgebnis SucheLieferanten(LieferantenSuchParameter suchparameter)
        {
            var ergebnis = _Pruefe(suchparameter);
            if (ergebnis.ErgebnisCode == ErgebnisCodes.OK)
            {
                ergebnis.Suchergebnis = _Daten.SucheLieferanten(suchparameter)
                    .Select(l => new LieferantenSuche { GLN = l.Gln, Land = l.Land, LieferantenNr = l.LieferantenNr, Name = l.Name, ws_key = l.WsKey })
                    .ToList();
            }
            return ergebnis;
        }

        public LieferantenErgebnis HoleLieferanten(LieferantenSuchParameter suchparameter)
        {
            var ergebnis = _Pruefe(suchparameter);
            if (ergebnis.ErgebnisCode == ErgebnisCodes.OK)
            {
                ergebnis.Lieferanten = _Daten.SucheLieferanten(suchparameter).ToList();
            }
            return ergebnis;
        }

        private LieferantenErgebnis _Pruefe(LieferantenSuchParameter suchparameter)
        {
            if (suchparameter == null || !_Daten.IstKundeErlaubt(suchparameter.KundenGln, suchparameter.KundenNr))
            {
                return new LieferantenErgebnis { ErgebnisCode = ErgebnisCodes.KundeNichtErlaubt, ErgebnisText = "Der Kunde darf nicht auf den Webkatalog zugreifen." };
            }
            return new LieferantenErgebnis { ErgebnisCode = ErgebnisCodes.OK, ErgebnisText = string.Empty };
        }
    }
}
