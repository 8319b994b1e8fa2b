using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.WebKatalog
{
	/// <summary>
	/// Completes web supplier search results with short name and supplier number from local
	/// supplier records.
	/// </summary>
	public class LieferantenSucheListenAbgleicher : ILieferantenSucheListenAbgleicher
	{
		private readonly ILiefService _LiefService;
		private List<WsLieferantenAuswahl> _LieferantenSucheListe;

		public LieferantenSucheListenAbgleicher() : this(new LiefImplementation()) { }

		public LieferantenSucheListenAbgleicher(ILiefService liefService)
		{
			_LiefService = liefService;
		}

		public List<WsLieferantenAuswahl> GleicheLieferantenListeAb(ServerParameter serverParameter, List<WsLieferantenAuswahl> lieferantenSucheListe)
		{
			_LieferantenSucheListe = lieferantenSucheListe;
			IList<Lief> liefErgebnisListe = _SucheNachGlnsInLief(serverParameter);
			if (liefErgebnisListe != null)
			{
				_ErgaenzeLieferantenSucheListe(liefErgebnisListe);
			}
			return _LieferantenSucheListe;
		}

		/// <summary>
		/// Sucht nach GLNs aus der _LieferantenSucheListe in der Lief,
		/// welche aber nicht als Adresse hinterlegt ist.
		/// Die ILN aus Lief ist aber identisch zur GLN aus der Adresse.
		/// Dadurch sind die Lieferanten in der _LieferantenSucheListe
		/// nicht immer ILNs. Dies hatte zur Folge das im Ausgabe Webkatalog
		/// diese nicht richtig zugeordnet werden konnten.
		/// </summary>
		private IList<Lief> _SucheNachGlnsInLief(ServerParameter serverParameter)
		{
			return _LiefService.HoleAlleFuerFilter(serverParameter, _ErstelleFilterFuerLiefSuche());
		}

		/// <summary>
		/// Übernehmen der Daten aus der Liefersuche
		/// in die Lieferantensuchliste.
		/// </summary>
		private void _ErgaenzeLieferantenSucheListe(IList<Lief> liefErgebnisListe)
		{
			foreach (Lief lief in liefErgebnisListe)
			{
				_UebernehmeWerteInLieferantenSucheListe(lief);
			}
		}

		private void _UebernehmeWerteInLieferantenSucheListe(Lief lief)
		{
			// Matches only on the location number; the first search entry with that GLN receives
			// the values.
			WsLieferantenAuswahl lieferanten = _LieferantenSucheListe.FirstOrDefault(x => x.Gln == lief.lief_ilnummer);
			if (lieferanten != null)
			{
				_UebernehmeWerte(lieferanten, lief);
			}
		}

		private static void _UebernehmeWerte(WsLieferantenAuswahl lieferant, Lief lief)
		{
			lieferant.LiefKurz = lief.lief_kurz;
			lieferant.LiefLief = lief.lief_lief;
		}

		private List<Filterkriterium> _ErstelleFilterFuerLiefSuche()
		{
			// One OR criterion per search entry; an empty search list gives an empty filter.
			return _LieferantenSucheListe.Select(lieferant =>
			{
				return new Filterkriterium
				{
					Filtertyp = Filtertyp.Oder,
					Operator = Operator.Gleich,
					Tabellenfeld = nameof(Lief.lief_ilnummer),
					Wert = lieferant.Gln
				};
			}).ToList();
		}
	}
}
