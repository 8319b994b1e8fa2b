/*
 * Finds the order head (Bkop) an incoming EDI message refers to and loads its order data, creating
 * a new order when nothing matches and creation is enabled. ErmittleAuftragsdaten resets per-call
 * state, resolves the supplier key from the GLN, and has the order and branch number resolver
 * normalise the dealer number. It then queries heads and picks one through a cascade of match
 * rules. When the first query finds nothing, a second query runs and its results are compared
 * after EntferneFuehrendeNullen. Exceptions are logged and returned as FehlerObjekt entries.
 * InitialisiereAuftragsdatenErmittler must run first, and AktualisiereAuftrag needs Auftrag from a
 * prior lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI.Edifact
{
    public class AuftragsdatenErmittler : IAuftragsdatenErmittler
    {
        /// <summary>
        /// Written to bkop_statuswe by AktualisiereAuftrag; heads already at this value or above
        /// are left alone.
        /// </summary>
        private const byte _Bestaetigt = 2;
        private readonly IAuftragsdatenService _AuftragsdatenService;
        private readonly IBkopService _BkopImplementation;
        private readonly IFiliService _FiliImplementation;
        private readonly ILiefService _LiefImplementation;
        private readonly IAuftragsUndFilialnummerErmittler _AuftragsUndFilialnummerErmittler;
        private ServerParameter _ServerParameter;
        private string _Auftragsnummer;
        private int _KeyFili;
        /// <summary>
        /// Errors of the current call; replaced at its start and protected so subclasses can add to
        /// it.
        /// </summary>
        protected FehlerObjekt _Fehler;
        private string _AuftragsnummerLieferant;
        private string _GlnLieferant;

        /// <summary>
        /// Supplier key from the GLN; it filters the order query and goes into a newly created
        /// head.
        /// </summary>
        private int _KeyLief;
        private int? _KeyVert;
        public Auftragsdaten Auftrag { get; private set; }
        internal void _SetzeAuftrag(Auftragsdaten auftrag)
        {
            Auftrag = auftrag;
        }
        /// <summary>
        /// True only when the current lookup fell through to creating an order.
        /// </summary>
        public bool IstAuftragNeu { get; private set; }
        /// <summary>
        /// Defaults to true; when false, an unmatched lookup leaves Auftrag null and records no
        /// error.
        /// </summary>
        public bool NeuenAuftragAnlegen { get; set; }

        public AuftragsdatenErmittler() : this(new AuftragsdatenImplementation(), new FiliImplementation(), new LiefImplementation(),
                                               new ElvoNex.Implementationen.Buchungen.BkopImplementation(), new AuftragsUndFilialnummerErmittler())
        {
        }

        public AuftragsdatenErmittler(IAuftragsdatenService auftragsdatenService, IFiliService filiImplementation, ILiefService liefImplementation,
                                      IBkopService bkopImplementation, IAuftragsUndFilialnummerErmittler auftragsUndFilialnummerErmittler)
        {
            _AuftragsdatenService = auftragsdatenService;
            _FiliImplementation = filiImplementation;
            _LiefImplementation = liefImplementation;
            _BkopImplementation = bkopImplementation;
            _AuftragsUndFilialnummerErmittler = auftragsUndFilialnummerErmittler;
            NeuenAuftragAnlegen = true;
        }

        public void InitialisiereAuftragsdatenErmittler(IDbZugriff dbZugriff)
        {
            _FiliImplementation.InitialisiereImplementation(dbZugriff);
            _LiefImplementation.InitialisiereImplementation(dbZugriff);
            _AuftragsdatenService.Initialisiere(dbZugriff);
            _AuftragsUndFilialnummerErmittler.Initialisiere(dbZugriff);
            IstAuftragNeu = false;
        }

        /// <summary>
        /// Lookup failures are not thrown to the caller: exceptions are logged and their messages
        /// become Fehler entries. An empty result with Auftrag null means no match and no creation.
        /// </summary>
        public FehlerObjekt ErmittleAuftragsdaten(ServerParameter serverParameter, string haendlerAuftragsnummer, string lieferantAuftragsnummer, string glnLieferant,
                                                  int? keyVert)
        {
            try
            {
                // Order matters: the supplier key must be resolved before the query that filters
                // on it, and an unknown GLN aborts before any order is searched.
                _SetzeBenoetigteFelder(serverParameter, haendlerAuftragsnummer, lieferantAuftragsnummer, glnLieferant, keyVert);
                _PruefeParameter();
                _ErmittleDaten();
            }
            catch (Exception e)
            {
                LogSchreiber.SchreibeException(e, _ServerParameter.UserId, "IPOS");
                _Fehler.Add(new Fehler { Fehlermeldung = e.Message });
            }
            return _Fehler;
        }

        private void _SetzeBenoetigteFelder(ServerParameter serverParameter, string haendlerAuftragsnummer, string lieferantAuftragsnummer, string glnLieferant,
                                            int? keyVert)
        {
            // Cleared first so a failed or unmatched call never exposes the previous order.
            Auftrag = null;
            IstAuftragNeu = false;
            _ServerParameter = serverParameter;
            _Fehler = new FehlerObjekt();
            _AuftragsnummerLieferant = lieferantAuftragsnummer;
            _GlnLieferant = glnLieferant;
            _Auftragsnummer = haendlerAuftragsnummer;
            _KeyVert = keyVert;
            _SetzeKeyLief();
        }

        private void _PruefeParameter()
        {
            if (_ServerParameter == null)
            {
                throw new InvalidDataException("ServerParameter");
            }
        }

        private void _ErmittleDaten()
        {
            // Replaces _Auftragsnummer with the resolver's number and sets _KeyFili; the query and
            // all match rules use both.
            _ErmittleAuftragsnummerUndFiliale();
            var bkopListe = _AuftragsdatenService.ErmittleAuftraegeFuer(_ServerParameter, _AuftragsnummerLieferant, _Auftragsnummer, _KeyLief);
            Bkop bkop;
            // The second query runs only when the first returns nothing, and its hits go through
            // the variant of the rules that compares stored numbers after EntferneFuehrendeNullen.
            if (!bkopListe.HatElemente())
            {
                bkopListe = _AuftragsdatenService.ErmittleAuftraegeOhneFuehrendeNullen(_ServerParameter, _AuftragsnummerLieferant, _Auftragsnummer, _KeyLief);
                bkop = _ErmittleAuftragAnhandVonOhneFuehrendeNullen(bkopListe);
            }
            else
            {
                bkop = _ErmittleAuftragAnhandVon(bkopListe);
            }
            if (bkop == null)
            {
                return;
            }
            // Loads the full order for the chosen or new head and branch, then takes Auftrag from
            // the service.
            _AuftragsdatenService.LiesAuftragsdaten(_ServerParameter, bkop, _KeyFili);
            Auftrag = _AuftragsdatenService.Auftrag;
        }

        private void _ErmittleAuftragsnummerUndFiliale()
        {
            _AuftragsUndFilialnummerErmittler.ErmittleAuftragsUndFilialnummer(_ServerParameter, _Auftragsnummer);
            _Auftragsnummer = _AuftragsUndFilialnummerErmittler.Auftragsnummer;
            _KeyFili = _AuftragsUndFilialnummerErmittler.KeyFili;
        }

        /// <summary>
        /// Stops at the first hit among rules ordered from most to least specific: supplier and EDI
        /// number both equal, supplier number alone, dealer number via
        /// _ErmittleAuftragFuerHaendlerAuftragsnummer (which throws ArgumentException when
        /// ambiguous), then bkop_auftragsnr. A hit gets the incoming supplier number; a miss may
        /// create a new head.
        /// </summary>
        protected virtual Bkop _ErmittleAuftragAnhandVon(IList<Bkop> bkopListe)
        {
            Bkop bkop = null;
            if (bkopListe != null && bkopListe.Count > 0)
            {
                if (!string.IsNullOrEmpty(_AuftragsnummerLieferant) && !string.IsNullOrEmpty(_Auftragsnummer))
                {
                    bkop = bkopListe.FirstOrDefault(x => x.bkop_auftrag_lief == _AuftragsnummerLieferant && x.bkop_auftrag_edi == _Auftragsnummer);
                }

                if (bkop == null && !string.IsNullOrEmpty(_AuftragsnummerLieferant))
                {
                    bkop = bkopListe.FirstOrDefault(x => x.bkop_auftrag_lief == _AuftragsnummerLieferant);
                }

                if (bkop == null && !string.IsNullOrEmpty(_Auftragsnummer))
                {
                    bkop = _ErmittleAuftragFuerHaendlerAuftragsnummer(bkopListe);
                }

                // Only with a resolved branch key: with _KeyFili 0, no head is matched by
                // bkop_auftragsnr.
                if (bkop == null && !string.IsNullOrEmpty(_Auftragsnummer) && _KeyFili > 0)
                {
                    bkop = bkopListe.FirstOrDefault(x => x.bkop_auftragsnr == _Auftragsnummer);
                }
            }
            if (bkop != null)
            {
                _SetzeLieferantenAufragsnummer(bkop);
            }
            else if (NeuenAuftragAnlegen)
            {
                bkop = _ErstelleNeuenAuftrag();
            }
            return bkop;
        }

        /// <summary>
        /// Same cascade and follow-up as _ErmittleAuftragAnhandVon, with stored numbers passed
        /// through EntferneFuehrendeNullen; it is not virtual, so overrides of the other path do
        /// not cover it.
        /// </summary>
        protected Bkop _ErmittleAuftragAnhandVonOhneFuehrendeNullen(IList<Bkop> bkopListe)
        {
            Bkop bkop = null;
            if (bkopListe != null && bkopListe.Count > 0)
            {
                if (!string.IsNullOrEmpty(_AuftragsnummerLieferant) && !string.IsNullOrEmpty(_Auftragsnummer))
                {
                    bkop = bkopListe.FirstOrDefault(x => x.bkop_auftrag_lief.EntferneFuehrendeNullen() == _AuftragsnummerLieferant
                                                         && x.bkop_auftrag_edi.EntferneFuehrendeNullen() == _Auftragsnummer);
                }

                if (bkop == null && !string.IsNullOrEmpty(_AuftragsnummerLieferant))
                {
                    bkop = bkopListe.FirstOrDefault(x => x.bkop_auftrag_lief.EntferneFuehrendeNullen() == _AuftragsnummerLieferant);
                }

                if (bkop == null && !string.IsNullOrEmpty(_Auftragsnummer))
                {
                    bkop = _ErmittleAuftragFuerHaendlerAuftragsnummer(bkopListe);
                }

                if (bkop == null && !string.IsNullOrEmpty(_Auftragsnummer) && _KeyFili > 0)
                {
                    bkop = bkopListe.FirstOrDefault(x => x.bkop_auftragsnr.EntferneFuehrendeNullen() == _Auftragsnummer);
                }
            }
            if (bkop != null)
            {
                _SetzeLieferantenAufragsnummerOhneFuehrendeNullen(bkop);
            }
            else if (NeuenAuftragAnlegen)
            {
                bkop = _ErstelleNeuenAuftrag();
            }
            return bkop;
        }

        /// <summary>
        /// With a supplier number given, only heads without a stored supplier number qualify;
        /// without one, any head with the EDI number does.
        /// </summary>
        private Bkop _ErmittleAuftragFuerHaendlerAuftragsnummer(IList<Bkop> bkopListe)
        {
            if (!string.IsNullOrEmpty(_AuftragsnummerLieferant))
            {
                return _ErmittleAuftragOhneEineLieferantenauftragsnummer(bkopListe);
            }
            return _ErmittleAuftragWennLieferantenAuftragsnummerFehlt(bkopListe);
        }

        /// <summary>
        /// More than one head with this EDI number throws; exactly one is returned, and none gives
        /// null.
        /// </summary>
        private Bkop _ErmittleAuftragWennLieferantenAuftragsnummerFehlt(IList<Bkop> bkopListe)
        {
            var gefundeneAufteage = bkopListe.Where(x => x.bkop_auftrag_edi == _Auftragsnummer).ToList();
            if (gefundeneAufteage.Count() > 1)
            {
                _ThrowException(bkopListe);
            }
            return gefundeneAufteage.FirstOrDefault();
        }

        private void _ThrowException(IList<Bkop> bkopListe)
        {
            throw new ArgumentException(
                string.Format("Suche nach Auftraegen mit AuftragsnummerLieferant = {0}, Auftragsnummer = {1}, KeyLief = {2} nicht eindeutig. Erwartet 1, gefunden: {3} ",
                              _AuftragsnummerLieferant, _Auftragsnummer, _KeyLief, bkopListe.Count));
        }

        /// <summary>
        /// Example: supplier number X comes in, head A has the EDI number and no supplier number,
        /// and head B has it with supplier number Y; only A qualifies and is returned. Two heads
        /// like A throw.
        /// </summary>
        private Bkop _ErmittleAuftragOhneEineLieferantenauftragsnummer(IList<Bkop> bkopListe)
        {
            var gefundeneAuftraege = bkopListe.Where(x => x.bkop_auftrag_edi == _Auftragsnummer
                                                          && string.IsNullOrEmpty(x.bkop_auftrag_lief)).ToList();
            if (gefundeneAuftraege.Count() > 1)
            {
                _ThrowException(bkopListe);
            }
            if (gefundeneAuftraege.Count() != 1)
            {
                return null;
            }
            return gefundeneAuftraege[0];
        }

        /// <summary>
        /// Flags the result as new before the service creates the head from the current numbers,
        /// supplier key and _KeyVert.
        /// </summary>
        private Bkop _ErstelleNeuenAuftrag()
        {
            IstAuftragNeu = true;
            if (!NeuenAuftragAnlegen)
            {
                return null;
            }

            var neuerBkop = _AuftragsdatenService.ErstelleNeuenAuftrag(_ServerParameter, _Auftragsnummer, _AuftragsnummerLieferant,
                                                                       _KeyLief, _KeyVert);
            return neuerBkop;
        }

        /// <summary>
        /// Overwrites the head's supplier number only when one came in and it differs ignoring
        /// case, so an empty incoming number never clears a stored one; the changed head is what
        /// LiesAuftragsdaten receives.
        /// </summary>
        private Bkop _SetzeLieferantenAufragsnummer(Bkop bkop)
        {
            if (string.IsNullOrEmpty(_AuftragsnummerLieferant))
            {
                return bkop;
            }
            if (string.Equals(_AuftragsnummerLieferant, bkop.bkop_auftrag_lief, StringComparison.CurrentCultureIgnoreCase))
            {
                return bkop;
            }
            bkop.bkop_auftrag_lief = _AuftragsnummerLieferant;
            return bkop;
        }

        /// <summary>
        /// As above, but the stored number is compared after EntferneFuehrendeNullen.
        /// </summary>
        private Bkop _SetzeLieferantenAufragsnummerOhneFuehrendeNullen(Bkop bkop)
        {
            if (string.IsNullOrEmpty(_AuftragsnummerLieferant))
            {
                return bkop;
            }
            if (string.Equals(_AuftragsnummerLieferant, bkop.bkop_auftrag_lief.EntferneFuehrendeNullen(), StringComparison.CurrentCultureIgnoreCase))
            {
                return bkop;
            }
            bkop.bkop_auftrag_lief = _AuftragsnummerLieferant;
            return bkop;
        }

        /// <summary>
        /// A null result throws with the GLN, and an unsuccessful one throws with the service's
        /// error text; both reach the catch in ErmittleAuftragsdaten.
        /// </summary>
        private void _SetzeKeyLief()
        {

            var liefResult = _LiefImplementation.HoleEindeutigenLieferantFuerIln(_ServerParameter, _GlnLieferant);
            if (liefResult == null)
            {
                throw new InvalidDataException("Lieferant nicht gefunden mit GLN: " + _GlnLieferant);
            }
            if (!liefResult.Erfolgreich())
            {
                throw new InvalidDataException(liefResult.Fehler.ToString());
            }
            _KeyLief = liefResult.Inhalt.lief_key_lief;
        }

        /// <summary>
        /// A non-null ordk supplier number, even an empty one, replaces the head's. Example:
        /// statuswe 1 becomes 2 and is saved with that number and the note; statuswe 2 or higher
        /// returns early, so this method does not save the copied number.
        /// </summary>
        public void AktualisiereAuftrag(ServerParameter serverParameter, Ordk ordk, string hinweis)
        {
            if (ordk.ordk_auftragsnummer_lieferant != null)
            {
                Auftrag.Kopf.bkop_auftrag_lief = ordk.ordk_auftragsnummer_lieferant;
            }
            if (Auftrag.Kopf.bkop_statuswe >= _Bestaetigt) return;
            Auftrag.Kopf.bkop_statuswe = _Bestaetigt;
            _BkopImplementation.AktualisiereMitStatusWeUndAuftragsNrLieferant(serverParameter, Auftrag.Kopf.bkop_bestnr, _Bestaetigt, Auftrag.Kopf.bkop_auftrag_lief, hinweis);
        }
    }
}
