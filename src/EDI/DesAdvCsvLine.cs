/*
 * Turns a LIN record into a DesAdvPosition. The article identifier and the quantity are validated
 * and throw ArgumentException with a resource text when missing or malformed. Both order numbers
 * are copied unchecked and may be empty, in which case the processor fills them from the current
 * header.
 */
using System;
using System.Runtime.Serialization;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    [DataContract]
    public class DesAdvCsvLine : DesAdvCsvBasis, IDesAdvCsvLine
    {
        /// <summary>
        /// Analysiert einen kompletten GS1-CSV-LIN Datensatz und
        /// speichert ihn in den entsprechenden Klassenelementen.
        /// </summary>
        /// <returns>Die neu erstellte DesAdvPosition</returns>
        public DesAdvPosition VerarbeiteDatensatz(string[] datensatz)
        {
            _SpeichereDatensatzImElementeArray(datensatz);
            return _ErstelleEineNeueDesAdvPosition();
        }

        private DesAdvPosition _ErstelleEineNeueDesAdvPosition()
        {
            return new DesAdvPosition
            {
                ArtikelEan = _ErmittleArtikelEan(),
                Menge = _ErmittleMenge(),
                AuftragsnummerDesLieferanten = _ErmittleAuftragsnummerDesLieferanten(),
                AuftragsnummerDesKunden = _ErmittleAuftragsnummerDesKunden()
            };
        }

        private string _ErmittleArtikelEan()
        {
            _IstDerArtikelMitEanAngegeben();
            _IstDieArtikelEanGueltig();
            return _GibDieArtikelEanZurueck();
        }

        private void _IstDerArtikelMitEanAngegeben()
        {
            // Element 2 must be exactly "EAN"; any other qualifier rejects the line.
            if (string.IsNullOrEmpty(Elemente[2]) || Elemente[2] != "EAN")
                throw new ArgumentException(StaticsResourcen.Resourcen["DerArtikeltypImLineIstNichtWieErwartetEAN"]);
        }

        private void _IstDieArtikelEanGueltig()
        {
            if (string.IsNullOrEmpty(Elemente[3]))
                throw new ArgumentException(StaticsResourcen.Resourcen["DerArtikelidentifierImLineIstNichtVorhanden"]);

            // Accepts 12 or 13 characters; e.g. 11 or 14 characters throw.
            if (Elemente[3].Length < 12 || Elemente[3].Length > 13)
                throw new ArgumentException(StaticsResourcen.Resourcen["DerArtikelidentifierImLineHatNichtDieErforderlicheLaenge"]);
        }

        private string _GibDieArtikelEanZurueck()
        {
            return Elemente[3];
        }

        private int _ErmittleMenge()
        {
            // Presence is checked first, so an empty quantity gets its own message rather than the
            // conversion message.
            _IstDieMengeAngegeben();
            int menge = _ErmittleDieMenge();
            return menge;
        }

        private int _ErmittleDieMenge()
        {
            // The conversion goes through the base helper, together with the message for a value
            // in element 4 that is not an integer.
            return _KonvertiereZumInteger(Elemente[4], StaticsResourcen.Resourcen["DieMengeImLineKannNichtAlsIntegerInterpretiertWerden"]);
        }

        private void _IstDieMengeAngegeben()
        {
            if (string.IsNullOrEmpty(Elemente[4]))
                throw new ArgumentException(StaticsResourcen.Resourcen["DieMengeImLineIstNichtVorhanden"]);
        }

        private string _ErmittleAuftragsnummerDesLieferanten()
        {
            return _GibDieAuftragsnummerDesLieferantenZurueck();
        }

        private string _GibDieAuftragsnummerDesLieferantenZurueck()
        {
            // Element 5 is returned as it is; null or empty is allowed here.
            return Elemente[5];
        }

        private string _ErmittleAuftragsnummerDesKunden()
        {
            return _GibDieAuftragsnummerDesKaeufersZurueck();
        }

        private string _GibDieAuftragsnummerDesKaeufersZurueck()
        {
            // Element 11 is used for the customer's order number, with no validation.
            return Elemente[11];
        }
    }
}
