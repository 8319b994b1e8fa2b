using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle akek: eine Einkaufskondition (Rabatt) eines Lieferanten, die einer Disposition
    /// über eine Zuordnung (akez) mitgegeben wird.
    /// </summary>
    [DataContract]
    public class Akek : AbbildungBasis
    {
        [DataMember] public byte akek_mandant { get; set; }
        [DataMember] public int akek_key_akek { get; set; }
        [DataMember] public int akek_key_akez { get; set; }
        [DataMember] public int akek_key_lief { get; set; }
        [DataMember] public int? akek_key_kond { get; set; }
        [DataMember] public string akek_bezeichnung { get; set; }
        [DataMember] public decimal akek_rabatt { get; set; }
        [DataMember] public short akek_reihenfolge { get; set; }
    }
}
