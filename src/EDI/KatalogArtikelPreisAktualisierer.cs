/*
 * Fills each catalog price's house-currency fields: Ek and Vk are converted from their own
 * currencies to hausWaehrung through the given converter, and Kurs stores the rate for the Ek
 * currency. preise must not be null, since foreach over null throws.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    public class KatalogArtikelPreisAktualisierer: IKatalogArtikelPreisAktualisierer
    {
        public void Aktualisiere(IWaehrungsumrechner umrechner, IList<KatalogArtikelPreis> preise, string hausWaehrung)
        {
            foreach (var preis in preise)
            {
                _AktualisiereFuer(umrechner, preis, hausWaehrung);
            }
        }

        private void _AktualisiereFuer(IWaehrungsumrechner umrechner, KatalogArtikelPreis preis, string hausWaehrung)
        {
          preis.EkInHauswaehrung = umrechner.Waehrungsumrechnen(preis.Ek, preis.EkWaehrung, hausWaehrung);
            preis.Kurs = umrechner.Wechselkurs(preis.EkWaehrung, hausWaehrung);
            preis.VkInHauswaehrung = umrechner.Waehrungsumrechnen(preis.Vk, preis.VkWaehrung, hausWaehrung);
        }
    }
}
