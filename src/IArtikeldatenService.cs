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

        /// <summary>
        /// Die Artikel (je Ausführung ein Artikeldaten) zu Filtern auf agru- und aaus-Felder.
        /// </summary>
        IList<Artikel> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien);
    }
}
