/*
 * Resolves the order for a split delivery by dealer order number alone and loads its data. Which
 * of two service read methods it uses depends on whether any order position carries the incoming
 * supplier order number. ErmittleAuftragsdaten stores the inputs and normalises the dealer number
 * through the order and branch number resolver. It then requires exactly one matching head with a
 * non-zero order number, queries the positions and reads the order; the GLN and distributor key
 * are not used. Problems are returned as a FehlerObjekt, with exceptions logged and added to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class AuftragsdatenErmittlerSplitting : IAuftragsdatenErmittler
    {
        private readonly IAuftragsUndFilialnummerErmittler _AuftragsUndFilialnummerErmittler;
        private readonly IAuftragsdatenService _AuftragsdatenService;
        private readonly IBplaService _BplaService;

        protected FehlerObjekt _Fehler;
        private ServerParameter _ServerParameter;
        private Bkop _Bkop;
        private string _HaendlerAuftragsNr;
        private string _LieferantenAuftragsNr;
        private int _KeyFili;

        public AuftragsdatenErmittlerSplitting() : this(new AuftragsUndFilialnummerErmittler(),
                                                        new AuftragsdatenImplementation(), new BplaImplementation())
        {
        }

        public AuftragsdatenErmittlerSplitting(IAuftragsUndFilialnummerErmittler auftragsUndFilialnummerErmittler, IAuftragsdatenService auftragsdatenService, IBplaService bplaService)
        {
            _AuftragsUndFilialnummerErmittler = auftragsUndFilialnummerErmittler;
            _AuftragsdatenService = auftragsdatenService;
            _BplaService = bplaService;
            NeuenAuftragAnlegen = false;
        }

        /// <summary>
        /// Not stored here; reads the service's current Auftrag.
        /// </summary>
        public Auftragsdaten Auftrag { get { return _AuftragsdatenService.Auftrag; } }
        public bool IstAuftragNeu { get; private set; }
        public bool NeuenAuftragAnlegen { get; set; }


        public void InitialisiereAuftragsdatenErmittler(IDbZugriff dbZugriff)
        {
            _AuftragsUndFilialnummerErmittler.Initialisiere(dbZugriff);
            _BplaService.InitialisiereImplementation(dbZugriff);
            _AuftragsdatenService.Initialisiere(dbZugriff);
            IstAuftragNeu = false;
        }

        /// <summary>
        /// _SetzeParameter runs outside the try because it only assigns fields, and it must create
        /// _Fehler before the catch can add to it.
        /// </summary>
        public virtual FehlerObjekt ErmittleAuftragsdaten(ServerParameter serverParameter, string haendlerAuftragsnummer, string lieferantenAuftragsnummer, string glnLieferant, int? keyVert)
        {
            _SetzeParameter(serverParameter, haendlerAuftragsnummer, lieferantenAuftragsnummer);
            try
            {
                return _ErmittleAuftragsdaten();
            }
            catch (Exception e)
            {
                LogSchreiber.SchreibeException(e, _ServerParameter.UserId, "IPOS");
                _Fehler.Add(new Fehler { Fehlermeldung = e.Message });
            }
            return _Fehler;
        }

        /// <summary>
        /// Validation errors are returned without reading; on success a fresh empty FehlerObjekt is
        /// returned.
        /// </summary>
        private FehlerObjekt _ErmittleAuftragsdaten()
        {
            _Fehler.AddRange(_SucheEineEindeutigeBestellNr());
            if (_Fehler.HatFehler())
            {
                return _Fehler;
            }
            _LiesAuftragsdaten();
            return new FehlerObjekt();
        }

        /// <summary>
        /// Example: the dealer number yields two heads, giving the not-unique error; one head with
        /// bkop_bestnr 0 gives the no-order-number error; one head with bestnr 4711 gives an empty
        /// result with _Bkop set.
        /// </summary>
        private FehlerObjekt _SucheEineEindeutigeBestellNr()
        {
            _ErmittleAuftragsnummerUndFiliale();
            var bkopListe = _ErzeugeAuftragsListe();
            if (_IstDerAuftragNichtEindeutig(bkopListe))
            {
                return new FehlerObjekt("Kein eindeutiger Auftrag gefunden.", null);
            }
            _Bkop = bkopListe.FirstOrDefault();
            if (_GibtEsKeineBestellNr())
            {
                return new FehlerObjekt("Keine Bestellnummer gefunden.", null);
            }
            return new FehlerObjekt();
        }

        /// <summary>
        /// Whether positions with the supplier number exist decides which service read is used;
        /// both receive the same arguments.
        /// </summary>
        private void _LiesAuftragsdaten()
        {
            if (_GibtEsEineLieferantenAuftragsNrInDenBestellpositionen())
            {
                _LiesAuftragsdatenMitLieferantenAuftragsNr();
                return;
            }
            _LiesAuftragsdatenOhneLieferantenAuftragsNr();
        }

        private void _ErmittleAuftragsnummerUndFiliale()
        {
            _AuftragsUndFilialnummerErmittler.ErmittleAuftragsUndFilialnummer(_ServerParameter, _HaendlerAuftragsNr);
            _HaendlerAuftragsNr = _AuftragsUndFilialnummerErmittler.Auftragsnummer;
            _KeyFili = _AuftragsUndFilialnummerErmittler.KeyFili;
        }

        private IList<Bkop> _ErzeugeAuftragsListe()
        {
            // Only the dealer number selects heads; no supplier key or supplier number narrows the
            // list.
            return _AuftragsdatenService.ErmittleAuftraegeFuer(_ServerParameter, _HaendlerAuftragsNr);
        }
      
        private bool _IstDerAuftragNichtEindeutig(IList<Bkop> bkopListe)
        {
            // A null list makes the conditional access yield null, which ?? turns into true;
            // otherwise it is true for any count other than 1, for example 0 or 2.
            return !bkopListe?.Count.Equals(1) ?? true;
        }

        private bool _GibtEsKeineBestellNr()
        {
            // Reached only after the uniqueness check passed, so _Bkop is the single head and not
            // null.
            return _Bkop.bkop_bestnr == 0;
        }

        private void _LiesAuftragsdatenMitLieferantenAuftragsNr()
        {
            _AuftragsdatenService.LiesAuftragsdatenMitLieferantenAuftragsNr(_ServerParameter, _Bkop, _LieferantenAuftragsNr, _KeyFili);
        }

        private void _LiesAuftragsdatenOhneLieferantenAuftragsNr()
        {
            _AuftragsdatenService.LiesAuftragsdatenOhneLieferantenAuftragsNr(_ServerParameter, _Bkop, _LieferantenAuftragsNr, _KeyFili);
        }

        /// <summary>
        /// Any position matching the filter counts; the positions themselves are not used further.
        /// </summary>
        private bool _GibtEsEineLieferantenAuftragsNrInDenBestellpositionen()
        {
            var positionen = _SucheNachLieferantenAuftragsNr();
            return positionen.Count > 0;
        }

        private ObservableCollection<Bpla> _SucheNachLieferantenAuftragsNr()
        {
            return _BplaService.HoleAlleFuerFilter(_ServerParameter, _ErstelleBplaFilter());
        }

        /// <summary>
        /// Two equality criteria: the position's supplier order number against the incoming one,
        /// and its order number against the head's bkop_bestnr.
        /// </summary>
        private List<Filterkriterium> _ErstelleBplaFilter()
        {
            return new List<Filterkriterium>
                   {
                       new Filterkriterium
                       {
                           Filtertyp = Filtertyp.String,
                           Operator = Operator.Gleich,
                           Tabellenfeld = "bpla_auftragsnr_lieferant",
                           Wert = _LieferantenAuftragsNr
                       },
                       new Filterkriterium
                       {
                           Filtertyp = Filtertyp.String,
                           Operator = Operator.Gleich,
                           Tabellenfeld = "bpla_bestnr",
                           Wert = _Bkop.bkop_bestnr
                       }
                   };
        }

        private void _SetzeParameter(ServerParameter serverParameter, string haendlerAuftragsnummer, string lieferantAuftragsnummer)
        {
            // A fresh collection per call keeps errors of an earlier call out of this result.
            _Fehler = new FehlerObjekt();
            _HaendlerAuftragsNr = haendlerAuftragsnummer;
            _LieferantenAuftragsNr = lieferantAuftragsnummer;
            _ServerParameter = serverParameter;
        }

        public void AktualisiereAuftrag(ServerParameter serverParameter, Ordk ordk, string hinweis)
        {
        }
    }
}
