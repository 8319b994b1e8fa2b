/*
 * Rewrites the supplier and manufacturer short names on selection articles in place, for display
 * in the web catalog. ErsetzeGlnDurchKurzbezeichnung gathers the distinct supplier and
 * manufacturer GLNs and loads the matching Lief records with one ILiefService call. For each
 * article it then takes the first record whose lief_ilnummer or adre_gln equals the GLN. A record
 * with a non-empty lief_kurz supplies the short name; otherwise the article's own short name is
 * combined with the GLN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI.WebKatalog
{
	/// <summary>
	/// Zum entfernen der Gln-Nummern in der Kurzbezeichnung des Lieferanten und Herstellers im Webkatalog.
	/// </summary>
	public class HerstellerUndLieferantenBearbeiter : IHerstellerUndLieferantenBearbeiter
	{
		private readonly ILiefService _LiefService;

		public HerstellerUndLieferantenBearbeiter() : this(new LiefImplementation()) { }

		public HerstellerUndLieferantenBearbeiter(ILiefService liefService)
		{
			_LiefService = liefService;
		}

		public void ErsetzeGlnDurchKurzbezeichnung(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe)
		{
			// An empty list returns before any lookup, so the service is not asked for an empty
			// GLN list.
			if (!auswahlArtikelListe.Any())
			{
				return;
			}

			string[] lieferantenUndHerstellerGlns = _HoleLieferantenUndHerstellerGlns(auswahlArtikelListe);

			IList<Lief> lieferantenUndHersteller = _LiefService.HoleFuerIlnListe(parameter, lieferantenUndHerstellerGlns);

			foreach (AuswahlArtikel auswahlArtikel in auswahlArtikelListe)
			{
				_HoleKurzbezeichnungFuerDenLieferanten(auswahlArtikel, lieferantenUndHersteller);
				_HoleKurzbezeichnugFuerDenHersteller(auswahlArtikel, lieferantenUndHersteller);
			}
		}

		private void _HoleKurzbezeichnungFuerDenLieferanten(AuswahlArtikel auswahlArtikel, IEnumerable<Lief> lieferantenUndHersteller)
		{
			// FirstOrDefault gives null when no record matches, and _GibtEsKurzbezeichnung then
			// sends the article down the fallback path.
			Lief lief = lieferantenUndHersteller.FirstOrDefault(_HoleLieferantenGlnAusLief(auswahlArtikel));
			auswahlArtikel.LieferantenKurzBez = _GibtEsKurzbezeichnung(lief)
				? lief.lief_kurz
				: _ErmittleKurzBezeichnung(auswahlArtikel.LieferantenKurzBez, auswahlArtikel.LieferantenGln);
		}

		private void _HoleKurzbezeichnugFuerDenHersteller(AuswahlArtikel auswahlArtikel, IEnumerable<Lief> lieferantenUndHersteller)
		{
			Lief lief = lieferantenUndHersteller.FirstOrDefault(_HoleHerstellerGlnAusLief(auswahlArtikel));
			auswahlArtikel.HerstellerKurzBez = _GibtEsKurzbezeichnung(lief)
				? lief.lief_kurz
				: _ErmittleKurzBezeichnung(auswahlArtikel.HerstellerKurzBez, auswahlArtikel.HerstellerGln);
		}

		private string _ErmittleKurzBezeichnung(string kurzBez, string gln)
		{
			// For example, kurzBez "ABC" with gln "123" gives "ABC", a newline and "123"; a
			// kurzBez that is null, empty or already "123" gives just "123".
			return string.IsNullOrEmpty(kurzBez) || kurzBez == gln
				? gln
				: $"{kurzBez}{Environment.NewLine}{gln}";
		}

		private static bool _GibtEsKurzbezeichnung(Lief lief)
		{
			return lief != null && !string.IsNullOrEmpty(lief.lief_kurz);
		}

		private static Func<Lief, bool> _HoleLieferantenGlnAusLief(AuswahlArtikel auswahlArtikel)
		{
			// An article with a null or empty GLN matches no record, so it always falls back to
			// _ErmittleKurzBezeichnung.
			return x => auswahlArtikel.LieferantenGln != null
					&& !string.IsNullOrEmpty(auswahlArtikel.LieferantenGln)
					&& (x.lief_ilnummer == auswahlArtikel.LieferantenGln || x.adre_gln == auswahlArtikel.LieferantenGln);
		}

		private static Func<Lief, bool> _HoleHerstellerGlnAusLief(AuswahlArtikel auswahlArtikel)
		{
			return x => auswahlArtikel.HerstellerGln != null
					&& !string.IsNullOrEmpty(auswahlArtikel.HerstellerGln)
					&& (x.lief_ilnummer == auswahlArtikel.HerstellerGln || x.adre_gln == auswahlArtikel.HerstellerGln);
		}

		private string[] _HoleLieferantenUndHerstellerGlns(IList<AuswahlArtikel> result)
		{
			var lieferantenGlns = result.Select(x => x.LieferantenGln).Distinct();
			var herstellerGlns = result.Select(x => x.HerstellerGln).Distinct();
			// Union keeps each GLN once across both lists; for example, suppliers {A, B} and
			// manufacturers {B, C} give {A, B, C}, and a null GLN stays in as a single entry.
			return lieferantenGlns.Union(herstellerGlns).ToArray();
		}

		protected List<Filterkriterium> _FilterkriterienFuer(Filtertyp filtertyp, string @operator, Expression<Func<Lief, object>> tabellenFeld, object wert)
		{
			return new List<Filterkriterium>()
			{
				new Filterkriterium()
				{
					Filtertyp = filtertyp,
					Operator = @operator,
					Tabellenfeld = tabellenFeld.GetMemberInfo().Name,
					Wert = wert
				}
			};
		}
	}
}
