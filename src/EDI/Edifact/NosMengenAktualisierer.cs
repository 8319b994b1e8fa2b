/*
 * Records NOS capability and stock minimum and maximum quantities for the bookings of one order.
 * Aktualisiere checks its four arguments and keeps them in fields, so each call overwrites the
 * state the helper methods read. For every booking it first upserts a Nosl record. It then looks
 * up the matching Abes record for each position whose quantity is nonzero and at most 20, creating
 * a new record or filling an existing one that has no maximum yet, and queues the result. The
 * queued records are saved one by one only after every booking has passed without error.
 * InitialisiereNosMengenAktualisierer has to run first so that both services have their database
 * access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class NosMengenAktualisierer: INosMengenAktualisierer
    {
        private readonly IAbesService _AbesService;
        private readonly INoslService _NoslService;
        /// <summary>
        /// These five fields are set for each call, either by _PruefeParameter or at the start of
        /// the booking loop, and are read by the private helpers instead of being passed along as
        /// arguments.
        /// </summary>
        private ServerParameter _ServerParameter;
        private IList<IBuchung> _Buchungen;
        private Auftragsdaten _Auftrag;
        private Ordk _Kopf;
        /// <summary>
        /// Collects new and changed Abes records during the booking loop; _SpeichereNosMengenInAbes
        /// writes them only after every booking has succeeded.
        /// </summary>
        private IList<Abes> _GeaenderteAbesEintraege;
        /// <summary>
        /// Replaceable clock; each new or updated record takes one reading, so its editdat and
        /// editdat_nos are identical.
        /// </summary>
        internal Func<DateTime> _AktuellesDatum = () => DateTime.Now;

        /// <summary>
        /// Upper bound for a position quantity; 20 itself is accepted, while 21 or more is logged
        /// as a warning and skipped.
        /// </summary>
        private const decimal _MaxNosMenge = 20;

        public NosMengenAktualisierer() : this(new AbesImplementation(), new NoslImplementation())
        {            
        }

        public NosMengenAktualisierer(IAbesService abesService, INoslService noslService)
        {
            _AbesService = abesService;
            _NoslService = noslService;
        }

        public void InitialisiereNosMengenAktualisierer(IDbZugriff dbZugriff)
        {
            _AbesService.InitialisiereImplementation(dbZugriff);
            _NoslService.InitialisiereImplementation(dbZugriff);
        }

        /// <summary>
        /// Throws ArgumentNullException for any null argument before any state is stored or any
        /// service is called.
        /// </summary>
        public FehlerObjekt Aktualisiere(ServerParameter parameter, IList<IBuchung> buchungen, Auftragsdaten auftrag, Ordk kopf)
        {
            _PruefeParameter(parameter, buchungen, auftrag, kopf);
            return _AktualisiereNosMengen();
        }

        private FehlerObjekt _AktualisiereNosMengen( )
        {
            FehlerObjekt fehlerObjekt = new FehlerObjekt();

            // An empty list returns an empty result without calling either service.
            if (_DieBuchungslisteIstLeer())
            {
                return fehlerObjekt;
            }

            _GeaenderteAbesEintraege = new List<Abes>();
            // Each entry is cast to BuchungDispoPlus, so any other IBuchung type throws
            // InvalidCastException. The first booking with an error ends the run, and nothing
            // queued so far is saved.
            foreach (BuchungDispoPlus buchungDispoPlus in _Buchungen)
            {
                fehlerObjekt.AddRange(_AktualisiereNosMengenFuer(buchungDispoPlus));
                
                if (fehlerObjekt.HatFehler())
                {
                    return fehlerObjekt;
                }
            }

            return _SpeichereNosMengenInAbes();
        }

        private FehlerObjekt _SpeichereNosMengenInAbes()
        {
            FehlerObjekt fehlerObjekt = new FehlerObjekt();

            foreach (Abes abes in _GeaenderteAbesEintraege)
            {
                // Saving stops at the first failing record, and the records queued after it are
                // not written; the error is logged before it is returned.
                fehlerObjekt.AddRange(_AbesService.Speichere(_ServerParameter, abes));

                if (fehlerObjekt.HatFehler())
                {
                    return LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck( _ServerParameter, fehlerObjekt );
                }
            }

            return fehlerObjekt;
        }

        private FehlerObjekt _AktualisiereNosMengenFuer(BuchungDispoPlus buchung)
        {
            // With the header flag off, neither Nosl nor Abes is touched for this booking, and it
            // contributes no error.
            if (!_Kopf.ordk_nos_aktiv)
            {
                return new FehlerObjekt();
            }

            // The Nosl upsert runs once per booking before any position is checked, so it happens
            // even when every position is later skipped.
            FehlerObjekt fehlerObjekt = _SpeichereNosFaehigkeitFuer(buchung);

            if (fehlerObjekt.HatFehler())
            {
                return LogSchreiber.SchreibeLogEintragUndGebeFehlerObjektZurueck( _ServerParameter, fehlerObjekt );
            }

            foreach (BuchungDispoPlusPosition position in buchung.Positionen)
            {
                // Zero quantities are skipped silently. Negative quantities pass both checks and
                // are processed.
                if (_BuchungEnthaeltKeineMenge(position))
                {
                    continue;
                }

                // Example: quantity 25 writes a warning with the booking keys and leaves Abes
                // unchanged, and the loop continues without an error.
                if (_MengeIstZuGross( position))
                {
                    _SchreibeLogEintragFuerUeberschreitenDerMaximalenNosMenge( buchung, position );
                    continue;
                }

                // A new record starts with max 0 only in the database, not here: it already holds
                // Menge as max and is queued, so it bypasses the following check and is not added
                // twice.
                Abes abes = _ErmittleAbesFuer(buchung, position);
                if (abes == null)
                {
                    _ErzeugeNeuenAbesSatz(buchung, position);
                    continue;
                }

                // An existing record whose maximum is above zero keeps its stored values, so a
                // booking only fills in records whose maximum is zero or lower.
                if (_EsSindBereitsNosMengenHinterlegt(abes))
                {
                    continue;
                }

                // Updated records are queued just like new ones and are saved together after the
                // loop.
                _AktualisiereAbes(abes, position);
            }

            return new FehlerObjekt();
        }

        private void _SchreibeLogEintragFuerUeberschreitenDerMaximalenNosMenge(BuchungDispoPlus buchung, BuchungDispoPlusPosition position)
        {
            string log = $"Die Buchungsmenge {position.Menge} überschreitet die maximal mögliche NOS-Menge von {_MaxNosMenge}. " +
                         $"Katalognummer {buchung.Katalognummer}, Bestellnummer {buchung.Bestellnummer}, KeyAgru {buchung.KeyAgru}, " +
                         $"KeyAaus {buchung.KeyAaus}";
            LogSchreiber.SchreibeLogEintrag(LogLevel.Warning, log, buchung.Parameter.UserId, nameof(NosMengenAktualisierer));
        }

        private bool _MengeIstZuGross(BuchungDispoPlusPosition position)
        {
            return position.Menge > _MaxNosMenge;
        }

        private static bool _BuchungEnthaeltKeineMenge(BuchungDispoPlusPosition position)
        {
            return position.Menge == 0;
        }

        /// <summary>
        /// The filter matches on mandant, article group and article variant only. The supplier and
        /// editor fields are written to the record but are not used for matching.
        /// </summary>
        private FehlerObjekt _SpeichereNosFaehigkeitFuer(BuchungDispoPlus buchung)
        {   
            IList<Filterkriterium> filter = _ErstelleFilterFuerNosl(buchung);
            Nosl nosl = new Nosl
            {
                nosl_mandant  = _ServerParameter.Mandant,
                nosl_key_agru = buchung.KeyAgru,
                nosl_key_aaus = buchung.KeyAaus,
                nosl_key_lief = _Auftrag.Kopf.bkop_key_lief,
                nosl_editdat  = _AktuellesDatum(),
                nosl_editor   = _ServerParameter.Editor,
                Status        = ElementStatus.Aktiv

            };

            return _NoslService.SpeichereOderAktualisiere(_ServerParameter, nosl, filter);
        }

        private IList<Filterkriterium> _ErstelleFilterFuerNosl(BuchungDispoPlus buchung)
        {
            return new List<Filterkriterium>
            {
                _ErzeugeFilterkriterium("nosl_mandant", _ServerParameter.Mandant),
                _ErzeugeFilterkriterium("nosl_key_agru", buchung.KeyAgru),
                _ErzeugeFilterkriterium("nosl_key_aaus", buchung.KeyAaus)
            };
        }

        private Abes _ErzeugeNeuenAbesSatz(BuchungDispoPlus buchung, BuchungDispoPlusPosition position)
        {
            DateTime jetzt = _AktuellesDatum();

            // The new record takes the booked quantity as its maximum and one less as its minimum;
            // for example, quantity 5 gives min 4 and max 5.
            Abes neuerAbes = new Abes
            {
                abes_mandant      = _ServerParameter.Mandant,
                abes_key_fili     = position.KeyFili,
                abes_key_agru     = buchung.KeyAgru,
                abes_key_aaus     = buchung.KeyAaus,
                abes_pos_ref      = position.PosRef,
                abes_min_best     = position.Menge - 1,
                abes_max_best     = position.Menge,
                abes_editdat      = jetzt,
                abes_editdat_nos  = jetzt,
                Status            = ElementStatus.Neu
            };

            _GeaenderteAbesEintraege.Add(neuerAbes);
            return neuerAbes;
        }

        private void _AktualisiereAbes(Abes abes, BuchungDispoPlusPosition position)
        {
            DateTime jetzt = _AktuellesDatum();

            // The same rule as for new records applies, but an existing record is marked Aktiv
            // rather than Neu.
            abes.abes_min_best   = position.Menge - 1;
            abes.abes_max_best   = position.Menge;
            abes.abes_editdat    = jetzt;
            abes.abes_editdat_nos = jetzt;
            abes.Status          = ElementStatus.Aktiv;
  
            _GeaenderteAbesEintraege.Add(abes);
        }

        private bool _EsSindBereitsNosMengenHinterlegt(Abes abes)
        {
            return abes.abes_max_best > 0;
        }

        private Abes _ErmittleAbesFuer(BuchungDispoPlus buchung, BuchungDispoPlusPosition position)
        {
            IList<Filterkriterium> filter = _ErstelleFilterFuerAbes(buchung, position);
            // The filter covers mandant, branch, group, variant and position reference; if several
            // records match, the first one returned is used.
            return _AbesService.HoleAlleFuerFilter(_ServerParameter, filter).FirstOrDefault();
        }

        private IList< Filterkriterium > _ErstelleFilterFuerAbes(BuchungDispoPlus buchung, BuchungDispoPlusPosition position)
        {
             List< Filterkriterium > filter = new List< Filterkriterium >
            {
                _ErzeugeFilterkriterium( "abes_mandant" , _ServerParameter.Mandant ) ,
                _ErzeugeFilterkriterium( "abes_key_fili" , position.KeyFili ) ,
                _ErzeugeFilterkriterium( "abes_key_agru" , buchung.KeyAgru ) ,
                _ErzeugeFilterkriterium( "abes_key_aaus" , buchung.KeyAaus ) ,
                _ErzeugeFilterkriterium( "abes_pos_ref" , position.PosRef )

            };

             return filter;
        }

        private Filterkriterium _ErzeugeFilterkriterium(string tabellenfeld, object wert)
        {
            // Every criterion is an AND-combined equality, so a record has to match all fields.
            return new Filterkriterium
            {
                Filtertyp         = Filtertyp.AND,
                Operator          = Operator.Gleich,
                Tabellenfeld      = tabellenfeld,
                Wert              = wert
            };
        }

        private bool _DieBuchungslisteIstLeer()
        {
            return _Buchungen.Count == 0;
        }

        /// <summary>
        /// All four checks run before any assignment, so a rejected call leaves the fields from the
        /// previous call unchanged.
        /// </summary>
        private void _PruefeParameter(ServerParameter parameter, IList<IBuchung> buchungen, Auftragsdaten auftrag, Ordk kopf)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            if (auftrag == null)
            {
                throw new ArgumentNullException("auftrag");
            }
            if (kopf == null)
            {
                throw new ArgumentNullException("kopf");
            }
            
            _ServerParameter = parameter;
            _Buchungen       = buchungen;
            _Auftrag         = auftrag;
            _Kopf            = kopf;
        }
    }
}
