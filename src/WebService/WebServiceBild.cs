using System.Runtime.Serialization;

namespace Implementationen.WebService
{
    /// <summary>
    /// Ein Artikelbild des Webkatalogs zu einer EAN, groß und als Vorschau.
    /// </summary>
    [DataContract]
    public class WebServiceBild
    {
        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public byte[] Bild { get; set; }

        [DataMember]
        public byte[] BildKlein { get; set; }
    }
}
