/*
 * Manufacturer variant of the order number conversion: it takes the first manufacturer entry,
 * builds the order number from it, writes the number into aaus_lianr and copies its description
 * into attr_herst_artnr. Conversion is skipped when no manufacturer entry with a description
 * exists.
 */
using System.Linq;

using GlobaleDefinitionen;

namespace Implementationen.EDI
{
	public class UmsetzerHerstellerBestellNr : UmsetzerBestellNrBasis
	{
		protected override void _TrageBestellNrInArtikelEin()
		{
			// An empty number leaves any existing aaus_lianr in place.
			if(string.IsNullOrEmpty(_BestellNr))
				return;

			_Artikel.Ausfuehrung.aaus_lianr = _BestellNr;
		}

		protected override void _SetzeAttributteInArtikel()
		{
			Umsetzungseigenschaft herstellerBestellNrEigenschaft = _ErmittleHerstellerBestellNrEigenschaft();

			// This entry is not null here because _PruefeBestellnummer already required it.
			_Artikel.Attribute.attr_herst_artnr = herstellerBestellNrEigenschaft.Bezeichnung;
		}

		protected override void _ErmittleBestellNr()
		{
			Umsetzungseigenschaft herstellerBestellNrEigenschaft = _ErmittleHerstellerBestellNrEigenschaft();
			
			base._ErstelleBestellNr(herstellerBestellNrEigenschaft);
		}

		private Umsetzungseigenschaft _ErmittleHerstellerBestellNrEigenschaft()
		{
			return _Eigenschaften.FirstOrDefault(e => e != null && e.Eigenschaft == Artikeleigenschaft.HerstellerBestellnummer);
		}

		protected override bool _PruefeBestellnummer()
		{
			Umsetzungseigenschaft herstellerBestellNrEigenschaft = _ErmittleHerstellerBestellNrEigenschaft();

			// Returns false when no manufacturer entry exists.
			return herstellerBestellNrEigenschaft != null && !string.IsNullOrEmpty(herstellerBestellNrEigenschaft.Bezeichnung);
		}
	}
}
