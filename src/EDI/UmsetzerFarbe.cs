/*
 * Sets an article's colour (aaus_farbe) from one or two colour entries and keeps the raw input
 * values in the article attributes. In validates the input, then picks the current entry,
 * preferring a distributor colour Id to a supplier colour Id. If no entry has an Id, the
 * supplier's default colour is written. With exact search active, _OrdneZu picks again, this time
 * preferring the supplier Id, and writes that Id when the element exists. Otherwise _SetzeUm looks
 * up a prefix of the Id in the colour table, then falls back to a mapping by description, and
 * finally to the default colour. Every path ends by writing the attributes, and
 * _AktuelleEigenschaft is the state these steps share.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ElvoNex;

using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

using Datenzugriff;

namespace Implementationen.EDI
{
	public class UmsetzerFarbe : UmsetzerStammdatenBasis<Farb, IFarbService>
	{
		/// <summary>
		/// Resolves a colour key from an entry's description for the article's supplier; the
		/// mapping-table fallback uses it.
		/// </summary>
		private readonly IEigenschaftsErmittlerKums _EigenschaftsErmittlerKums;

		/// <summary>
		/// These three values are filled by _ErmittleNeuattribute just before
		/// _SetzeAttributeInArtikel writes them.
		/// </summary>
		private string _AttrOriginalFarbId;
		private string _AttrOFarbe;
		private string _AttrFarbDisti;

		public UmsetzerFarbe()
			: this(new FarbImplementation(), new EigenschaftsErmittlerKums())
		{

		}

		public UmsetzerFarbe(IFarbService farbService)
			: base(farbService)
		{
			_EigenschaftsErmittlerKums = new EigenschaftsErmittlerKums();
		}

		public UmsetzerFarbe(IFarbService farbService, IEigenschaftsErmittlerKums eigenschaftsErmittlerKums) 
			: base(farbService)
		{
			_EigenschaftsErmittlerKums = eigenschaftsErmittlerKums;
		}

		public override void In(Artikel artikel)
		{
			_Uebernehme(artikel);
			_PruefeDatenVordemUmsetzen();

			_AktuelleEigenschaft = _ErmittleAktuelleEigenschaft();

			// No entry has an Id, so the default colour is written, taken from the first valid entry's
			// supplier settings.
			if (_AktuelleEigenschaft == null)
			{
				_TrageDefaultwertEin();
				_ErstelleUndSpeichereAttribut();
				return;
			}

			// At this point _AktuelleEigenschaft has a non-empty Id, so every branch below can
			// read it.
			if (_IstExakteSucheAktiviert())
			{
				_OrdneZu();
				return;
			}

			_SetzeUm();
		}

		protected override void _NichtZugeordneteEigenschaftenMerken(string wert)
		{
			// Blank values are never recorded; any other value is stored under the "Farbe"
			// resource text.
			if(string.IsNullOrWhiteSpace(wert))
				return;
			_NichtZugeordneteEigenschaftenMerken(this._Resourcen["Farbe"], wert);
		}

		protected override void _OrdneZu()
		{
			// The priority here is the reverse of _ErmittleAktuelleEigenschaft: a supplier colour
			// Id comes before a distributor colour Id. In has already ensured that one of them
			// exists.
			_AktuelleEigenschaft = _ErmittleAktuelleEigenschaftFuerUmsetzung();

			// When the element exists, the entry's Id itself becomes the colour, with no colour
			// table lookup.
			if (_IstElementVorhanden())
			{
				_UebernehmeEigenschaft();
				return;
			}

			_SetzeDefaultwert();
			_ErstelleUndSpeichereAttribut();
		}

		protected override void _SetzeUm()
		{
			_UebernehmeFarbeigenschaften();
			_ErstelleUndSpeichereAttribut();
		}

		protected override void _UebernehmeEigenschaft()
		{
			_TragFarbeInArtikelEin(_AktuelleEigenschaft.Id);
			_ErstelleUndSpeichereAttribut();
		}

		protected override void _SetzeDefaultwert()
		{
			// Records the unmatched Id before the default colour overwrites aaus_farbe.
			_NichtZugeordneteEigenschaftenMerken(_AktuelleEigenschaft.Id);
			_TrageDefaultwertEin();
		}

		private void _PruefeDatenVordemUmsetzen()
		{
			_PruefeArtikel();
			_PruefeEingenschaften();
		}

		private void _UebernehmeFarbeigenschaften()
		{
			byte nStellenbFarb = _ErmittleZuUebernehmendenFarbenstellen();

			// Example: 5 positions and Id "1234" (length 4) write the default colour inside the
			// check, record "1234" as unmatched, and stop here.
			if(_SollDefaultFarbeGesetztWerden(nStellenbFarb))
				return;

			// Zero positions means no prefix is used, so only the mapping table is consulted.
			if (nStellenbFarb == 0)
			{
				_UebernehmeFarbeAusUmsetzungstabelle();
				return;
			}

			// Example: Id "123456" with 3 positions searches the colour table for "123".
			_UebernehmeFarbeAusFarbId(nStellenbFarb);
		}

		private bool _SollDefaultFarbeGesetztWerden(byte nStellenbFarb)
		{
			if (nStellenbFarb > _AktuelleEigenschaft.Id.Length)
				_SetzeDefaultwert();

			return nStellenbFarb > _AktuelleEigenschaft.Id.Length;
		}

		private void _UebernehmeFarbeAusFarbId(byte nStellenbFarb)
		{
			string farbId = _ErmittleFarbId(nStellenbFarb);
			Farb farb = _HoleFarb(farbId);

			// If no colour matches the prefix, the mapping table is tried next.
			if (farb == null)
			{
				_UebernehmeFarbeAusUmsetzungstabelle();
				return;
			}

			_TragFarbeInArtikelEin(farb.farb_farbe);
		}

		private Farb _HoleFarb(string farbId)
		{
			var farbeListe = _Service.HoleAlleFuerFilter(ServerParameter, _ErstelleFilterkriterien(farbId));

			if (farbeListe == null || farbeListe.Count == 0)
				return null;

			// SingleOrDefault throws if more than one colour record matches the filter.
			return farbeListe.SingleOrDefault();
		}

		private string _ErmittleFarbId(byte nStellenbFarb)
		{
			return _AktuelleEigenschaft.Id.Substring(0, nStellenbFarb);
		}

		private void _UebernehmeFarbeAusUmsetzungstabelle()
		{
			// The key is looked up by the entry's description for the supplier key
			// agru_key_lief_gh.
			string id = _EigenschaftsErmittlerKums.ErmittleSchluesselUeberBezeichnungFuer(ServerParameter, _AktuelleEigenschaft, _Artikel.Grunddaten.agru_key_lief_gh);

			// If no key is found, the default colour is written and the Id is recorded as
			// unmatched.
			if (string.IsNullOrEmpty(id))
			{
				_SetzeDefaultwert();
				return;
			}

			_TrageFarbeAusFarbtabelleEin(id);
		}

		private void _TrageFarbeAusFarbtabelleEin(string farbId)
		{
			Farb farb = _HoleFarb(farbId);
			// Unlike _SetzeDefaultwert, this path records no unmatched value; it writes an error
			// log entry instead.
			if (farb == null)
			{
				_TrageDefaultwertEin();
				LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, string.Format("Für die FarbId: '{0}' konnte keine Farbe gefunden werden. Default wurde werwendet.", farbId), ServerParameter.UserId, "IPOS");
				return;
			}

			_TragFarbeInArtikelEin(farb.farb_farbe);
		}

		private void _TragFarbeInArtikelEin(string farbId)
		{
			_Artikel.Ausfuehrung.aaus_farbe = farbId;
		}

		private void _TrageDefaultwertEin()
		{
			// Only null when no entry had an Id; then the first valid list entry supplies the supplier
			// settings.
			if (_AktuelleEigenschaft == null)
			{
				// Validation guaranteed that at least one entry passes _PruefeEingenschaft, so
				// this lookup finds one.
				_AktuelleEigenschaft = _Eigenschaften.FirstOrDefault(_PruefeEingenschaft);
			}

			_TragFarbeInArtikelEin(_AktuelleEigenschaft.Lieferanteneinstellungen.lein_default_farb);
		}

		private byte _ErmittleZuUebernehmendenFarbenstellen()
		{
			return _AktuelleEigenschaft.Lieferanteneinstellungen.lein_stellen_farbid;
		}

		protected override Umsetzungseigenschaft _ErmittleAktuelleEigenschaft()
		{
			Umsetzungseigenschaft eigenschaft = _Eigenschaften.FirstOrDefault(e => e != null && !string.IsNullOrEmpty(e.Id) && e.Eigenschaft == Artikeleigenschaft.DistributorenFarbId);

			if (eigenschaft == null)
				eigenschaft = _Eigenschaften.FirstOrDefault(e => e != null && !string.IsNullOrEmpty(e.Id) && e.Eigenschaft == Artikeleigenschaft.LieferantenFarbid);

			return eigenschaft;
		}

		private Umsetzungseigenschaft _ErmittleAktuelleEigenschaftFuerUmsetzung()
		{
			Umsetzungseigenschaft eigenschaft = _Eigenschaften.FirstOrDefault(e => e != null && !string.IsNullOrEmpty(e.Id) && e.Eigenschaft == Artikeleigenschaft.LieferantenFarbid);

			if (eigenschaft == null)
				eigenschaft = _Eigenschaften.FirstOrDefault(e => e != null && !string.IsNullOrEmpty(e.Id) && e.Eigenschaft == Artikeleigenschaft.DistributorenFarbId);

			return eigenschaft;
		}

		private void _PruefeArtikel()
		{
			if (_Artikel == null)
				throw new InvalidDataException("Artikel");
		}

		private void _PruefeEingenschaften()
		{
			_PruefeAnzahlelementeDerEigenschaftenListe();
			_EnthaeltDieEigenschaftenListeEinenGueltigenWert();
		}

		private void _EnthaeltDieEigenschaftenListeEinenGueltigenWert()
		{
			if (!_SucheGueltigeEingenschaft())
				throw new InvalidDataException("Eigenschaft");
		}

		private bool _SucheGueltigeEingenschaft()
		{
			return _Eigenschaften.Any(_PruefeEingenschaft);
		}

		private bool _PruefeEingenschaft(Umsetzungseigenschaft umsetzungseigenschaft)
		{
			// An entry is valid if it is not null, has supplier settings and an
			// ArtikelnummerVerwalter, and is a supplier or distributor colour Id. An Id is not
			// required.
			return umsetzungseigenschaft != null && umsetzungseigenschaft.Lieferanteneinstellungen != null && umsetzungseigenschaft.ArtikelnummerVerwalter != null &&
				(umsetzungseigenschaft.Eigenschaft == Artikeleigenschaft.LieferantenFarbid || umsetzungseigenschaft.Eigenschaft == Artikeleigenschaft.DistributorenFarbId);
		}

		private void _PruefeAnzahlelementeDerEigenschaftenListe()
		{
			// Exactly one or two entries are accepted.
			if (_Eigenschaften.Count < 1 || _Eigenschaften.Count > 2)
				throw new InvalidDataException("Eigenschaften");
		}

		private List<Filterkriterium> _ErstelleFilterkriterien(string farbId)
		{
			return new List<Filterkriterium>
			{
				new Filterkriterium
				{
					Filtertyp = Filtertyp.Default,
					Operator = Operator.Gleich,
					Tabellenfeld = "farb_farbe",
					Wert = farbId
				}
			};
		}

		private void _ErstelleUndSpeichereAttribut()
		{
			_ErmittleNeuattribute();
			_SetzeAttributeInArtikel();
		}

		private void _ErmittleNeuattribute()
		{
			// These lookups ignore whether an Id is present, so the attributes reflect the raw
			// input even when the default colour was written.
			Umsetzungseigenschaft eigenschaft = _Eigenschaften.FirstOrDefault( e => e != null && e.Eigenschaft == Artikeleigenschaft.LieferantenFarbid);
			Umsetzungseigenschaft disti = _Eigenschaften.FirstOrDefault( e => e != null && e.Eigenschaft == Artikeleigenschaft.DistributorenFarbId);

			_AttrOriginalFarbId = eigenschaft != null ? eigenschaft.Id : null;
			_AttrOFarbe = eigenschaft != null ? eigenschaft.Bezeichnung : null;
			_AttrFarbDisti = disti != null ? disti.Id : null;
		}

		private void _SetzeAttributeInArtikel()
		{
			_ErstelleArtikelattribut();

			// attr_farb_id is overwritten only when a supplier entry exists, and is cut to 6
			// characters. The description is cut to 50 characters. The distributor Id is always
			// written, even when it is null.
			if(_AttrOriginalFarbId != null)
				_Artikel.Attribute.attr_farb_id = _AttrOriginalFarbId.KuerzeAuf(6);
			
			_Artikel.Attribute.attr_farb_bez = _AttrOFarbe.KuerzeAuf(50);
			_Artikel.Attribute.attr_farb_eas = _AttrFarbDisti;
		}

		private void _ErstelleArtikelattribut()
		{
			// An existing attribute record is kept; only a missing one is created, with attr_oss
			// set to true.
			if (_Artikel.Attribute == null)
				_Artikel.Attribute = new Attr
				{
					attr_oss = true
				};
		}
	}
}
