using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle mail: ein POP3-Postfach, aus dem Anhänge abgeholt werden, mit Filter für
    /// Dateiendung und Dateinamen und der Angabe, ob die Mails danach gelöscht werden.
    /// </summary>
    [DataContract]
    public class Mail : AbbildungBasis
    {
        [DataMember] public byte mail_mandant { get; set; }
        [DataMember] public int mail_mail { get; set; }
        [DataMember] public byte mail_verarbeitungsart { get; set; }
        [DataMember] public string mail_server { get; set; }
        [DataMember] public string mail_login { get; set; }
        [DataMember] public string mail_password { get; set; }
        [DataMember] public bool mail_ssl { get; set; }
        [DataMember] public bool mail_loeschen { get; set; }
        [DataMember] public string mail_dateiextension { get; set; }
        [DataMember] public string mail_dateifilter { get; set; }
    }
}
