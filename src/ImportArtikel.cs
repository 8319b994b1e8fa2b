using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    /// <summary>
    /// POCO für Model-Object-Übertragung
    /// </summary>
    public class ImportArtikel : System.IEquatable<ImportArtikel>
    {
        /// <summary>
        /// Two imports are equal when their article data is equal and their size lists match by
        /// IstGleich. This is value equality on content, so two separately loaded copies of the
        /// same import compare equal.
        /// </summary>
        public bool Equals(ImportArtikel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(Artikeldaten, other.Artikeldaten) && Groessen.IstGleich(other.Groessen);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type check keeps equality symmetric if a subclass is ever compared with
            // this type.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ImportArtikel) obj);
        }

        /// <summary>
        /// Uses the article data with the common 397 multiplier; unchecked lets the multiplication
        /// wrap instead of throwing. A null part counts as 0. The size list is compared by content
        /// in Equals, so its reference hash is left out to keep equal objects at equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (Artikeldaten != null ? Artikeldaten.GetHashCode() : 0)*397;
            }
        }

        public Impa Artikeldaten { get; set; }

        public IList<Impg> Groessen { get; set; }
    }
}
