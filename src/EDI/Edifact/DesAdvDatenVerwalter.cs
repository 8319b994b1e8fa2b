namespace Implementationen.EDI.Edifact
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using GlobaleDefinitionen;

	using ElvoNex.Implementationen.Edifact;

	using System.Linq.Expressions;

	/// <summary>
	/// Klasse für das Lesen, Aktualisieren und Schreiben der DesAdv-Daten.
	/// </summary>
	public class DesAdvDatenVerwalter : IDesAdvDatenVerwalter
	{
		/// <summary>
		/// Property für das Zugreifen auf die aktuelle DadpListe.
		/// </summary>
		/// <value>Die DADP-Liste.</value>
		public IList<Dadp> DadpListe { get; set; }

		/// <summary>
		/// Service Objekt des DadkService.
		/// </summary>
		private readonly IDadkService _DadkService;

		/// <summary>
		/// Service Objekt des DadpService.
		/// </summary>
		private readonly IDadpService _DadpService;

		/// <summary>
		/// Service Objekt des DesAdvService.
		/// </summary>
		private readonly IDesAdvService _DesAdvService;

		/// <summary>
		/// Service Objekt des ImportVerfallsdatumErmittlers.
		/// </summary>
		private readonly IImportVerfallsdatumErmittler _ImportVerfallsdatumErmittler;

		/// <summary>
		/// Serverparameter.
		/// Private Variable für das Merken der Serverparameter pro Durchlauf.
		/// </summary>
		private ServerParameter _ServerParameter;


		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="DesAdvDatenVerwalter"/> Klasse.
		/// Dies ist der Konstruktor für das Service Objekt-Aufrufen des BackEnd Objektes DesAdv.
		/// Der Konstruktor instanziiert die benötigten Objekte des Services
		/// </summary>
		public DesAdvDatenVerwalter()
			: this(new DadkImplementation(), new DadpImplementation(), new DesAdvImplementation(), new ImportVerfallsdatumErmittler())
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="DesAdvDatenVerwalter"/> Klasse.
		/// Dies ist ein Konstruktor in dem die BackEnd Objekte des DesAdv von außen injiziert werden können.
		/// Das bedeutet, dass der Konstruktor die übergebenen Objektreferenzen einfach übernimmt
		/// </summary>
		/// <param name="dadkService">Das Dadk Objekt des Services.</param>
		/// <param name="dadpService">Das Dadp Objekt des Services.</param>
		/// <param name="desAdvService">Das DesAdv Objekt des Services.</param>
		/// <param name="importVerfallsdatumErmittler">Das importVerfallsdatumErmittler Objekt des Services.</param>
		public DesAdvDatenVerwalter(
			IDadkService dadkService,
			IDadpService dadpService,
			IDesAdvService desAdvService,
			IImportVerfallsdatumErmittler importVerfallsdatumErmittler
		)
		{
			_DadkService = dadkService;
			_DadpService = dadpService;
			_ImportVerfallsdatumErmittler = importVerfallsdatumErmittler;
			_DesAdvService = desAdvService;
		}

		/// <summary>
		/// Aktualisiert den Status des Dadk im Archiv und speichert diesen.
		/// </summary>
		/// <returns>Das Ergebnis des Speicherns.</returns>
		/// <param name="serverParameter">Serverparameter.</param>
		/// <param name="dadk">Dadk-stichwort_dummy-Objekt.</param>
		/// <param name="status">Aktualisierter Status für die DESADV-Datei.</param>
		public FehlerObjekt AkutalisiereDadkStatus(ServerParameter serverParameter, Dadk dadk, byte status)
		{
			// Marks the entity as modified so the save call writes it back; the edit date is
			// refreshed with every status change.
			dadk.Status = ElementStatus.Modified;
			dadk.dadk_status = status;
			dadk.dadk_editdat = Implementationen.DatumsBereitsteller.Jetzt();
			return _DadkService.Speichere(serverParameter, dadk);
		}

		/// <summary>
		/// Holt Positionsliste.
		/// </summary>
		/// <returns>Ein Fehlerobjekt.</returns>
		/// <param name="serverParameter">Serverparameter.</param>
		/// <param name="dadk">Dadk-stichwort_dummy-Objekt.</param>
		public FehlerObjekt HolePositionsListe(ServerParameter serverParameter, Dadk dadk)
		{
			// Stored per call because the private helpers and the expiry check read the server
			// parameters from this field, so it must be set before the positions are fetched.
			_ServerParameter = serverParameter;
			DadpListe = _HolePositionenFuerDadk(dadk);
			// The expiry check needs DadpListe already loaded, since the latest delivery date is
			// taken from the positions as well as the header.
			_PruefeAufVerfallsdatumUndSetzeStatus(dadk);
			// An expired advice returns an empty error object at once: no position check, no
			// status reset and no duplicate check follow.
			if (dadk.dadk_status == (byte)DesAdvAbgleichStatus.Verfallen)
			{
				return new FehlerObjekt();
			}

			var ergebnis = _PruefePositionen(dadk, DadpListe);

			// With no positions there is nothing to reset or compare, so the error is returned
			// before the list is touched.
			if (ergebnis.HatFehler())
				return ergebnis;

			// Positions are reset before the duplicate check; the check itself does not depend on
			// the status.
			_SetzeStatusZurueck(DadpListe);

			ergebnis.AddRange(_PruefeAufDoppelteEans(dadk, DadpListe));
			return ergebnis;

		}

		private FehlerObjekt _PruefePositionen(Dadk dadk, IEnumerable<GlobaleDefinitionen.Dadp> liste)
		{
			if (liste == null || !liste.Any())
				return new FehlerObjekt($"Auftrag Key: {dadk.dadk_key_dadk} hat keine Positionen.", null, 0);
			return new FehlerObjekt();
		}

		private FehlerObjekt _PruefeAufDoppelteEans(Dadk dadk, IList<Dadp> liste)
		{
			var fehlerObjekt = new FehlerObjekt();
			var listeMitDoppeltenEansAuftretenderPositionen = _ErstelleListeMitDoppeltenEans(liste);
			if (listeMitDoppeltenEansAuftretenderPositionen.Any())
			{
				fehlerObjekt.AddRange(_ErstelleFehlerFuerPositionMitDoppeltenEans(dadk, listeMitDoppeltenEansAuftretenderPositionen));
			}

			return fehlerObjekt;
		}

		private void _SetzeStatusZurueck(IList<GlobaleDefinitionen.Dadp> liste)
		{
			// When every position is already unprocessed there is nothing to reset.
			if (liste.All(o => o.dadp_status == (byte)DesAdvAbgleichStatus.Unbearbeitet))
				return;
			_SetzeDenDadpStatusInDerListeZurueck(liste);
		}


		private IList<GlobaleDefinitionen.Dadp> _HolePositionenFuerDadk(Dadk dadk)
		{
			return _DadpService.HoleAlleFuerFilterMitArtikeldaten(_ServerParameter, _ErstelleFilterFuerDadp(dadk.dadk_key_dadk));
		}

		private List<Filterkriterium> _ErstelleFilterFuerDadp(int dadkKeyDadk)
		{
			var filterdadkKeyDadk = _ErstelleFilterkriteriumFuer(Operator.Gleich, nameof(Dadp.dadp_key_dadk), dadkKeyDadk);
			return new List<Filterkriterium> { filterdadkKeyDadk };
		}

		private Filterkriterium _ErstelleFilterkriteriumFuer(string op, string feldname, object wert)
		{
			return new Filterkriterium
			{
				Filtertyp = Filtertyp.und,
				Operator = op,
				Tabellenfeld = feldname,
				Wert = wert
			};
		}

		private IList<Dadp> _ErstelleListeMitDoppeltenEans(IList<Dadp> liste)
		{
			// Groups by dadp_ean; each position whose EAN occurs more than once is kept.
			// Counting is quadratic in the list length.
			return liste.Where(x => liste.Count(y => y.dadp_ean == x.dadp_ean) > 1)
				.Distinct()
				.ToList();
		}

		private void _SetzeDenDadpStatusInDerListeZurueck(IList<Dadp> liste)
		{
			// Only statuses below 6 are reset, so higher statuses survive the reset. ToList takes
			// a snapshot before the loop writes the status.
			foreach (var dadp in liste.Where(x => x.dadp_status != (byte)DesAdvAbgleichStatus.Unbearbeitet && x.dadp_status < 6).ToList())
			{
				dadp.dadp_status = (byte)DesAdvAbgleichStatus.Unbearbeitet;
			}
		}

		private FehlerObjekt _ErstelleFehlerFuerPositionMitDoppeltenEans(Dadk dadk, IEnumerable<Dadp> listeDoppelteEan)
		{
			var fehlerObjekt = new FehlerObjekt();
			foreach (var dadp in listeDoppelteEan)
			{
				fehlerObjekt.AddRange(_FuegeFehlerZuDerFehlerlisteHinzu(dadk, dadp));
			}

			return fehlerObjekt;
		}

		private FehlerObjekt _FuegeFehlerZuDerFehlerlisteHinzu(Dadk dadk, Dadp dadp)
		{
			var fehlerObjekt = new FehlerObjekt();
			fehlerObjekt.Add(_ErzeugeLogNachricht($"Die EAN {dadp.dadp_ean} kann nicht eindeutig zugewiesen werden.\r\n", dadk));
			return fehlerObjekt;
		}

		private string _ErzeugeLogNachricht(string nachricht, Dadk dadk)
		{
			// A null supplier GLN or order number prints as "[leer]" so the message stays
			// readable.
			return $"{nachricht} GLN Lieferant={dadk.dadk_gln_lieferant ?? "[leer]"}, " +
				$"Auftragsnummer Lieferant={dadk.dadk_auftragsnummer_lieferant ?? "[leer]"}, " +
				$"Key={dadk.dadk_key_dadk}\r\n";
		}


		/// <summary>
		/// Aktualisiert den Status der Dadp im Archiv.
		/// </summary>
		/// <param name="serverParameter">Serverparameter.</param>
		/// <param name="buchungstatusFehlerhaftListe">Buchungstatus fehlerhaft liste.</param>
		/// <param name="status">Status.</param>
		/// <returns>Ein Fehlerobjekt.</returns>
		public FehlerObjekt AktualisiereDadpStatus(
			ServerParameter serverParameter,
			IList<Dadp> buchungstatusFehlerhaftListe,
			DesAdvAbgleichStatus status)
		{
			var ergebnis = new FehlerObjekt();
			foreach (var item in buchungstatusFehlerhaftListe)
			{
				ergebnis.AddRange(_SetzeUndSpeichereStatus(serverParameter, status, item));
			}

			return ergebnis;
		}

		private FehlerObjekt _SetzeUndSpeichereStatus(ServerParameter serverParameter, DesAdvAbgleichStatus status, Dadp dadp)
		{
			// A status already set on a position is kept; only unprocessed positions take the
			// passed status, but every position is still saved.
			if (_KeinStatusGesetzt(dadp))
			{
				dadp.dadp_status = (byte)status;
			}

			return _DadpService.SetzeStatus(serverParameter, dadp);
		}

		private bool _KeinStatusGesetzt(Dadp dadp)
		{
			return dadp.dadp_status == (byte)DesAdvAbgleichStatus.Unbearbeitet;
		}
		/// <summary>
		/// Erstellt die Liste offener DESADV.
		/// </summary>
		/// <param name="serverParameter">Serverparameter.</param>
		/// <returns>Dadk-Liste.</returns>
		public IList<Dadk> ErstelleListeOffenerDesAdv(ServerParameter serverParameter)
		{
			return _DadkService.ErmittleAlleOffenenDadk(serverParameter);
		}

		/// <summary>
		/// Speichert das DesAdv-Dokument in der Datenbank.
		/// </summary>
		/// <returns>Die Serverantwort.</returns>
		/// <param name="serverParameter">Serverparameter.</param>
		/// <param name="desadv">Desadv-Objekt.</param>
		public FehlerObjekt Speichere(ServerParameter serverParameter, DespatchAdvice desadv)
		{
			return _DesAdvService.Speichere(serverParameter, desadv);
		}

		public void ErmittleVerfallsdatum(ServerParameter serverParameter)
		{
			_ImportVerfallsdatumErmittler.ErmittleVerfallsdatum(serverParameter);
		}

		private void _PruefeAufVerfallsdatumUndSetzeStatus(Dadk dadk)
		{
			var lieferdatum = _ErmittleMaxLiefertermin(dadk, DadpListe);
			// Expired when the latest delivery date lies strictly before the expiry date;
			// ErmittleVerfallsdatum must have run first, or Verfallsdatum is still
			// DateTime.MinValue and nothing ever expires.
			if (lieferdatum.CompareTo(_ImportVerfallsdatumErmittler.Verfallsdatum) < 0)
			{
				AkutalisiereDadkStatus(_ServerParameter, dadk, (byte)DesAdvAbgleichStatus.Verfallen);
			}
		}

		private DateTime _ErmittleMaxLiefertermin(Dadk dadk, IList<GlobaleDefinitionen.Dadp> dadpListe)
		{
			// Takes the latest follow-up delivery date of the positions; a missing date counts as
			// MinValue, as does an empty or null list.
			var datum = dadpListe == null || !dadpListe.Any() ? DateTime.MinValue : dadpListe.Max(p => p.dadp_nachlieferdatum ?? DateTime.MinValue);
			if (dadk.dadk_lieferdatum != null)
			{
				// The header delivery date wins when it is later than every position date.
				datum = datum.CompareTo(dadk.dadk_lieferdatum) >= 0 ? datum : dadk.dadk_lieferdatum.Value;
			}

			// aktuellesDatum
			if (DateTime.Compare(datum, DateTime.MinValue) == 0)
			{
				datum = DatumsBereitsteller.Jetzt().Date;
				dadk.dadk_lieferdatum = datum;
			}

			return datum.Date;

		}



	}
}
