/*
 * Determines the size-run key grps_gg whose entries match a list of sizes. Ermittle stores its
 * arguments in fields, builds a filter over grps_groesse and grps_originalgroesse and asks
 * IGrpsService for matching entries, passing the number of sizes. If none are found, it looks for
 * a reference size run through IGroessengangSucher, has IFedasGroessengangErzeuger create it, and
 * queries again with the same filter. The smallest grps_gg among the results is returned, or an
 * empty string. The helpers read the fields set at the start of Ermittle, so they depend on that
 * call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using Implementationen.EDI;
using Implementationen.EDI.Artikelimport;
using GlobaleDefinitionen;

namespace Implementationen
{
	public class StandardGroessengangErmittler : IStandardGroessengangErmittler
	{
		private readonly IGroessengangSucher _GroessengangSucher;

		private readonly IFedasGroessengangErzeuger _FedasGroessengangErzeuger;

		protected readonly IGrpsService _GrpsService;

		/// <summary>
		/// This field is public and is overwritten on every Ermittle call.
		/// </summary>
		public ServerParameter _ServerParameter;

		protected IList<Grps> _GrpsListe;

		private string _WarenGrp;

		protected IList<string> _Groessen;

		public StandardGroessengangErmittler()
			: this(new GrpsImplementation(), new GroessengangSucher(), new FedasGroessengangErzeuger())
		{
		}

		public StandardGroessengangErmittler(IGrpsService grpsService, IGroessengangSucher groessengangSucher,
			IFedasGroessengangErzeuger fedasGroessengangErzeuger)
		{
			_GrpsService = grpsService;
			_GroessengangSucher = groessengangSucher;
			_FedasGroessengangErzeuger = fedasGroessengangErzeuger;
		}

		public string Ermittle(ServerParameter serverParameter, IList<string> groessen, string warenGrp)
		{
			_UebernehmeParameter(serverParameter, groessen, warenGrp);
			var filter = _ErstelleFilter();
			// The number of sizes is passed along with the filter; with an empty list this is 0.
			_GrpsListe = _GrpsService.HoleDiePassendenGroessengaengeFuer(_ServerParameter, filter, _Groessen.Count);
			if (_WurdeKeinMoeglicherGroessengangGefunden())
			{
				// The returned key is discarded; only the second query decides the result. If the
				// search or creation fails, that query finds nothing and Ermittle returns an empty
				// string.
				_SucheReferenzGroessengangUndLegeInGrpsAn();
				_GrpsListe = _GrpsService.HoleDiePassendenGroessengaengeFuer(_ServerParameter, filter, _Groessen.Count);
			}
			return _LeseGroessengangAus();
		}

		private string _SucheReferenzGroessengangUndLegeInGrpsAn()
		{
			var groessengang = _GroessengangSucher.Suche(_ServerParameter, _Groessen, null, _WarenGrp, _WarenGrp);
			if (string.IsNullOrEmpty(groessengang))
			{
				return string.Empty;
			}
			var fehlerObjekt = _FedasGroessengangErzeuger.Erzeuge(_ServerParameter, groessengang);
			// A null FehlerObjekt from the creator counts as success.
			if (fehlerObjekt == null || !fehlerObjekt.HatFehler())
			{
				return groessengang;
			}
			LogSchreiber.SchreibeLogEintrag(LogLevel.Error, $"Es konnte kein Größengang für {groessengang} angelegt werden.", _ServerParameter.UserId, "StandardGroessengangErmittler");
			return string.Empty;
		}

		protected string _LeseGroessengangAus()
		{
			if (_GrpsListe == null || !_GrpsListe.Any())
			{
				return string.Empty;
			}
			// Ordering uses the default string comparison, not numeric order, so "A10" sorts
			// before "A2"; when keys tie, the first one is taken.
			var grps = _GrpsListe.OrderBy((Grps x) => x.grps_gg).First();
			return grps.grps_gg;
		}

		/// <summary>
		/// Virtual, so derived classes can replace the whole filter. For the sizes S and M it
		/// returns one criterion whose list holds two criteria: one listing grps_groesse = S and =
		/// M, the other listing grps_originalgroesse = S and = M.
		/// </summary>
		protected virtual IList<Filterkriterium> _ErstelleFilter()
		{
			var filter = _Groessen.Select(_ErstelleFilterkriteriumFuerGroesse).ToList();
			var filter2 = _Groessen.Select(_ErstelleFilterkriteriumFuerfilterOriginalgroesse).ToList();
			var filterkriterium = _ErstelleOrFilterListeMit(filter);
			var filterkriterium2 = _ErstelleOrFilterListeMit(filter2);
			var filter3 = new List<Filterkriterium>
			{
				filterkriterium,
				filterkriterium2
			};
			return new List<Filterkriterium>
			{
				_ErstelleOrFilterListeMit(filter3)
			};
		}

		/// <summary>
		/// The criterion carries only the nested list and has no Wert or Tabellenfeld of its own.
		/// </summary>
		protected Filterkriterium _ErstelleOrFilterListeMit(System.Collections.Generic.List<Filterkriterium> filter)
		{
			return new Filterkriterium
			{
				Filtertyp = Filtertyp.MitFilterListe,
				Operator = Operator.Gleich,
				FilterListe = filter
			};
		}

		protected Filterkriterium _ErstelleFilterkriteriumFuerGroesse(string groesse)
		{
			return _ErstelleFilterkriteriumFuer(groesse, "grps_groesse");
		}

		protected Filterkriterium _ErstelleFilterkriteriumFuerfilterOriginalgroesse(string groesse)
		{
			return _ErstelleFilterkriteriumFuer(groesse, "grps_originalgroesse");
		}

		/// <summary>
		/// Each leaf criterion compares a single field with one size using Operator.Gleich.
		/// </summary>
		protected Filterkriterium _ErstelleFilterkriteriumFuer(string groesse, string feldname)
		{
			return new Filterkriterium
			{
				Filtertyp = Filtertyp.MitFilterListe,
				Operator = Operator.Gleich,
				Wert = groesse,
				Tabellenfeld = feldname
			};
		}

		private bool _WurdeKeinMoeglicherGroessengangGefunden()
		{
			return _GrpsListe == null || _GrpsListe.Count == 0;
		}

		private void _UebernehmeParameter(ServerParameter serverParameter, IList<string> groessen, string warenGrp)
		{
			// Only serverParameter and groessen are checked; warenGrp may be null, and an empty
			// size list is accepted.
			if (serverParameter == null)
			{
				throw new ArgumentNullException("serverParameter");
			}
			if (groessen == null)
			{
				throw new ArgumentNullException("groessen");
			}
			_ServerParameter = serverParameter;
			_Groessen = groessen;
			_WarenGrp = warenGrp;
		}
	}
}
