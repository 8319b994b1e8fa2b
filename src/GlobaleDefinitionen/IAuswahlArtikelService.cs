using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Dienst der Katalogartikelauswahl: sucht Artikel im Webkatalog, übernimmt sie mit ihren
    /// Bestellkonditionen in den Artikelstamm und ergänzt die EANs vorhandener Artikel.
    /// </summary>
    [ServiceContract]
    public interface IAuswahlArtikelService
    {
        /// <summary>
        /// Artikel und Konditionen zu EAN, Lieferanten-GLN oder Katalognummer.
        /// </summary>
        [OperationContract]
        AuswahlArtikelListeOderKonditionenAntwortNachricht GetArtikelMitKonditionenNachFilterUndSortierung(ServerParameter serverParameter, string ean, string lieferantenGln, string katalognummer);

        /// <summary>
        /// Die Auswahlliste der Katalogartikel, die zu den Suchparametern passen.
        /// </summary>
        [OperationContract]
        AuswahlArtikelListeAntwortNachricht GetArtikelAuswahlNachFilterUndSortierung(ServerParameter parameter, ArtikelListenSuchParameter suchparameter, string sortierung);

        /// <summary>
        /// Die Katalogartikel zu den EANs eines Artikels oder, bei genau einem Treffer, seine
        /// Konditionen.
        /// </summary>
        [OperationContract]
        AuswahlArtikelListeOderKonditionenAntwortNachricht HoleKatalogArtikelOderKonditionen(ServerParameter parameter, int keyAgru, byte keyAaus, string liefIlnummer, DateTime? liefertermin, bool? nosFaehig);

        /// <summary>
        /// Wie HoleKatalogArtikelOderKonditionen, für ein Land.
        /// </summary>
        [OperationContract]
        AuswahlArtikelListeOderKonditionenAntwortNachricht HoleKataloglisteOderKonditionen(ServerParameter parameter, int keyAgru, byte keyAaus, string land, string liefIlnummer, DateTime? liefertermin, bool? nosFaehig);

        /// <summary>
        /// Übernimmt einen Artikel der Auswahlliste in den Artikelstamm.
        /// </summary>
        [OperationContract]
        AuswahlArtikelListeOderKonditionenAntwortNachricht UebernehmeArtikel(ServerParameter parameter, AuswahlArtikel artikel);

        /// <summary>
        /// Übernimmt mehrere Artikel der Auswahlliste in den Artikelstamm.
        /// </summary>
        [OperationContract]
        ListenArtikelAntwortNachricht UebernehmeMehrereArtikel(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe);

        /// <summary>
        /// Ergänzt die EANs des Katalogartikels beim vorhandenen Artikel keyAgru/keyAaus.
        /// </summary>
        [OperationContract]
        AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ErgaenzeEansFuerAuswahlArtikel(ServerParameter parameter, AuswahlArtikel auswahlArtikel, int keyAgru, byte keyAaus);

        /// <summary>
        /// Ergänzt die EANs beim vorhandenen Artikel keyAgru/keyAaus; der Katalogartikel wird über
        /// dessen eigene Daten gesucht.
        /// </summary>
        [OperationContract]
        AuswahlArtikelListeOderAeanAnzeigeAntwortNachricht ErgaenzeEansFuerKeyAgru(ServerParameter parameter, int keyAgru, byte keyAaus);
    }
}
