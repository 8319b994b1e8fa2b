/*
 * Copies catalogue article properties into an Artikel's Grunddaten, Ausfuehrung and Attribute.
 * TrageAttributeEin stores both arguments in fields and does nothing if either is null. Each value
 * is read by matching Typ in the catalogue article's Eigenschaften, and a missing property yields
 * null.
 */
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
	public class KatalogartikelAttributeImportierer : IKatalogartikelAttributeImportierer
	{
		private KatalogArtikel _KatalogArtikel;
		private Artikel _Artikel;

		public void TrageAttributeEin(KatalogArtikel katalogArtikel, Artikel artikel)
		{
			_UebernehmeArtikeln(katalogArtikel, artikel);

			if (!_PruefeDatenVorDemUebernehmen())
			{
				return;
			}

			_UebernehmeAttributeInDieGrunddaten();
			_UebernehmeAttributeInDieAusfuehrung();
			_UebernehmeAttribute();
		}

		private void _UebernehmeAttributeInDieGrunddaten()
		{
            _Artikel.Grunddaten.agru_ursprungsland = _ErmittleEigenschaftswert("ULAND");
			// Set to true for every imported article, independent of the catalogue data.
			_Artikel.Grunddaten.agru_schaufensterartikel = true;
		}

		private void _UebernehmeAttribute()
		{
			_Artikel.Attribute.attr_nos_faehig = _ErmittleEigenschaftswertFuerNosFaehigkeit();
            _Artikel.Attribute.attr_vland = _ErmittleEigenschaftswert("VLAND");
            _Artikel.Attribute.attr_wwsident = _ErmittleEigenschaftswert("WWSIDENT");
            _Artikel.Attribute.attr_prospekt = _ErmittleEigenschaftswert("WEWRBEKAM");
            _Artikel.Attribute.attr_eveinheit = _ErmittleEigenschaftswert("LIEFEINHEIT");
		}

		private void _UebernehmeAttributeInDieAusfuehrung()
		{
            // Copies the colour and material texts already present in Attribute, shortened with
            // KuerzeAuf(30); _UebernehmeAttribute does not touch these two fields.
            _Artikel.Ausfuehrung.aaus_eigenschaft1 = _Artikel.Attribute.attr_farb_bez.KuerzeAuf(30);
            _Artikel.Ausfuehrung.aaus_eigenschaft2 = _Artikel.Attribute.attr_matr_bez.KuerzeAuf(30);
		}

		private bool _ErmittleEigenschaftswertFuerNosFaehigkeit()
		{
            var wert = _ErmittleEigenschaftswert("NOS");

			// Only the exact text "1" means NOS-capable; a missing property or any other value
			// gives false.
			return wert == "1";
		}

		private void _UebernehmeArtikeln(KatalogArtikel katalogArtikel, Artikel artikel)
		{
			_KatalogArtikel = katalogArtikel;
			_Artikel = artikel;
		}

		private bool _PruefeDatenVorDemUebernehmen()
		{
			return _KatalogArtikel != null && _Artikel != null;
		}

		private string _ErmittleEigenschaftswert(string eigenschaft)
		{
			// If a type occurs more than once, the first property wins.
			var artikeleigenschaft = _KatalogArtikel.Eigenschaften.FirstOrDefault(x => x.Typ == eigenschaft);
			if (artikeleigenschaft == null)
			{
				return null;
			}

			return artikeleigenschaft.Wert;
		}
	}
}
