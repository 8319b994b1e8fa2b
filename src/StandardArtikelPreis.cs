/*
 * Holds one price line of an article: position reference, EAN, nullable net purchase and selling
 * prices, home-currency amounts, markup, purchase currency and exchange rates. The type has value
 * equality over all twelve properties, a matching hash, and a short text form.
 */
using System;

namespace Implementationen
{
    public class StandardArtikelPreis : IEquatable<StandardArtikelPreis>
    {
        /// <summary>
        /// A byte, so position references range from 0 to 255.
        /// </summary>
        public byte PosRef { get; set; }

        public decimal? EkNetto { get; set; }

        public decimal? VkSoll { get; set; }

        public decimal? VkMond { get; set; }

        public string Ean { get; set; }

        public decimal EkHauswaer { get; set; }

        public decimal VkHauswaer { get; set; }

        public decimal VkMondHauswaer { get; set; }

        public decimal Aufschlag { get; set; }

        public string EkWaehrung { get; set; }

        public decimal EkKurs { get; set; }

        public decimal VkKurs { get; set; }

        public override string ToString()
        {
            // Shows only five of the twelve properties; a null price appears as empty text.
            return String.Format("PosRef {0} EAN {1} EkNetto {2} VkSoll {3} VkMond {4}", PosRef, Ean, EkNetto, VkSoll, VkMond);
        }

        public bool Equals(StandardArtikelPreis other)
        {
            if (ReferenceEquals(null, other)) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Nullable prices use lifted equality: null equals null, and null never equals a
            // value. Decimals compare by value, so 1.0 and 1.00 are equal.
            return Aufschlag == other.Aufschlag && string.Equals(Ean, other.Ean) &&
                   EkHauswaer == other.EkHauswaer && EkKurs == other.EkKurs && EkNetto == other.EkNetto &&
                   string.Equals(EkWaehrung, other.EkWaehrung) && PosRef == other.PosRef &&
                   VkHauswaer == other.VkHauswaer && VkKurs == other.VkKurs && VkMond == other.VkMond &&
                   VkMondHauswaer == other.VkMondHauswaer && VkSoll == other.VkSoll;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The exact runtime type is required, so an instance of a derived class never equals
            // an instance of this class.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((StandardArtikelPreis) obj);
        }

        public override int GetHashCode()
        {
            unchecked {
                var hashCode = Aufschlag.GetHashCode();
                hashCode = (hashCode*397) ^ (Ean != null ? Ean.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ EkHauswaer.GetHashCode();
                hashCode = (hashCode*397) ^ EkKurs.GetHashCode();
                // A null nullable decimal hashes to 0, the same way null strings are treated
                // above.
                hashCode = (hashCode*397) ^ EkNetto.GetHashCode();
                hashCode = (hashCode*397) ^ (EkWaehrung != null ? EkWaehrung.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ PosRef.GetHashCode();
                hashCode = (hashCode*397) ^ VkHauswaer.GetHashCode();
                hashCode = (hashCode*397) ^ VkKurs.GetHashCode();
                hashCode = (hashCode*397) ^ VkMond.GetHashCode();
                hashCode = (hashCode*397) ^ VkMondHauswaer.GetHashCode();
                hashCode = (hashCode*397) ^ VkSoll.GetHashCode();
                return hashCode;
            }
        }
    }
}
