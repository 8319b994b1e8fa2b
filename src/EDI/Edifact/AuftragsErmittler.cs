using System;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Implementationen.Edifact.Import;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    /// <summary>
    /// Liest die Info fuer eine Bestellung aus dem Edifact und sucht dazu passende .NET Auftraege in der Datenbank
    /// </summary>
    public class AuftragsErmittler : IAuftragsErmittler
    {
        private readonly ILeinService _LeinService;
        private readonly ILiefService _LiefService;
        protected readonly IFabrik _AuftragsdatenErmittlerFabrik;
        protected readonly ILegoAuftragsnummerWandler _LegoAuftragsnummerWandler;

        protected IAuftragsdatenErmittler _AuftragsdatenErmittler;
        protected IDbZugriff _DbZugriff;

        /// <summary>
        /// Valid only after one of the ErmittleAuftragsdaten methods has run; before that
        /// _AuftragsdatenErmittler is null and this getter throws.
        /// </summary>
        public Auftragsdaten Auftrag
        {
            get { return _AuftragsdatenErmittler.Auftrag; }
        }

        /// <summary>
        /// Gibt an ob der Auftrag neu angelegt wurde
        /// </summary>
        public bool IstAuftragNeu
        {
            // Same precondition as Auftrag: reflects the ermittler created by the most recent
            // ErmittleAuftragsdaten call.
            get { return _AuftragsdatenErmittler.IstAuftragNeu; }
        }

        /// <summary>
        /// Default wiring with the concrete implementations; the second constructor lets tests pass
        /// in doubles.
        /// </summary>
        public AuftragsErmittler()
            : this(new LeinImplementation(), new LiefImplementation(),
                new AuftragsdatenErmittlerFabrik(), new LegoAuftragsnummerWandler())
        {
        }

        public AuftragsErmittler(ILeinService leinService, ILiefService liefService,
            IFabrik fabrik, ILegoAuftragsnummerWandler legoAuftragsnummerWandler)
        {
            _LeinService = leinService;
            _LiefService = liefService;
            _AuftragsdatenErmittlerFabrik = fabrik;
            _LegoAuftragsnummerWandler = legoAuftragsnummerWandler;
        }
        /// <summary>
        /// Initialisiert und injiziert alle gebrauchten Implementierungen bzw deren Unterklassen
        /// </summary>
        public void InitialisiereAuftragsErmittler(IDbZugriff dbZugriff)
        {
            // Must run before the ErmittleAuftragsdaten methods, otherwise newly created
            // ermittlers are never given database access.
            _DbZugriff = dbZugriff;
            _LeinService.InitialisiereImplementation(_DbZugriff);
            _LiefService.InitialisiereImplementation(_DbZugriff);
            _LegoAuftragsnummerWandler.Initialisiere(dbZugriff);
        }

        /// <summary>
        /// Ermittelt Auftragsdaten anhand angegebener Auftragsnummern
        /// </summary>
        public FehlerObjekt ErmittleAuftragsdaten(
            ServerParameter serverParameter, string auftragsnummerHaendler, string auftragsnummerLieferant,
            string glnLieferant, int? keyVert)
        {
            // A fresh ermittler is built per call, because whether splitting applies depends on
            // this supplier and this order number.
            _AuftragsdatenErmittler = _ErstelleAuftragsdatenErmittler(
                serverParameter, glnLieferant, auftragsnummerHaendler);
            // Set before the lookup: with true, a missing order is created instead of reported.
            _AuftragsdatenErmittler.NeuenAuftragAnlegen = true;
            // No head or position keys are passed here, so the lookup hook sees only the cleaned
            // number.
            string auftragsnummer = _PasseAuftragsnummerAn(serverParameter, glnLieferant, auftragsnummerHaendler, null, null);

            return _AuftragsdatenErmittler.ErmittleAuftragsdaten(
                serverParameter, auftragsnummer, auftragsnummerLieferant, glnLieferant, keyVert);
        }

        /// <summary>
        /// Ermittelt Auftragsdaten anhand angegebener Auftragsnummern ohne den Auftrag falls er nicht gefunden wird, neu anzulegen
        /// </summary>
        public FehlerObjekt ErmittleAuftragsdatenOhneAuftragsNeuanlage(
            ServerParameter serverParameter,
            string auftragsnummerHaendler, string auftragsnummerLieferant,
            string glnLieferant, int? keyDadk, int? keyDadp)
        {
            _AuftragsdatenErmittler = _ErstelleAuftragsdatenErmittler(serverParameter, glnLieferant, auftragsnummerHaendler);
            // Unlike ErmittleAuftragsdaten, a missing order stays missing and keyVert is not
            // passed on.
            _AuftragsdatenErmittler.NeuenAuftragAnlegen = false;
            // The head and position keys let a subclass resolve the supplier order number from
            // existing order data.
            string auftragsnummer = _PasseAuftragsnummerAn(serverParameter, glnLieferant, auftragsnummerHaendler, keyDadk, keyDadp);

            return _AuftragsdatenErmittler.ErmittleAuftragsdaten(
                serverParameter, auftragsnummer, auftragsnummerLieferant, glnLieferant, null);
        }

        /// <summary>
        /// Fuer 'Lego' Lieferanten kann auch eine Position angegeben sein. Diese muss entfernt und beim Filterkriterium fuer den AuftragsErmittler je nach 
        /// Dokument (ADV oder ERP) unterschiedlich behandelt werden.
        /// </summary>
        /// <returns>die bereinigte Auftragsnummer</returns>
        private string _PasseAuftragsnummerAn(ServerParameter serverParameter, string glnLieferant, string haendlerAuftragsnummer, int? keyDadk, int? keyDadp)
        {
            // Only Lego suppliers send a position inside the order number; for everyone else the
            // number passes through unchanged, including null or empty.
            if (!_LegoAuftragsnummerWandler.IstLegoLieferant(serverParameter, glnLieferant))
            {
                return haendlerAuftragsnummer;
            }

            return _WandleAuftragsnummerFuerLegoLieferanten(serverParameter, haendlerAuftragsnummer, keyDadk, keyDadp);
        }

        private string _WandleAuftragsnummerFuerLegoLieferanten(ServerParameter serverParameter, string haendlerAuftragsnummer, int? keyDadk, int? keyDadp)
        {
            // The converter returns the number with the position removed; the result must not be
            // null, since Contains is called on it next.
            string auftragsnummer = _LegoAuftragsnummerWandler.WandleAuftragsnummerFuer(haendlerAuftragsnummer);

            //fuer Rechnungen der alten ORDH: Lieferanten-Auftragsnummer aus alten ADV ermitteln.
            //# enthaelt immer Platzhalter (KonstanteSucheAnderen) -> keine Auftragssuche notwendig
            if (!auftragsnummer.Contains("#"))
            {
                // Without the placeholder a real number came through, so the subclass hook may
                // look up the order data to find the supplier order number.
                return _ErmittleAuftragsnummerAusAuftragsdaten(serverParameter, auftragsnummer, keyDadk, keyDadp);
            }

            return auftragsnummer;
        }

        /// <summary>
        /// Hook for subclasses; the base version leaves the number unchanged and ignores both keys.
        /// </summary>
        protected virtual string _ErmittleAuftragsnummerAusAuftragsdaten(ServerParameter serverParameter, string auftragsnummer, int? keyDadk, int? keyDadp)
        {
            return auftragsnummer;
        }

        /// <summary>
        /// Liefert das Lieferant in .NET anhand der kommunizierenden GLN 
        /// </summary>
        /// <returns>das Lieferant</returns>
        public Lein HoleLein(ServerParameter serverParameter, string glnLieferant)
        {
            return _LeinService.HoleLein(serverParameter, glnLieferant);
        }

        /// <summary>
        /// Speichert Status des Auftrags, Lieferterein und Hinweis via Kopfdatensatz
        /// </summary>
        public void AktualisiereAuftrag(ServerParameter serverParameter, Ordk ordk, string hinweis)
        {
            _AuftragsdatenErmittler.AktualisiereAuftrag(serverParameter, ordk, hinweis);
        }

        /// <summary>
        /// Erstellt einen Auftragsermittler unter Beruecksichtung des angegebene Lieferantens
        /// </summary>
        private IAuftragsdatenErmittler _ErstelleAuftragsdatenErmittler(ServerParameter serverParameter, string glnLieferant,
            string auftragsnummerHaendler)
        {
            // The splitting decision is made before construction because the factory returns a
            // different ermittler type for each case.
            bool splitting = _IstSplittingAktiv(serverParameter, glnLieferant, auftragsnummerHaendler);
            IAuftragsdatenErmittler auftragsdatenErmittler = _ErstelleAuftragsdatenErmittler(splitting);
            // If InitialisiereAuftragsErmittler has not run yet, the ermittler is returned without
            // database access.
            if (_DbZugriff != null)
            {
                auftragsdatenErmittler.InitialisiereAuftragsdatenErmittler(_DbZugriff);
            }

            return auftragsdatenErmittler;
        }

        /// <summary>
        /// Virtual so that tests or subclasses can supply an ermittler without the factory.
        /// </summary>
        protected virtual IAuftragsdatenErmittler _ErstelleAuftragsdatenErmittler(bool splitting)
        {
            return _AuftragsdatenErmittlerFabrik.Erzeuge<IAuftragsdatenErmittler>(splitting);
        }

        /// <summary>
        /// Ermittelt ob Splitting ein/aus ist und Auftragsnummer noch hintendran ist
        /// Wenn ein/aus = 1
        ///     splitting kommt aus Lieferant (Bit 4).
        ///     Doku besagt Splitting-Auftragsnummer soll mit Ak beginnen.
        ///     Splitting fuer Lego Lago beginnt jedoch mit Lc 
        /// </summary>
        private bool _IstSplittingAktiv(ServerParameter serverParameter, string glnLieferant, string auftragsnummerHaendler)
        {
            // An empty or whitespace number can never carry the splitting prefix, so the supplier
            // is not queried at all.
            if (string.IsNullOrWhiteSpace(auftragsnummerHaendler))
            {
                return false;
            }

            bool splittingBeiLieferant = _LeinService.LieferantArbeitetMitAuftragssplitting(serverParameter, glnLieferant);
            bool istLegoLieferant = _LegoAuftragsnummerWandler.IstLegoLieferant(serverParameter, glnLieferant);
            if (splittingBeiLieferant)
            {
                // The prefix depends on the supplier type: Lego suppliers use their own splitting
                // prefix, all others the general one. The comparison is case sensitive and culture
                // dependent.
                return auftragsnummerHaendler.StartsWith(istLegoLieferant
                    ? Konstanten.PraefixLegoAuftragssplitting
                    : Konstanten.PraefixAuftragssplitting);
            }

            return false;
        }

        public FehlerObjekt PruefeLieferantenGln(ServerParameter serverParameter, string gln)
        {
            // Only the error part is returned; the supplier found is discarded, so this call only
            // checks that the GLN maps to exactly one supplier.
            var liefantenErgebnis = _LiefService.HoleEindeutigenLieferantFuerIln(serverParameter, gln);
            return liefantenErgebnis.Fehler;
        }
    }
}
