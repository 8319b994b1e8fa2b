/*
 * Key of a change record made of seven values. Keys are compared field by field, so Distinct and
 * hash-based lookups treat keys with equal values as one.
 */
using System;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
	public class BuchungDispoAenderungSchluessel : IEquatable<BuchungDispoAenderungSchluessel>
	{
		public int Bestellnummer { get; set; }
		public short LfdNr { get; set; }
		public int KeyFili { get; set; }
		public int KeyOrdk { get; set; }
		public int KeyAgru { get; set; }
		public byte KeyAaus { get; set; }
		public byte PosRef { get; set; }

		public bool Equals(BuchungDispoAenderungSchluessel other)
		{
			// A null argument is never equal; the same reference is equal without comparing
			// fields.
			if (ReferenceEquals(null, other))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Bestellnummer == other.Bestellnummer && LfdNr == other.LfdNr && KeyFili == other.KeyFili && KeyOrdk == other.KeyOrdk && KeyAgru == other.KeyAgru && KeyAaus == other.KeyAaus && PosRef == other.PosRef;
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

			// Only the exact same runtime type can be equal, so an instance of a derived type
			// never matches.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((BuchungDispoAenderungSchluessel) obj);
		}

		public override int GetHashCode()
		{
			// Each step multiplies by 397 and XORs in the next field, and unchecked lets overflow
			// wrap instead of throwing. For example, Bestellnummer 1 becomes 397 before the LfdNr
			// hash is XORed in.
			unchecked
			{
				var hashCode = Bestellnummer;
				hashCode = (hashCode * 397) ^ LfdNr.GetHashCode();
				hashCode = (hashCode * 397) ^ KeyFili;
				hashCode = (hashCode * 397) ^ KeyOrdk;
				hashCode = (hashCode * 397) ^ KeyAgru;
				hashCode = (hashCode * 397) ^ KeyAaus.GetHashCode();
				hashCode = (hashCode * 397) ^ PosRef.GetHashCode();
				return hashCode;
			}
		}
	}
}
