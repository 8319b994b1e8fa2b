using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using System.Collections.Generic;

namespace Implementationen.EDI.WebKatalog
{
    /// <summary>
    /// Loads catalogue articles for selection and adopts them into the article master.
    /// </summary>
    public interface IKatalogArtikelLader
    {
        /// <summary>
        /// ermittelt die artikel nach Filterung und Sortierung
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <param name="suchparameter">die Filterparameter der Suchanfrage.</param>
        /// <param name="sortierung">wie soll sortiert werden.</param>
        /// <returns>die liste von artikeln</returns>
        AuswahlArtikelListeAntwortNachricht HoleArtikelAuswahlNachFilterungUndSortierung(
            ServerParameter parameter, ArtikelListenSuchParameter suchparameter, string sortierung);

        /// <summary>
        /// übernimmt einen artikel aus der Auswahlliste in den Artikelstamm
        /// </summary>
        /// <param name="parameter">die serverparameter</param>
        /// <param name="auswahlArtikel"> der selektierte artikel</param>
        /// <returns>
        /// Artikelliste oder Konditionen</returns>
        AuswahlArtikelListeOderKonditionenAntwortNachricht UebernehmeArtikel(ServerParameter parameter, AuswahlArtikel auswahlArtikel);

        /// <summary>
        /// übernimmt die selektierten artikel in den artikelstamm.
        /// </summary>
        /// <param name="parameter">der serverparameter</param>
        /// <param name="auswahlArtikelListe"> die liste der selektierten artikel.</param>
        /// <returns>
        /// die antwortnachricht</returns>
        ListenArtikelAntwortNachricht UebernehmeMehrereArtikel(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe);

        /// <summary>
        /// Holt die Liste von Artikeln vom Katalog oder die Artikelkonditionen.
        /// </summary>
        /// <param name="parameter">der serverparameter</param>
        /// <param name="keyAgru"> der key zur artikelgruppe.</param>
        /// <param name="keyAaus">der key der art der artikelgruppe.</param>
        /// <param name="land">das land.</param>
        /// <param name="liefIlnummer">die glnnummer des lieferanten.</param>
        /// <param name="liefertermin">der liefertermin.</param>
        /// <param name="nosFaehig">flag ob der artikel nos-fähig ist.</param>
        /// <returns>
        /// Artikelliste oder Konditionen
        /// </returns>
        AuswahlArtikelListeOderKonditionenAntwortNachricht HoleKataloglisteOderKonditionen(ServerParameter parameter, int keyAgru, byte keyAaus, string land, string liefIlnummer, System.Nullable<System.DateTime> liefertermin, bool? nosFaehig);

        /// <summary>
        /// Ermittelt die Artikeldaten eines Artikel vom Katalog
        /// inklusive der Konditionendaten.
        /// </summary>
        /// <param name="serverParameter">der serverparameter</param>
        /// <param name="ean"> - optional : die ean des artikels.</param>
        /// <param name="lieferantenGln"> - optional : die glnnummer des lieferanten.</param>
        /// <param name="katalognummer"> - optional  :  die katanr.</param>
        /// <returns>der artikel inkl. der konditionen.</returns>
        AuswahlArtikelListeOderKonditionenAntwortNachricht HoleArtikelMitKonditionenNachFilterungUndSortierung(
                ServerParameter serverParameter, string ean, string lieferantenGln, string katalognummer);

        /// <summary>
        /// der letzte übernommene Artikel.
        /// </summary>
        Artikel ZuletztImportierterArtikel { get; }

        /// <summary>
        /// Holt die Katalogartikel oder die Artikelkonditionen.
        /// </summary>
        /// <param name="parameter">
        /// serverparameter</param>
        /// <param name="keyAgru"> der key zur artikelgruppe.</param>
        /// <param name="keyAaus">der key der art der artikelgruppe.</param>
        /// <param name="liefIlnummer">die glnnummer des lieferanten.</param>
        /// <param name="liefertermin">der liefertermin.</param>
        /// <param name="nosFaehig">flag ob der artikel nos-fähig ist.</param>
        /// <returns>
        /// Artikelliste oder Konditionen
        /// </returns>
        AuswahlArtikelListeOderKonditionenAntwortNachricht HoleKatalogArtikelOderKonditionen(ServerParameter parameter, int keyAgru, byte keyAaus, string liefIlnummer, System.Nullable<System.DateTime> liefertermin, bool? nosFaehig);

        /// <summary>
        /// Adds the EANs of one selected article to the group chosen by keyAgru and keyAaus.
        /// </summary>
        AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ErgaenzeArtikelEanFuer(ServerParameter serverParameter, AuswahlArtikel auswahlArtikel, int keyAgru, byte keyAaus);

        /// <summary>
        /// Overload that picks the article through search parameters instead of a selection.
        /// </summary>
        AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ErgaenzeArtikelEanFuer(ServerParameter serverParameter, ArtikelListenSuchParameter suchparameter, int keyAgru, byte keyAaus);
    }
}
