/*
 * A single report position that acts as a value object. The typed Equals, the object Equals and
 * GetHashCode all use the same fifteen properties, from Buchungsdatum to Mandant. Members
 * inherited from AbbildungBasis take no part in equality.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Eine Position des TdSalesReport
    /// </summary>
    public class TdSalesReportExportArtikel : AbbildungBasis, IEquatable<TdSalesReportExportArtikel>
    {
        public DateTime Buchungsdatum { get; set; }

        public int BkorNummer { get; set; }

        public string IlnFiliale { get; set; }

        public string Barcode { get; set; }

        public string BestellNr { get; set; }

        public string Groesse { get; set; }

        public string Laenge { get; set; }

        public string FarbNummer { get; set; }

        public decimal VkReg { get; set; }

        public decimal VkEff { get; set; }

        /// <summary>
        /// When filled by the mapper, this holds the booked quantity with its sign reversed.
        /// </summary>
        public int Menge { get; set; }

        public string Redgru { get; set; }

        public int VerkNr { get; set; }

        /// <summary>
        /// When filled by the mapper, this is "VR" for booking type 9 and "UT" otherwise.
        /// </summary>
        public string PosFunction { get; set; }

        public byte Mandant { get; set; }

        public bool Equals(TdSalesReportExportArtikel other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // string.Equals compares ordinally, and two null strings count as equal. Any property
            // added to this comparison must also be added to GetHashCode so that equal objects
            // keep equal hashes.
            return Mandant == other.Mandant
                && Buchungsdatum.Equals(other.Buchungsdatum)
                && BkorNummer == other.BkorNummer
                && string.Equals(IlnFiliale, other.IlnFiliale)
                && string.Equals(Barcode, other.Barcode)
                && string.Equals(BestellNr, other.BestellNr)
                && string.Equals(Groesse, other.Groesse)
                && string.Equals(Laenge, other.Laenge)
                && string.Equals(FarbNummer, other.FarbNummer)
                && VkReg == other.VkReg
                && VkEff == other.VkEff
                && Menge == other.Menge
                && string.Equals(Redgru, other.Redgru)
                && VerkNr == other.VerkNr
                && string.Equals(PosFunction, other.PosFunction);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type match is required, so an instance of a derived class never equals a
            // base instance, even when all fields are the same.
            if (obj.GetType() != GetType())
                return false;

            return Equals((TdSalesReportExportArtikel)obj);
        }

        public override int GetHashCode()
        {
            // Overflow from the repeated multiplication wraps around instead of throwing, even in
            // checked builds.
            unchecked
            {
                // Each step multiplies the running value by 397 and XORs in the next field. Null
                // strings contribute 0, which matches Equals treating two nulls as equal.
                var hashCode = Mandant.GetHashCode();
                hashCode = (hashCode * 397) ^ Buchungsdatum.GetHashCode();
                hashCode = (hashCode * 397) ^ BkorNummer;
                hashCode = (hashCode * 397) ^ (IlnFiliale != null ? IlnFiliale.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Barcode != null ? Barcode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BestellNr != null ? BestellNr.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Groesse != null ? Groesse.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Laenge != null ? Laenge.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FarbNummer != null ? FarbNummer.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ VkReg.GetHashCode();
                hashCode = (hashCode * 397) ^ VkEff.GetHashCode();
                hashCode = (hashCode * 397) ^ Menge;
                hashCode = (hashCode * 397) ^ (Redgru != null ? Redgru.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ VerkNr;
                hashCode = (hashCode * 397) ^ (PosFunction != null ? PosFunction.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
