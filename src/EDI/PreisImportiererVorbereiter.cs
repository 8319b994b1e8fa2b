/*
 * Prepares what a price import for one article needs. It reads the price options, builds the
 * calculator factory, picks the supplier settings, determines discounts and calculations, converts
 * catalogue prices into article prices and finally creates the price position calculator.
 * BereiteImportVor is the single entry point and runs these steps in a fixed order, because later
 * steps read fields set by earlier ones, such as HausWaehrung, _RabattModell, _SaisonKurseAnwenden
 * and _Waehrungsumrechner. Callers set ServerParameter, Artikel, KatalogPreise and KeyLief
 * beforehand. Results stay in the public properties, the new prices replace Artikel.Artikelpreise
 * at the end, and OriginalArtikelPreise keeps a copy of the former list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using ElvoNex;
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff;
using ElvoNex.Datenzugriff.Edi;
using ElvoNex.Implementationen.Buchungen;
using ElvoNex.Tools;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen.WebService;
using Implementationen.EDI.Artikelimport;

namespace Implementationen.EDI {
	public class PreisImportiererVorbereiter : IPreisImportiererVorbereiter {
		public Rundungsart Rundungsart { get; set; }
		public IList<Akep> EckpreisLageListe { get; set; }
		public KalkulationsBerechnungsart KalkulationsBerechnungsArt { get; set; }
		public ServerParameter ServerParameter { get; set; }
		public Artikel Artikel { get; set; }
		public string HausWaehrung { get; set; }
		public decimal Rabatte { get; set; }
		public IList<VkKalkulation> Kalkulationen { get; set; }
		public int KleinsterMuenzwert { get; set; }
		public ObservableCollection<Kurs> KursList { get; set; }
		public IList<KatalogArtikelPreis> KatalogPreise { get; set; }
		public Artikelpreise ArtikelPreise { get; set; }
		public IList<PreisPosition> OriginalArtikelPreise { get; set; }
		public Lein LieferantenEinstellung { get; set; }
		public IPreisPositionsBerechnerErzeuger PreisPositionsBerechnerErzeuger { get; set; }
		public IPreisPositionsBerechner PreisPositionsBerechner { get; set; }
		public int KeyLief { get; set; }

		/// <summary>
		/// Discount model values: the option numbered 1317 selects _RabattModellErweitert only for
		/// the value "2"; any other value, or a missing option, gives the standard model.
		/// </summary>
		private const byte _RabattModellStandard = 1;
		private const byte _RabattModellErweitert = 2;
		private readonly IOptiMapper _OptiMapper;
		private readonly IWaerMapper _WaerMapper;
		private readonly ILeinMapper _LeinMapper;

		private readonly IKatalogPreisWandler _KatalogPreisWandler;
		private readonly ILieferantenRabattErmittlerService _LieferantenRabattErmittler;
		private readonly IKalkulationsErmittler _KalkulationsErmittler;
		private readonly IErmittlerHauswaehrung _HausWaehrungsErmittler;
		private readonly ILieferanteneinstellungenErsteller _LieferanteneinstellungenErsteller;
		private readonly IKursService _KursImplementation;
		private readonly IKalkulationsBerechnerErmittler _KalkulationsBerechnerErmittler;
		private readonly IBestellkonditionenAktualisierer _BestellkonditionenAktualisierer;
		private readonly IKatalogArtikelPreisAktualisierer _KatalogArtikelPreisAktualisierer;
		private readonly IAkepService _AkepImplementation;
		private readonly ILieferantenKonditionenErmittler _LieferantenKonditionenErmittler;
		/// <summary>
		/// Built from the rate list in _AktualisiereKatalogArtikelpreise and used later by
		/// _ErzeugePositionsBerechner, so it is set only after that step has run.
		/// </summary>
		protected IWaehrungsumrechner _Waehrungsumrechner;
		/// <summary>
		/// Supplier key of the fallback settings row, used when no row exists for the article's own
		/// supplier.
		/// </summary>
		private const int _KeyStandardLieferanteneinstellung = 0;
		/// <summary>
		/// Both come from the options; if the option list is empty they keep their previous values,
		/// so a fresh instance starts with false and 0, and 0 leads to the standard discount model.
		/// </summary>
		bool _SaisonKurseAnwenden;
		byte _RabattModell;

		/// <summary>
		/// Creates its own concrete services and mappers; unlike the injecting constructor, it runs
		/// no null check.
		/// </summary>
		public PreisImportiererVorbereiter() {
			_KatalogPreisWandler = new KatalogPreisWandler();
			_LieferantenRabattErmittler = new LieferantenRabattErmittler();
			_KalkulationsErmittler = new KalkulationsErmittler();
			_HausWaehrungsErmittler = new ErmittlerHauswaehrung();
			_KursImplementation = new KursImplementation();
			_KalkulationsBerechnerErmittler = new KalkulationsBerechnerErmittler();
			_OptiMapper = DatenMapperFabrikBackendBasis.Erzeuge<IOptiMapper>();
			_WaerMapper = DatenMapperFabrik.Erzeuge<IWaerMapper>();
			_LeinMapper = DatenMapperFabrikDatenzugriffEdi.Erzeuge<ILeinMapper>();
			_LieferanteneinstellungenErsteller = new LieferanteneinstellungenErsteller(new LeinImplementation(_LeinMapper));
			_BestellkonditionenAktualisierer = new BestellkonditionenAktualisierer();
			_KatalogArtikelPreisAktualisierer = new KatalogArtikelPreisAktualisierer();
			_AkepImplementation = new AkepImplementation();
			_LieferantenKonditionenErmittler = new LieferantenKonditionenErmittler();
		}

		/// <summary>
		/// Takes all collaborators from the caller; the listed dependencies are checked for null at
		/// once.
		/// </summary>
		public PreisImportiererVorbereiter(
			IKatalogPreisWandler katalogPreisWandler,
			ILieferantenRabattErmittlerService lieferantenRabattErmittler,
			IKalkulationsErmittler kalkulationsErmittler,
			IErmittlerHauswaehrung ermittlerHauswaehrung,
			IKursService kursImplementation,
			IKalkulationsBerechnerErmittler kalkulationsBerechnerErmittler,
			IOptiMapper optiMapper,
			IWaerMapper waerMapper,
			ILeinMapper leinMapper,
			ILieferanteneinstellungenErsteller lieferanteneinstellungenErsteller,
			IBestellkonditionenAktualisierer bestellkonditionenAktualisierer,
			IKatalogArtikelPreisAktualisierer katalogArtikelPreisAktualisierer,
			IAkepService akepImplementation,
			ILieferantenKonditionenErmittler lieferantenKonditionenErmittler
			) {
			_LieferantenRabattErmittler = lieferantenRabattErmittler;
			_KalkulationsErmittler = kalkulationsErmittler;
			_KatalogPreisWandler = katalogPreisWandler;
			_HausWaehrungsErmittler = ermittlerHauswaehrung;
			_KursImplementation = kursImplementation;
			_KalkulationsBerechnerErmittler = kalkulationsBerechnerErmittler;
			_OptiMapper = optiMapper;
			_WaerMapper = waerMapper;
			_LeinMapper = leinMapper;
			_LieferanteneinstellungenErsteller = lieferanteneinstellungenErsteller;
			_BestellkonditionenAktualisierer = bestellkonditionenAktualisierer;
			_KatalogArtikelPreisAktualisierer = katalogArtikelPreisAktualisierer;
			_AkepImplementation = akepImplementation;
			_LieferantenKonditionenErmittler = lieferantenKonditionenErmittler;
			_PruefeKonstruktorParameter();
		}

		/// <summary>
		/// Collects the names of the checked dependencies that are null and throws one
		/// ArgumentNullException carrying them, so a single failure reports all missing ones among
		/// these fields.
		/// </summary>
		void _PruefeKonstruktorParameter() {
			StringBuilder sb = new StringBuilder();
			if (_LieferantenRabattErmittler == null) {
				sb.AppendFormat("lieferantenRabattErmittler");
			}
			if (_KalkulationsErmittler == null) {
				sb.AppendFormat("KalkulationsErmittler");
			}
			if (_KatalogPreisWandler == null) {
				sb.AppendFormat("KatalogPreisWandler");
			}
			if (_HausWaehrungsErmittler == null) {
				sb.AppendFormat("HausWaehrungsErmittler");
			}
			if (_KursImplementation == null) {
				sb.AppendFormat("KursImplementation");
			}
			if (_KalkulationsBerechnerErmittler == null) {
				sb.AppendFormat("KalkulationsBerechnerErmittler");
			}
			if (_OptiMapper == null) {
				sb.AppendFormat("OptiMapper");
			}
			if (_WaerMapper == null) {
				sb.AppendFormat("WaerMapper");
			}
			if (_LeinMapper == null) {
				sb.AppendFormat("LeinMapper");
			}
			if (_LieferanteneinstellungenErsteller == null) {
				sb.AppendFormat("LieferanteneinstellungenErsteller");
			}
			if (sb.Length != 0) {
				throw new ArgumentNullException(sb.ToString());
			}
		}

		/// <summary>
		/// Order matters: the house currency is needed for the price steps and rates, the options
		/// decide the discount model and whether season rates apply, the original prices are copied
		/// before anything changes them, and the converter created while updating catalogue prices
		/// is needed when the calculator is built.
		/// </summary>
		public void BereiteImportVor() {
			HausWaehrung = _HausWaehrungsErmittler.ErmittleHauswaehrungFuer(ServerParameter);
			_ErzeugePreisPositionsBerechnerErzeuger();
			// The article check can follow the factory step because that step does not read the
			// article.
			if (Artikel == null || Artikel.Grunddaten == null) {
				throw new NullReferenceException("Artikel");
			}
			_SichereArtikelPreise();
			_HoleLieferantenEinstellungen();
			_HoleRabatte();
			_HoleKalkulation();
			_AktualisiereKatalogArtikelpreise();
			_HoleArtikelpreis();
			_ErzeugePositionsBerechner();
			// Runs while Artikel.Artikelpreise still holds the previous prices, so the new list
			// can be merged with them; those prices are replaced only on the next line.
			_ErweitereKonditionenUmDiePreisspruenge();
			Artikel.Artikelpreise = ArtikelPreise;
		}

		void _AktualisiereKatalogArtikelpreise() {
			_ErstelleWaehrungsUmrechner();
			_KatalogArtikelPreisAktualisierer.Aktualisiere(_Waehrungsumrechner, KatalogPreise, HausWaehrung);
		}

		void _ErstelleWaehrungsUmrechner() {
			_Waehrungsumrechner = new Waehrungsumrechner(_HoleKursList());
		}

		void _ErweitereKonditionenUmDiePreisspruenge() {
			// Without previous prices there is nothing to merge, and the new prices are taken over
			// unchanged.
			if (Artikel.Artikelpreise == null) {
				return;
			}
			_BestellkonditionenAktualisierer.AktualisierePreise(ArtikelPreise.Preise, Artikel.Artikelpreise.Preise);
		}

		void _SichereArtikelPreise() {
			// A separate list is built, so later changes to the article's price list do not reach
			// the saved copy; an article without prices yields an empty list, never null.
			OriginalArtikelPreise = new List<PreisPosition>();
			if (Artikel.Artikelpreise != null && Artikel.Artikelpreise.Preise != null) {
				OriginalArtikelPreise = new List<PreisPosition>(Artikel.Artikelpreise.Preise);
			}
		}

		/// <summary>
		/// The options are always read; an injected or previously built factory is kept, so a
		/// reused instance does not reload the price steps.
		/// </summary>
		void _ErzeugePreisPositionsBerechnerErzeuger() {
			_HoleEinstellungenFuerEckPreisUndKalkulation();
			if (PreisPositionsBerechnerErzeuger != null) {
				return;
			}
			_HoleEinstellungFuerRundungUndAbzug();
			// Combines the calculation engine chosen for the server parameters with a correction
			// calculator built from the price steps, rounding type and smallest coin value read
			// just before.
			PreisPositionsBerechnerErzeuger = new PreisPositionsBerechnerErzeuger(_KalkulationsBerechnerErmittler.ErmittleKalkulationsBerechnerMit(ServerParameter), ElementStatus.NORMAL, new PreisKorrekturBerechner(EckpreisLageListe, Rundungsart, KleinsterMuenzwert));
		}

		void _HoleEinstellungenFuerEckPreisUndKalkulation() {
			var optiList = _HoleOptiList();
			// With no options found, all option-driven fields keep their current values.
			if (optiList == null || optiList.Count == 0) {
				return;
			}
			_HoleRundungsart(optiList);
			_HoleKleinsterMuenzwert(optiList);
			_HoleSaisonKurseAnwenden(optiList);
			_HoleKalkulationsBerechnungsArt(optiList);
			_HoleRabatteModelle(optiList);
		}

		ObservableCollection<Opti> _HoleOptiList() {
			return _OptiMapper.HoleAlleFuerFilter(ServerParameter, _FilterFuerOpti());
		}

		void _HoleRundungsart(IEnumerable<Opti> optiList) {
			// The value is parsed with Convert and cast to Rundungsart; a non-numeric value throws
			// here and is not caught, unlike option 26.
			Opti rundung = optiList.FirstOrDefault(x => x.opti_option == 351);
			if (rundung != null) {
				Rundungsart = (Rundungsart)Convert.ToInt16(rundung.opti_wert);
			}
		}

		void _HoleKleinsterMuenzwert(IEnumerable<Opti> optiList) {
			Opti muenzwert = optiList.FirstOrDefault(x => x.opti_option == 350);
			if (muenzwert != null) {
				KleinsterMuenzwert = Convert.ToInt16(muenzwert.opti_wert);
			}
		}

		void _HoleSaisonKurseAnwenden(IEnumerable<Opti> optiList) {
			Opti kurs = optiList.FirstOrDefault(x => x.opti_option == 609);
			if (kurs != null) {
				// Only the exact text "1" enables season rates; any other value disables them.
				_SaisonKurseAnwenden = kurs.opti_wert == "1";
			}
		}

		void _HoleKalkulationsBerechnungsArt(IEnumerable<Opti> optiList) {
			Opti kalkulation = optiList.FirstOrDefault(x => x.opti_option == 26);
			if (kalkulation != null) {
				_WandleOptionInKalkulationsBerechnungsartEnumUm(kalkulation);
			}
		}

		void _HoleRabatteModelle(IEnumerable<Opti> optiList) {
			Opti modell = optiList.FirstOrDefault(x => x.opti_option == 1317);
			// Example: "2" gives the extended model, while "1", "02" or a missing option give the
			// standard one.
			_RabattModell = modell != null && modell.opti_wert == "2" ? _RabattModellErweitert : _RabattModellStandard;
		}

		void _WandleOptionInKalkulationsBerechnungsartEnumUm(Opti option) {
			// A value that Convert cannot parse is logged and leaves KalkulationsBerechnungsArt
			// unchanged instead of aborting the import.
			try {
				KalkulationsBerechnungsArt = (KalkulationsBerechnungsart)Convert.ToInt16(option.opti_wert);
			}
			catch (Exception e) {
				Console.WriteLine(e);
				LogSchreiber.SchreibeException(e, ServerParameter == null ? string.Empty : ServerParameter.UserId, "IPOS");
			}
		}

		void _HoleEinstellungFuerRundungUndAbzug() {
			// The price steps are loaded for the house currency, so HausWaehrung must be set
			// first.
			EckpreisLageListe = _AkepImplementation.HoleEckpreislagen(ServerParameter, HausWaehrung);
		}

		void _HoleLieferantenEinstellungen() {
			var alleLeins = _LieferanteneinstellungenErsteller.ErzeugeLieferanteneinstellungen(ServerParameter, Artikel);
			// Prefers the settings row of the article's supplier and falls back to key 0. For
			// example, supplier 17 with only rows 0 and 5 gets row 0, and with neither row the
			// import stops with an exception.
			var lein = alleLeins.FirstOrDefault(x => x.lein_key_lief == Artikel.Grunddaten.agru_key_lief);
			if (lein == null) {
				lein =  alleLeins.FirstOrDefault(x => x.lein_key_lief == _KeyStandardLieferanteneinstellung);
			}
			LieferantenEinstellung = lein;
			if (LieferantenEinstellung == null) {
				throw new Exception("Es konnten keine Einstellungen fuer \"" + Artikel.Grunddaten.agru_key_lief + "\" oder \"0\" gefunden werden");
			}
		}

		void _HoleRabatte() {
			// Only the extended model uses the condition lookup, which also adds condition groups
			// to the article; every other value uses the flat supplier discount for KeyLief.
			if (_RabattModell == _RabattModellErweitert) {
				_ErmittleErweiterteRabatte();
				return;
			}
			_ErmittleStandardRabatte();
		}

		void _ErmittleErweiterteRabatte() {
			var konditionFilterParameter = _ErstelleKonditionFilterParameter();
			Rabatte = _LieferantenKonditionenErmittler.ErmittleRabattFuer(ServerParameter, konditionFilterParameter);
			_TrageKonditionensgruppenInArtikelEin();
		}

		void _TrageKonditionensgruppenInArtikelEin() {
			if (Artikel.Konditionensgruppen == null) {
				Artikel.Konditionensgruppen = new List<Akek>();
			}
			// Appends to the groups already on the article; nothing is removed.
			Artikel.Konditionensgruppen.AddRange(_LieferantenKonditionenErmittler.Konditionsgruppen);
		}

		KonditionFilterParameter _ErstelleKonditionFilterParameter() {
			// The supplier key comes from KeyLief, not from the article; the percentage is passed
			// only when the condition group key is above 0, otherwise 0. Artikel.Attribute must be
			// set.
			var konditionFilterParameter = new KonditionFilterParameter {
				KeyLief = KeyLief,
				KeyAgru = Artikel.Grunddaten.agru_key_agru,
				Warengruppe = Artikel.Grunddaten.agru_warengrp,
				AktuelleSaison = int.MaxValue,
				KeyKonditionsgruppe = Artikel.Attribute.attr_key_kond,
				KonditionsgruppenProzent = Artikel.Attribute.attr_key_kond > 0 ? Artikel.KonditionsgruppenProzent : 0,
				MussKonditionsgruppeAngepasstWerden = true
			};
			return konditionFilterParameter;
		}

		void _ErmittleStandardRabatte() {
			Rabatte = _LieferantenRabattErmittler.ErmittleRabattFuer(ServerParameter, KeyLief);
		}

		void _HoleKalkulation() {
			Kalkulationen = _KalkulationsErmittler.ErmittleKalkulationFuerGrosshaendler(ServerParameter, Artikel);
		}

		void _HoleArtikelpreis() {
			// A result without a price list aborts the import, since later steps work on
			// ArtikelPreise.Preise.
			ArtikelPreise = _KatalogPreisWandler.Wandle(ServerParameter, Artikel, KatalogPreise);
			if (ArtikelPreise.Preise == null) {
				throw new NullReferenceException("ArtikelPreise");
			}
		}

		ObservableCollection<Kurs> _HoleKursList()  {
			// Only the first catalogue price decides the currencies, so KatalogPreise needs at
			// least one entry. Example: house currency EUR with EK and VK in EUR gets a single
			// rate of 1 with no lookup, while EK in USD fetches rates for EUR, USD and the VK
			// currency.
			if (HausWaehrung.Equals(KatalogPreise[0].EkWaehrung) && HausWaehrung.Equals(KatalogPreise[0].VkWaehrung)) {
				return KursList = _LegeKursListAn();
			}
			// The article's season is requested only when season rates are enabled; otherwise
			// season 0 is requested.
			KursList = _KursImplementation.HoleSaisonkurseZuWaehrungen(
				ServerParameter,
				new List<string>
					{ HausWaehrung, KatalogPreise[0].EkWaehrung, KatalogPreise[0].VkWaehrung },
				_SaisonKurseAnwenden ? Artikel.Grunddaten.agru_key_saison : 0);
			if (KursList == null || KursList.Count == 0) {
				// An empty lookup aborts the import, because no converter could be built without
				// rates.
				throw new DataException(string.Format(
					"Kurs nicht gefunden (Mandant: {0}, WaerVon: {1}, WaerIn: {2}, AbDatum: {3}, BisDatum: {4}), Saison: {5}.",
					ServerParameter.Mandant, HausWaehrung, KatalogPreise[0].EkWaehrung, DateTime.Today, DateTime.Today,
					Artikel.Grunddaten.agru_key_saison));
			}
			return KursList;
		}

		ObservableCollection<Kurs> _LegeKursListAn()
		{
			// Identity rate for the case where no conversion is needed; KursList is set in both
			// branches.
			return new ObservableCollection<Kurs>
				{
					new Kurs
					{
						kurs_mandant = ServerParameter.Mandant,
						kurs_kurs = 1,
						kurs_waervon = HausWaehrung,
						kurs_waerin = HausWaehrung
					}
				};
		}

		ObservableCollection<Filterkriterium> _FilterFuerOpti()
		{
			// The numbers are joined to "350,351,609,1317,26" as the value of an IN filter on
			// opti_nummer.
			var alleFelder = new List<int> { 350, 351, 609, 1317, 26 };
			return new ObservableCollection<Filterkriterium>
				{
					new Filterkriterium
					{
						Filtertyp = Filtertyp.WHERE,
						Operator = Operator.SelectIn,
						Tabellenfeld = "opti_nummer",
						Wert = string.Join(",", alleFelder.Select(x => x))
					}
				};
		}

		void _ErzeugePositionsBerechner()
		{
			// Needs _Waehrungsumrechner from _AktualisiereKatalogArtikelpreise and the factory
			// from the first step.
			PreisPositionsBerechner =
				PreisPositionsBerechnerErzeuger.ErzeugePreisPositionsBerechnerFuer(
					_Waehrungsumrechner, HausWaehrung);
		}
	}
}
