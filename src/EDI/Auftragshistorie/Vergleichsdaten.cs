/*
 * Holds one current order together with its order confirmation and its list of changes, and
 * defines value equality over all three. The typed Equals, the object override, both operators and
 * GetHashCode follow the same rule: the order and the confirmation are compared with their own
 * Equals, and the change lists are compared as sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace Implementationen.EDI.Auftragshistorie
{
    public class Vergleichsdaten : IEquatable<Vergleichsdaten>
    {
        public Auftrag AktuellerAuftrag { get; set; }
        public Ordk Auftragsbestaetigung { get; set; }
        public IList<Ordc> Aenderungen { get; set; }

        public bool Equals(Vergleichsdaten other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The change lists are compared by content in the check below.
            return Equals(AktuellerAuftrag, other.AktuellerAuftrag)
                   && Equals(Auftragsbestaetigung, other.Auftragsbestaetigung)
                   && _SindDieListenIdentisch(other);
        }

        /// <summary>
        /// Treats a null list and an empty list alike and otherwise compares by mutual containment,
        /// so order and duplicates are ignored. For example, [a, a, b] equals [b, a], while [a]
        /// against null or [] returns false in the first two checks.
        /// </summary>
        private bool _SindDieListenIdentisch(Vergleichsdaten other)
        {
            if (Aenderungen != null && Aenderungen.Count > 0)
            {
                if (other.Aenderungen == null || other.Aenderungen.Count == 0)
                {
                    return false;
                }
            }

            if (other.Aenderungen != null && other.Aenderungen.Count > 0)
            {
                if (Aenderungen == null || Aenderungen.Count == 0)
                {
                    return false;
                }
            }

            var listenSindGleich = true;
            if (Aenderungen != null && Aenderungen.Count > 0)
            {
                listenSindGleich = Aenderungen.All(other.Aenderungen.Contains) && other.Aenderungen.All(Aenderungen.Contains);
            }

            return listenSindGleich;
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

            // Requires the exact runtime type, so an instance of a derived type never equals a
            // base instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Vergleichsdaten) obj);
        }

        /// <summary>
        /// Null members contribute 0, and an empty change list also aggregates to 0, so null and
        /// empty change lists hash alike, just as Equals treats them as equal.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (AktuellerAuftrag != null ? AktuellerAuftrag.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Auftragsbestaetigung != null ? Auftragsbestaetigung.GetHashCode() : 0);
                // The hash uses the distinct list elements in any order, in line with the content check in Equals.
                hashCode = (hashCode * 397) ^ (Aenderungen != null ? Aenderungen.Distinct().Aggregate(0, (h, a) => h ^ (a != null ? a.GetHashCode() : 0)) : 0);
                return hashCode;
            }
        }

        public static bool operator ==(Vergleichsdaten left, Vergleichsdaten right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Vergleichsdaten left, Vergleichsdaten right)
        {
            return !Equals(left, right);
        }
    }
}
