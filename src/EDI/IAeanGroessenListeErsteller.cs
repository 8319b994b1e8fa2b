/*
 * Contract that builds a list of Aean entries from a KatalogArtikel paired with an Artikel.
 */
using System.Collections.Generic;

namespace Implementationen.EDI
{
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.WebService;

    public interface IAeanGroessenListeErsteller
    {
        IList<Aean> ErstelleAeanGroessenListe(KatalogArtikel katalogArtikel, Artikel artikel);
    }
}
