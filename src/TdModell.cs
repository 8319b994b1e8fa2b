/*
 * Holds one model variant as plain strings: size, colour number and name, manufacturer EAN and
 * four prices. Equality is by value over all eight properties, with a hash code built from the
 * same eight, so equal objects hash alike. The == and != operators route through the overridden
 * Equals, so they also compare by value instead of by reference.
 */
using System;
using GlobaleDefinitionen;
using Implementationen;

namespace Implementationen
{
  public class TdModell : IEquatable<TdModell>
  {
    public String Groesse { get; set; }
    public String FarbNummer { get; set; }
    public String FarbBezeichnung { get; set; }
    public String HerstEan { get; set; }
    public String PreisEk { get; set; }
    public String PreisVk1 { get; set; }
    public String PreisVk2 { get; set; }
    public String PreisVKempf { get; set; }

    public override string ToString()
    {
      // Lists all eight values with their labels, for example for logs. Null values appear as
      // empty text.
      return String.Format("Groesse {0} _FarbNummer {1} _FarbBezeichnung {2} _HerstEan {3} " +
        "_PreisEk {4} _PreisVk1 {5} _PreisVk2 {6} _PreisVKempf {7}",
        Groesse, FarbNummer, FarbBezeichnung, HerstEan, PreisEk, PreisVk1, PreisVk2, PreisVKempf);
    }

    /// <summary>
    /// Compares the fields with string.Equals, which is ordinal and case-sensitive and treats two
    /// nulls as equal. A model with all fields null therefore equals another all-null model.
    /// </summary>
    public bool Equals(TdModell other) {
      if (ReferenceEquals(null, other)) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      return string.Equals(Groesse, other.Groesse)
             && string.Equals(FarbNummer, other.FarbNummer)
             && string.Equals(FarbBezeichnung, other.FarbBezeichnung)
             && string.Equals(HerstEan, other.HerstEan)
             && string.Equals(PreisEk, other.PreisEk)
             && string.Equals(PreisVk1, other.PreisVk1)
             && string.Equals(PreisVk2, other.PreisVk2)
             && string.Equals(PreisVKempf, other.PreisVKempf);
    }

    public override bool Equals(object obj) {
      if (ReferenceEquals(null, obj)) {
        return false;
      }

      if (ReferenceEquals(this, obj)) {
        return true;
      }

      // Requires the exact same runtime type, so an instance of a derived class never equals a
      // TdModell, even with identical values.
      if (obj.GetType() != this.GetType()) {
        return false;
      }

      return Equals((TdModell)obj);
    }

    /// <summary>
    /// Combines the eight hashes by multiplying by 397 and XOR-ing in the next one, with null
    /// counting as 0. All properties are settable, so changing one after the object has been stored
    /// in a hash-based collection changes its hash.
    /// </summary>
    public override int GetHashCode() {
      var hashCode = (Groesse != null ? Groesse.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (FarbNummer != null ? FarbNummer.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (FarbBezeichnung != null ? FarbBezeichnung.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (HerstEan != null ? HerstEan.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (PreisEk != null ? PreisEk.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (PreisVk1 != null ? PreisVk1.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (PreisVk2 != null ? PreisVk2.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (PreisVKempf != null ? PreisVKempf.GetHashCode() : 0);
      return hashCode;
    }

    public static bool operator ==(TdModell left, TdModell right) {
      // The static object.Equals returns true for two nulls and false for one null before it calls
      // the overridden Equals.
      return Equals(left, right);
    }

    public static bool operator !=(TdModell left, TdModell right) {
      return !Equals(left, right);
    }
  }
}
