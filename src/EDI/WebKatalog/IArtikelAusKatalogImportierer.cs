using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI.WebKatalog
{
    /// <summary>
    /// Imports catalogue articles into the article master or adds EANs to existing master entries.
    /// </summary>
    public interface IArtikelAusKatalogImportierer
    {
        /// <summary>
        /// der zuletzt importierte artikel
        /// </summary>
        Artikel ZuletztImportierterArtikel { get; set; }

        /// <summary>
        /// importiert einen aus der Katalogliste selektierten Artikel in den
				/// Artikelstamm
        /// </summary>
        /// <param name="parameter">
        /// serverparameter</param>
        /// <param name="auswahlArtikel">
        /// der ausgewählte Artikel</param>
        /// <returns>
        /// die Antwortnachricht mit Artikelliste oder Konditionen</returns>
        AuswahlArtikelListeOderKonditionenAntwortNachricht ArtikelAusKatalogartikelListeImportieren(ServerParameter parameter, AuswahlArtikel auswahlArtikel);

        /// <summary>
				/// importiert mehrere Artikel aus der Katalogliste 
        /// </summary>
        ListenArtikelAntwortNachricht MehrereArtikelAusKatalogartikelListeImportieren(ServerParameter parameter, System.Collections.Generic.IList<AuswahlArtikel> auswahlArtikelListe);

        /// <summary>
        /// ergänzt einen Artikel aus dem Katalog auf einer Artikelstammebene.
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <param name="auswahlArtikel">der ausgewählte artikel</param>
        /// <param name="keyAgru">der Key zur Artikel- oder Artikelstammgruppe</param>
        /// <param name="keyAaus">die art der artikelgruppe artikel oder artikelstamm</param>
        /// <returns>
        /// antwortnachricht mit Artikelliste oder EAN-Anzeige</returns>
        AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ArtikelAusKatalogartikelErgaenzen(
            ServerParameter parameter, AuswahlArtikel auswahlArtikel, int keyAgru, byte keyAaus);

        /// <summary>
        /// importiert einen Katalogartikel in den Artikelstamm
        /// </summary>
        AuswahlArtikelListeOderKonditionenAntwortNachricht ArtikelAusKatalogartikelImportieren(
            ServerParameter parameter, KatalogArtikel katalogArtikel);

        /// <summary>
        /// ergänzt einen Artikel aus dem Katalog auf einer Artikelstammebene.
        /// </summary>
        /// <param name="parameter">parameter</param>
        /// <param name="katalogArtikel">der ausgewählte artikel</param>
        /// <param name="keyAgru">der Key zur Artikel- oder Artikelstammgruppe</param>
        /// <param name="keyAaus">die art der artikelgruppe artikel oder artikelstamm</param>
        /// <returns>
        /// antwortnachricht mit Artikelliste oder EAN-Anzeige</returns>
        AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ArtikelAusKatalogartikelErgaenzen(
            ServerParameter parameter, KatalogArtikel katalogArtikel, int keyAgru, byte keyAaus);
    }
}
