using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert einen Artikel mit allen seinen Teilen.
    /// </summary>
    public interface IArtikeldatenService
    {
        FehlerObjekt Speichere(ServerParameter serverParameter, Artikel artikel);

        /// <summary>
        /// Die Artikel (Grunddaten und Ausführung), die die Filter auf agru_ und aaus_ Spalten
        /// treffen, mit Attributen und Preisen.
        /// </summary>
        System.Collections.Generic.IList<Artikel> HoleAlleFuerFilterUndErweitereArtikelDaten(ServerParameter serverParameter,
            System.Collections.Generic.IList<Filterkriterium> filterkriterien);
    }
}
