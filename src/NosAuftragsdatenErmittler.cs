/*
 * Builds NOS order data for a supplier: it loads the supplier's NOS stock rows, keeps those at or
 * below minimum stock, and then works through each distinct article key. For each article it
 * applies the start-procedure check, refreshes dispo quantities and re-tests the rows against the
 * configured comparison sum. It then fetches catalog order conditions and accepts the article only
 * if it can still be ordered for the NOS delivery date. Accepted articles collect in
 * NosAuftragsdaten. A failure for a single article is logged and that article skipped, while other
 * failures end the run with an error object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ElvoNex;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using Implementationen.EDI;
using Implementationen.EDI.Nos;

namespace Implementationen
{
    public class NosAuftragsdatenErmittler : INosAuftragsdatenErmittler
    {
        private readonly IAbesService _AbesService;
        private readonly IAuswahlArtikelService _AuswahlArtikelService;
        private readonly INosAuftragsdatenDispoAktualisierer _NosAuftragsdatenDispoAktualisierer;
        /// <summary>
        /// Set by _PruefeParameter at the start of each ErmittleFuer call and read by all private
        /// steps, so one instance handles one run at a time.
        /// </summary>
        private ServerParameter _Parameter;
        private Nose _NosEinstellung;
        /// <summary>
        /// Passed through to the catalog lookup; internal so it can be replaced.
        /// </summary>
        internal Func<bool> _NosFaehig = () => true;

        public NosAuftragsdatenErmittler()
            : this(new AbesImplementation(), new AuswahlArtikelImplementation(), new NosAuftragsdatenDispoAktualisierer())
        {
        }

        public NosAuftragsdatenErmittler(IAbesService abesService, IAuswahlArtikelService auswahlArtikelService, INosAuftragsdatenDispoAktualisierer nosAuftragsdatenDispoAktualisierer)
        {
            _AbesService = abesService;
            _AuswahlArtikelService = auswahlArtikelService;
            _NosAuftragsdatenDispoAktualisierer = nosAuftragsdatenDispoAktualisierer;
        }

        /// <summary>
        /// Holds the result of the last run; it is replaced by a new empty list at the start of
        /// each article pass.
        /// </summary>
        public NosAuftragsdaten NosAuftragsdaten { get; set; }

        public FehlerObjekt ErmittleFuer(ServerParameter parameter, Nose nosEinstellung)
        {
            // A null argument throws from here, outside the try, so the caller gets the exception
            // rather than an error object.
            _PruefeParameter(parameter, nosEinstellung);
            try
            {
                _ErmittleNosAuftragsdaten();
            } catch(Exception ex)
            {
                // The run ends here; NosAuftragsdaten may already hold the articles added before
                // the failure.
                ElvoNex.LogSchreiber.SchreibeException(ex, _Parameter.UserId, "IPOS");
                return new FehlerObjekt(ex.Message);
            }

            // An error object without a message signals success.
            return new FehlerObjekt();
        }

        private void _ErmittleNosAuftragsdaten()
        {
            IList<Abes> bestaende = _ErmittleAlleNosBestandsdaten();
            // This first filter uses only stock plus transfer. Later filters work on subsets of
            // these rows, so a row dropped here cannot come back even when leihgabe or dispo would
            // change the sum.
            bestaende = _ErmittlePositionenMitZuKleinemBestand(bestaende);
            _ErstelleNosArtikeldatenFuer(bestaende);
        }

        private void _ErstelleNosArtikeldatenFuer(IList<Abes> bestaende)
        {
            // The list is reset first so that articles from an earlier run do not carry over.
            _ErzeugeLeereNosAuftragsdaten();

            IEnumerable<NosArtikelschluessel> schluessel = _ErmittleListeMitArtikelschluesseln(bestaende);

            foreach (NosArtikelschluessel artikelschluessel in schluessel)
            {
                _TrageArtikelPositionInNosArtikelEin(bestaende, artikelschluessel);
            }
        }

        private void _TrageArtikelPositionInNosArtikelEin(IEnumerable<Abes> bestaende, NosArtikelschluessel schluessel)
        {
            NosArtikelposition artikel = null;
            try
            {
                // Exceptions for one article, such as missing conditions or a key mismatch, are
                // logged and only that article is skipped.
                artikel = _ErstelleNosArtikelpositionFuer(schluessel, bestaende);
            }
            catch (Exception e)
            {
                ElvoNex.LogSchreiber.SchreibeException(e, _Parameter.UserId, "IPOS");
            }
            if (artikel != null)
            {
                NosAuftragsdaten.NosArtikel.Add(artikel);
            }
        }

        private NosArtikelposition _ErstelleNosArtikelpositionFuer(
            NosArtikelschluessel schluessel, IEnumerable<Abes> bestaende)
        {
            IList<Abes> bestand = _ErmittleBestaendeFuer(schluessel, bestaende);
            bestand = _ErmittleBestaendeEntsprechendDesEingestelltenStartvorgangs(bestand);
 
            if (!bestand.Any())
            {
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Information,
                    "Keine Positionen nach Prüfung des Startvorgang für ArtikelKey: " + schluessel.KeyAgru, _Parameter.UserId, "IPOS", null);
                return null;
            }
            // Writes abes_m_dispo into the same row objects that the next filter reads, so it must
            // run before _ErmittleZuBestellendePositionenAus.
            _NosAuftragsdatenDispoAktualisierer.AktualisiereBestand(_Parameter, _NosEinstellung, bestand);
            bestand = _ErmittleZuBestellendePositionenAus(bestand);
            if (!bestand.Any())
            {
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Information,
                    "Keine Positionen nach Ermittlung der Vergleichsmenge (Bestand + (Leihgabe?) + (Dispo?) < MinBest): " + schluessel.KeyAgru, _Parameter.UserId, "IPOS", null);
                return null;
            }
            Bestellkonditionen bestellKonditionen = _ErmittleBestellkonditionenFuer(schluessel);
            if (!_KannArtikelBestelltWerden(bestellKonditionen))
            {
                ElvoNex.LogSchreiber.SchreibeLogEintrag(LogLevel.Information,
                    "Artikel ist laut Katalog nicht bestellbar: " + schluessel.KeyAgru, _Parameter.UserId, "IPOS", null);
                return null;
            }
            // A guard that the conditions and every stock row refer to the requested article; a
            // mismatch throws and the article is skipped.
            if (bestellKonditionen.KeyAgru != schluessel.KeyAgru || bestand.Any(b => b.abes_key_agru != schluessel.KeyAgru))
            {
                throw new DataException(
                    "Bestand und Bestellkonditionen passen nicht zusammen! KeyAgru: " + schluessel.KeyAgru +
                    "KeyAgru-Konditionen: " + bestellKonditionen.KeyAgru);
            }
            return new NosArtikelposition
            {
                Bestand = bestand,
                Bestellkonditionen = bestellKonditionen
            };
        }

        private bool _KannArtikelBestelltWerden(Bestellkonditionen bestellKonditionen)
        {
            return _IstArtikelBestellbar(bestellKonditionen.LetzteBestellungBis);
        }

        private bool _IstArtikelBestellbar(DateTime? letzteBestellungBis)
        {
            if (letzteBestellungBis.HasValue)
            {
                DateTime nosLiefertermin = _NosEinstellung.Liefertermin;
                // The article is orderable only when the NOS delivery date is on or before the
                // last order date. Example: delivery on the 12th with last order on the 10th gives
                // false.
                return (nosLiefertermin.Date.CompareTo(letzteBestellungBis.Value) <= 0);
            }
            // A missing last order date counts as not orderable.
            return false;
        }

        private IList<Abes> _ErmittleBestaendeEntsprechendDesEingestelltenStartvorgangs(IList<Abes> bestand)
        {
            //Prüfe Bestand
            var positionenMitBereitsGelieferteMenge = bestand.Where(x => bestand.Any(b => b.abes_key_agru == x.abes_key_agru
                && b.abes_key_aaus == x.abes_key_aaus && _IstMengeLautEinstellungVorhanden(b))).ToList();
            if (positionenMitBereitsGelieferteMenge.Count > 0)
            {
                return positionenMitBereitsGelieferteMenge;
            }
            // If no row qualifies by its own quantities, the service is asked whether any branch
            // qualifies for the article.
            return _ErmittleBestaendeLautStartvorgangAusAbes(bestand);
        }
 
        private IList<Abes> _ErmittleBestaendeLautStartvorgangAusAbes(IList<Abes> bestand)
        {
            // Throws unless the rows reduce to exactly one article key.
            NosArtikelschluessel schluessel = _ErmittleArtikelAus(bestand);
            if (schluessel == null)
            {
                return new List<Abes>();
            }
            IList<int> filialenMitBereitsGelieferteMenge = _ErmittleFilialenLautStartvorgang(
                schluessel.KeyAgru, schluessel.KeyAaus);
            // If any branch qualifies, all of the article's rows are kept, not only the rows for
            // those branches.
            if (filialenMitBereitsGelieferteMenge.Any())
            {
                return bestand;
            }
            return new List<Abes>();
        }

        private static NosArtikelschluessel _ErmittleArtikelAus(IEnumerable<Abes> bestand)
        {
            List<NosArtikelschluessel> ermittelteArtikel = bestand.Select(x => new NosArtikelschluessel 
                 { 
                     KeyAgru = x.abes_key_agru,
                     KeyAaus = x.abes_key_aaus
                 }).Distinct().ToList();
            if (ermittelteArtikel.Count() != 1)
            {
                throw new DataException("Bestandsprüfung lt. Startvorgang: Artikel ist nicht eindeutig!");
            }
            return ermittelteArtikel[0];
        }

        private IList<int> _ErmittleFilialenLautStartvorgang(int keyAgru, byte keyAaus)
        {
            // Setting 2 checks for branches that are already disposed; any other value checks for
            // branches that are already delivered.
            if (_NosEinstellung.nose_artikel_startvorgang == 2)
            {
                return _AbesService.ErmittleBereitsDisponierteFilialen(_Parameter, keyAgru, keyAaus);
            }
            return _AbesService.ErmittleBereitsBelieferteFilialen(_Parameter, keyAgru, keyAaus);
        }

        private bool _IstMengeLautEinstellungVorhanden(Abes bestand)
        {
            // A row flagged as without start procedure always passes.
            if (bestand.nosl_ohne_startvorgang)
            {
                return true;
            }
            // With setting 2, an ordered or a received quantity is enough; otherwise only a
            // received quantity counts.
            if (_NosEinstellung.nose_artikel_startvorgang == 2)
            {
                return bestand.abes_m_bestellt > 0 || bestand.abes_m_eingang > 0;
            }
            return bestand.abes_m_eingang > 0;
        }

        private Bestellkonditionen _ErmittleBestellkonditionenFuer(NosArtikelschluessel schluessel)
        {
            AuswahlArtikelListeOderKonditionenAntwortNachricht antwortNachricht = _AuswahlArtikelService.HoleKatalogArtikelOderKonditionen(_Parameter, schluessel.KeyAgru, schluessel.KeyAaus, _NosEinstellung.lief_ilnummer, _NosEinstellung.Liefertermin, _NosFaehig());
            if (!_KonntenKonditionenErmitteltWerdenIn(antwortNachricht))
            {
                // The thrown exception is caught per article in
                // _TrageArtikelPositionInNosArtikelEin.
                throw new InvalidDataException(string.Format("Es konnten keine Konditionen für den Artikel mit KeyAgru {0}, KeyAaus {1}, Lieferant {2} ermittelt werden.",
                    schluessel.KeyAgru, schluessel.KeyAaus, _NosEinstellung.lief_ilnummer));
            }
            return antwortNachricht.Bestellkonditionen;
        }

        private bool _KonntenKonditionenErmitteltWerdenIn(AuswahlArtikelListeOderKonditionenAntwortNachricht antwortNachricht)
        {
            return antwortNachricht != null && antwortNachricht.Bestellkonditionen != null;
        }

        private IList<Abes> _ErmittleBestaendeFuer(NosArtikelschluessel schluessel, IEnumerable<Abes> bestaende)
        {
            return bestaende.Where(x => x.abes_key_agru == schluessel.KeyAgru && x.abes_key_aaus == schluessel.KeyAaus).ToList();
        }

        private void _ErzeugeLeereNosAuftragsdaten()
        {
            NosAuftragsdaten = new NosAuftragsdaten { NosArtikel = new List<NosArtikelposition>() };
        }

        private IEnumerable<NosArtikelschluessel> _ErmittleListeMitArtikelschluesseln(IEnumerable<Abes> bestaende)
        {
            // Duplicate keys are merged by Distinct, so the result depends on how
            // NosArtikelschluessel compares for equality.
            return bestaende.Select(x => new NosArtikelschluessel { KeyAgru = x.abes_key_agru, KeyAaus = x.abes_key_aaus }).Distinct();
        }

        private IList<Abes> _ErmittleZuBestellendePositionenAus(IEnumerable<Abes> bestaende)
        {
            // The two settings select which quantities are added to stock plus transfer: leihgabe,
            // dispo, both, or neither.
            if (_DispoGehoertZumBestand() && _AuswahlGehoertZumBestand())
            {
                return bestaende.Where(_AuswahlUndBestandUndDispoKleinerGleichNosMindestbestand).ToList();
            }
            if (_AuswahlGehoertZumBestand())
            {
                return bestaende.Where(_AuswahlUndBestandKleinerGleichNosMindestbestand).ToList();
            }
            if (_DispoGehoertZumBestand())
            {
                return bestaende.Where(_BestandUndDispoKleinerGleichNosMindestbestand).ToList();
            }
            return _ErmittlePositionenMitZuKleinemBestand(bestaende);
        }

        private List<Abes> _ErmittlePositionenMitZuKleinemBestand(IEnumerable<Abes> bestaende)
        {
            return bestaende.Where(BestandKleinerGleichNosMindestbestand).ToList();
        }

        private bool _BestandUndDispoKleinerGleichNosMindestbestand(Abes abes)
        {
            decimal summe = abes.abes_m_bestand + abes.abes_m_transfer + abes.abes_m_dispo;
            // A null minimum never passes, because of the null check. Example: bestand 2, transfer
            // 1, dispo 3 and minimum 5 give 6, so the row is not ordered; without dispo the sum is
            // 3, so it is.
            return summe <= abes.abes_min_best.GetValueOrDefault() && abes.abes_min_best != null;
        }

        private bool _AuswahlUndBestandUndDispoKleinerGleichNosMindestbestand(Abes abes)
        {
            decimal summe = abes.abes_m_leihgabe + abes.abes_m_bestand + abes.abes_m_transfer + abes.abes_m_dispo;
            return summe <= abes.abes_min_best.GetValueOrDefault() && abes.abes_min_best != null;
        }
        
        private bool BestandKleinerGleichNosMindestbestand(Abes abes)
        {
            decimal summe = abes.abes_m_bestand + abes.abes_m_transfer;
            return summe <= abes.abes_min_best.GetValueOrDefault() && abes.abes_min_best != null;
        }

        private bool _AuswahlUndBestandKleinerGleichNosMindestbestand(Abes abes)
        {
            decimal summe = abes.abes_m_leihgabe + abes.abes_m_bestand + abes.abes_m_transfer;
            return summe <= abes.abes_min_best.GetValueOrDefault() && abes.abes_min_best != null;
        }

        private bool _DispoGehoertZumBestand()
        {
            return _NosEinstellung.nose_dispo_ist_bestand;
        }

        private bool _AuswahlGehoertZumBestand()
        {
            return _NosEinstellung.nose_auswahl_ist_bestand;
        }

        private IList<Abes> _ErmittleAlleNosBestandsdaten()
        {
            return _AbesService.HoleAlleNosDaten(_Parameter, _NosEinstellung.nose_key_lief);
        }

        private void _PruefeParameter(ServerParameter serverparameter, Nose nosEinstellung)
        {
            if (serverparameter == null)
                throw new ArgumentNullException("serverparameter");
            if (nosEinstellung == null)
                throw new ArgumentNullException("nosEinstellung");
            // Stored for the whole run, since every later step reads the fields rather than taking
            // parameters.
            _Parameter = serverparameter;
            _NosEinstellung = nosEinstellung;
        }
    }
}
