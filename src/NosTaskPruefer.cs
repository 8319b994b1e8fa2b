/*
 * Decides for one Nose setting whether NOS bookings are due now. The setting is stored in _Nose,
 * checked for null and then tested for three things: a supplier key, the active flag and the
 * schedule. Only the daily frequency can ever make the schedule test pass.
 */
using System;
using ElvoNex;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class NosTaskPruefer : INosTaskPruefer
    {
        private Nose _Nose;

        public bool SollenBuchungenErzeugtWerden(Nose pos)
        {
            _UebernehmeParameter(pos);
            _PruefeParameter();

            return _SollDerTaskAusgeführtWerden();
        }

        private bool _SollDerTaskAusgeführtWerden()
        {
            // Short-circuits left to right: a key of 0 or less ends the check before the active
            // flag or the date are read.
            return _IstDerLieferantEingetragen() && _NosAktiv() && _TaskJetztAusfuehren();
        }

        private bool _TaskJetztAusfuehren()
        {
            // The weekly and every-X-weeks frequencies, and any unknown value, all return false.
            switch (_Nose.nose_frequenz)
            {
                case (byte)NoseFrequenz.TaeglichZumAngegebenenTag:
                    return _MussDerTaskFuerHeuteAusgefuehrtWerden();
                case (byte)NoseFrequenz.WoechentlichZumAngegebenenWochentag:
                case (byte)NoseFrequenz.AlleXWochenZumAngegebenenWochentag:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Replaceable from inside the assembly so a fixed date can be supplied; the default is
        /// DateTime.Today, which is midnight of today.
        /// </summary>
        internal Func<DateTime> _AktuellesDatum = () => DateTime.Today;

        private bool _MussDerTaskFuerHeuteAusgefuehrtWerden()
        {
            return !_WurdeDerTaskHeuteBereitsAusgefuehrt();
        }

        private bool _WurdeDerTaskHeuteBereitsAusgefuehrt()
        {
            // Null means never run, so the task is due. A last run dated yesterday is due; one
            // dated today at any time compares equal or later than midnight and is not.
            return _Nose.nose_datum_letzte_ausfuehrung != null && DateTime.Compare(_Nose.nose_datum_letzte_ausfuehrung.Value, _AktuellesDatum()) >= 0;
        }

        private bool _KeinWochentagFuerDieBestellungGesetzt()
        {
            return !_Nose.nose_montag && !_Nose.nose_dienstag && !_Nose.nose_mittwoch
                   && !_Nose.nose_donnerstag && !_Nose.nose_freitag && !_Nose.nose_samstag
                   && !_Nose.nose_sonntag;
        }

        private bool _NosAktiv()
        {
            return _Nose.nose_aktiv;
        }

        private bool _IstDerLieferantEingetragen()
        {
            return _Nose.nose_key_lief > 0;
        }

        private void _PruefeParameter()
        {
            if (_Nose == null)
            {
                // A null setting throws with a resource message before any field is read.
                throw new ArgumentNullException(StaticsResourcen.Resourcen["Noseinstellungen_fuer_den_Lieferanten_nicht_gefunden"]);
            }
        }

        private void _UebernehmeParameter(Nose pos)
        {
            _Nose = pos;
        }
    }
}
