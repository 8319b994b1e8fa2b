using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert einen Artikel mit allen seinen Teilen und liest Artikel.
    /// </summary>
    public interface IArtikeldatenService
    {
        FehlerObjekt Speichere(ServerParameter serverParameter, Artikel artikel);

        IList<Ambm> HoleAmbms(ServerParameter serverParameter, int keyAgru, byte keyAaus, int keyLief);

        FehlerObjekt SpeichereAmbm(ServerParameter serverParameter, Ambm ambm);

        FehlerObjekt LoescheAmbm(ServerParameter serverParameter, Ambm ambm);

        /// <summary>
        /// Die Artikel (je Ausführung ein Artikeldaten) zu Filtern auf agru- und aaus-Felder.
        /// </summary>
        IList<Artikel> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);

        /// <summary>
        /// Die Artikel (Grunddaten und Ausführung), die die Filter auf agru_ und aaus_ Spalten
        /// treffen, mit Attributen und Preisen.
        /// </summary>
        System.Collections.Generic.IList<Artikel> HoleAlleFuerFilterUndErweitereArtikelDaten(ServerParameter serverParameter,
            System.Collections.Generic.IList<Filterkriterium> filterkriterien);
    }
}
