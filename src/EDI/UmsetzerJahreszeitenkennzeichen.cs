/*
 * Sets an article's season from a year entry and a season-flag entry. In requires an article and
 * at least two entries, reads the year and the flag, and then picks a season record. Flag 3 takes
 * the standard-goods season from the service. Any other flag takes the first season whose sais_von
 * lies in that year and whose flag matches. If no season is found, the article's base data stay
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;


namespace Implementationen.EDI
{
	public class UmsetzerJahreszeitenkennzeichen : UmsetzerBasis<Artikel>
	{
		private readonly ISaisImplementation _SaisImplementation;

		private Artikel _Artikel;
		private IList<Sais> _SaisListe;
		private Sais _Sais;

		private short _Jahr;
		private byte _JahreszeitenKennzeichen;

		public UmsetzerJahreszeitenkennzeichen()
			: this(new SaisImplementation())
		{
		}

		/// <summary>
		/// The season service can be injected; the parameterless constructor creates its own.
		/// </summary>
		public UmsetzerJahreszeitenkennzeichen(ISaisImplementation saisService)
		{
			_SaisImplementation = saisService;
		}

		public override void In(Artikel artikel)
		{
			_PruefeArtikel(artikel);
			_PruefeGesetzteEingenschaft();
			_SetzeJahreszeitenkennzeichenUm();
		}

		private void _PruefeArtikel(Artikel artikel)
		{
			if (artikel == null)
				throw new ArgumentNullException("artikel");

			_Artikel = artikel;
		}

		private void _PruefeGesetzteEingenschaft()
		{
			// Only the first two positions are checked for null; the year and flag entries are
			// then searched by kind across the whole list.
			if (_Eigenschaften.Count < 2 || _Eigenschaften[0] == null || _Eigenschaften[1] == null)
				throw new System.IO.InvalidDataException("Eigenschaft ungültig beim UmsetzerJahreszeitenkennzeichen");
		}

		private void _SetzeJahreszeitenkennzeichenUm()
		{
			_ErmittleDieWerteAusDenEigenschaften();
			_ErmittleDieSaisonFuerDenArtikel();
			_SetzeDieErmitteltenWerteInDenArtikelgrunddaten();
		}

		private void _ErmittleDieWerteAusDenEigenschaften()
		{
			// The values are cast down to short and byte before they are used in the filter.
			_Jahr = (short)_ErmittleJahr().Eigenschaftswert;
			_JahreszeitenKennzeichen = (byte)_ErmittleJahreszeitenkennzeichen().Eigenschaftswert;
		}

		private void _ErmittleDieSaisonFuerDenArtikel()
		{
			if (_SollStandardwareVerwendetWerden())
			{
				_ErmittleDieSaisonFuerStandardware();
				return;
			}

			_ErmittleDiePassendeSaison();
		}

		private bool _SollStandardwareVerwendetWerden()
		{
			// Flag value 3 selects the standard-goods season, with no year filter.
			return _JahreszeitenKennzeichen == 3;
		}

		private void _ErmittleDieSaisonFuerStandardware()
		{
			_Sais = _SaisImplementation.ErmittleSaisonStandardware(ServerParameter);
		}

		private void _ErmittleDiePassendeSaison()
		{
			_SaisListe = _SaisImplementation.HoleAlleFuerFilter(ServerParameter, _ErstelleFilterkriterium());

			_ErzeugenSaisAusDerSaisListe();
		}

		private void _ErzeugenSaisAusDerSaisListe()
		{
			if (_SaisListe == null)
				return;

			// An empty result list leaves the season null, so nothing is written to the article.
			_Sais = _SaisListe.FirstOrDefault();
		}

		private void _SetzeDieErmitteltenWerteInDenArtikelgrunddaten()
		{
			if (_Sais == null)
				return;

			// The season name and key are written together, followed by the season's own flag
			// value.
			_Artikel.Grunddaten.SetzeArtikelsaison(_Sais.sais_saison, _Sais.sais_key_saison);
			_Artikel.Grunddaten.agru_jzkz = _Sais.sais_jzkz;
		}

		private Umsetzungseigenschaft _ErmittleJahreszeitenkennzeichen()
		{
			return _Eigenschaften.FirstOrDefault(e => e != null && e.Eigenschaft == Artikeleigenschaft.Jahreszeitenkennzeichen);
		}

		private Umsetzungseigenschaft _ErmittleJahr()
		{
			return _Eigenschaften.FirstOrDefault(e => e != null && e.Eigenschaft == Artikeleigenschaft.Jahr);
		}

		/// <summary>
		/// Example: year 7 and flag 1 give the filters sais_von &gt;= "7", sais_von &lt; "8" and
		/// sais_jzkz = "1".
		/// </summary>
		private IList<Filterkriterium> _ErstelleFilterkriterium()
		{
			return new List<Filterkriterium>()
			{
				new Filterkriterium
					{
						Filtertyp = Filtertyp.Default,
						Operator = Operator.GroesserGleich,
						Tabellenfeld = "sais_von",
						Wert = _Jahr.ToString()
					},
				new Filterkriterium
					{
						Filtertyp = Filtertyp.Default,
						Operator = Operator.KleinerAls,
						Tabellenfeld = "sais_von",
						Wert = (_Jahr + 1).ToString()
					},
				new Filterkriterium
					{
						Filtertyp = Filtertyp.Default,
						Operator = Operator.Gleich,
						Tabellenfeld = "sais_jzkz",
						Wert = _JahreszeitenKennzeichen.ToString()
					}
			};
		}
	}
}
