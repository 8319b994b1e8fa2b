/*
 * Reads the control record of a DESADV CSV file: field 1 holds the article count and field 2 the
 * total quantity, stored in ArtikelAnzahl and GesamtMenge. Each value must be present and parse as
 * an integer, otherwise an ArgumentException with a resource text is thrown. Field 0 is not read.
 */
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using System;

namespace Implementationen.EDI
{
    public class DesAdvCsvControl : DesAdvCsvBasis, IDesAdvCsvControl
    {
        public int ArtikelAnzahl { get; set; }
        public int GesamtMenge { get; set; }

        public void VerarbeiteDatensatz(string[] datensatz)
        {
            _SpeichereDatensatzImElementeArray(datensatz);

            // The article count is stored before the total quantity is checked, so a bad quantity
            // leaves ArtikelAnzahl already updated from this record.
            _UeberpruefeDieArtikelanzahl();
            _UeberpruefeDieGesamtmenge();
        }

        private void _UeberpruefeDieArtikelanzahl()
        {
            _IstDieArtikelAnzahlAngegeben();

            _LiesDieAngegebeneArtikelanzahlAus();
        }

        private void _IstDieArtikelAnzahlAngegeben()
        {
            // An array with fewer than three elements throws IndexOutOfRangeException, here or in
            // the quantity check, instead of producing the resource message.
            if (string.IsNullOrEmpty(Elemente[1]))
            {
                throw new ArgumentException(StaticsResourcen.Resourcen["DieArtikelanzahlImControlIstNichtVorhanden"]);
            }
        }

        private void _LiesDieAngegebeneArtikelanzahlAus()
        {
            ArtikelAnzahl = _KonvertiereZumInteger(Elemente[1], StaticsResourcen.Resourcen["DieArtikelanzahlImControlKannNichtAlsIntegerInterpretiertWerden"]);
        }

        private void _UeberpruefeDieGesamtmenge()
        {
            _IstDieGesamtmengeAngegeben();
            _LiesDieAngegebeneGesamtmengeAus();
        }

        private void _IstDieGesamtmengeAngegeben()
        {
            if (string.IsNullOrEmpty(Elemente[2]))
            {
                throw new ArgumentException(StaticsResourcen.Resourcen["DieGesamtmengeImControlIstNichtVorhanden"]);
            }
        }

        private void _LiesDieAngegebeneGesamtmengeAus()
        {
            GesamtMenge = _KonvertiereZumInteger(Elemente[2], StaticsResourcen.Resourcen["DieGesamtmengeImControlKannNichtAlsIntegerInterpretiertWerden"]);
        }
    }
}
