/*
 * Fills in the article number of selection articles by their EAN. SucheArtikelNummerZuEan checks
 * its arguments and joins all EANs into one quoted list. It asks the article info service once for
 * matching records, then copies agru_anr onto each selection article whose EAN matches. Empty
 * inputs or empty results leave the list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI.WebKatalog
{
    public class ArtikelnummerZuweiser : IArtikelnummerZuweiser
    {
        private readonly IArtikelInfoService _ArtikelInfoImplementation;

        public ArtikelnummerZuweiser()
            : this(new ArtikelInfoImplementation())
        {
        }

        public ArtikelnummerZuweiser(IArtikelInfoService artikelInfoImplementation)
        {
            _ArtikelInfoImplementation = artikelInfoImplementation;
        }

        public void SucheArtikelNummerZuEan(ServerParameter serverparameter, IList<AuswahlArtikel> liste)
        {
            // Null arguments throw ArgumentNullException; an empty list simply returns.
            _PruefeParameter(serverparameter, liste);

            if (!liste.Any())
            {
                return;
            }

            string eanListe = _ErstelleEanListe(liste);
            var artikelInfoliste = _ArtikelInfoImplementation.ErmittleArtikelInfosAusEans(serverparameter, eanListe);

            if (artikelInfoliste == null || !artikelInfoliste.Any())
            {
                return;
            }

            _ErmittleArtikelNr(liste, artikelInfoliste);
        }

        private void _ErmittleArtikelNr(IEnumerable<AuswahlArtikel> liste, IList<ArtikelInfo> artikelInfoliste)
        {
            // Entries without a match keep their existing Artikelnummer; when several records
            // match, the first one wins.
            foreach (var awa in liste)
            {
                var artikel = artikelInfoliste.FirstOrDefault(x => x.aean_ean13_bereinigt == awa.Ean.EntferneFuehrendeNullen());
                if (artikel != null)
                {
                    awa.Artikelnummer = artikel.agru_anr;
                }
            }
        }

        private void _PruefeParameter(ServerParameter serverparameter, IList<AuswahlArtikel> liste)
        {
            if (serverparameter == null)
            {
                throw new ArgumentNullException("serverparameter");
            }
            if (liste == null)
            {
                throw new ArgumentNullException("liste");
            }
        }

        private string _ErstelleEanListe(IEnumerable<AuswahlArtikel> liste)
        {
            // Each EAN, after EntferneFuehrendeNullen, is wrapped in single quotes with inner
            // quotes doubled and followed by a comma. Example: A and B give 'A','B', and the
            // trailing comma is cut off to leave 'A','B'. A non-empty list always puts the last
            // comma at index 2 or later, so the cut always happens.
            string eanListe = liste.Aggregate(string.Empty, (current, awe) => current + string.Format("'{0}',", (awe.Ean.EntferneFuehrendeNullen() ?? string.Empty).Replace("'", "''")));
            int letzterKommaIndex = eanListe.LastIndexOf(",", StringComparison.Ordinal);
            if (letzterKommaIndex > 0)
            {
                eanListe = eanListe.Substring(0, letzterKommaIndex);
            }

            return eanListe;
        }
    }
}
