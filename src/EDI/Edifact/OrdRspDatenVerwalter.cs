using System;
using System.Collections.Generic;
using System.Linq;

using GlobaleDefinitionen;
using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using Implementationen.EDI.Edifact.OrdRspImport;
using ElvoNex.Implementationen.Edifact;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI.Edifact
{
	public class OrdRspDatenVerwalter : IOrdRspDatenVerwalter
	{
		public IList<Ordp> OrdpListe { get; set; }

        /// <summary>
        /// Order status value meaning "rejected". It is written on expiry and checked in
        /// HolePositionsListe to stop further processing.
        /// </summary>
        private const byte ORDK_STATUS_ABGELEHNT = 8;

        private readonly IOrdkService _OrdkService;
        private readonly IOrdpService _OrdpService;
        private readonly IImportVerfallsdatumErmittler _ImportVerfallsdatumErmittler;

		private ServerParameter _ServerParameter;

        /// <summary>
        /// The default constructor wires the concrete implementations. The second constructor
        /// allows other services to be passed in.
        /// </summary>
        public OrdRspDatenVerwalter()
            : this(new OrdkImplementation(), new OrdpImplementation(), new ImportVerfallsdatumErmittler())
        {
        }

        public OrdRspDatenVerwalter(IOrdkService ordkService, IOrdpService ordpService, IImportVerfallsdatumErmittler importVerfallsdatumErmittler)
        {
            _ImportVerfallsdatumErmittler = importVerfallsdatumErmittler;
            _OrdkService = ordkService;
            _OrdpService = ordpService;
        }

        /// <summary>
        /// Setzt den Status für die Ordk entsprechend des Ergebnisses der Validierungen.
        /// </summary>
        /// <param name="serverParameter"></param>
        /// <param name="ordk"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public FehlerObjekt AkutalisiereOrdkStatus(ServerParameter serverParameter, Ordk ordk, byte status)
        {
            // The element is marked as changed before saving, so that Speichere treats it as an
            // update.
            ordk.Status = ElementStatus.Geaendert;
            ordk.ordk_status = status;
            // The edit date comes from DatumsBereitsteller rather than DateTime.Now, which keeps
            // the time source in one place.
            ordk.ordk_editdat = DatumsBereitsteller.Jetzt();
            return _OrdkService.Speichere(serverParameter, ordk);
        }

        /// <summary>
        /// Zugriff nach außen
        /// </summary>
        /// <param name="serverParameter"></param>
        /// <param name="ordk"></param>
        /// <returns></returns>
        public FehlerObjekt HolePositionsListe(ServerParameter serverParameter, Ordk ordk)
        {
            _ServerParameter = serverParameter;
            
            // _ServerParameter must be set before this call, because the private helpers read the
            // field rather than the parameter.
            var ordpListe = _HolePositionenFuerOrdk(ordk);

            _PruefeAufVerfallsdatumUndSetzeStatus(serverParameter, ordk, ordpListe);

            // wenn die Lieferung wegen Verfall abgelehnt wird, müssen keine weiteren Aktionen vollzogen werden
            if (ordk.ordk_status.Equals(ORDK_STATUS_ABGELEHNT))
            {
                return new FehlerObjekt();
            }

            // Resetting must run before the duplicate check. Otherwise positions just marked as
            // Doppelt would be set back to Ok in the same run.
            _SetzeStatusZurueck(ordk, ordpListe);
            var fehler = _PruefeAufDoppelteEans(ordk, ordpListe);

            OrdpListe = _ErstelleListeMitEinfachenEans(ordpListe);

            return fehler;
        }

        /// <summary>
        /// Prüft das Verfallsdatum der Lieferung abhängig von den verschiedenen Daten. Die Ordk wird aktualisiert und der Status auf abgelehnt gesetzt.
        /// </summary>
        /// <param name="serverParameter"></param>
        /// <param name="ordk"></param>
        /// <param name="ordpListe"></param>
        private void _PruefeAufVerfallsdatumUndSetzeStatus(ServerParameter serverParameter, Ordk ordk, IList<Ordp> ordpListe)
        {
            DateTime juengsterLiefertermin = _ErmittleMaxLiefertermin(ordk, ordpListe);
            // Comparison is strictly "earlier than": a delivery date equal to the cutoff date is
            // accepted. Only the date part is compared, because _ErmittleMaxLiefertermin truncates
            // the time.
            if (juengsterLiefertermin.CompareTo(_ImportVerfallsdatumErmittler.Verfallsdatum) < 0)
            {
                AkutalisiereOrdkStatus(serverParameter, ordk, ORDK_STATUS_ABGELEHNT);
            }
        }

        /// <summary>
        /// Ermittelt das größte Datum aus der Ordk und Ordp Liste (liefertermin). Die Uhrzeit wird abgeschnitten
        /// </summary>
        /// <param name="ordk"></param>
        /// <param name="ordpListe"></param>
        /// <returns></returns>
        private DateTime _ErmittleMaxLiefertermin(Ordk ordk, IList<Ordp> ordpListe)
        {
            if (ordpListe != null && ordpListe.Any())
            {
                // Positions without a delivery date count as DateTime.MinValue, so they never
                // raise the maximum. If every position lacks a date, the order header date
                // decides.
                var ordp = ordpListe.Max(p => p.ordp_liefertermin ?? DateTime.MinValue);
                var ordkTermin = ordk.ErmittleJuengsteLiefertermin();

                // On a tie the position date is taken, which gives the same day either way.
                // Example: position 12.03. 14:00 against header 10.03. gives 12.03. 00:00.
                return (ordp.CompareTo(ordkTermin) >= 0 ? ordp : ordkTermin).Date;
            }

            // With no positions, or a null list, only the header's latest delivery date counts.
            return ordk.ErmittleJuengsteLiefertermin().Date;
        }

		/// <summary>
		/// Diese Methode prüft, ob die ORDRSP ORDK eine ÄNDERUNG ist,
		/// d.h. ob es schon einen Datensatz mit gleicher GLN-Besteller und Auftragsnummer gibt.
		/// </summary>
		/// <param name="serverParameter">In diesem Objekt befinden sich die Datenbankverbindung und andere serverseitige Parameter.</param>
		/// <param name="ordk">Der zuprüfende ORDRSP</param>
		/// <returns></returns>
		public bool OrdkIstAenderung( ServerParameter serverParameter, Ordk ordk )
		{
			return _OrdkService.OrdkIstAenderung(serverParameter, ordk);
		}



		/// <summary>
		/// prüft, ob in einem ORDK Datensätze mit doppelter EAN / PZN im gleichen ORDP vorliegen.
		/// Falls ja, werden die OrdP-Sätze / EANs als "fehlerhaft" markiert
		/// und es werden zu diesen EANs entsprechende FehlerObjekte erzeugt.
		/// Die EAN / PZN gilt nur als Eindeutig, wenn ORDK und Position die gleichen sind.
		/// </summary>
		/// <param name="ordk"></param>
		/// <param name="liste"></param>
		/// <returns></returns>
        private FehlerObjekt _PruefeAufDoppelteEans(Ordk ordk, IList<Ordp> liste)
        {
            var fehler = new FehlerObjekt();
            var listeDoppelteEan = _ErstelleListeMitDoppeltenEans(liste);
            if (listeDoppelteEan.Any())
            {
                fehler.AddRange(_AendereOrdpStatusUndGibFehlerZurueckFuer(ordk, listeDoppelteEan));
            }

            return fehler;
        }

		/// <summary>
		/// falls es bei einer ordrsp fehlerhafte positionen gibt,
		/// werden diese positionen auf "ok" zurückgesetzt
		/// </summary>
		/// <param name="ordk"></param>
        /// <param name="liste"></param>
        private void _SetzeStatusZurueck(Ordk ordk, IList<Ordp> liste)
		{
			// If no position is faulty, nothing is written to the database and the list is left
			// untouched.
			if (liste.All(_PositionNichtFehlerhaft))
			{
				return;
			}

			// The stored positions are reset through the service first. Then the loaded objects
			// are reset in memory too, so the later checks see the same state as the database.
			_SetzeDenOrdpStatusZurueck(ordk);
			_SetzeDenOrdpStatusInDerListeZurueck(liste);
		}

        private bool _PositionNichtFehlerhaft(Ordp o)
        {
            return o.ordp_status.Equals((byte)OrdRspStatus.Ok)
                   || o.ordp_status.Equals((byte)OrdRspStatus.Storno);
        }

		/// <summary>
		/// Zugriff auf den Implementierungs-Service
		/// </summary>
		/// <param name="ordk"></param>
		/// <returns></returns>
        private IList<Ordp> _HolePositionenFuerOrdk(Ordk ordk)
        {
            // Positions are loaded with article data and filtered only by the order key.
            return _OrdpService.HoleAlleFuerFilterMitArtikeldaten(_ServerParameter, _ErstelleFilterFuerOrdp(ordk.ordk_key_ordk));
        }

        /// <summary>
        /// Zugriff auf den Filteradapter
        /// </summary>
        /// <param name="ordkKeyOrdk"></param>
        /// <returns></returns>
        private List<Filterkriterium> _ErstelleFilterFuerOrdp(int ordkKeyOrdk)
        {
            Filterkriterium filter1 = _ErstelleFilterkriteriumFuer(Operator.Gleich, "ordp_key_ordk", ordkKeyOrdk);

            return new List<Filterkriterium>(new[] {filter1});
        }

        /// <summary>
        /// Zugriff auf den Filteradapter
        /// </summary>
        /// <param name="op"></param>
        /// <param name="feldname"></param>
        /// <param name="wert"></param>
        /// <returns></returns>
        private Filterkriterium _ErstelleFilterkriteriumFuer(string op, string feldname, object wert)
        {
            return new Filterkriterium
            {
                Filtertyp = Filtertyp.Normaler,
                Operator = op,
                Tabellenfeld = feldname,
                Wert = wert
            };
        }

		/// <summary>
		/// Diese Methode sucht die doppelten EANs innerhalb einer Ordk und erstellt aus den "doppelten" eine Liste.
		/// </summary>
		/// <param name="liste"></param>
		/// <returns>Liste der OrdpSätze, die eine doppelte EAN haben</returns>
        private IList<Ordp> _ErstelleListeMitDoppeltenEans(IList<Ordp> liste)
        {
            // A position counts as duplicate when its ordp_key_ordp occurs more than once in the
            // list. Example: keys 5, 5, 7 give both entries with key 5. Distinct removes only
            // identical object references.
            return liste.Where(x => liste.Count(y => y.ordp_key_ordp == x.ordp_key_ordp) > 1).Distinct().ToList();
        }

        private void _SetzeDenOrdpStatusInDerListeZurueck(IEnumerable<Ordp> liste)
        {
            // ToList materialises the selection before the loop, so the status change does not
            // affect the filter while it is being enumerated.
            foreach (var eanZuKorrigieren in liste.Where(_PositionFehlerhaft).ToList())
            {
                eanZuKorrigieren.ordp_status = (byte) OrdRspStatus.Ok;
            }
        }

		/// <summary>
		/// prüft, ob die position als fehlerhaft markiert ist,
		/// d.h. weder "ok" noch "storniert" ist
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
        private bool _PositionFehlerhaft(Ordp x)
        {
            return !x.ordp_status.Equals((byte)OrdRspStatus.Ok) && !x.ordp_status.Equals((byte)OrdRspStatus.Storno);
        }

        private void _SetzeDenOrdpStatusZurueck(Ordk ordk)
        {
            _OrdpService.SetzeStatusFuerAlle(_ServerParameter, ordk);
        }

        /// <summary>
        /// Diese Methode liefert das zur Listenübergabe gepasste auf die Listenübergabe an die Ordp Methode gepasste List-Objekt: 
        /// Zugriff auf den Implementierungs-Service
        /// </summary>
        /// <param name="ordk"></param>
        /// <param name="listeDoppelteEan"></param>
        /// <returns></returns>
        private FehlerObjekt _AendereOrdpStatusUndGibFehlerZurueckFuer(Ordk ordk, IEnumerable<Ordp> listeDoppelteEan)
        {
            // The status is saved once for all duplicates. One message per position is then added,
            // so a key occurring twice produces two messages.
            AktualisiereOrdpStatus(_ServerParameter, listeDoppelteEan.ToList(), OrdRspStatus.Doppelt);
            var fehlerliste = new FehlerObjekt();
            foreach (var ordp in listeDoppelteEan)
            {
                fehlerliste.AddRange(_FuegeFehlerZuDerFehlerlisteHinzu(ordk, ordp));
            }

            return fehlerliste;
        }

        /// <summary>
        /// Diese Methode ermittelt zu der ORDP den Log-Text bzw. die Fehlerbeschreibung
        /// </summary>
        /// <param name="ordk"></param>
        /// <param name="ordp"></param>
        /// <returns></returns>
        private FehlerObjekt _FuegeFehlerZuDerFehlerlisteHinzu(Ordk ordk, Ordp ordp)
        {
            var fehler = new FehlerObjekt();
            fehler.Add(_ErzeugeLogNachricht(String.Format("Die EAN {0} kann nicht eindeutig zugewiesen werden.\r\n", ordp.ordp_ean), ordk));

            return fehler;
        }

        private string _ErzeugeLogNachricht(string nachricht, Ordk ordk)
        {
            // The message is used as a format string. Braces inside the EAN would break
            // String.Format. Missing GLN or order number are shown as "[leer]".
            return String.Format(nachricht + " GLN Lieferant={0}, Auftragsnummer Lieferant={1}, Key={2}\r\n", ordk.ordk_gln_lieferant ?? "[leer]", ordk.ordk_auftragsnummer_lieferant ?? "[leer]", ordk.ordk_key_ordk);
        }

		/// <summary>
		/// Diese Methode überprüft die Vollständigkeit der Liste und ruft die Methode zur Aktualisierung des Status auf.
		/// Die Methode gibt eine Fehlerliste zurück
		/// </summary>
		/// <param name="serverParameter"></param>
		/// <param name="positionen">Liste der OrdpSätze</param>
		/// <param name="status"></param>
		/// <returns></returns>
		public FehlerObjekt AktualisiereOrdpStatus(ServerParameter serverParameter, IList<Ordp> positionen, OrdRspStatus status)
		{
            var fehlerListe = new FehlerObjekt();

            // Only positions currently at Ok are given the new status. Positions with any other
            // status, including Storno, keep theirs and are saved with that status.
            _AktualisiereNichtGesetztenStatus(positionen, status);

		    // Positions are grouped by mandant, order key and status, so that each group can be
		    // written with a single call that sets one status. The mandant is part of the key but
		    // is not passed on to the service.
		    var positionenGruppiertNachStatus = positionen.GroupBy(x => new { x.ordp_mandant, KeyOrdk = x.ordp_key_ordk, Status = x.ordp_status }).ToList();
            foreach (var group in positionenGruppiertNachStatus)
            {
                fehlerListe.AddRange(_SetzeUndSpeichereStatus(serverParameter, group.Key.KeyOrdk, group.Select(x => x.ordp_key_ordp).ToList(), group.Key.Status));
            }

            return fehlerListe;
		}

        private void _AktualisiereNichtGesetztenStatus(IEnumerable<Ordp> positionen, OrdRspStatus status)
        {
            // Each is an extension from GlobaleDefinitionen.Extensions. It changes the status of
            // the passed objects directly.
            positionen.Where(_KeinStatusGesetzt).Each(x => x.ordp_status = (byte)status);
        }

		/// <summary>
		/// Zugriff auf die DA-Schicht und den Implementierungs-Service
		/// </summary>
		/// <param name="serverParameter"></param>
		/// <param name="keyOrdk"></param>
		/// <param name="listOrdp"></param>
		/// <param name="neuerStatus"></param>
		/// <returns></returns>
        private FehlerObjekt _SetzeUndSpeichereStatus(ServerParameter serverParameter, int keyOrdk, IList<int> listOrdp, byte neuerStatus)
        {
            return _OrdpService.SetzeStatusFuerListe(serverParameter, keyOrdk, listOrdp, neuerStatus);
        }

        /// <summary>
        /// Diese Methode ermittelt aus der Liste der Positionen (OrdpListe) alle einfachen EAN-/PZN-Stellen (Alle, die nicht doppelt in einer ORDK Auftrag vorkommen)
        /// </summary>
        /// <param name="liste">Ordp-Positionen</param>
        /// <returns>Liste der einfachen EAN/PZN Stellen</returns>
        private IList<Ordp> _ErstelleListeMitEinfachenEans(IList<Ordp> liste)
        {
            // Only keys occurring exactly once are kept. Duplicates are dropped entirely, so keys
            // 5, 5, 7 give just the entry with key 7.
            return liste.Where(x => liste.Count(y => y.ordp_key_ordp == x.ordp_key_ordp) == 1).ToList();
        }

	    private bool _KeinStatusGesetzt(Ordp ordp)
	    {
	        // Ok is treated as "no status set", so a position explicitly confirmed as Ok is
	        // overwritten as well.
	        return ordp.ordp_status == (byte)OrdRspStatus.Ok;
	    }

		/// <summary>
		/// Diese Methode liefert die Liste der OrdkListe, die noch als offen behandelt werden, d.h. nicht als "Abgeschlossen", "Abgelehnt"oder "Storniert" markiert sind.
		/// Zugriff auf die Implementierungsschicht: OrdkService "ErmittleAlleOffenenOrdk"
		/// </summary>
		/// <returns></returns>
        public IList<Ordk> ErstelleListeOffenerOrdRsp( ServerParameter serverParameter)
        {
            return _OrdkService.ErmittleAlleOffenenOrdk( serverParameter );
        }

        /// <summary>
        /// Diese Methode ermittelt das Verfallsdatum anhand des letzten Importes
        /// </summary>
        /// <param name="serverParameter"></param>
        public void ErmittleVerfallsdatum(ServerParameter serverParameter)
        {
            // This must run before HolePositionsListe, because the expiry check reads
            // Verfallsdatum from the same calculator instance.
            _ImportVerfallsdatumErmittler.ErmittleVerfallsdatum(serverParameter);
        }
	}
}
