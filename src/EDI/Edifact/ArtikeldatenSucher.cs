/*
 * Resolves an EAN from an order position to exactly one article, together with its further
 * barcodes and its order conditions. SucheFuer narrows the search step by step: first the EAN
 * records, then the article data filtered by the keys of the single EAN record, then the barcodes
 * for that article's agru and aaus keys. When a step finds nothing, finds more than one result or
 * gets the wrong type, the search ends there. It writes a log entry and returns an empty answer
 * message instead of throwing.
 */
namespace Implementationen.EDI.Edifact
{
	using System.Collections.Generic;
	using System.Linq;

	using GlobaleDefinitionen;
	using GlobaleDefinitionen.Artikelverwaltung;
	using GlobaleDefinitionen.Extensions;

	using ElvoNex;

	public class ArtikeldatenSucher : IArtikeldatenSucher
	{
		private readonly IAeanService _AeanImplementation;
		private readonly IArtikeldatenService _ArtikeldatenImplementation;

		private ServerParameter _ServerParameter;

		public ArtikeldatenSucher() : this(new AeanImplementation(), new ArtikeldatenImplementation())
		{}

		public ArtikeldatenSucher(IAeanService aeanImplementation, IArtikeldatenService artikeldatenImplementation)
		{
			_AeanImplementation = aeanImplementation;
			_ArtikeldatenImplementation = artikeldatenImplementation;
		}

		public AuswahlArtikelListeOderKonditionenAntwortNachricht SucheFuer(ServerParameter serverParameter, string ordpEan)
		{
			// Stored so the logging helpers below can read the user id, so it must be set before
			// any of them is called.
			_ServerParameter = serverParameter;

			var aeans = _AeanImplementation.HoleAlleFuer(serverParameter, ordpEan);
			if (!aeans.HatElemente())
			{
				return _LoggeInfoUndGibLeeresObjektZurueck("Die Ean wurde nicht gefunden.");
			}

			// Several EAN records for one code are logged as an error, not as info. For example,
			// two records with agru keys 12 and 15 log "Gefundene KeyAgrus: 12,15".
			if (aeans.Count() != 1)
			{
				return _LoggeFehlerUndGibLeeresObjektZurueck("Die Ean war nicht eindeutig. Gefundene KeyAgrus: " +
				                                             string.Join(",", aeans.Select(x => x.aean_key_agru)));
			}

			var artikel = _ArtikeldatenImplementation
				.HoleAlleFuerFilterUndErweitereArtikelDaten(serverParameter, _ErzeugeFilterkriterien(aeans.FirstOrDefault()));
			// Only a single hit counts: no article at all and several articles for the agru/aaus
			// pair both end the search here.
			if (artikel == null || artikel.Count != 1)
			{
				return _LoggeInfoUndGibLeeresObjektZurueck(string.Format("Die ArtikeldatenSuche ergab kein eindeutiges Ergebnis für die Ean: {0}.", ordpEan));
			}

			var artikeldaten = artikel.FirstOrDefault() as Artikeldaten;
			if (artikeldaten == null)
			{
				return _LoggeInfoUndGibLeeresObjektZurueck("Das Objekt vom Typ Artikel konnte nicht in ein Objekt vom Typ Artikeldaten umgewandelt werden.");
			}

			var barcodes = _AeanImplementation.HoleBarcodesFuer(_ServerParameter, artikeldaten.Grunddaten.agru_key_agru,
				artikeldaten.Ausfuehrung.aaus_key_aaus);
			// A non-null but empty barcode list still passes and gives a successful answer.
			if (barcodes == null)
			{
				return _LoggeInfoUndGibLeeresObjektZurueck("Keine weiteren Barcodes zum Artikel gefunden.");
			}

			artikeldaten.AeanGroessenListe = barcodes;
			return new AuswahlArtikelListeOderKonditionenAntwortNachricht
			{
				Artikel = artikeldaten,
				Bestellkonditionen = new Bestellkonditionen(artikeldaten)
			};
		}


		/// <summary>
		/// Builds two equality filters, one on the agru key and one on the aaus key, both taken
		/// from the one EAN record.
		/// </summary>
		private IList<Filterkriterium> _ErzeugeFilterkriterien(Aean aean)
		{
			var filterkriterien =
				Filterkriterium.FilterkriterienFuer(Filtertyp.Artikel, Operator.Gleich, "agru_key_agru",
					aean.aean_key_agru);

			filterkriterien.Add(
				Filterkriterium.FilterkriteriumFuer(Filtertyp.Artikel, Operator.Gleich, "aaus_key_aaus", aean.aean_key_aaus));

			return filterkriterien;
		}

		private AuswahlArtikelListeOderKonditionenAntwortNachricht _LoggeFehlerUndGibLeeresObjektZurueck(string meldung)
		{
			return _LoggeMeldungUndGibLeeresObjektZurueck(meldung, LogLevel.Fehler);
		}

		private AuswahlArtikelListeOderKonditionenAntwortNachricht _LoggeInfoUndGibLeeresObjektZurueck(string meldung)
		{
			return _LoggeMeldungUndGibLeeresObjektZurueck(meldung, LogLevel.Info);
		}

		private AuswahlArtikelListeOderKonditionenAntwortNachricht _LoggeMeldungUndGibLeeresObjektZurueck(string meldung, LogLevel logLevel)
		{
			// An empty message is not logged, but the empty answer is still returned.
			if (!string.IsNullOrEmpty(meldung))
			{
				LogSchreiber.SchreibeLogEintrag(logLevel, meldung, _ServerParameter.UserId, "ArtikeldatenSucher", null);
			}
			return new AuswahlArtikelListeOderKonditionenAntwortNachricht();
		}

	}
}
