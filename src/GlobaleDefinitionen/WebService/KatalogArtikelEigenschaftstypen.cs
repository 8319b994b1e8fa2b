using System;
using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Der Typ (KatalogArtikelEigenschaft.Typ), unter dem der Webkatalog eine Artikeleigenschaft
    /// liefert: der Name der Eigenschaft.
    /// </summary>
    public static class KatalogArtikelEigenschaftstypen
    {
        public static readonly IDictionary<Artikeleigenschaft, string> Typ =
            Enum.GetValues(typeof(Artikeleigenschaft)).Cast<Artikeleigenschaft>().Distinct()
                .ToDictionary(e => e, e => e.ToString());
    }
}
