using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle fili: eine Filiale mit ihrer ILN.
    /// </summary>
    [DataContract]
    public class Fili : AbbildungBasis
    {
        [DataMember] public byte fili_mandant { get; set; }
        [DataMember] public int fili_key_fili { get; set; }
        /// <summary>Die Filialnummer.</summary>
        [DataMember] public int fili_fili { get; set; }
        [DataMember] public string fili_ilnummer { get; set; }
    }
}
