/*
 * Decides for one Lief, Agru and Aaus key triple whether its Aean rows may be deleted and, if so,
 * deletes them and stamps agru_editdat on the Agru row inside one database transaction.
 * LoescheEanFuer runs the private steps in a fixed order, and each step stores its result in
 * instance fields that later steps read, so one instance holds per-call state between steps. The
 * month count comes from the Lein setting for the supplier, with the setting whose lein_key_lief
 * is 0 as fallback. Deletion is allowed when agru_deldat is set, or when the newest aean_editdat
 * plus that many months lies before today. Errors from the database steps come back in a
 * FehlerObjekt.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GlobaleDefinitionen;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;

namespace Implementationen.EDI
{
    public class EanLoescher : IEanLoescher
    {
        private ServerParameter _ServerParameter;
        private readonly ILeinService _LeinImplementation;
        private readonly IAgruService _AgruImplementation;
        private readonly IAeanService _AeanImplementation;
        /// <summary>
        /// Static, so every constructor call replaces the factory for all instances; _DbSession
        /// reads it only when invoked.
        /// </summary>
        private static IDbSessionFactory _DbSessionFactory;
        /// <summary>
        /// Supplies the current time for both the age check and the new agru_editdat; it can be
        /// replaced within the assembly to fix the clock.
        /// </summary>
        internal Func<DateTime> _AktuellesDatum = () => DateTime.Now;
        /// <summary>
        /// Months that must pass after the newest aean_editdat before deletion is allowed; set from
        /// the Lein setting on each run.
        /// </summary>
        protected int _AnzahlMonate;
        private int _KeyLief;
        private int _KeyAgru;
        private int _KeyAaus;
        private Agru _ArtikelGrunddaten;
        private FehlerObjekt _Fehler;
        /// <summary>
        /// Newest aean_editdat among the matching Aean rows; set only when such rows exist.
        /// </summary>
        private DateTime? _DasGroessteDatum = null;
        private ObservableCollection<Lein> _Einstellungen;
        /// <summary>
        /// Creates a new session through the shared factory on every call.
        /// </summary>
        private readonly Func<IDbSession> _DbSession = () =>  _DbSessionFactory.CreateSession();

        public EanLoescher()
            :this(new DbSessionFactory(), new LeinImplementation(), new AgruImplementation(), new AeanImplementation())
        {
        }

        public EanLoescher(IDbSessionFactory dbSessionFactory, ILeinService leinImplementation, IAgruService agruImplementation, IAeanService aeanImplementation)
        {
            _LeinImplementation = leinImplementation;
            _AgruImplementation = agruImplementation;
            _AeanImplementation = aeanImplementation;
            _DbSessionFactory = dbSessionFactory;
        }

        /// <summary>
        /// Invalid keys and a missing Lein setting throw exceptions instead of being reported in
        /// the returned FehlerObjekt.
        /// </summary>
        public FehlerObjekt LoescheEanFuer(ServerParameter serverParameter, int keyLief, int keyAgru, int keyAaus)
        {
            _InitialisiereFehlerObjekt();
            _PruefeUndSpeichereParameter(serverParameter, keyLief, keyAgru, keyAaus);
            _LiesDieEinstellungenFuerDenLieferantenAus();
            _LadeArtikelGrunddaten();
            _ErmittleDasGroessteEanDatum();
            if (_KannEanGeloeschtWerden())
            {
                _LoeschEanUndAktualisiereEditdat();
            }
            
            return _Fehler;
        }

        /// <summary>
        /// With no matching Aean rows the field is left unchanged.
        /// </summary>
        private void _ErmittleDasGroessteEanDatum()
        {
            var eans = _AeanImplementation.HoleAlleFuerFilter(_ServerParameter, _ErstelleAeanFilter());
            if (eans.Any())
            {
                _DasGroessteDatum = eans.Max(x => x.aean_editdat);
            }
        }

        private void _InitialisiereFehlerObjekt()
        {
            _Fehler = new FehlerObjekt();
        }

        /// <summary>
        /// The new agru_editdat and the Geaendert status are set on the loaded object before the
        /// transaction starts, so they stay set on it even when the transaction reports an error.
        /// </summary>
        private void _LoeschEanUndAktualisiereEditdat()
        {
            _ArtikelGrunddaten.agru_editdat = _AktuellesDatum();
            _ArtikelGrunddaten.Status = ElementStatus.Geaendert;
            _Fehler = _DbSession().FuehreInTransaktionAus(_LoescheEanUndAktualisiereAgruEditdat);
        }

        /// <summary>
        /// Runs inside the transaction; each service is bound to its dbZugriff before use. A failed
        /// delete returns at once, so the Agru row is then not saved.
        /// </summary>
        private FehlerObjekt _LoescheEanUndAktualisiereAgruEditdat(IDbZugriff dbZugriff)
        {
            _AeanImplementation.InitialisiereImplementation(dbZugriff);
            _Fehler = _AeanImplementation.LoescheFuerFilter(_ServerParameter, _ErstelleAeanFilter());
            if (_Fehler.HatFehler())
            {
                return _Fehler;
            }

            _AgruImplementation.InitialisiereImplementation(dbZugriff);
            _Fehler = _AgruImplementation.Speichere(_ServerParameter, _ArtikelGrunddaten);
            return _Fehler;
        }

        /// <summary>
        /// A set agru_deldat allows deletion regardless of age; with neither agru_deldat nor a
        /// newest date, deletion is refused.
        /// </summary>
        private bool _KannEanGeloeschtWerden()
        {
            if (_ArtikelGrunddaten.agru_deldat.HasValue)
            {
                return true;
            }

            if (_DasGroessteDatum.HasValue)
            {
                // The limit keeps the time of day of the newest edit and is compared with today at
                // midnight, so it must fall on an earlier day: an edit on the 10th at 14:00 with 6
                // months gives a limit on the 10th six months later at 14:00, allowing deletion
                // from the 11th. AddMonths clamps to month end, so the 31st plus one month becomes
                // the 30th in a 30-day month.
                var grenzdatum = _DasGroessteDatum.Value.AddMonths(_AnzahlMonate);
                return (grenzdatum.CompareTo(_AktuellesDatum().Date) < 0);
            }

            return false;
        }

        private void _LadeArtikelGrunddaten()
        {
            // FirstOrDefault leaves the field null when no row has this agru_key_agru; the
            // deletion check then dereferences it and throws NullReferenceException.
            _ArtikelGrunddaten = _AgruImplementation.HoleAlleFuerFilter(_ServerParameter, _ErstelleAgruFilter()).FirstOrDefault();
        }

        /// <summary>
        /// Every key must be positive; the fields are written only after all checks pass.
        /// </summary>
        private void _PruefeUndSpeichereParameter(ServerParameter serverParameter, int keyLief, int keyAgru, int keyAaus)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            if (keyLief <= 0)
            {
                throw new ArgumentException("Der KeyLief beim Löschen alter Eans ist ungültig");
            }

            if (keyAgru <= 0)
            {
                throw new ArgumentException("Der KeyAgru beim Löschen alter Eans ist ungültig");
            }

            if (keyAaus <= 0)
            {
                throw new ArgumentException("Der KeyAaus beim Löschen alter Eans ist ungültig");
            }

            _ServerParameter = serverParameter;
            _KeyLief = keyLief;
            _KeyAgru = keyAgru;
            _KeyAaus = keyAaus;
        }

        /// <summary>
        /// The filter loads both the supplier's own setting and the general one, and the supplier's
        /// own wins. With neither present, an Exception carrying a resource text is thrown.
        /// </summary>
        private void _LiesDieEinstellungenFuerDenLieferantenAus()
        {
            var filter = _ErstelleLeinFilter();
            _Einstellungen = _LeinImplementation.HoleAlleFuerFilter(_ServerParameter, filter);
            var einstellung = _Einstellungen.FirstOrDefault(lein => lein.lein_key_lief == _KeyLief);
            if (einstellung != null)
            {
                _AnzahlMonate = einstellung.lein_eans_nach_x_monaten_loeschen;
                return;
            }

            einstellung = _Einstellungen.FirstOrDefault(lein => lein.lein_key_lief == 0);
            if (einstellung == null)
            {
                throw new Exception(StaticsResourcen.Resourcen[@"Fuer_das_Loeschen_der_Ean_Nummer_wurde_keine_Lieferanteneinstellung_gefunden"]);
            }

            _AnzahlMonate = einstellung.lein_eans_nach_x_monaten_loeschen;
        }


        /// <summary>
        /// The SelectIn value lists the supplier key and 0, e.g. "17,0" for key 17.
        /// </summary>
        private System.Collections.Generic.List<GlobaleDefinitionen.Filterkriterium> _ErstelleLeinFilter()
        {
            return new System.Collections.Generic.List<Filterkriterium>()
                {
                    new Filterkriterium()
                    {
                        Filtertyp = Filtertyp.String,
                        Operator = Operator.SelectIn,
                        Tabellenfeld = @"lein_key_lief",
                        Wert = string.Format("{0},0", _KeyLief),
                    }
                };
        }

        /// <summary>
        /// All three keys must match; the same filter selects the rows for the date lookup and for
        /// the deletion, so the age is judged on exactly the rows that get removed.
        /// </summary>
        private System.Collections.Generic.List<GlobaleDefinitionen.Filterkriterium> _ErstelleAeanFilter()
        {
            return new System.Collections.Generic.List<Filterkriterium>()
                {
                    new Filterkriterium()
                    {
                        Filtertyp = Filtertyp.String,
                        Operator = Operator.Gleich,
                        Tabellenfeld = @"aean_key_agru",
                        Wert = _KeyAgru,
                    },
                    new Filterkriterium()
                    {
                        Filtertyp = Filtertyp.String,
                        Operator = Operator.Gleich,
                        Tabellenfeld = @"aean_key_aaus",
                        Wert = _KeyAaus,
                    },
                    new Filterkriterium()
                    {
                        Filtertyp = Filtertyp.String,
                        Operator = Operator.Gleich,
                        Tabellenfeld = @"aean_key_lief",
                        Wert = _KeyLief,
                    }
                };
        }

        /// <summary>
        /// Selects the Agru row by agru_key_agru alone; the supplier and Aaus keys play no part
        /// here.
        /// </summary>
        private System.Collections.Generic.List<GlobaleDefinitionen.Filterkriterium> _ErstelleAgruFilter()
        {
            return new System.Collections.Generic.List<Filterkriterium>()
                {
                    new Filterkriterium()
                    {
                        Filtertyp = Filtertyp.String,
                        Operator = Operator.Gleich,
                        Tabellenfeld = @"agru_key_agru",
                        Wert = _KeyAgru,
                    },
                };
        }
    }
}
