using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Ausführungen der Artikel (Tabelle aaus).
    /// </summary>
    public class AausImplementation : ImplementationenBasis<Aaus, IDatenMapper<Aaus>>, IAausService
    {
        public AausImplementation() : base(new DatenMapper<Aaus>())
        {
        }

        public FehlerObjekt AktualisiereNosAktivFuer(ServerParameter parameter, byte keyAaus, int keyAgru)
        {
            var fehler = new FehlerObjekt();
            var ausfuehrungen = HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "aaus_key_agru", keyAgru),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "aaus_key_aaus", keyAaus)
            });
            foreach (var aaus in ausfuehrungen)
            {
                if (aaus.aaus_nos_aktiv)
                {
                    continue;
                }
                aaus.aaus_nos_aktiv = true;
                aaus.Status = ElementStatus.Geaendert;
                fehler.AddRange(Speichere(parameter, aaus));
            }
            return fehler;
        }
    }
}
