/*
 * Holds the four values that identify an order grouping and gives the class value equality. Two
 * instances with the same catalogue number, delivery date, variant and article key compare equal
 * and hash alike, so it can serve as a dictionary or grouping key.
 */
using System;

namespace Implementationen.EDI.Edifact
{
  public class Auftragsschluessel : IEquatable<Auftragsschluessel>
  {
    public Int32? KeyAgru { get; set; }
    public byte? KeyAaus { get; set; }
    public DateTime? Liefertermin { get; set; }
    public string Katalognummer { get; set; }

    public bool Equals(Auftragsschluessel other)
    {
      if (ReferenceEquals(null, other))
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // The catalogue number compares by string value and is case-sensitive; nullable fields count
      // as equal when both are null.
      return
        Equals(other.Katalognummer, Katalognummer)
        && other.Liefertermin.Equals(Liefertermin)
        && other.KeyAaus.Equals(KeyAaus)
        && other.KeyAgru.Equals(KeyAgru);

    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
        return false;

      if (ReferenceEquals(this, obj))
        return true;

      // An exact type check, so a subclass instance never equals an instance of this class.
      if (obj.GetType() != typeof(Auftragsschluessel))
        return false;

      return Equals((Auftragsschluessel)obj);
    }

    public override int GetHashCode()
    {
      // Overflow wraps under unchecked, and null fields contribute 0. The properties are settable,
      // so an instance must not change while it is a key in a hash-based collection.
      unchecked
      {
        int result = (Katalognummer != null ? Katalognummer.GetHashCode() : 0);
        result = (result * 397) ^ (Liefertermin.HasValue ? Liefertermin.Value.GetHashCode() : 0);
        result = (result * 397) ^ (KeyAaus.HasValue ? KeyAaus.Value.GetHashCode() : 0);
        result = (result * 397) ^ (KeyAgru.HasValue ? KeyAgru.Value : 0);
        return result;
      }
    }

    /// <summary>
    /// object.Equals handles null on either side and then calls the overridden Equals.
    /// </summary>
    public static bool operator ==(Auftragsschluessel left, Auftragsschluessel right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(Auftragsschluessel left, Auftragsschluessel right)
    {
      return !Equals(left, right);
    }
  }
}
