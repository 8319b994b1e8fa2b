using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Schaufensterartikel des Webkatalogs seit einem Datum.
    /// </summary>
    [DataContract]
    public class SchaufensterArtikelImport
    {
        [DataMember]
        public List<KatalogArtikel> Artikel { get; set; }
    }
}
