using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle opti: eine nummerierte Option des Mandanten.
    /// </summary>
    [DataContract]
    public class Opti : AbbildungBasis
    {
        [DataMember] public byte opti_mandant { get; set; }
        [DataMember] public int opti_nummer { get; set; }
        [DataMember] public string opti_wert { get; set; }

        /// <summary>
        /// Die Optionsnummer (opti_nummer) unter dem Namen, den die Preislogik liest.
        /// </summary>
        public int opti_option { get { return opti_nummer; } set { opti_nummer = value; } }
    }
}
