/*
 * Exposes order history over WCF. HoleAuftraegeFuer hands the server parameters and selection to
 * an IDatenErmittler and wraps its result in an ObservableCollection. SpeichereBemerkung passes a
 * remark for an order number to the IBkopService and returns the collected errors. Both
 * dependencies come in through the second constructor. The parameterless one wires the concrete
 * classes and is the constructor WCF's default service host uses to create the instance. Failures
 * are written to the log with the caller's user id rather than thrown to the client.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Activation;
using ElvoNex;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace Implementationen.EDI.Auftragshistorie
{
    /// <summary>
    /// Faults carry no exception details to the client.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
    public class AuftragshistorieImplementation : IAuftragService, IImplementation<Auftrag>
    {
        private readonly IDatenErmittler _DatenErmittler;
        private readonly IBkopService _BkopImplementation;

        #region Konstruktoren und Destruktoren

        public AuftragshistorieImplementation() : this(new DatenErmittler(), new BkopImplementation())
        {

        }

        /// <summary>
        /// Both arguments are stored without checks, so a null one only shows up when its operation
        /// is called; for HoleAuftraegeFuer that failure is caught and logged like any other.
        /// </summary>
        public AuftragshistorieImplementation(IDatenErmittler datenErmittler, IBkopService bkopImplementation)
        {
            _DatenErmittler = datenErmittler;
            _BkopImplementation = bkopImplementation;
        }

        #endregion

        #region Implementierung von IImplementation<Auftrag>

        /// <summary>
        /// Impersonation Allowed lets the operation run under the caller's identity when the host's
        /// behavior asks for it; it does not force impersonation.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public ObservableCollection<Auftrag> HoleAuftraegeFuer(ServerParameter parameter, Auswahl auswahl)
        {
            try
            {
                return new ObservableCollection<Auftrag>(_DatenErmittler.Ermittle(parameter, auswahl));
            }
            catch (Exception exception)
            {
                // Any exception is logged with the caller's user id and swallowed, so the client
                // gets an empty collection, the same answer as for a selection with no orders.
                LogSchreiber.SchreibeException(exception, parameter.UserId, "IPOS");
                return new ObservableCollection<Auftrag>();
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public FehlerObjekt SpeichereBemerkung(ServerParameter serverParameter, int bestellNr, string bemerkung)
        {
            // Errors from the remark update are copied into a fresh FehlerObjekt, so the returned
            // object holds only this call's messages.
            var result = new FehlerObjekt();
            result.AddRange(_BkopImplementation.AktualisiereBemerkung(serverParameter, bestellNr, bemerkung));
            // Only failed updates are logged, at error level with the full error text; the result
            // goes back to the client either way.
            if (result.HatFehler())
            {
                LogSchreiber.SchreibeLogEintrag(ElvoNex.LogLevel.Fehler, result.ToString(), serverParameter.UserId, "IPOS");
            }
            return result;
        }

        public void InitialisiereImplementation(ElvoNex.Datenzugriff.IDbZugriff dbZugriff)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public virtual ObservableCollection<Auftrag> HoleAlle(ServerParameter parameter)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public ObservableCollection<Auftrag> HoleKurzliste(ServerParameter parameter)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public FehlerObjekt Speichere(ServerParameter parameter, Auftrag element)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public FehlerObjekt SpeichereOderAktualisiere(ServerParameter parameter, Auftrag element, System.Collections.Generic.IList<Filterkriterium> filterkriterien)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public FehlerObjekt SpeichereListe(ServerParameter parameter, System.Collections.Generic.IList<Auftrag> liste)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public FehlerObjekt Loesche(ServerParameter parameter, Auftrag element)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public FehlerObjekt LoescheFuerFilter(ServerParameter parameter, System.Collections.Generic.IList<Filterkriterium> filterkriterien)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public ObservableCollection<Auftrag> HoleAlleFuerFilter(ServerParameter parameter, System.Collections.Generic.IList<Filterkriterium> filterkriterien)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public ObservableCollection<Auftrag> HoleSuchergebnis(ServerParameter parameter, string suchText, int maximaleAnzahlTreffer)
        {
            throw new NotImplementedException();
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public ObservableCollection<Auftrag> HoleSuchergebnisMitFilter(ServerParameter parameter, string suchText, int maximaleAnzahlTreffer, string filter)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
