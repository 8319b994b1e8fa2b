/*
 * Holds one article record as a flat set of string, bool and short properties and gives it value
 * semantics. SetzeZurueck puts every property back to a fixed default. Equals and GetHashCode
 * compare and hash all properties, and the == and != operators go through the same Equals, so two
 * instances with the same contents count as equal in comparisons and collections. ToString prints
 * only the first five text properties. No validation happens here; values are assigned directly,
 * for example by TdArtikelVerarbeiter.
 */
namespace Implementationen
{
    using System;

    /// <summary>
    /// Instances are mutable and the hash code depends on every property, so changing a property of
    /// an instance used as a HashSet entry or Dictionary key leaves it stored under its old hash.
    /// </summary>
    public class TdArtikel : IEquatable<TdArtikel>
    {
        #region öffentliche Properties

        /// <summary>
        /// A new instance starts with null in every string property; only SetzeZurueck or an
        /// assignment turns them into empty strings, which matters for Equals.
        /// </summary>
        public string DocFunktion { get; set; }

        public string AtLieferantIln { get; set; }

        public string AtKundeIln { get; set; }

        public string AtBestellNr { get; set; }

        public string AtBezeichnung { get; set; }

        public string AtWaehrungVk { get; set; }

        /// <summary>
        /// Becomes true after SetzeZurueck, unlike the other bool properties, which become false.
        /// </summary>
        public bool AtMwstVk { get; set; }

        public string AtWaehrungEk { get; set; }

        public string AtWgrId { get; set; }

        public string AtSaison { get; set; }

        public string AtSaisonBez { get; set; }

        public string AtMarke { get; set; }

        public string AtMarkeBez { get; set; }

        public string AtKollektion { get; set; }

        public string AtStatus { get; set; }

        public string AtStichwort1 { get; set; }

        public string AtStichwort2 { get; set; }

        public string AtStichwort3 { get; set; }

        public string AtStichwort4 { get; set; }

        public string AtKurzInfo1 { get; set; }

        public string AtKurzInfo2 { get; set; }

        public bool AtStammArt { get; set; }

        /// <summary>
        /// Reset to 0; TdArtikelVerarbeiter also stores 0 when the incoming text is not a valid
        /// short.
        /// </summary>
        public short AtMwStStatus { get; set; }

        public string AtTypEtikett { get; set; }

        public bool AtImSortiment { get; set; }

        public string AtGruppe { get; set; }

        public string AtGruppeBez { get; set; }

        public string AtLangTextDe { get; set; }

        public string AtBeschreibungDe { get; set; }

        public string AtEtikettTextDe { get; set; }

        public string AtDetailTextDe { get; set; }
        #endregion

        #region öffentliche Methoden

        /// <summary>
        /// Restores the defaults: empty string for every text property, true for AtMwstVk, false
        /// for AtStammArt and AtImSortiment, and 0 for AtMwStStatus. Using empty strings instead of
        /// null keeps a reset instance comparable with one filled by TdArtikelVerarbeiter, which
        /// also turns null input into empty strings. A new property has to be reset here and added
        /// to Equals and GetHashCode as well.
        /// </summary>
        public void SetzeZurueck()
        {
            DocFunktion = string.Empty;
            AtLieferantIln = string.Empty;
            AtKundeIln = string.Empty;
            AtBestellNr = string.Empty;
            AtBezeichnung = string.Empty;
            AtWaehrungVk = string.Empty;
            AtMwstVk = true;
            AtWaehrungEk = string.Empty;
            AtWgrId = string.Empty;
            AtSaison = string.Empty;
            AtSaisonBez = string.Empty;
            AtMarke = string.Empty;
            AtMarkeBez = string.Empty;
            AtKollektion = string.Empty;
            AtStatus = string.Empty;
            AtStichwort1 = string.Empty;
            AtStichwort2 = string.Empty;
            AtStichwort3 = string.Empty;
            AtStichwort4 = string.Empty;
            AtKurzInfo1 = string.Empty;
            AtKurzInfo2 = string.Empty;
            AtStammArt = false;
            AtMwStStatus = 0;
            AtTypEtikett = string.Empty;
            AtImSortiment = false;
            AtGruppe = string.Empty;
            AtGruppeBez = string.Empty;
            AtLangTextDe = string.Empty;
            AtBeschreibungDe = string.Empty;
            AtEtikettTextDe = string.Empty;
            AtDetailTextDe = string.Empty;
        }

        /// <summary>
        /// Two articles that differ only in properties not listed here print the same text, so
        /// compare with Equals, not ToString.
        /// </summary>
        public override string ToString()
        {
            return
                $"DocFunktion {DocFunktion} AtLieferantIln {AtLieferantIln} AtKundeIln {AtKundeIln} AtBestellNr {AtBestellNr} AtBezeichnung {AtBezeichnung}";
        }

        #endregion

        #region IEquatable<TdArtikel> Member

