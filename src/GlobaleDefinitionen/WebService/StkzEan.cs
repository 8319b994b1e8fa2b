using System.Runtime.Serialization;

namespace GlobaleDefinitionen.WebService
{
    /// <summary>
    /// Ein neues Sortimentskennzeichen des Webkatalogs zu einer EAN.
    /// </summary>
    [DataContract]
    public class StkzEan
    {
        [DataMember]
        public string Ean { get; set; }

        [DataMember]
        public string Stkz { get; set; }
    }
}
