/*
 * Finds the size position reference (grps_pos_ref) for a size string within a size run.
 * ErmittleFuer checks its arguments and stores them in static fields, loads the run's Grps rows
 * once, then tries a chain of lookups that each return null on a miss. If the run's Grga origin
 * equals the given FEDAS run, the size is first matched directly on grps_groesse. After that it is
 * matched against original size, size, print size and a scaled shoe size. Failing that, the string
 * is rewritten (2X/XX, slash removal, dot/comma swap) and matching is repeated, with each rewrite
 * kept for later steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
	public class PosRefZuGroesseErmittler : IPosRefZuGroesseErmittler
	{
		private readonly IGrgaService _GrgaService;
		private readonly IGrpsService _GrpsService;
		/// <summary>
		/// These four values are static, so all instances share them. _PruefeParameter overwrites
		/// them on every ErmittleFuer call, and every helper reads them from here.
		/// </summary>
		private static ServerParameter _Parameter;
		private static string _FedasGg;
		private static string _Groessengang;
		private static string _Groesse;
		/// <summary>
		/// Holds the size rows of the requested run, loaded once per ErmittleFuer call and searched
		/// in memory by every lookup.
		/// </summary>
		private IEnumerable<Grps> _Groessen;

		public PosRefZuGroesseErmittler()
			: this(new GrgaImplementation(), new GrpsImplementation())
		{
		}
		
		public PosRefZuGroesseErmittler(IGrgaService grgaService, IGrpsService grpsService)
		{
			_GrgaService = grgaService;
			_GrpsService = grpsService;
		}

		/// <summary>
		/// Returns null when no step matches and throws ArgumentNullException for any null
		/// argument. Example: "2X/L" misses directly, becomes "XX/L" in the textile step, then
		/// "XXL" after slash removal, then "2XL" in the slash step's textile retry.
		/// </summary>
		public byte? ErmittleFuer(ServerParameter parameter, string fedasGg, string groessengang, string groesse)
		{
			_PruefeParameter(parameter, fedasGg, groessengang, groesse);
			byte? posRef = null;

			_Groessen = _HoleGroessen();

			// A miss on the direct grps_groesse match still falls through to the four-field lookup
			// below.
			if (_GroessengaengeSindIdentisch())
			{
				posRef = _ErmittlePosRefFuerIdentischeGroessengaenge();
			}

			if (posRef == null)
			{
				posRef = _ErmittlePosRefFuerUnterschiedlicheGroessengaenge();
			}

			if (posRef != null)
			{
				return posRef;
			}

			// From here on _Groesse is rewritten in place, so each later step works on the string
			// the earlier steps left.
			posRef = _ErmittlePosRefFuerTextilGGs();
			if (posRef != null)
			{
				return posRef;
			}

			posRef = _ErmittlePosRefFuerGGsMitSlash();
			if (posRef != null)
			{
				return posRef;
			}

			// After the dot step turns "42.5" into "42,5", the string now contains a comma, so the
			// comma step turns it back into "42.5" before retrying.
			posRef = _ErmittlePosRefFuerGroesseMitPunkt();
			if (posRef != null)
			{
				return posRef;
			}

			posRef = _ErmittlePosRefFuerGroesseMitKomma();
			return posRef;
		}

		private byte? _ErmittlePosRefFuerGroesseMitKomma()
		{
			if (!_Groesse.Contains(","))
			{
				return null;
			}
			_Groesse = _Groesse.Replace(",", ".");
			return _ErmittlePosRefFuerUnterschiedlicheGroessengaenge();
		}

		private byte? _ErmittlePosRefFuerGroesseMitPunkt()
		{
			if (!_Groesse.Contains("."))
			{
				return null;
			}
			_Groesse = _Groesse.Replace(".", ",");
			return _ErmittlePosRefFuerUnterschiedlicheGroessengaenge();
		}

		private byte? _ErmittlePosRefFuerGGsMitSlash()
		{
			if (!_Groesse.Contains("/"))
			{
				return null;
			}
			_Groesse = _Groesse.Replace("/", "");
			byte? posRef = _ErmittlePosRefFuerUnterschiedlicheGroessengaenge();
			if (posRef != null)
			{
				return posRef;
			}
			posRef = _ErmittlePosRefFuerTextilGGs();
			return posRef;
		}

		private byte? _ErmittlePosRefFuerTextilGGs()
		{
			byte? posRef = null;
			if (_Groesse.Contains("2X"))
			{
				_Groesse = _Groesse.Replace("2X", "XX");
				posRef = _ErmittlePosRefFuerUnterschiedlicheGroessengaenge();
			}
			else if (_Groesse.Contains("XX"))
			{
				_Groesse = _Groesse.Replace("XX", "2X");
				posRef = _ErmittlePosRefFuerUnterschiedlicheGroessengaenge();
			}
			return posRef;
		}

		private IEnumerable<Grps> _HoleGroessen()
		{
			return _GrpsService.HoleAlleFuerFilter(_Parameter, _ErstelleGrpsFilter());
		}

		private bool _GroessengaengeSindIdentisch()
		{
			Grga grga = _GrgaService.HoleAlleFuerFilter(_Parameter, _ErstelleGrgaFilter()).FirstOrDefault();
			return grga != null && grga.grga_gg_herkunft == _FedasGg;
		}

		private byte? _ErmittlePosRefFuerIdentischeGroessengaenge()
		{
			Grps grps = _Groessen.FirstOrDefault(x => x.grps_groesse == _Groesse);
			if (grps == null)
			{
				return null;
			}
			return grps.grps_pos_ref;
		}

		/// <summary>
		/// Checks original size, size, print size and shoe size in that order. When several rows
		/// match, the first row in _Groessen wins.
		/// </summary>
		private byte? _ErmittlePosRefFuerUnterschiedlicheGroessengaenge()
		{
			Grps grps;
			grps = _ErmittleAusOriginalgroesse();
			if (grps != null)
			{
				return grps.grps_pos_ref;
			}

			grps = _ErmittleAusGroesse();
			if (grps != null)
			{
				return grps.grps_pos_ref;
			}

			grps = _ErmittleAusDruckgroesse();
			if (grps != null)
			{
				return grps.grps_pos_ref;
			}

			grps = _ErmittleAusWacSchuhgroesse();
			if (grps != null)
			{
				return grps.grps_pos_ref;
			}
			return null;
		}

		private Grps _ErmittleAusOriginalgroesse()
		{
			return _Groessen.FirstOrDefault(x => x.grps_originalgroesse == _Groesse);
		}

		private Grps _ErmittleAusGroesse()
		{
			return _Groessen.FirstOrDefault(x => x.grps_groesse == _Groesse);
		}

		private Grps _ErmittleAusDruckgroesse()
		{
			return _Groessen.FirstOrDefault(x => x.grps_druck == _Groesse);
		}

		/// <summary>
		/// A plain integer below 100 is treated as a shoe size and matched on grps_groesse at ten
		/// times its value, so "42" looks for "420". Non-numeric input, or 100 and above, gives
		/// null.
		/// </summary>
		private Grps _ErmittleAusWacSchuhgroesse()
		{
			int wac;
			bool ok = int.TryParse(_Groesse, out wac);
			if (!_EsHandeltSichUmEineGueltigeSchuhgroesse(ok, wac))
			{
				return null;
			}
			return _ErmittleAusGroesseMit(_WacSchuhgroesse(wac));
		}

		private bool _EsHandeltSichUmEineGueltigeSchuhgroesse(bool ok, int wac)
		{
			// Negative numbers also pass this check.
			return ok && wac < 100;
		}

		private Grps _ErmittleAusGroesseMit(string groesse)
		{
			return _Groessen.FirstOrDefault(x => x.grps_groesse == groesse);
		}

		private string _WacSchuhgroesse(int wac)
		{
			return (wac * 10).ToString();
		}

		/// <summary>
		/// Both filters select the rows of the given run by equality. The Grga filter feeds the
		/// origin check and the Grps filter feeds the size list.
		/// </summary>
		private List<Filterkriterium> _ErstelleGrgaFilter()
		{
			return new List<Filterkriterium>
			{
				_ErstelleFilterkriterium("grga_gg", _Groessengang)
			};
		}

		private List<Filterkriterium> _ErstelleGrpsFilter()
		{
			return new List<Filterkriterium>
			{
				_ErstelleFilterkriterium("grps_gg", _Groessengang)
			};
		}

		private Filterkriterium _ErstelleFilterkriterium(string feld, object wert)
		{
			return new Filterkriterium
			{
				Filtertyp = Filtertyp.ETOS,
				Operator = Operator.Gleich,
				Tabellenfeld = feld,
				Wert = wert
			};
		}

		/// <summary>
		/// All checks run before any field is assigned, so a null argument leaves the previous
		/// call's values in the static fields.
		/// </summary>
		private void _PruefeParameter(ServerParameter parameter, string fedasGg, string groessengang, string groesse)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}
			if (fedasGg == null)
			{
				throw new ArgumentNullException("fedasGg");
			}
			if (groessengang == null)
			{
				throw new ArgumentNullException("groessengang");
			}
			if (groesse == null)
			{
				throw new ArgumentNullException("groesse");
			}
			_Parameter = parameter;
			_FedasGg = fedasGg;
			_Groessengang = groessengang;
			_Groesse = groesse;
		}
	}
}
