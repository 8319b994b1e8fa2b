/*
 * Turns an HDR record into a new DesAdvKopf. VerarbeiteDatensatz checks the message type and the
 * buyer fields first. Each header property is then filled by its own method that reads fixed
 * positions of Elemente. A missing or malformed required field throws ArgumentException with a
 * resource text. Optional party fields fall back to the buyer's identifier, and missing order
 * numbers become empty strings.
 */
using System;
using System.Runtime.Serialization;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    [DataContract]
    public class DesAdvCsvHeader : DesAdvCsvBasis, IDesAdvCsvHeader
    {
        /// <summary>
        /// Analysiert einen kompletten GS1-CSV-HDR Datensatz und
        /// speichert ihn in den entsprechenden Klassenelementen.
        /// </summary>
        /// <returns>Der neu erstellte DesAdvKopf</returns>
        public DesAdvKopf VerarbeiteDatensatz(string[] datensatz)
        {
            _SpeichereDatensatzImElementeArray(datensatz);
            _IstDerNachrichtenTypVomTypDesAdv();
            // The buyer check runs here even when delivery place and recipient are given, so a
            // record without a valid buyer type and identifier is rejected in every case.
            _SindDieKaeuferdatenVorhanden();
            return _ErstelleDenAktuellenDesAdvKopf();
        }

        private void _IstDerNachrichtenTypVomTypDesAdv()
        {
            // Only the exact text "351" passes; surrounding spaces or any other code throw.
            if (Elemente[1] != "351")
                throw new ArgumentException(StaticsResourcen.Resourcen["DerMessageTypImHdrIstFalsch"]);
        }

        private DesAdvKopf _ErstelleDenAktuellenDesAdvKopf()
        {
            // The initializer order sets the evaluation order, so the first failing check stops
            // the build; e.g. a missing document ID throws before the supplier fields are
            // examined.
            return new DesAdvKopf
            {
                Versanddatum = _ErmittleVersandDatum(),
                DokumentenId = _ErmittleDokumentenId(),
                DokumentenDatum = _ErmittleDokumentenDatum(),
                IlnDesLieferanten = _ErmittleIlnDesLieferanten(),
                IlnDesLieferorts = _ErmittleIlnDesLieferorts(),
                IlnDesEmpfaengers = _ErmittleIlnDesEmpfaengers(),
                BestellnummerDesLieferanten = _ErmittleDieBestellnummerDesLiereranten(),
                BestellnummerDesKunden = _ErmittleDieBestellnummerDesKunden()
            };
        }

        private DateTime _ErmittleVersandDatum()
        {
            // Uses the first non-empty value of elements 5, 6 and 3; e.g. with 5 and 6 empty, the
            // message date from element 3 is used, so the ship date equals the document date.
            var despatchDate = Elemente[5];

            if (string.IsNullOrEmpty(despatchDate))
                despatchDate = Elemente[6];
            if (string.IsNullOrEmpty(despatchDate))
                despatchDate = Elemente[3];

            return _ErmittleDatumsWert(despatchDate, "Despatchdate");
        }

        private string _ErmittleDokumentenId()
        {
            _IstDieDokumentenIdRichtigAngegeben();
            return _GibDieDokumentenIdZurueck();
        }

        private string _GibDieDokumentenIdZurueck()
        {
            return Elemente[2];
        }

        private void _IstDieDokumentenIdRichtigAngegeben()
        {
            // Element 2 only has to be non-empty; its length and content are not checked further.
            if (string.IsNullOrEmpty(Elemente[2]))
                throw new ArgumentException(StaticsResourcen.Resourcen["DerSupplieridentifierImHeaderIstNichtVorhanden"]);
        }

        private DateTime _ErmittleDokumentenDatum()
        {
            return _ErmittleDatumsWert(Elemente[3], "Messagedate");
        }

        private string _ErmittleIlnDesLieferanten()
        {
            _IstDerLieferantMitEanAngegeben();
            _IstDieLieferantenEanGueltig();
            return _GibDieIlnDesLieferantenZurueck();
        }

        private string _GibDieIlnDesLieferantenZurueck()
        {
            return Elemente[19];
        }

        /// <summary>
        /// Element 19 must be non-empty and exactly 13 characters long; its characters themselves
        /// are not checked.
        /// </summary>
        private void _IstDieLieferantenEanGueltig()
        {
            if (string.IsNullOrEmpty(Elemente[19]))
                throw new ArgumentException(StaticsResourcen.Resourcen["DerSupplieridentifierImHeaderIstNichtVorhanden"]);

            if (Elemente[19].Length != 13)
                throw new ArgumentException(StaticsResourcen.Resourcen["DerSupplieridentifierImHeaderHatNichtDieErforderlicheLaengeVon13Zeichen"]);

        }

        private void _IstDerLieferantMitEanAngegeben()
        {
            // The qualifier in element 18 must be exactly "EAN" and is checked before the
            // identifier itself.
            if (string.IsNullOrEmpty(Elemente[18]) || Elemente[18] != "EAN")
                throw new ArgumentException(StaticsResourcen.Resourcen["DerSuppliertypeImHeaderIstNichtWieErwartetEAN"]);
        }

        private string _ErmittleIlnDesKaeufers()
        {
            // The buyer validation runs again here, so this fallback only returns an element 21
            // that has passed the checks.
            _SindDieKaeuferdatenVorhanden();
            return _GibDieIlnDesKaeufersZurueck();
        }

        private string _GibDieIlnDesKaeufersZurueck()
        {
            return Elemente[21];
        }

        private void _SindDieKaeuferdatenVorhanden()
        {
            _IstDerKaeuferMitEanAngegeben();
            _IstDieKaeuferEanGueltig();
        }

        private void _IstDieKaeuferEanGueltig()
        {
            if (string.IsNullOrEmpty(Elemente[21]))
                throw new ArgumentException(StaticsResourcen.Resourcen["DerBuyeridentifierImHeaderIstNichtVorhanden"]);

            if (Elemente[21].Length != 13)
                throw new ArgumentException(StaticsResourcen.Resourcen["DerBuyeridentifierImHeaderHatNichtDieErforderlicheLaengeVon13Zeichen"]);

        }

        private void _IstDerKaeuferMitEanAngegeben()
        {
            if (string.IsNullOrEmpty(Elemente[20]) || Elemente[20] != "EAN")
                throw new ArgumentException(StaticsResourcen.Resourcen["DerBuyertypeImHeaderIstNichtWieErwartetEAN"]);
        }

        private string _ErmittleIlnDesLieferorts()
        {
            // Element 23 is used only when element 22 is "EAN" and element 23 has exactly 13
            // characters. Otherwise the buyer identifier from element 21 is taken without an
            // error; e.g. a 12-character value in element 23 falls back this way.
            return _IstDieIlnDesLieferortsAngegeben()
                ? _GibDieIlnDesLieferortsZurueck()
                : _ErmittleIlnDesKaeufers();
        }

        private string _GibDieIlnDesLieferortsZurueck()
        {
            return Elemente[23];
        }

        private bool _IstDieIlnDesLieferortsAngegeben()
        {
            return !string.IsNullOrEmpty(Elemente[22]) && Elemente[22] == "EAN" && !string.IsNullOrEmpty(Elemente[23]) && Elemente[23].Length == 13;
        }

        private string _ErmittleIlnDesEmpfaengers()
        {
            // The same rule applies to elements 29 and 30: a recipient given with a qualifier
            // other than "EAN" falls back to the buyer identifier.
            return _IstDieIlnDesEmpfaengersAngegeben()
                ? _GibDieIlnDesEmpfaengersZurueck()
                : _ErmittleIlnDesKaeufers();
        }
        private string _GibDieIlnDesEmpfaengersZurueck()
        {
            return Elemente[30];
        }

        private bool _IstDieIlnDesEmpfaengersAngegeben()
        {
            return !string.IsNullOrEmpty(Elemente[29]) && Elemente[29] == "EAN" && !string.IsNullOrEmpty(Elemente[30]) && Elemente[30].Length == 13;
        }

        private string _ErmittleDieBestellnummerDesLiereranten()
        {
            // Yields string.Empty when element 8 is null or empty and element 8 itself otherwise,
            // so the result is never null.
            return _IstDieBestellnummerDesLieferantenAngegeben()
                ? _GibEinenLeerStringZurueck()
                : _GibDieBestellnummerDesLieferantenZurueck();
        }

        private static string _GibEinenLeerStringZurueck()
        {
            return string.Empty;
        }

        private string _GibDieBestellnummerDesLieferantenZurueck()
        {
            return Elemente[8];
        }

        private bool _IstDieBestellnummerDesLieferantenAngegeben()
        {
            return string.IsNullOrEmpty(Elemente[8]);
        }

        private string _ErmittleDieBestellnummerDesKunden()
        {
            // Element 13 is handled the same way, so the customer order number is never null
            // either.
            return _IstDieBestellnummerDesKundenAngegeben()
                ? _GibEinenLeerStringZurueck()
                : _GibDieBestellnummerDesKundenZurueck();
        }

        private string _GibDieBestellnummerDesKundenZurueck()
        {
            return Elemente[13];
        }

        private bool _IstDieBestellnummerDesKundenAngegeben()
        {
            return string.IsNullOrEmpty(Elemente[13]);
        }
    }
}
