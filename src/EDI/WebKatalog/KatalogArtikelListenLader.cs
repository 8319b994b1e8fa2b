/*
 * Loads full catalog articles for a list of selection articles, with one web service call per
 * supplier. HoleKatalogArtikelListe stores its arguments in fields that the private steps read, so
 * calls on one instance must not overlap. For each distinct supplier GLN it builds article keys
 * and asks a proxy, created from a configured URL, for that supplier's catalog articles in the
 * tenant's country. It then copies the matching selection article's EAN onto those articles and
 * collects them. Any exception is logged and returned as a FehlerObjekt carrying the innermost
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI.WebKatalog
{
	internal class KatalogArtikelListenLader : IKatalogArtikelListenLader
	{
		/// <summary>
		/// Id für die Url des WebKataloges : URL in Datenverwaltung
		/// </summary>
		private const int _UrlFuerWebKatalog = 5055;

		private readonly IMansService _MansService;
		private readonly IWebServiceFactory _WebServiceFactory;
		private readonly IOptiService _OptiService;

		private Mans _Mandant;
		private List<KatalogArtikel> _KatalogListeAllerLieferanten;
		private IList<AuswahlArtikel> _AuswahlArtikelListe;
		private ServerParameter _Parameter;

		/// <summary>
		/// This is set only at the end of a successful run; after a failure it keeps its earlier
		/// value, which is null before the first success.
		/// </summary>
		public KatalogArtikel[] KatalogArtikelListe { get; set; }

		public KatalogArtikelListenLader()
		{
			_MansService = new MansImplementation();
			_WebServiceFactory = new WebServiceFactory();
			_OptiService = new OptiImplementation();
		}

		public KatalogArtikelListenLader(IMansService mansService, IWebServiceFactory webServiceFactory, IOptiService optiService)
		{
			_MansService = mansService;
			_WebServiceFactory = webServiceFactory;
			_OptiService = optiService;
		}

		/// <summary>
		/// Method to retrieve items from catalog.
		/// </summary>
		/// <param name="parameter">server parameters</param>
		/// <param name="auswahlArtikelListe">[in, ref] selection items</param>
		public FehlerObjekt HoleKatalogArtikelListe(ServerParameter parameter, IList<AuswahlArtikel> auswahlArtikelListe)
		{
			_Parameter = parameter;
			_AuswahlArtikelListe = auswahlArtikelListe;

			var fehlerObjekt = new FehlerObjekt();
			try
			{
				_ErmittleKatalogartikelliste();
			}
			catch (Exception e)
			{
				LogSchreiber.SchreibeException(e, parameter.UserId, "IPOS");
				fehlerObjekt.Add(_FehlerMeldung(e));
			}
			return fehlerObjekt;
		}

		private void _ErmittleKatalogartikelliste()
		{
			// The list is reset on every run so that articles from an earlier call are not carried
			// into this one.
			_KatalogListeAllerLieferanten = new List<KatalogArtikel>();
			_LadeMandant();
			IEnumerable<string> lieferantenGlns = _ErmittleLieferantenGlns();
			foreach(string lieferantenGln in lieferantenGlns )
			{
				_LadeArtikellistefür(lieferantenGln);
			}
			KatalogArtikelListe = _KatalogListeAllerLieferanten.ToArray();
		}

		private IEnumerable<string> _ErmittleLieferantenGlns()
		{
			// GroupBy yields each supplier GLN once, in first-seen order; the sequence is lazy and
			// is evaluated by the caller's foreach.
			return _AuswahlArtikelListe.GroupBy(a => a.LieferantenGln).Select(g => g.Key);
		}

		private void _LadeArtikellistefür(string lieferantenGln)
		{
			//Ean ist in den Artikeln leer, wir brauchen aber für die Webkatalogzuordnung die E.A.N. Um in der anzeige zu sehen wir die Eans geladen
			KatalogArtikelSchluessel[] schluessel = _ErmittleSchluesselFuer(lieferantenGln);
			//Das schema kommt aus der Mans parametern
			KatalogArtikel[] katalogArtikelListeDesLieferanten = _CreateWebkatalogProxy(_Parameter).HoleKatalogArtikel(_Parameter, lieferantenGln, _Mandant.mans_land, schluessel);
			_TrageEanEin(lieferantenGln, schluessel, katalogArtikelListeDesLieferanten);
			_KatalogListeAllerLieferanten.AddRange(katalogArtikelListeDesLieferanten);
		}

		private KatalogArtikelSchluessel[] _ErmittleSchluesselFuer(string lieferantenGln)
		{
			return _AuswahlArtikelListe
				.Where(x => x.LieferantenGln == lieferantenGln)
				.Select(y => new KatalogArtikelSchluessel { ArtikelKey = y.ArtikelKey, KatalogKey = y.KatalogKey})
				.ToArray();
		}

		private void _TrageEanEin(string lieferantenGln, KatalogArtikelSchluessel[] schluessel, KatalogArtikel[] katalogArtikelListeDesLieferanten)
		{
			foreach( var ks in schluessel ) {
				_TrageEanEinFuer(lieferantenGln, katalogArtikelListeDesLieferanten, ks );
			}
		}

		private void _TrageEanEinFuer( string lieferantenGln, KatalogArtikel[] katalogArtikelListeDesLieferanten, KatalogArtikelSchluessel ks ) {
			// Articles are matched on supplier GLN and ArtikelKey only; KatalogKey is not
			// compared, and the EAN of the first match is used.
			var artikelGefunden = _AuswahlArtikelListe.Where(x => x.LieferantenGln == lieferantenGln && x.ArtikelKey == ks.ArtikelKey).ToList();

			// #6773: unter gewissen Umständen kann der Artikel nicht gefunden werden
			// in diesem Fall kann die EAN nicht gesetzt werden
			if( artikelGefunden.Count <= 0 ) {
				return;
			}

			string gefundeneEan = artikelGefunden[0].Ean;

			// Every catalog article that has at least one size whose EAN equals the found EAN,
			// with both passed through EntferneFuehrendeNullen, receives the EAN; later keys can
			// overwrite an EAN set by earlier ones.
			var betroffeneKatalogArtikel = katalogArtikelListeDesLieferanten
				.Where(x => x.Groessen.Any(y => y.Ean.EntferneFuehrendeNullen() == gefundeneEan.EntferneFuehrendeNullen()));

			foreach (KatalogArtikel ka in betroffeneKatalogArtikel)
			{
				ka.Ean = gefundeneEan;
			}
		}

		private void _LadeMandant()
		{
			// First throws when no Mans row matches the session's Mandant; HoleKatalogArtikelListe
			// catches that exception and reports it.
			_Mandant = _MansService.HoleAlleFuerFilter(_Parameter, Filterkriterium.FilterkriterienFuer<Mans>(Filtertyp.Feldname, Operator.Gleich, m => m.mans_mandant, _Parameter.Mandant))
				.First();
		}

		private IWebArtikelProxy _CreateWebkatalogProxy(ServerParameter serverParameter)
		{
			// A missing option yields an empty URL, which is passed on unchanged; a new proxy is
			// created for each supplier.
			string url = _OptiService.HoleStringWertMitDefault(serverParameter, _UrlFuerWebKatalog, string.Empty);
			return _WebServiceFactory.CreateService<IWebArtikelProxy>(url);
		}

		private static string _FehlerMeldung(Exception ex)
		{
			Exception e = ex;
			string fehlermeldung = e.Message;

			// For example, an exception "A" wrapping "B", which wraps "C", yields "C"; without an
			// inner exception, the outer message is returned.
			while (e.InnerException != null)
			{
				e = e.InnerException;
				fehlermeldung = e.Message;
			}

			return fehlermeldung;
		}
	}
}
