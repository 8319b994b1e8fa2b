/*
 * Finds all change records in a booking list, groups them by a seven-part key and hands each group
 * with more than one record to the updater. The updater then removes merged entries from that same
 * list. The change records are copied into a separate list before grouping, so removals made by
 * the updater do not alter which groups are formed. The caller's list is changed in place.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
	public class BuchungDispoAenderungGruppierer : IBuchungDispoAenderungGruppierer
	{
		private readonly IBuchungDispoAenderungAktualisierer _BuchungDispoAenderungAktualisierer;

		private IList<IBuchung> _Buchungen;
		private IList<BuchungDispoAenderung> _DispoAenderungsBuchungen;

		public BuchungDispoAenderungGruppierer()
			: this(new BuchungDispoAenderungAktualisierer())
		{
		}

		public BuchungDispoAenderungGruppierer(IBuchungDispoAenderungAktualisierer buchungDispoAenderungAktualisierer)
		{
			_BuchungDispoAenderungAktualisierer = buchungDispoAenderungAktualisierer;
		}

		/// <summary>
		/// Gruppiert Buchungen mit Aenderungen.
		/// </summary>
		public void Gruppiere(IList<IBuchung> buchungen)
		{
			if (_SindDieBuchungenNichtGueltig(buchungen))
				return;

			_Initialisiere(buchungen);
			_Gruppiere();
		}

		private bool _SindDieBuchungenNichtGueltig(IList<IBuchung> buchungen)
		{
			// Null lists, empty lists and lists without change records are left as they are.
			return buchungen is null ||
		           !buchungen.Any() ||
		           !buchungen.OfType<BuchungDispoAenderung>().Any();
		}

		private void _Initialisiere(IList<IBuchung> buchungen)
		{
			_Buchungen = buchungen;
			// Snapshot taken once, before any removal by the updater.
			_DispoAenderungsBuchungen = _ErstelleEineListeDerBuchungDispoAenderung();
		}

		private void _Gruppiere()
		{
			var schluessels = _ErstelleBuchungDispoAenderungSchluesseln();
			schluessels.ForEach(_GruppiereFuer);
		}

		private List<BuchungDispoAenderungSchluessel> _ErstelleBuchungDispoAenderungSchluesseln()
		{
			// Distinct uses the key's value equality. Without it, every key object would count as
			// distinct and each record would form its own group.
			return _DispoAenderungsBuchungen.Select(x => new BuchungDispoAenderungSchluessel
			{
				Bestellnummer = x.Bestellnummer,
				LfdNr = x.LfdNr,
				KeyFili = x.KeyFili,
				KeyOrdk = x.KeyOrdk,
				KeyAgru = x.KeyAgru,
				KeyAaus = x.KeyAaus,
				PosRef = x.PosRef,
			}).Distinct().ToList();
		}

		private void _GruppiereFuer(BuchungDispoAenderungSchluessel schluessel)
		{
			var buchungenMitGleichenSchluesseln = _ErmittleDispoAenderungsBuchungenMitGleichenSchluessel(schluessel); 
			// Each key is built from this list, so the count is at least 1. A single record with
			// its key is kept unchanged.
			if (buchungenMitGleichenSchluesseln.Count() == 1)
				return;

			_GruppiereBuchung(buchungenMitGleichenSchluesseln);
		}

		private void _GruppiereBuchung(IList<BuchungDispoAenderung> buchungenMitGleichenSchluesseln)
		{
			_BuchungDispoAenderungAktualisierer.Aktualisiere(_Buchungen, buchungenMitGleichenSchluesseln);
		}

		private IList<BuchungDispoAenderung> _ErmittleDispoAenderungsBuchungenMitGleichenSchluessel(
			BuchungDispoAenderungSchluessel schluessel)
		{
			// Compares the same seven fields as the key's Equals, so each distinct key finds
			// exactly the records it was built from.
			return _DispoAenderungsBuchungen.Where
				(vergleichBuchung =>
					vergleichBuchung.Bestellnummer == schluessel.Bestellnummer &&
					vergleichBuchung.LfdNr == schluessel.LfdNr &&
					vergleichBuchung.KeyAgru == schluessel.KeyAgru &&
					vergleichBuchung.KeyAaus == schluessel.KeyAaus &&
					vergleichBuchung.PosRef == schluessel.PosRef &&
					vergleichBuchung.KeyFili == schluessel.KeyFili &&
					vergleichBuchung.KeyOrdk == schluessel.KeyOrdk
				).ToList();
		}

		private IList<BuchungDispoAenderung> _ErstelleEineListeDerBuchungDispoAenderung()
		{
			return _Buchungen.OfType<BuchungDispoAenderung>().ToList();
		}
	}
}
