using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Tabelle fwgr: Zuordnung einer FEDAS-Warengruppe zur eigenen Warengruppe.
    /// </summary>
    [DataContract]
    public class Fwgr : AbbildungBasis
    {
        [DataMember] public byte fwgr_mandant { get; set; }
        [DataMember] public string fwgr_fedas { get; set; }
        [DataMember] public string fwgr_warengrp { get; set; }
        [DataMember] public byte fwgr_editor { get; set; }
        [DataMember] public DateTime? fwgr_editdat { get; set; }
    }
}
