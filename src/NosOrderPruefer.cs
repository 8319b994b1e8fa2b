/*
 * Decides whether a NOS order may be booked and whether its order file may be written. Each public
 * method first copies the order's settings and total value into fields through
 * _PruefeUndSetzeWerte. The private properties read those fields, so they are valid only after
 * that call. AuftragSollAngelegtWerden lets the override flags accept a min/max breach, while
 * OrderdateiSollAngelegtWerden does not.
 */
using System;
using System.Linq;
using ElvoNex;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class NosOrderPruefer : INosOrderPruefer
    {
        private Nose _NosEinstellungen;
        private decimal _AuftragsWert;

        /// <summary>
        /// Strict comparison: with value 100 and minimum 100 the minimum counts as met.
        /// </summary>
        private bool _MinimalwertUnterschritten
        {
            get { return _AuftragsWert < _NosEinstellungen.nose_mindestauftragswert; }
        }

        private bool _MaximalwertUeberschritten
        {
            get { return _AuftragsWert > _NosEinstellungen.nose_maximalauftragswert; }
        }

        private bool _MinimalwertUnterschrittenIgnorieren
        {
            get { return _NosEinstellungen.nose_auftrag_anlegen_wenn_mindestwert_unterschritten; }
        }

        private bool _MaximalwertUeberschrittenIgnorieren
        {
            get { return _NosEinstellungen.nose_auftrag_anlegen_wenn_maximalwert_ueberschritten; }
        }
        
        public bool AuftragSollAngelegtWerden(NosAuftrag nosAuftrag)
        {
            _PruefeUndSetzeWerte(nosAuftrag);
            if (_AuftragEnthaeltKeineMengen(nosAuftrag))
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, String.Format("Auftrag mit BestellNr. {0} enthaelt keine Mengen!", nosAuftrag.Bestellnummer), "NOS", "NOS");
                return false;
            }

            // The minimum is checked first, so if a value breaches both limits, only the minimum's
            // flag decides.
            if (_MinimalwertUnterschritten)
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, _ErstelleMinimalWertUnterschrittenFehlermeldung(nosAuftrag), "NOS", "NOS");
                // The flag is returned as the decision: true means book the order despite the
                // breach.
                return _MinimalwertUnterschrittenIgnorieren;
            }

            if (_MaximalwertUeberschritten)
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Wichtig, _ErstelleMaximalwertUeberschrittenFehlermeldung(nosAuftrag), "NOS", "NOS");
                return _MaximalwertUeberschrittenIgnorieren;
            }

            return true;
        }

        private string _ErstelleMaximalwertUeberschrittenFehlermeldung(NosAuftrag nosAuftrag)
        {
            return String.Format("Beim Auftrag mit BestellNr. {0} wurden mit {1} der Maximalwert {2} überschritten! Einstellung MaximalwertUeberschritten {3}", nosAuftrag.Bestellnummer, _AuftragsWert, _NosEinstellungen.nose_maximalauftragswert, _MaximalwertUeberschrittenIgnorieren);
        }

        private string _ErstelleMinimalWertUnterschrittenFehlermeldung(NosAuftrag nosAuftrag)
        {
            return String.Format("Beim Auftrag mit BestellNr. {0} wurden mit {1} der Minimalwert {2} unterschritten! Einstellung MinimalwertUnterschritten {3}", nosAuftrag.Bestellnummer, _AuftragsWert, _NosEinstellungen.nose_mindestauftragswert, _MinimalwertUnterschrittenIgnorieren);
        }

        /// <summary>
        /// Also true when Buchungen is empty, because Any finds nothing.
        /// </summary>
        private bool _AuftragEnthaeltKeineMengen(NosAuftrag nosAuftrag)
        {
            return !nosAuftrag.Buchungen.Any(_BuchungEnthaeltMengen);
        }

        private bool _BuchungEnthaeltMengen(IBuchung buchung)
        {
            // Only DispoPlus and DispoMinus bookings can contribute quantities; any other type
            // counts as having none.
            BuchungDispoPlus dispoPlus = buchung as BuchungDispoPlus;
            if (dispoPlus != null)
            {
                return dispoPlus.Positionen.Any(pos => pos.Menge > 0);
            }

            BuchungDispoMinus dispoMinus = buchung as BuchungDispoMinus;
            return dispoMinus != null && dispoMinus.Positionen.Any(pos => pos.Menge > 0);

        }

        /// <summary>
        /// Ignores the override flags. With value 50, minimum 100 and the override set, the order
        /// is booked but this returns false.
        /// </summary>
        public bool OrderdateiSollAngelegtWerden(NosAuftrag nosAuftrag)
        {
            _PruefeUndSetzeWerte(nosAuftrag);
            return !_MinimalwertUnterschritten && !_MaximalwertUeberschritten;
        }

        private void _PruefeUndSetzeWerte(NosAuftrag nosAuftrag)
        {
            if (nosAuftrag == null)
            {
                // The message comes from the resource table rather than a parameter name.
                throw new ArgumentNullException(StaticsResourcen.Resourcen["NosAuftragNull"]);
            }

            _NosEinstellungen = nosAuftrag.NosEinstellung;
            _AuftragsWert = nosAuftrag.Auftragswert;
        }
    }
}
