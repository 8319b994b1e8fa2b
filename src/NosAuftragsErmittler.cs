/*
 * Finds an open order for the supplier in a Nose setting and totals its value, or creates and
 * saves a new order, or loads an order by its number. Each public method first runs
 * _PruefeParameter, which stores the server parameters and the setting in fields. The private
 * helpers read those fields, so they depend on that call coming first, and the values stay in
 * place until the next public call. ErmittleFuer leaves its result in Bestellnummer and
 * Auftragswert rather than returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht;
using ElvoNex.Implementationen.Buchungen;
using GlobaleDefinitionen;


namespace Implementationen
{
	/// <summary>
	/// Klasse zum Steuern eines Auftrages
	/// </summary>
	public class NosAuftragsErmittler : INosAuftragsErmittler
	{
		/// <summary>
		/// Only this discount model copies the distribution key onto a new order; any other value
		/// leaves bkop_key_vert as the order was created.
		/// </summary>
		private const int _RabattModellErweitert = 2;

		private readonly IBkopService _BkopImplementation;
		private readonly IBpagService _BpagImplementation;

		/// <summary>
		/// Overwritten by every public call through _PruefeParameter and read by all private
		/// helpers.
		/// </summary>
		private ServerParameter _ServerParameter;
		private Nose _NosEinstellung;

		/// <summary>
		/// Results of ErmittleFuer; both stay 0 when open orders are disabled or none is found.
		/// </summary>
		public int Bestellnummer { get; set; } = 0;
		public Decimal Auftragswert { get; set; } = 0;

		public NosAuftragsErmittler()
			: this(BkopImplementationFabrik.Erzeuge<IBkopService>(), new BpagImplementation())
		{ }

		public NosAuftragsErmittler(IBkopService bkopImplementation, IBpagService bpagImplementation)
		{
			_BkopImplementation = bkopImplementation;
			_BpagImplementation = bpagImplementation;
		}

		public FehlerObjekt ErmittleFuer(ServerParameter parameter, Nose nosEinstellung)
		{
			_PruefeParameter(parameter, nosEinstellung);

			// Reset first so that a result from an earlier call cannot remain when no open order
			// is found this time.
			_SetzeBestellnummerUndAuftragswertAufNull();

			if (_PruefeObInOffenenAuftragGebuchtWerdenSoll())
			{
				_HoleBestellnummerHoleBpagListeUndBerechneAuftragswert();
			}

			// Returns a FehlerObjekt built without a message on every path; invalid arguments
			// surface as exceptions instead.
			return new FehlerObjekt();
		}

		public Bkop ErzeugeNeuenAuftragFuer(ServerParameter parameter, Nose nosEinstellung, byte rabattModell, int? keyVert)
		{
			_PruefeParameter(parameter, nosEinstellung);

			return _ErzeugeUndSpeichereNeuenAuftrag(rabattModell, keyVert);
		}

		public Bkop ErmittleBestellung(ServerParameter parameter, int bestellNr, Nose nosEinstellung)
		{
			_PruefeParameter(parameter, nosEinstellung);

			return _LadeBestellungFuer(parameter, bestellNr);
		}

		private Bkop _LadeBestellungFuer(ServerParameter parameter, int bestellNr)
		{
			return _BkopImplementation.HoleBkopFuerBestellnummer(parameter, bestellNr);
		}

		#region Auftrag erstellen

		private Bkop _ErzeugeUndSpeichereNeuenAuftrag(byte rabattModell, int? verteilung)
		{
			var auftrag = _ErzeugeNeuenAuftrag(rabattModell, verteilung);
			_BkopImplementation.Speichere(_ServerParameter, auftrag);

			return auftrag;
		}

		private Bkop _ErzeugeNeuenAuftrag(byte rabattModell, int? keyVert)
		{
			var auftrag = _HoleNeuenAuftrag();
			// Only a non-empty beig and a set delivery branch overwrite the values the new order
			// was created with.
			if (!string.IsNullOrEmpty(_NosEinstellung.nose_beig))
				auftrag.bkop_beig = _NosEinstellung.nose_beig;
			if (_NosEinstellung.nose_key_fili_lieferort.HasValue)
				auftrag.bkop_key_fili_lieferort = _NosEinstellung.nose_key_fili_lieferort;
			// keyVert can still be null here, and it is then written as null.
			if (rabattModell == _RabattModellErweitert)
				auftrag.bkop_key_vert = keyVert;

			return auftrag;
		}

		private Bkop _HoleNeuenAuftrag()
		{
			// With IposNl set, the order is created through the prefix variant with the fixed
			// prefix string; otherwise it is created without one.
			if (_ServerParameter.IposNl)
			{
				return _BkopImplementation.ErstelleNeuenAuftragMitPraefix(_ServerParameter, _NosEinstellung.nose_key_lief, null, "NOOS@@");
			}
			return _BkopImplementation.ErstelleNeuenAuftrag(_ServerParameter, _NosEinstellung.nose_key_lief, null);
		}
		#endregion

		#region Auftrag ermitteln

		private void _SetzeBestellnummerUndAuftragswertAufNull()
		{
			Bestellnummer = 0;
			Auftragswert = 0;
		}

		private bool _PruefeObInOffenenAuftragGebuchtWerdenSoll()
		{
			return _NosEinstellung.nose_offene_auftraege_nutzen;
		}

		private void _HoleBestellnummerHoleBpagListeUndBerechneAuftragswert()
		{
			_HoleBestellnummer();

			// Order positions are only fetched when a positive order number was found, so
			// Auftragswert stays 0 otherwise.
			if (Bestellnummer > 0)
			{
				_HoleBpagListeUndBerechneAuftragswert();
			}
		}

		private void _HoleBestellnummer()
		{
			var bkop =
				_BkopImplementation.SucheOffenenAuftrag(_ServerParameter, _NosEinstellung.nose_key_lief, _NosEinstellung.nose_beig, _NosEinstellung.nose_key_fili_lieferort);

			// A found order whose number is 0 or less counts as no order.
			if (bkop != null && bkop.bkop_bestnr > 0)
			{
				Bestellnummer = bkop.bkop_bestnr;
			}
		}

		private void _HoleBpagListeUndBerechneAuftragswert()
		{
			var bpagList = _BpagImplementation.HoleAlleFuerFilter(_ServerParameter, _Filterkriterien());

			if (bpagList.Count > 0)
			{
				// Value is the sum of quantity times purchase price per position; for example,
				// 3×10 and 2×5 give 40.
				Auftragswert = bpagList.Sum(x => x.bpag_menge*x.bpag_ek);
			}
		}

		private List<Filterkriterium> _Filterkriterien()
		{
			// Matches every position whose bpag_bestnr equals the Bestellnummer just found.
			return new List<Filterkriterium>()
			{
				new Filterkriterium()
				{
					Filtertyp = Filtertyp.Equal,
					Operator = Operator.Gleich,
					Tabellenfeld = "bpag_bestnr",
					Wert = Bestellnummer
				}
			};
		}

		#endregion

		private void _PruefeParameter(ServerParameter serverParameter, Nose nosEinstellung)
		{
			if (serverParameter == null)
			{
				throw new ArgumentNullException("serverParameter");
			}
			if (nosEinstellung == null)
			{
				throw new ArgumentNullException("nosEinstellung");
			}
			// Stored only after both checks pass, so a failed check keeps the previous call's
			// values.
			_ServerParameter = serverParameter;
			_NosEinstellung = nosEinstellung;
		}
	}
}
