using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    /// Kapselt die spezifische Umsetzung von Bestellkonditionen
    /// </summary>
    public class UmsetzerBestellkonditionen : UmsetzerBasis<Bestellkonditionen>
    {
        //------------------------------------------------------------------------
        // Felder
        //------------------------------------------------------------------------
        /// <summary>
        /// Die Instanz auf der die Umsetzung vorgenommen werden soll
        /// </summary>
        private Bestellkonditionen _Bestellkonditionen;

        //------------------------------------------------------------------------
        // Interface Implementierung
        //------------------------------------------------------------------------
        /// <see cref="UmsetzerBasis{Bestellkonditionen}.In"/>
        public override void In(Bestellkonditionen bestellkonditionen)
        {
            // The field is set before the check because the check reads the field, not the
            // parameter.
            _Bestellkonditionen = bestellkonditionen;
            _PruefeArgumente();

            _LegeVerpackungseinheitInArtikelgrunddatenAb(bestellkonditionen);

        }

        //------------------------------------------------------------------------
        // Private Methoden
        //------------------------------------------------------------------------
        private void _LegeVerpackungseinheitInArtikelgrunddatenAb(Bestellkonditionen bestellkonditionen)
        {
            // Never true after the argument check in In; kept as a guard for direct calls.
            if (bestellkonditionen == null)
            {
                return;
            }

            // Each property is applied in turn, so a later property for the same field overwrites
            // an earlier one.
            foreach (var eigenschaft in _Eigenschaften)
            {
                _SetzeEigenschaftInBestellKonditionen(bestellkonditionen, eigenschaft);
            }
        }

        /// <summary>
        /// Setzt die übergebene EDI Eigenschaft entsprechend in die übergebenen Bestellkonditionen.
        /// </summary>
        /// <param name="bestellkonditionen"> Die durch die EDI Eigenschaft zu manipulierende Instanz.</param>
        /// <param name="umsetzungseigenschaft"> Die EDI Eigenschaft die zur manipulation verwendet wird.</param>
        private void _SetzeEigenschaftInBestellKonditionen(Bestellkonditionen bestellkonditionen, Umsetzungseigenschaft umsetzungseigenschaft)
        {
            // A property without an Id is skipped, even for packaging units whose value is read
            // from Bezeichnung instead.
            if(umsetzungseigenschaft == null || string.IsNullOrEmpty(umsetzungseigenschaft.Id))
            {
                return;
            }

            // The last-order date is carried in Id, not in Bezeichnung, and bypasses the decimal
            // conversion.
            if (umsetzungseigenschaft.Eigenschaft == Artikeleigenschaft.LetzteBestellungVon)
            {
                bestellkonditionen.LetzteBestellungBis = _KonvertiereLetzteBestellungBis(umsetzungseigenschaft);
                return;
            }

            _SetzeVerpackungseinheitenInArtikelGrunddaten(bestellkonditionen, umsetzungseigenschaft);
        }

        /// <summary>
        /// Setzt abhängig von der EDI Eigenschaft die Restellbeschränkung 
        /// </summary>
        /// <param name="bestellkonditionen"> Die zu manipulierende Instanz</param>
        /// <param name="umsetzungseigenschaft"> Die Umsetzungseigenschaft um die Einschränkung zu setzen</param>
        private void _SetzeVerpackungseinheitenInArtikelGrunddaten(Bestellkonditionen bestellkonditionen, Umsetzungseigenschaft umsetzungseigenschaft)
        {
            // An empty Bezeichnung yields null and leaves the existing value untouched; text that
            // is not a number throws a FormatException.
            var datenwert = _KonvertiereUmsetzungseigenschaft(umsetzungseigenschaft);
            if (datenwert == null)
            {
                return;
            }

            // Properties other than the six packaging units and the minimum order quantity are
            // ignored here.
            switch(umsetzungseigenschaft.Eigenschaft)
            {
                case Artikeleigenschaft.Vpe1:
                    bestellkonditionen.Vpe1 =  datenwert.Value;
                    break;
                case Artikeleigenschaft.Vpe2:
                    bestellkonditionen.Vpe2 =  datenwert.Value;
                    break;
                case Artikeleigenschaft.Vpe3:
                    bestellkonditionen.Vpe3 =  datenwert.Value;
                    break;
                case Artikeleigenschaft.Vpe4:
                    bestellkonditionen.Vpe4 =  datenwert.Value;
                    break;
                case Artikeleigenschaft.Vpe5:
                    bestellkonditionen.Vpe5 =  datenwert.Value;
                    break;
                case Artikeleigenschaft.Vpe6:
                    bestellkonditionen.Vpe6 =  datenwert.Value;
                    break;
                case Artikeleigenschaft.Mindestbestellmenge:
                    bestellkonditionen.Mindestbestellmenge =  datenwert.Value;
                    break;
            }
        }

        private DateTime _KonvertiereLetzteBestellungBis(Umsetzungseigenschaft umsetzungseigenschaft)
        {
            // Parsing uses the current culture, so the same Id can give different dates on
            // differently configured machines; unparseable text throws.
            return Convert.ToDateTime(umsetzungseigenschaft.Id);
        }

        /// <summary>
        /// Prüft die an die In Methode übergebenen Argumente
        /// </summary>
        private void _PruefeArgumente()
        {
            _PruefeBestellkonditionen();
        }

        /// <summary>
        /// Prüft den Wert der in die In Methode übergebenen Bestellkonditionen
        /// </summary>
        private void _PruefeBestellkonditionen()
        {
            if (_Bestellkonditionen == null)
            {
                throw new ArgumentNullException("Bestellkonditionen");
            }
        }

        /// <summary>
        /// Konvertiert die Bezeichnung der Umsetzungseigenschaft in einen nullbaren decimal wert.
        /// </summary>
        /// <param name="umsetzungseigenschaft"> Besitzt die Bezeichnung welche konvertiert werden soll </param>
        /// <returns> Gibt die konvertierte Bezeichnung als nullbaren decimal wert zurück.</returns>
        private decimal? _KonvertiereUmsetzungseigenschaft(Umsetzungseigenschaft umsetzungseigenschaft)
        {
            if (umsetzungseigenschaft == null || string.IsNullOrEmpty(umsetzungseigenschaft.Bezeichnung))
            {
                return null;
            }

            // Convert.ToDecimal uses the current culture, so "1,5" and "1.5" are read differently
            // depending on the decimal separator.
            return Convert.ToDecimal(umsetzungseigenschaft.Bezeichnung);
        }
    }
}
