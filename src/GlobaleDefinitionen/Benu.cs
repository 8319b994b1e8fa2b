using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle benu: ein Benutzer mit seinem Domainlogin und dem verschlüsselten Web-Passwort für
    /// das Lanvoro-Portal.
    /// </summary>
    [DataContract]
    public class Benu : AbbildungBasis
    {
        [DataMember] public int benu_userid { get; set; }
        [DataMember] public byte? benu_recordtyp { get; set; }
        [DataMember] public string benu_domainlogin { get; set; }
        [DataMember] public string benu_web_passwort { get; set; }
        [DataMember] public DateTime? benu_DelDat { get; set; }
        [DataMember] public byte? benu_DelEditor { get; set; }
    }
}
