/*
 * Merges one group of change records that share a key by deleting entries from the full booking
 * list. A record whose delivery date lies below DatumsHelper.MinDateTime counts as a price change,
 * and one above it as a date change. If a price record exists, a date record's delivery date is
 * copied into it and the date record is removed; otherwise one date record is removed. The list
 * passed in is changed in place.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
	public class BuchungDispoAenderungAktualisierer : IBuchungDispoAenderungAktualisierer
	{
		private IList<IBuchung> _Buchungen;
		private IList<BuchungDispoAenderung> _DispoAenderungBuchungen;
		private BuchungDispoAenderung _BuchungFuerPreisAenderung;
		private BuchungDispoAenderung _BuchungFuerLieferterminAenderung;

		public void Aktualisiere(IList<IBuchung> buchungen, IList<BuchungDispoAenderung> dispoAenderungBuchungen)
		{
			if (_SindDieBuchungenNichtGueltig(buchungen, dispoAenderungBuchungen))
				return;

			_Initialisiere(buchungen, dispoAenderungBuchungen);
			_Aktualisiere();
		}

		private bool _SindDieBuchungenNichtGueltig(IList<IBuchung> buchungen, IList<BuchungDispoAenderung> dispoAenderungBuchungen)
		{
			// With fewer than two records there is nothing to merge.
			return buchungen is null || buchungen.Count == 0 || dispoAenderungBuchungen is null || dispoAenderungBuchungen.Count < 2;
		}

		private void _Initialisiere(IList<IBuchung> buchungen, IList<BuchungDispoAenderung> dispoAenderungBuchungen)
		{
			_Buchungen = buchungen;
			_DispoAenderungBuchungen = dispoAenderungBuchungen;
		}

		private void _Aktualisiere()
		{
			_BuchungFuerPreisAenderung = _ErmittleBuchungFuerPreisAenderung();
			_BuchungFuerLieferterminAenderung = _ErmittleBuchungFuerLieferterminAenderung();

			// When a group holds both kinds, the price record survives and carries the delivery
			// date.
			if (_BuchungFuerPreisAenderung != null)
			{
				_GruppiereNachPreisAenderung();
			}
			else if(_BuchungFuerLieferterminAenderung != null)
			{
				_EntferneLieferterminAenderung();
			}
		}

		private BuchungDispoAenderung _ErmittleBuchungFuerPreisAenderung()
		{
			// A date equal to DatumsHelper.MinDateTime matches neither search, so such a record is
			// never chosen.
			return _DispoAenderungBuchungen.FirstOrDefault(x => x.Liefertermin < DatumsHelper.MinDateTime);
		}

		private BuchungDispoAenderung _ErmittleBuchungFuerLieferterminAenderung()
		{
			return _DispoAenderungBuchungen.FirstOrDefault(x => x.Liefertermin > DatumsHelper.MinDateTime);
		}

		private void _GruppiereNachPreisAenderung()
		{
			if (_BuchungFuerLieferterminAenderung != null)
			{
				_BuchungFuerPreisAenderung.Liefertermin = _BuchungFuerLieferterminAenderung.Liefertermin;
				// Remove deletes only the first matching entry, so any further date records in the
				// group stay in the list.
				_Buchungen.Remove(_BuchungFuerLieferterminAenderung);
			}
			else
			{
				// With no date record, the first price record is removed and the rest of the group
				// remains.
				_Buchungen.Remove(_BuchungFuerPreisAenderung);
			}
		}

		private void _EntferneLieferterminAenderung()
		{
			_Buchungen.Remove(_BuchungFuerLieferterminAenderung);
		}
	}

}
