/*
 * Describes one article item of an order for one branch: article data, an image as raw bytes, the
 * per-size rows in Auftragsmengen, and the item's sums and differences. The constructor starts the
 * size list empty, so rows can be added without a null check. DataContractSerializer does not run
 * constructors, so on deserialization the list comes from the message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen.Edi.Auftragshistorie
{
    /// <summary>
    /// Eine Artikelposition eines Auftrags für eine Filiale (bpar mit den bpag-Zeilen einer
    /// Filiale) mit den Artikeldaten, den Mengen je Größe, den Summen und den Differenzen zur
    /// Referenz.
    /// </summary>
    [DataContract]
    public class Auftragsposition
    {
        public Auftragsposition()
        {
            Auftragsmengen = new List<Auftragsmenge>();
        }

        [DataMember] public short LfdNr { get; set; }
        [DataMember] public int KeyFili { get; set; }
        [DataMember] public int KeyAgru { get; set; }
        [DataMember] public byte KeyAaus { get; set; }
        [DataMember] public int Artikelnummer { get; set; }
        [DataMember] public string Bezeichnung { get; set; }
        [DataMember] public string Farbe { get; set; }
        [DataMember] public string Bildname { get; set; }
        /// <summary>
        /// The image bytes are a DataMember, so every item that has an image carries it inside the
        /// serialized message.
        /// </summary>
        [DataMember] public byte[] Bild { get; set; }
        [DataMember] public DateTime Liefertermin { get; set; }
        [DataMember] public List<Auftragsmenge> Auftragsmengen { get; set; }

        /// <summary>
        /// Unlike the totals of Auftragsmenge, these sums are stored values. Nothing in this class
        /// keeps them in step with Auftragsmengen, so whoever fills the item must set them.
        /// </summary>
        [DataMember] public decimal Menge { get; set; }
        [DataMember] public decimal Offen { get; set; }
        [DataMember] public decimal EkBrutto { get; set; }
        [DataMember] public decimal EkNetto { get; set; }
        [DataMember] public decimal EkKosten { get; set; }
        [DataMember] public decimal VkWert { get; set; }
        [DataMember] public decimal Rabatt { get; set; }

        [DataMember] public decimal MengeDifferenz { get; set; }
        [DataMember] public int LieferterminDifferenz { get; set; }
        [DataMember] public decimal EkBruttoDifferenz { get; set; }
        [DataMember] public decimal EkNettoDifferenz { get; set; }
        [DataMember] public decimal VkWertDifferenz { get; set; }
        [DataMember] public decimal RabattDifferenz { get; set; }
    }
}
