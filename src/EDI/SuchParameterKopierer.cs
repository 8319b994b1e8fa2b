/*
 * Copies an ArtikelListenSuchParameter field by field into the WsArtikelListenSuchParameter sent
 * to the web service. Only Eanliste gets special handling; all other values are assigned directly.
 */
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class SuchParameterKopierer : ISuchParameterKopierer
    {
        public WsArtikelListenSuchParameter KopiereVon(ArtikelListenSuchParameter suchParameter)
        {
            var wsParameter = new WsArtikelListenSuchParameter
            {
                BestNr = suchParameter.BestNr,
                LiefHerstGln = suchParameter.LiefHerstGln,
                CountryId = suchParameter.CountryId,
                Warengruppe = suchParameter.Warengruppe,
                Fedas = suchParameter.Fedas,
                Katalog = suchParameter.Katalog,
                KundenNr = suchParameter.KundenNr,
                Liefertermin = suchParameter.Liefertermin,
                NosFaehig = suchParameter.NosFaehig,
                SaisonJahr = suchParameter.SaisonJahr,
                JzKz = suchParameter.JzKz,
                KundenGln = suchParameter.KundenGln,
                Modell = suchParameter.Modell,
                HandelsmarkenBez = suchParameter.HandelsmarkenBez,
                Saisonbezeichnung = suchParameter.Saisonbezeichnung,
                LetzteArtikelAenderung = suchParameter.LetzteArtikelaenderung,
                Ausfuehrung = suchParameter.Ausfuehrung,
            };

            // ToArray gives the web-service parameter its own array, so later changes to the
            // source collection do not reach it. A null Eanliste leaves the target's default
            // value.
            if (suchParameter.Eanliste != null)
            {
                wsParameter.Eanliste = suchParameter.Eanliste.ToArray();
            }

            return wsParameter;
        }
    }
}
