/*
 * Checks whether any EAN from a catalogue article's sizes is already assigned to a different
 * article. The public method resets FehlerObjekt and stores its arguments. It builds a list of
 * quoted EANs and loads Aean rows with those cleaned EANs whose article key differs from keyAgru.
 * It then loads the articles those rows belong to and records a warning that lists their article
 * numbers. Every helper catches its own exceptions, logs them and adds a resource message to
 * FehlerObjekt instead of throwing. The result is false only when all lookups succeed and no other
 * article holds one of the EANs; every other path returns true or whether an error was recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
	public class BarcodePruefer : IBarcodePruefer
	{
		private readonly IWinWaResourcenManager _ResourcenManager;
		private readonly IAeanService _AeanImplementation;
		private readonly IAgruService _AgruImplementation;
		private readonly IOptiService _OptiImplementation;
		
		/// <summary>
		/// Per-call state set by _PruefundMerkeParameter and read by the helpers below.
		/// </summary>
		private ServerParameter _ServerParameter;
		private KatalogArtikel _KatalogArtikel;
        private int _KeyAgru;
        private byte _KeyAaus;

		public FehlerObjekt FehlerObjekt { get; private set; }

		public BarcodePruefer()
			: this(new WinWaResourcenManager(), new Implementationen.AeanImplementation(), new Implementationen.AgruImplementation(), new Implementationen.OptiImplementation())
		{
		}

		public BarcodePruefer(IWinWaResourcenManager resourcenManager, IAeanService aeanImplementation, IAgruService agruImplementation, IOptiService optiImplementation)
		{
			_ResourcenManager = resourcenManager;
			_AeanImplementation = aeanImplementation;
			_AgruImplementation = agruImplementation;
			_OptiImplementation = optiImplementation;
		}

        public bool PruefeObBarcodesBeiAndernArtikelVorhandenSind(ServerParameter serverParameter, KatalogArtikel katalogArtikel, int keyAgru, byte keyAaus)
		{
			// A fresh error object per call keeps messages from an earlier check out of this one.
			FehlerObjekt = new FehlerObjekt();

			_PruefundMerkeParameter(serverParameter, katalogArtikel, keyAgru, keyAaus);
			if (FehlerObjekt.HatFehler())
			{
				return true;
			}

			// Sets the culture from the user's language so the resource texts fetched after this
			// point come in that language.
			_ResourcenManager.SetzeKulturAusSprache(serverParameter.Sprache);
			IList<string> eanListe = _ErstelleEanliste();
			// Both ways of getting an empty list add an error, so this returns whether that error
			// was recorded.
			if (!eanListe.Any())
			{
				return FehlerObjekt.HatFehler();
			}

			IList<Aean> barcodes = _ErstelleListeMitVorhandenenBarcodes(eanListe);
			// Null marks a failed lookup, as opposed to an empty list, which means no other
			// article uses these EANs.
			if (barcodes == null)
			{
				return FehlerObjekt.HatFehler();
			}
			if (!barcodes.Any())
			{
				return false;
			}

			IList<Agru> artikelliste = _ErmittelArtikelDerVorhandenenBarcodes(barcodes);
			// Reached when the article lookup failed or found nothing for the barcodes; the check
			// still reports a conflict.
			if (!artikelliste.Any())
			{
				return true;
			}

			_ErstelleMeldung(barcodes, artikelliste);
			return true;
		}

		private void _ErstelleMeldung(IList<Aean> barcodes, IList<Agru> artikelliste)
		{
			string meldung = string.Empty;
			string formatstring = _ErmittleFormatstring();
			// Sorting by EAN fixes the order in which article numbers appear in the message.
			foreach (Aean aean in barcodes.OrderBy(x => x.aean_ean13))
			{
				meldung = _ErgaenzeMeldungUmArtikelnr(artikelliste, aean, formatstring, meldung);
			}
			meldung = _ResourcenManager["DieEANsVomZastSindSchonVorhandenenArtikelnZugeordnet"] + " " + meldung;

			LogSchreiber.SchreibeLogEintrag(LogLevel.WARNING, meldung, _ServerParameter.UserId, "BarcodePruefer");
			FehlerObjekt.Add(meldung);
		}

		private string _ErgaenzeMeldungUmArtikelnr(IList<Agru> artikelliste, Aean aean, string formatstring, string meldung)
		{
			// Matches the barcode to its article through the article key; several barcodes may
			// point to the same article.
			var artikel = artikelliste.First(x => x.agru_key_agru == aean.aean_key_agru);
			var artikelnr = string.IsNullOrEmpty(formatstring) ? artikel.agru_anr : artikel.agru_anr.FormatiereAus(formatstring);
			// Each article number is listed once, so two EANs on article 4711 yield "'4711'" only
			// once.
			if (meldung.Contains(string.Format("'{0}'", artikelnr)))
			{
				return meldung;
			}
			if (!string.IsNullOrEmpty(meldung))
			{
				meldung += ", ";
			}
			meldung += string.Format("'{0}'", artikelnr);
			return meldung;
		}

		private IList<Agru> _ErmittelArtikelDerVorhandenenBarcodes(IList<Aean> barcodes)
		{
			try
			{
				List<Filterkriterium> filterkritierien = new List<Filterkriterium>();
				// Adds one equality filter per distinct article key among the found barcodes.
				foreach (var keyAgru in barcodes.Select(x => x.aean_key_agru).Distinct())
				{
					filterkritierien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.StartVariable, Operator.Gleich, "agru_key_agru", keyAgru));
				}

				return _AgruImplementation.HoleAlleFuerFilter(_ServerParameter, filterkritierien).ToList();
			}
			catch (Exception e)
			{
				LogSchreiber.SchreibeException(e, _ServerParameter.UserId, "IPOS");
				FehlerObjekt.Add(_ResourcenManager["FehlerBeimErmittelnDerArtikelWelcheDieGleichEANsWieDerKatalogartikelHat"]);
			}
			return new List<Agru>();
		}

		private IList<Aean> _ErstelleListeMitVorhandenenBarcodes(IEnumerable<string> eanliste)
		{
			try
			{
				// The EANs are already quoted, so joining gives a value such as "'123','456'" for
				// the SelectIn operator.
				var eans = string.Join(",", eanliste);
			    var filterkriterien = Filterkriterium.FilterkriterienFuer(Filtertyp.StartFest, Operator.SelectIn, "aean_ean13_bereinigt", eans);
			    // Excludes barcodes of the article being checked, so its own EANs don't count as
			    // conflicts.
			    filterkriterien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.StartFest, Operator.Ungleich, "aean_key_agru", _KeyAgru));
			    var barcodes = _AeanImplementation.HoleAlleFuerFilter(_ServerParameter, filterkriterien);

				return barcodes.ToList();
			}
			catch (Exception e)
			{
				LogSchreiber.SchreibeException(e, _ServerParameter.UserId, "IPOS");
				FehlerObjekt.Add(_ResourcenManager["FehlerBeimPruefenDerEANsAusDemKatalogartikel"]);
			}
			return null;
		}

		private IList<string> _ErstelleEanliste()
		{
			try
			{
				// Skips blank EANs, passes each through EntferneFuehrendeNullen, doubles single
				// quotes and wraps it in quotes, so "12'3" becomes "'12''3'". Duplicates are
				// removed after this step.
				var eanliste = _KatalogArtikel.Groessen.Where(y => !string.IsNullOrWhiteSpace(y.Ean)).Select(x => "'" + x.Ean.EntferneFuehrendeNullen().Replace("'", "''") + "'").Distinct().ToList();
				if (!eanliste.Any())
				{
					FehlerObjekt.Add(_ResourcenManager["KeineEANsVomZast"]);
				}

				return eanliste;
			}
			catch (Exception e)
			{
				LogSchreiber.SchreibeException(e, _ServerParameter.UserId, "IPOS");
				FehlerObjekt.Add(_ResourcenManager["FehlerBeimErmittelnDerEANsAusDemKatalogartikel"]);
			}
			return new List<string>();
		}

		private string _ErmittleFormatstring()
		{
			try
			{
				// An empty option value, which is also the default, leaves article numbers
				// unformatted in the message.
				return _OptiImplementation.HoleStringWertMitDefault(_ServerParameter, 189, string.Empty);
			}
			catch (Exception e)
			{
				LogSchreiber.SchreibeException(e, _ServerParameter.UserId, "IPOS");
				this.FehlerObjekt.Add(_ResourcenManager["Optionen_konnten_nicht_ermittelt_werden"]);
			}

			return string.Empty;
		}
		
		private void _PruefundMerkeParameter(ServerParameter serverParameter, KatalogArtikel katalogArtikel, int keyAgru, byte keyAaus)
		{
			try
			{
				if (serverParameter == null)
				{
					throw new ArgumentNullException("serverParameter");
				}

				if (katalogArtikel == null || katalogArtikel.Groessen == null)
				{
					throw new ArgumentNullException("katalogArtikel");
				}

                _ServerParameter = serverParameter;
				_KatalogArtikel = katalogArtikel;
			    _KeyAgru = keyAgru;
			    _KeyAaus = keyAaus;
			}
			catch (Exception e)
			{
				// Uses "User" as the log user when no server parameter has been stored on this
				// instance.
				LogSchreiber.SchreibeException(e, _ServerParameter == null ? "User" : _ServerParameter.UserId, "IPOS");
				FehlerObjekt.Add(_ResourcenManager["FehlerBeimPruefenDerParameter"]);
			}
		}
	}
}
