/*
 * Copies exactly one catalogue entry into an article. The entry's Id, cut to 50 characters, goes
 * into aaus_katalognr, and its description goes into attr_katalog_bez. An attribute record is
 * created first if the article has none. All the writing happens inside
 * _PruefeDatenVordemUmsetzen, directly after the checks, so any failed check stops the method
 * before the article is touched.
 */
using System;

using GlobaleDefinitionen;

namespace Implementationen.EDI
{
	public class UmsetzerKatalogNr : UmsetzerBasis<Artikel>
	{
		private Artikel _Artikel;

		public override void In(Artikel artikel)
		{
			_UebernehmeArtikel(artikel);
			_PruefeDatenVordemUmsetzen();
		}

		private void _PruefeDatenVordemUmsetzen()
		{
			_PruefeArtikel();
			_PruefeEigenschaft();
			_EintrageKatalogNrInArtikel();
			_ErstelleUndSpeichereAttribut();
		}

		private void _ErstelleUndSpeichereAttribut()
		{
			_ErstelleArtikelattribut();
			_SetzeAttributteInArtikel();
		}

		private void _SetzeAttributteInArtikel()
		{
			_Artikel.Attribute.attr_katalog_bez = _Eigenschaften[0].Bezeichnung;
		}

		private void _ErstelleArtikelattribut()
		{
			// An existing attribute record is kept; only a missing one is created, with attr_oss
			// set to true.
			if (_Artikel.Attribute == null)
				_Artikel.Attribute = new Attr
				{
					attr_oss = true
				};
		}

		private void _EintrageKatalogNrInArtikel()
		{
			_Artikel.Ausfuehrung.aaus_katalognr = _BegrenzeDieKatalogNrAufMaximal50Stellen(_Eigenschaften[0].Id);
		}

		private static string _BegrenzeDieKatalogNrAufMaximal50Stellen(string katlogNr)
		{
			string tmp = katlogNr;

			// Example: a 60-character number keeps its first 50 characters; shorter values are
			// returned unchanged.
			if (!string.IsNullOrEmpty(tmp) && tmp.Length > 50)
			{
				tmp = tmp.Substring(0, 50);
			}
			return tmp;
		}

		private void _PruefeEigenschaft()
		{
			// The list must hold exactly one non-null entry with a non-empty Id; anything else
			// throws.
			if (_Eigenschaften.Count == 0 || _Eigenschaften[0] == null)
				throw new ArgumentNullException("Eigenschaft nicht gefunden");
			if (_Eigenschaften.Count > 1)
				throw new ArgumentOutOfRangeException("Es wird nur eine Eigenschaft erwartet");
			if (string.IsNullOrEmpty(_Eigenschaften[0].Id))
				throw new ArgumentNullException("Eigenschaft-Id nicht gefunden");
		}

		private void _PruefeArtikel()
		{
			if (_Artikel == null)
				throw new ArgumentNullException("Artikel");
		}

		private void _UebernehmeArtikel(Artikel artikel)
		{
			_Artikel = artikel;
		}
	}
}
