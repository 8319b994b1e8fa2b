using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Parameter eines Aufrufs: Mandant, Benutzer und Bearbeiter. Sie werden jedem Dienst
    /// mitgegeben und bestimmen, für welchen Mandanten gelesen und geschrieben wird.
    /// </summary>
    [DataContract]
    public class ServerParameter
    {
        [DataMember]
        public byte Mandant { get; set; }

        [DataMember]
        public string UserId { get; set; }

        [DataMember]
        public byte Editor { get; set; }

        [DataMember]
        public bool IposNl { get; set; }

        [DataMember]
        public string Sprache { get; set; }

        /// <summary>
        /// Server und Datenbank, die ein Hostsystem beim direkten Aufruf angibt.
        /// </summary>
        [DataMember]
        public string DbServer { get; set; }

        [DataMember]
        public string DbName { get; set; }

        [DataMember]
        public string Haendlerid { get; set; }

        /// <summary>
        /// Kundenschalter: die Größengangsuche versucht zuerst die Minus-Größen des Webkatalogs.
        /// </summary>
        [DataMember]
        public bool IposSelviro { get; set; }
    }
}