        /// <summary>
        /// Compares every property in declaration order and stops at the first difference. Strings
        /// go through the static string.Equals, which is ordinal and case-sensitive and treats null
        /// as equal only to null, so an article with AtBezeichnung null does not equal one whose
        /// AtBezeichnung is empty.
        /// </summary>
        public bool Equals(TdArtikel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(DocFunktion, other.DocFunktion) && string.Equals(AtLieferantIln, other.AtLieferantIln) && string.Equals(AtKundeIln, other.AtKundeIln) && string.Equals(AtBestellNr, other.AtBestellNr) && string.Equals(AtBezeichnung, other.AtBezeichnung) && string.Equals(AtWaehrungVk, other.AtWaehrungVk) && AtMwstVk.Equals(other.AtMwstVk) && string.Equals(AtWaehrungEk, other.AtWaehrungEk) && string.Equals(AtWgrId, other.AtWgrId) && string.Equals(AtSaison, other.AtSaison) && string.Equals(AtSaisonBez, other.AtSaisonBez) && string.Equals(AtMarke, other.AtMarke) && string.Equals(AtMarkeBez, other.AtMarkeBez) && string.Equals(AtKollektion, other.AtKollektion) && string.Equals(AtStatus, other.AtStatus) && string.Equals(AtStichwort1, other.AtStichwort1) && string.Equals(AtStichwort2, other.AtStichwort2) && string.Equals(AtStichwort3, other.AtStichwort3) && string.Equals(AtStichwort4, other.AtStichwort4) && string.Equals(AtKurzInfo1, other.AtKurzInfo1) && string.Equals(AtKurzInfo2, other.AtKurzInfo2) && AtStammArt.Equals(other.AtStammArt) && AtMwStStatus == other.AtMwStStatus && string.Equals(AtTypEtikett, other.AtTypEtikett) && AtImSortiment.Equals(other.AtImSortiment) && string.Equals(AtGruppe, other.AtGruppe) && string.Equals(AtGruppeBez, other.AtGruppeBez) && string.Equals(AtLangTextDe, other.AtLangTextDe) && string.Equals(AtBeschreibungDe, other.AtBeschreibungDe) && string.Equals(AtEtikettTextDe, other.AtEtikettTextDe) && string.Equals(AtDetailTextDe, other.AtDetailTextDe);
        }
        #endregion

        #region Basis Member

        /// <summary>
        /// The exact-type check makes an instance of a derived class unequal to a plain TdArtikel
        /// even when all properties match, which keeps Equals symmetric.
        /// </summary>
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TdArtikel)obj);
        }

        /// <summary>
        /// Folds each property into the running value by multiplying by 397 and XOR-ing the next
        /// hash, in the same order as Equals. Null strings add 0, false adds 0 and true adds 1.
        /// Example with the first two properties: if DocFunktion hashes to 5 and AtLieferantIln is
        /// null, the value is (5 * 397) ^ 0 = 1985.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiplication wrap around the int range instead of
            // throwing when overflow checking is enabled for the project.
            unchecked
            {
                int hashCode = (DocFunktion != null ? DocFunktion.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtLieferantIln != null ? AtLieferantIln.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtKundeIln != null ? AtKundeIln.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtBestellNr != null ? AtBestellNr.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtBezeichnung != null ? AtBezeichnung.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtWaehrungVk != null ? AtWaehrungVk.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ AtMwstVk.GetHashCode();
                hashCode = (hashCode * 397) ^ (AtWaehrungEk != null ? AtWaehrungEk.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtWgrId != null ? AtWgrId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtSaison != null ? AtSaison.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtSaisonBez != null ? AtSaisonBez.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtMarke != null ? AtMarke.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtMarkeBez != null ? AtMarkeBez.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtKollektion != null ? AtKollektion.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtStatus != null ? AtStatus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtStichwort1 != null ? AtStichwort1.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtStichwort2 != null ? AtStichwort2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtStichwort3 != null ? AtStichwort3.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtStichwort4 != null ? AtStichwort4.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtKurzInfo1 != null ? AtKurzInfo1.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtKurzInfo2 != null ? AtKurzInfo2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ AtStammArt.GetHashCode();
                hashCode = (hashCode * 397) ^ AtMwStStatus.GetHashCode();
                hashCode = (hashCode * 397) ^ (AtTypEtikett != null ? AtTypEtikett.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ AtImSortiment.GetHashCode();
                hashCode = (hashCode * 397) ^ (AtGruppe != null ? AtGruppe.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtGruppeBez != null ? AtGruppeBez.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtLangTextDe != null ? AtLangTextDe.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtBeschreibungDe != null ? AtBeschreibungDe.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtEtikettTextDe != null ? AtEtikettTextDe.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AtDetailTextDe != null ? AtDetailTextDe.GetHashCode() : 0);
                // String hash codes are not guaranteed to be the same across processes, so this
                // result must not be stored or sent elsewhere.
                return hashCode;
            }
        }

        public static bool operator ==(TdArtikel left, TdArtikel right)
        {
            // The static object.Equals returns true when both sides are null, false when only one
            // is, and otherwise calls the overridden Equals(object), so == never throws on null
            // operands.
            return Equals(left, right);
        }

        public static bool operator !=(TdArtikel left, TdArtikel right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
