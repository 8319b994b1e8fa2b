using System;
using System.ServiceModel;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Artikeldienst des Webkatalogs (ArtikelService.svc): Artikelsuche, Katalogartikel und
    /// Sortimentskennzeichen. Die Kundendaten der Parameter kommen verschlüsselt an.
    /// </summary>
    [ServiceContract]
    public interface IArtikelService
    {
        /// <summary>
        /// Die Artikel zu den Suchangaben als Auswahlliste, sortiert nach sortierung.
        /// </summary>
        [OperationContract]
        AuswahlArtikel[] GetArtikelAuswahlNachFilterUndSortierung(WsArtikelListenSuchParameter suchparameter, string sortierung);

        /// <summary>
        /// Die Artikel zu den Suchangaben als Auswahlliste in der Reihenfolge des Katalogs.
        /// </summary>
        [OperationContract]
        AuswahlArtikel[] GetArtikelAuswahlNachFilterUndSortierungFuerKatalog(WsArtikelListenSuchParameter suchparameter);

        /// <summary>
        /// Die Katalogartikel eines Lieferanten zu den Schlüsseln.
        /// </summary>
        [OperationContract]
        KatalogArtikel[] HoleKatalogArtikel(WebServiceParameter parameter, string liefGln, string countryId, KatalogArtikelSchluessel[] schluesselliste);

        /// <summary>
        /// Der erste Katalogartikel zu den Suchangaben.
        /// </summary>
        [OperationContract]
        KatalogArtikel HoleKatalogArtikelFuer(WsArtikelListenSuchParameter suchparameter, string sortierung);

        /// <summary>
        /// Der Katalogartikel zu den Suchangaben (Bestellnummer "EAN" + EAN, Lieferant, Katalog).
        /// </summary>
        [OperationContract]
        KatalogArtikel GetKatalogArtikelNachFilterFuerKatalog(WsArtikelListenSuchParameter suchparameter);

        /// <summary>
        /// Die Schaufensterartikel seit datum.
        /// </summary>
        [OperationContract]
        SchaufensterArtikelImport HoleSchaufensterArtikel(WebServiceParameter parameter, DateTime datum);

        /// <summary>
        /// Die Schlüssel der seit abdatum geänderten Katalogartikel (alle Angaben verschlüsselt).
        /// </summary>
        [OperationContract]
        KatalogArtikelSchluessel[] HoleGeaenderteKatalogArtikel(string kundenGln, string kundenNr, string abdatum);

        /// <summary>
        /// Das Ergebnis einer Artikelsuche: nicht zugelassen, keine Treffer, Auswahlliste oder ein
        /// Katalogartikel.
        /// </summary>
        [OperationContract]
        ArtikelSucheErgebnis HoleArtikelSucheErgebnisFuer(WsArtikelListenSuchParameter suchparameter);

        /// <summary>
        /// Die seit letzterAbruf geänderten Sortimentskennzeichen je EAN.
        /// </summary>
        [OperationContract]
        StkzEan[] HoleNeueSortimentskennzeichenFuer(DateTime letzterAbruf);
    }
}
