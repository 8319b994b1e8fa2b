/*
 * Runs one update of assortment codes. It picks a start time, fetches the changed entries through
 * ISortimentskennzeichenListeErmittler, and passes a non-empty list to
 * IArtikelSortimentkennzeichenAktualisierer. Every outcome, including exceptions, is returned as a
 * FehlerObjekt rather than thrown. When nothing goes wrong, the FehlerObjekt built with no
 * arguments is returned.
 */
using System;
using System.Linq;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen.EDI.SortimentkennzeichenAktualisieren;

namespace Implementationen.EDI
{
	public class SortimentkennzeichenAktualisierer : ISortimentkennzeichenAktualisierer
	{
		private readonly ISortimentskennzeichenListeErmittler _SortimentskennzeichenListeErmittler;

		private readonly IArtikelSortimentkennzeichenAktualisierer _ArtikelSortimentkennzeichenAktualisierer;

		public SortimentkennzeichenAktualisierer()
			: this(new SortimentskennzeichenListeErmittler(), new ArtikelSortimentkennzeichenAktualisierer())
		{
		}

		public SortimentkennzeichenAktualisierer(ISortimentskennzeichenListeErmittler sortimentskennzeichenListeErmittler,
			IArtikelSortimentkennzeichenAktualisierer artikelSortimentkennzeichenAktualisierer)
		{
			_SortimentskennzeichenListeErmittler = sortimentskennzeichenListeErmittler;
			_ArtikelSortimentkennzeichenAktualisierer = artikelSortimentkennzeichenAktualisierer;
		}

		public FehlerObjekt AktualisiereSontimentkennzeichen(ServerParameter serverParameter, DateTime? letzteAusfuehrung)
		{
			var fehlerObjekt = new FehlerObjekt();
			// Without a previous run, the fetch starts two months before
			// DatumsBereitsteller.Jetzt(); AddMonths keeps the day of the month where possible and
			// clamps it otherwise, so the 31st falls back to the last day of a shorter month.
			var letzterAbruf = Implementationen.DatumsBereitsteller.Jetzt().AddMonths(-2);
			if (letzteAusfuehrung != null)
			{
				letzterAbruf = letzteAusfuehrung.Value;
			}
			Ergebnis<System.Collections.Generic.IList<StkzEan>> result;
			try
			{
				result = _SortimentskennzeichenListeErmittler.HoleSortimentskennzeichenListe(serverParameter, letzterAbruf);
				if (result == null || !result.Erfolgreich())
				{
					// A null result and an unsuccessful result both end up here; the result's own
					// Fehler is preferred, and the generic resource text is used only when none is
					// available.
					fehlerObjekt = result?.Fehler ?? new FehlerObjekt(StaticsResourcen.Resourcen["Undefinierter_Fehler_aufgetreten"]);
				}
				// A successful result whose Inhalt is null matches neither branch and leaves the
				// initial empty FehlerObjekt in place.
				if (result != null && result.Erfolgreich() && result.Inhalt != null)
				{
					// An empty list is not passed on; it is reported as a FehlerObjekt with the
					// resource text for EsWurdenKeineArtikelGefunden.
					if (!result.Inhalt.Any())
					{
						fehlerObjekt = new FehlerObjekt(StaticsResourcen.Resourcen["EsWurdenKeineArtikelGefunden"]);
					}
					else
					{
						fehlerObjekt = _ArtikelSortimentkennzeichenAktualisierer.AktualisiereAlleArtikelnSortimentkennzeichen(serverParameter, result.Inhalt);
					}
				}
			}
			catch (Exception ex)
			{
				fehlerObjekt = new FehlerObjekt(ex.Message);
			}
			// A null returned by the article updater is replaced so that callers always receive an
			// object.
			return fehlerObjekt ?? new FehlerObjekt();
		}
	}
}
