/*
 * Translates an imported property text into a system key using the Kums conversion table. Both
 * public methods check their parameters, then look up either the property's Bezeichnung or its Id.
 * The lookup filters on the category that the category ermittler derives for the property, import
 * type "L", the supplier key and an exact match on kums_imp_bez. If nothing matches, it retries
 * with kums_imp_bez cut to the length of the import text. The first row's kums_wawi_key is
 * returned, or an empty string when the text is empty or no row matches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
	public class EigenschaftsErmittlerKums : IEigenschaftsErmittlerKums
	{
		private readonly IKumsService _KumsService;
		private readonly IKategorieErmittlerKums _KategorieErmittler;

		public EigenschaftsErmittlerKums()
		{
			_KumsService = new KumsImplementation();
			_KategorieErmittler = new KategorieErmittlerKums();
		}

		public EigenschaftsErmittlerKums(IKumsService kumsService, IKategorieErmittlerKums kategorieErmittler)
		{
			_KumsService = kumsService;
			_KategorieErmittler = kategorieErmittler;
		}

		/// <summary>
		/// With the default keyLief of 0, the filter compares kums_key_dimk with "0".
		/// </summary>
		public string ErmittleSchluesselUeberBezeichnungFuer(ServerParameter serverParameter, Umsetzungseigenschaft eigenschaft, int keyLief = 0)
		{
			_PruefeParameter(serverParameter, eigenschaft);
			return _ErmittleSchluesselFuer(serverParameter, eigenschaft.Eigenschaft, keyLief, eigenschaft.Bezeichnung);
		}

		public string ErmittleSchluesselUeberIdFuer(ServerParameter serverParameter, Umsetzungseigenschaft eigenschaft, int keyLief = 0)
		{
			_PruefeParameter(serverParameter, eigenschaft);
			return _ErmittleSchluesselFuer(serverParameter, eigenschaft.Eigenschaft, keyLief, eigenschaft.Id);
		}

		private string _ErmittleSchluesselFuer(ServerParameter serverParameter, Artikeleigenschaft eigenschaft, int keyLief, string importBezeichnung)
		{
			// An empty import text returns an empty key without querying.
			if (string.IsNullOrEmpty(importBezeichnung))
			{
				return string.Empty;
			}

			IList<Filterkriterium> filterKriterien = _ErstelleFilterFuer(eigenschaft, keyLief, importBezeichnung, "kums_imp_bez");
			var ergebnis = _KumsService.HoleAlleFuerFilter(serverParameter, filterKriterien);
			if (!_EsWurdeKeineUmsetzungGefunden(ergebnis))
			{
				return _ErmittleSchluessel(ergebnis);
			}

			return _ErmittleSchluesselMitLaengeFuer(serverParameter, eigenschaft, keyLief, importBezeichnung);
		}

		private string _ErmittleSchluesselMitLaengeFuer(ServerParameter serverParameter, Artikeleigenschaft eigenschaft, int keyLief, string importBezeichnung)
		{
			// The field expression cuts the stored text to the import text's length: for "ROT" it
			// becomes "LEFT(kums_imp_bez, 3)", so a stored "ROT/WEISS" matches.
			IList<Filterkriterium> filterKriterien = _ErstelleFilterFuer(eigenschaft, keyLief, importBezeichnung, "LEFT(kums_imp_bez, " + importBezeichnung.Length + ")");
			var ergebnis = _KumsService.HoleAlleFuerFilter(serverParameter, filterKriterien);
			if (!_EsWurdeKeineUmsetzungGefunden(ergebnis))
			{
				return _ErmittleSchluessel(ergebnis);
			}

			return string.Empty;
		}

		private string _ErmittleSchluessel(IEnumerable<Kums> ergebnis)
		{
			// Only called after a non-empty result was confirmed; when several rows match, the
			// first one from the service wins.
			return ergebnis.First().kums_wawi_key;
		}

		private bool _EsWurdeKeineUmsetzungGefunden(ObservableCollection<Kums> ergebnis)
		{
			// A null result is treated like an empty one, which leads to the prefix retry or an
			// empty key.
			return ergebnis == null || ergebnis.Count == 0;
		}

		private IList<Filterkriterium> _ErstelleFilterFuer(Artikeleigenschaft eigenschaft, int keyLief, string importBezeichnung, string importFeld)
		{
			return new List<Filterkriterium>
			       {
			       	_ErstelleFilterMit("kums_kategorie", _KategorieErmittler.ErmittleKategorieFuer(eigenschaft)),
			       	_ErstelleFilterMit("kums_imp_art", "L"),
			       	_ErstelleFilterMit("kums_key_dimk", keyLief.ToString()),
			       	_ErstelleFilterMit(importFeld, importBezeichnung)
			       };
		}

		private Filterkriterium _ErstelleFilterMit(string tabellenfeld, string wert)
		{
			return new Filterkriterium
			       {
			       	Filtertyp = Filtertyp.StartFest,
			       	Operator = Operator.Gleich,
			       	Tabellenfeld = tabellenfeld,
			       	Wert = wert
			       };
		}

		private void _PruefeParameter(ServerParameter serverParameter, Umsetzungseigenschaft eigenschaft)
		{
			if (serverParameter == null)
			{
				throw new ArgumentNullException("serverParameter");
			}
			if (eigenschaft == null)
			{
				throw new ArgumentNullException("eigenschaft");
			}
		}
	}
}
