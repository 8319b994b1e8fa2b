using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    /// <summary>
    /// Zugriff auf den Artikeldienst des Webkatalogs; die Kundendaten gehen verschlüsselt hinaus.
    /// </summary>
    public interface IWebArtikelProxy
    {
        /// <summary>
        /// Die Artikel zu den Suchangaben als Auswahlliste.
        /// </summary>
        AuswahlArtikel[] GetArtikelAuswahlNachFilterUndSortierung(WsArtikelListenSuchParameter suchparameter, string sortierung);

        /// <summary>
        /// Der Katalogartikel zu den Suchangaben (Bestellnummer, Lieferant, Katalog).
        /// </summary>
        KatalogArtikel GetKatalogArtikelNachFilterFuerKatalog(WsArtikelListenSuchParameter suchparameter);

        /// <summary>
        /// Der erste Katalogartikel zu den Suchangaben.
        /// </summary>
        KatalogArtikel HoleKatalogArtikelFuer(WsArtikelListenSuchParameter suchparameter, string sortierung);

        /// <summary>
        /// Das Ergebnis einer Artikelsuche (nicht zugelassen, keine Daten, Liste oder ein Artikel).
        /// </summary>
        ArtikelSucheErgebnis HoleArtikelSucheErgebnisFuer(WsArtikelListenSuchParameter suchparameter);

        /// <summary>
        /// Die Katalogartikel eines Lieferanten zu den Schlüsseln.
        /// </summary>
        KatalogArtikel[] HoleKatalogArtikel(ServerParameter parameter, string liefGln, string countryId, KatalogArtikelSchluessel[] schluesselliste);
    }
}
