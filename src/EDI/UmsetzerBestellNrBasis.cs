/*
 * Writes a manufacturer or supplier order number from the inherited entry list into an article. In
 * stores the article and validates it, then runs the subclass steps in a fixed order.
 * _ErmittleBestellNr fills the shared _BestellNr, which _TrageBestellNrInArtikelEin then reads.
 * After that an attribute record is created if the article has none, so _SetzeAttributteInArtikel
 * can write into it. A null article, an empty list or an unsupported entry kind throws, while a
 * false result from the subclass check quietly skips the conversion.
 */
using System;
using System.IO;

using GlobaleDefinitionen;

namespace Implementationen.EDI
{
	public abstract class UmsetzerBestellNrBasis : UmsetzerBasis<Artikel>
	{
		protected Artikel _Artikel;
		protected string _BestellNr;
		protected string _FarbId;

		protected abstract void _SetzeAttributteInArtikel();
		protected abstract void _TrageBestellNrInArtikelEin();
		protected abstract void _ErmittleBestellNr();
		protected abstract bool _PruefeBestellnummer();

		public override void In(Artikel artikel)
		{
			_UebernehmeArtikel(artikel);

			// When the subclass check returns false, nothing is written and the article is left
			// unchanged.
			if(!_PruefeDatenVorDemUmsetzen())
				return;

			_ErmittleBestellNr();
			_TrageBestellNrInArtikelEin();
			_TrageBestellNrInAttrTabelleEin();
		}

		private void _TrageBestellNrInAttrTabelleEin()
		{
			_ErstelleArtikelattribut();
			_SetzeAttributteInArtikel();
		}

		private void _ErstelleArtikelattribut()
		{
			// An existing attribute record is kept as it is; only a missing one is created, marked
			// with attr_oss set to true.
			if (_Artikel.Attribute == null)
				_Artikel.Attribute = new Attr
				{
					attr_oss = true
				};
		}

		protected virtual void _ErstelleBestellNr(Umsetzungseigenschaft eigenschaft)
		{
			// Example: Bezeichnung "AB 12 " and Id "05" with the supplier flag set give "AB 12
			// 05". In every other case Bezeichnung is used as it is, without trimming.
			if (_KannDieFarbIdHinterDieBestNrEingefügtWerden(eigenschaft))
				_BestellNr = eigenschaft.Bezeichnung.Trim() + " " + eigenschaft.Id;
			else
				_BestellNr = eigenschaft.Bezeichnung;
		}

		private static bool _KannDieFarbIdHinterDieBestNrEingefügtWerden(Umsetzungseigenschaft eigenschaft)
		{
			return eigenschaft.Lieferanteneinstellungen.lein_farbid_lief_hinter_bestnr && eigenschaft.Bezeichnung != null && eigenschaft.Id != null;
		}

		private bool _PruefeDatenVorDemUmsetzen()
		{
			_PruefeArtikel();
			_PruefeEigenschaften();
			return _PruefeBestellnummer();
		}

		private void _PruefeEigenschaften()
		{
			if (_Eigenschaften.Count == 0 || _Eigenschaften[0] == null)
				throw new ArgumentNullException();

			foreach (var eigenschaft in _Eigenschaften)
			{
				_PruefEigenschaft(eigenschaft);
			}
		}

		private void _PruefEigenschaft(Umsetzungseigenschaft eigenschaft)
		{
			// Every entry must be a manufacturer or a supplier order number, so a list that also
			// holds any other kind of entry is rejected.
			if (eigenschaft.Eigenschaft != Artikeleigenschaft.HerstellerBestellnummer && eigenschaft.Eigenschaft != Artikeleigenschaft.LieferantBestellnummer)
				throw new InvalidDataException(string.Format("Die Eigenschaft {0} wird vom UmsetzerBestellNr nicht unterstützt.", eigenschaft.Eigenschaft));
		}

		private void _PruefeArtikel()
		{
			if (_Artikel == null)
				throw new ArgumentNullException();
		}

		private void _UebernehmeArtikel(Artikel artikel)
		{
			_Artikel = artikel;
		}
	}
}
