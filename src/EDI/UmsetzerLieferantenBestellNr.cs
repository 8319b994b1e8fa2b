/*
 * Supplier variant of the order number conversion: it builds the order number from the first
 * supplier entry and copies that entry's description into attr_lief_artnr and aaus_ordernr.
 * aaus_lianr is written only when no manufacturer entry with a description exists in the same
 * list, so a manufacturer number takes precedence over the supplier number.
 */
using System.Linq;

using GlobaleDefinitionen;

namespace Implementationen.EDI
{
	public class UmsetzerLieferantenBestellNr : UmsetzerBestellNrBasis
	{
		protected override void _TrageBestellNrInArtikelEin()
		{
			// When a manufacturer number is present in the same list, this converter leaves
			// aaus_lianr untouched.
			if (!_IstHerstellerBestellNrVorhanden())
				_Artikel.Ausfuehrung.aaus_lianr = _BestellNr;
		}

		protected override void _SetzeAttributteInArtikel()
		{
			Umsetzungseigenschaft lieferantenBestellNrEigenschaft = _ErmittleLieferantenBestellNrEigenschaft();

			_Artikel.Attribute.attr_lief_artnr = lieferantenBestellNrEigenschaft.Bezeichnung;
			_Artikel.Ausfuehrung.aaus_ordernr = lieferantenBestellNrEigenschaft.Bezeichnung;
		}

		protected override void _ErmittleBestellNr()
		{
			Umsetzungseigenschaft lieferantenBestellNrEigenschaft = _ErmittleLieferantenBestellNrEigenschaft();

			base._ErstelleBestellNr(lieferantenBestellNrEigenschaft);
		}

		private bool _IstHerstellerBestellNrVorhanden()
		{
			// Uses the same test as the manufacturer converter's check, so the two converters
			// agree on which of them writes aaus_lianr.
			var herstellerBestellNrEichenschaft = _Eigenschaften.FirstOrDefault(e => e != null && e.Eigenschaft == Artikeleigenschaft.HerstellerBestellnummer);

			return herstellerBestellNrEichenschaft != null && !string.IsNullOrEmpty(herstellerBestellNrEichenschaft.Bezeichnung);
		}

		private Umsetzungseigenschaft _ErmittleLieferantenBestellNrEigenschaft()
		{
			return _Eigenschaften.FirstOrDefault(e => e != null && e.Eigenschaft == Artikeleigenschaft.LieferantBestellnummer);
		}

		protected override bool _PruefeBestellnummer()
		{
			// This check passing guarantees that _BestellNr is non-empty and that the attribute
			// step finds this entry.
			Umsetzungseigenschaft lieferantenBestellNrEigenschaft = _ErmittleLieferantenBestellNrEigenschaft();

			// Returns false when no supplier order number entry exists.
			return lieferantenBestellNrEigenschaft != null && !string.IsNullOrEmpty(lieferantenBestellNrEigenschaft.Bezeichnung);
		}
	}
}
