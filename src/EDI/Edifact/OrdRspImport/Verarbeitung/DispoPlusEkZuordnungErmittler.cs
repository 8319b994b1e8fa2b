/*
 * Saves the purchase conditions of each DispoPlus booking and writes the returned assignment key
 * onto every position of that booking. TrageEkZuordnungenEin goes through the bookings in order
 * and stops at the first one whose save or key conversion reports an error. Bookings without
 * conditions are skipped and produce no error. Initialisiere only hands the database access on to
 * the storer that does the saving.
 */
namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
    using System.Collections.Generic;
    using System.Linq;
    using ElvoNex.Datenzugriff;
    using GlobaleDefinitionen;

    public class DispoPlusEkZuordnungErmittler : IDispoPlusEkZuordnungErmittler
    {
        private readonly IKonditionenSpeicherer _KonditionenSpeicherer;

        #region public Methods

        public DispoPlusEkZuordnungErmittler() : this(new KonditionenSpeicherer())
        {
        }

        public DispoPlusEkZuordnungErmittler(IKonditionenSpeicherer konditionenSpeicherer)
        {
            _KonditionenSpeicherer = konditionenSpeicherer;
        }

        public void Initialisiere(IDbZugriff dbZugriff)
        {
            _KonditionenSpeicherer.Initialisiere(dbZugriff);
        }

        public FehlerObjekt TrageEkZuordnungenEin(ServerParameter parameter, IList<BuchungDispoPlus> dispoplusBuchungen)
        {
            var fehler = new FehlerObjekt();
            // All errors are collected in one object. Conditions already saved for earlier
            // bookings are not undone when a later booking fails.
            foreach (var buchung in dispoplusBuchungen)
            {
                fehler.AddRange(_TrageEkZuordnungenEin(parameter, buchung));
                if (fehler.HatFehler())
                {
                    return fehler;
                }
            }

            return fehler;
        }
        #endregion

        #region privates Methods

        private FehlerObjekt _TrageEkZuordnungenEin(ServerParameter parameter, BuchungDispoPlus buchung)
        {
            if (_IstDieEinkaufskonditionenGueltig(buchung.Einkaufskonditionen))
            {
                return _ErstelleNeueZuordnung(parameter, buchung);
            }

            return new FehlerObjekt();
        }

        private bool _IstDieEinkaufskonditionenGueltig(ErweiterteRabattParameter einkaufskonditionen)
        {
            // Null conditions or an empty AkekListe mean there is nothing to save, so the booking
            // is left unchanged.
            return einkaufskonditionen!=null && einkaufskonditionen.AkekListe.Any();
        }

        private FehlerObjekt _ErstelleNeueZuordnung(ServerParameter parameter, BuchungDispoPlus buchung)
        {
            var fehlerErstelleZuordnung =
                _KonditionenSpeicherer.SpeichereKonditionen(parameter, buchung.Einkaufskonditionen.AkekListe);

            if (fehlerErstelleZuordnung.HatFehler())
            {
                return fehlerErstelleZuordnung;
            }

            int keyAkez;

            // The storer returns the new key as text. For example, "4711" becomes 4711, while a
            // non-numeric value produces an error that names it.
            if (!int.TryParse(fehlerErstelleZuordnung.EingefuegterSchluessel, out keyAkez))
            {
                return new FehlerObjekt(
                    "Fehler beim Wandeln der Zuordnung: " + fehlerErstelleZuordnung.EingefuegterSchluessel);
            }

            // ToList is needed because ForEach is a List method. Every position of the booking
            // gets the same key.
            buchung.Positionen.ToList().ForEach(p => p.KeyAkez = keyAkez);

            return fehlerErstelleZuordnung;
        }
        #endregion
    }
}
