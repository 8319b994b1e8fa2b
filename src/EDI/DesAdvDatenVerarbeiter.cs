/*
 * Checks open despatch advices. For each header record it loads the positions, reconciles them
 * against the branch list through the reconciler, sets a result status on the header and saves it.
 * Errors are gathered in a shared FehlerObjekt that is replaced for each record, and a failure in
 * one record is logged without stopping the next. The base class calls Verarbeite before
 * ErmittleMeldungsText, which reads the start date that _Initialisiere sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Implementationen.EDI.Edifact;
using ElvoNex;
using ElvoNex.Implementationen.Edifact;
using ElvoNex.Implementationen.Edifact.Import.DesAdv;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    /// <summary>
    ///     Der DesAdvDatenVerarbeiter überprüft eingehende Desadvs (ob die Daten stimmen, Filialen vorhanden, Artikel vorhanden...)
    /// </summary>
    public class DesAdvDatenVerarbeiter : IEdifactDatenVerarbeiter
    {
        /// <summary>
        /// The error object must exist before the branch list is built, because that step adds its
        /// failures to it.
        /// </summary>
        protected void _Initialisiere()
        {
            _Startdatum = DatumsBereitsteller.Jetzt();
            _Fehler = new FehlerObjekt();
            _DesAdvDatenVerwalter.ErmittleVerfallsdatum(_ServerParameter);
            _ErstelleListeDerFilialNummern();
        }

        public DesAdvDatenVerarbeiter() : this(new DesAdvDatenVerwalter(), new DesAdvMeldungsTextErmittler(), new DesAdvDatenAbgleicher(), new FiliImplementation())
        {
        }

        public DesAdvDatenVerarbeiter(IDesAdvDatenVerwalter desAdvDatenVerwalter, IMeldungsTextErmittler meldungsTextErmittler, IDesAdvDatenAbgleicher desAdvDatenAbgleicher,
                                      IFiliService filiService)
        {
            _DesAdvDatenVerwalter = desAdvDatenVerwalter;
            _MeldungsTextErmittler = meldungsTextErmittler;
            _DesAdvDatenAbgleicher = desAdvDatenAbgleicher;
            _FiliService = filiService;
        }

        public string ErmittleMeldungsText(ServerParameter serverParameter)
        {
            _PruefeUndSpeichereServerParameter(serverParameter);
            return _MeldungsTextErmittler.ErmittleMeldungsText(serverParameter, _Startdatum);
        }

        /// <summary>
        /// Stops before any record is handled if initialization reported errors, for example when
        /// no branches were found. Otherwise the returned object belongs to the last processed
        /// record, or to initialization when no record is open.
        /// </summary>
        public FehlerObjekt Verarbeite(ServerParameter serverParameter)
        {
            _PruefeUndSpeichereServerParameter(serverParameter);
            _Initialisiere();
            if (_Fehler.HatFehler())
            {
                return _Fehler;
            }

            _VerarbeiteOffeneDesAdv();
            return _Fehler;
        }

        #region Private

        private void _PruefeUndSpeichereServerParameter(ServerParameter serverParameter)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            _ServerParameter = serverParameter;
        }

        private void _VerarbeiteOffeneDesAdv()
        {
            var liste = _DesAdvDatenVerwalter.ErstelleListeOffenerDesAdv(_ServerParameter);
            foreach (var dadk in liste)
            {
                _VerarbeiteDesAdv(dadk);
            }
        }

        private void _VerarbeiteDesAdv(Dadk dadk)
        {
            try
            {
                // A fresh error object for each record keeps one record's errors out of the next
                // record's status and log entry.
                _Fehler = new FehlerObjekt();
                if (!_Verarbeite(dadk))
                    return;
                if (_Fehler.HatFehler())
                {
                    _SchreibeLogEintrag(_Fehler);
                }
            }
            catch (Exception e)
            {
                // An exception from any step is recorded as text and logged, and the loop moves on
                // to the next record.
                _Fehler.AddRange(new FehlerObjekt(e.ToString(), null, 0));
                _SchreibeLogEintrag(_Fehler);
            }
        }

        private bool _Verarbeite(Dadk dadk)
        {
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info,
                                            "Verarbeite Dadk. dadk_key_dadk:" + dadk.dadk_key_dadk +
                                            "  dadk_auftragsnummer_kunde:" + dadk.dadk_auftragsnummer_kunde +
                                            "  dadk_auftragsnummer_lieferant:" + dadk.dadk_auftragsnummer_lieferant + "\r\n",
                                            _ServerParameter.UserId,
                                            "edifactDatenVerarbeiter");
            // Positions are loaded even for a record with status 8; such a record then returns
            // false without being reconciled, saved or logged.
            var desadv = _ErstelleDesAdvAus(dadk);

            if (dadk.dadk_status == 8)
            {
                return false;
            }
            // Reconciliation is skipped when loading the positions failed, but the status is still
            // set and the record is still saved.
            if (!_Fehler.HatFehler())
            {
                _GleicheDesAdvDatenAb(desadv);
            }

            _AktualisiereStatusUndSpeichere(desadv);
            return true;
        }

        private void _AktualisiereStatusUndSpeichere(DespatchAdvice desadv)
        {
            _TrageFehlerstatusEin(desadv);
            _SpeicherDesAdv(desadv);
        }

        private DespatchAdvice _ErstelleDesAdvAus(Dadk dadk)
        {
            // HolePositionsListe fills the manager's DadpListe, which is read right after, so
            // these two steps must stay in this order.
            _ErmittlePositionenFuer(dadk);
            return new DespatchAdvice
                   {
                       Kopf = dadk,
                       Positionen = _DesAdvDatenVerwalter.DadpListe
                   };
        }

        private void _ErmittlePositionenFuer(Dadk dadk)
        {
            _Fehler.AddRange(_DesAdvDatenVerwalter.HolePositionsListe(_ServerParameter, dadk));
        }

        private void _GleicheDesAdvDatenAb(DespatchAdvice desadv)
        {
            _Fehler.AddRange(_DesAdvDatenAbgleicher.GleicheAb(_ServerParameter, desadv, _FiliListe));
        }

        /// <summary>
        /// Sets 9 only when no error has been recorded so far and every position has a positive
        /// dadp_status; any error or unmatched position gives 5. In both cases the header is marked
        /// as changed and gets the current edit date.
        /// </summary>
        private void _TrageFehlerstatusEin(DespatchAdvice desadv)
        {
            if (!_Fehler.HatFehler() && _SindAllePositionenAbgeglichen(desadv))
            {
                desadv.Kopf.dadk_status = 9;
            }
            else
            {
                desadv.Kopf.dadk_status = 5;
            }
            desadv.Kopf.Status = ElementStatus.Geaendert;
            desadv.Kopf.dadk_editdat = DatumsBereitsteller.Jetzt();
        }

        private bool _SindAllePositionenAbgeglichen(DespatchAdvice desadv)
        {
            // An empty position list counts as fully reconciled, because All returns true when
            // there are no elements.
            var howTheGoOnTT = desadv.Positionen.All(p => p.dadp_status > 0);
            return howTheGoOnTT;
        }

        private void _SpeicherDesAdv(DespatchAdvice desadv)
        {
            _Fehler.AddRange(_DesAdvDatenVerwalter.Speichere(_ServerParameter, desadv));
        }

        private void _SchreibeLogEintrag(FehlerObjekt fehler)
        {
            var benachrichtigungstext = fehler.Fehlermeldungen.Aggregate(string.Empty, (current, f) => current + f.Fehlermeldung);
            LogSchreiber.SchreibeLogEintrag(LogLevel.Info, benachrichtigungstext, _ServerParameter.UserId, "IPOS");
        }

        /// <summary>
        /// Any exception from the branch service becomes an error entry instead of propagating, and
        /// a null or empty list is also an error; either case makes Verarbeite stop early.
        /// </summary>
        private void _ErstelleListeDerFilialNummern()
        {
            try
            {
                _FiliListe = _FiliService.HoleSortierteKurzlisteDerFilialen(_ServerParameter);
                if (_FiliListe == null || !_FiliListe.Any())
                {
                    _Fehler.Add("DesAdvDatenVerarbeiter: Es konnte keine Filialen ermittelt werden.", null);
                }
            }
            catch (Exception ex)
            {
                _Fehler.Add(ex.ToString(), null);
            }
        }

        #endregion

        private readonly IDesAdvDatenVerwalter _DesAdvDatenVerwalter;
        private readonly IMeldungsTextErmittler _MeldungsTextErmittler;
        private readonly IDesAdvDatenAbgleicher _DesAdvDatenAbgleicher;
        private readonly IFiliService _FiliService;
        private ServerParameter _ServerParameter;
        private FehlerObjekt _Fehler;
        private DateTime _Startdatum;
        private IList<Fili> _FiliListe;
    }
}
