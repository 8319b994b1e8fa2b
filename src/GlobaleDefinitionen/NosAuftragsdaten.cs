using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die nachzubestellenden Artikel einer NOS-Einstellung.
    /// </summary>
    public class NosAuftragsdaten
    {
        public IList<NosArtikelposition> NosArtikel { get; set; }
    }
}
