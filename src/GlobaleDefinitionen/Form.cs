using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle form: die Formen der Artikelstammdaten.
    /// </summary>
    [DataContract]
    public class Form : AbbildungBasis
    {
        [DataMember] public byte form_mandant { get; set; }
        [DataMember] public string form_form { get; set; }
    }
}
