/*
 * Holds one article size as its size label, FEDAS size, EAN and position reference, and gives it
 * value equality over those four properties. Two instances with the same values count as equal and
 * hash alike, for example as dictionary keys or in Distinct.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class StandardArtikelGroesse : IArtikelGroesse, IEquatable<StandardArtikelGroesse>
    {
        public string Groesse { get; set; }
        public string FedasGroesse { get; set; }
        public string Ean { get; set; }
        public int PosRef { get; set; }

        /// <summary>
        /// Strings compare ordinally, and null equals only null; PosRef must match exactly.
        /// </summary>
        public bool Equals(StandardArtikelGroesse other)
        {
            if (ReferenceEquals(null, other)) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return string.Equals(Groesse, other.Groesse) && string.Equals(FedasGroesse, other.FedasGroesse) &&
                   string.Equals(Ean, other.Ean) && PosRef == other.PosRef;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Requires the exact runtime type, so an instance of a derived class never equals an
            // instance of this class, even with the same values.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((StandardArtikelGroesse) obj);
        }

        public override int GetHashCode()
        {
            unchecked {
                // Null strings contribute 0, and unchecked lets the multiply by 397 wrap around
                // instead of throwing.
                var hashCode = Groesse != null ? Groesse.GetHashCode() : 0;
                hashCode = (hashCode*397) ^ (FedasGroesse != null ? FedasGroesse.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Ean != null ? Ean.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ PosRef;
                return hashCode;
            }
        }

        public static bool operator ==(StandardArtikelGroesse left, StandardArtikelGroesse right)
        {
            // object.Equals handles null operands: two nulls are equal, one null is not, and
            // otherwise the instance Equals decides.
            return Equals(left, right);
        }

        public static bool operator !=(StandardArtikelGroesse left, StandardArtikelGroesse right)
        {
            return !Equals(left, right);
        }
    }
}
