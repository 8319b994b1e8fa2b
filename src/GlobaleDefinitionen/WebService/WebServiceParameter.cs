using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Die Kundendaten eines Aufrufs des Webkatalogs ohne weitere Suchangaben.
    /// </summary>
    [DataContract]
    public class WebServiceParameter : IWebServiceParameter
    {
        [DataMember]
        public string KundenGln { get; set; }

        [DataMember]
        public string KundenNr { get; set; }
    }
}
