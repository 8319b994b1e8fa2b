namespace Implementationen.EDI.Edifact
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	using GlobaleDefinitionen;

	using ElvoNex;
	using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;

	/// <summary>
	///  Die Auslagerung der Artikelholung aus <see cref="OrdRspImporter"/> soll einen übersichtlicheren Code ermöglichen.
	/// </summary>
	internal class ArtikelAbruf
	{
		private FehlerObjekt _Fehler;
		private LieferantenRabatt _LieferantenRabatt;
		private readonly OrdpAktualisierer _OrdpAktualisierer;
		public readonly OrderArtikelliste OrderArtikelliste;
		private byte _RabattModell;

		/// <summary>
		/// Moves the article lookup out of OrdRspImporter; the article list and price updater are
		/// owned by this instance and reused across calls.
		/// </summary>
		public ArtikelAbruf(IAuswahlArtikelService auswahlArtikelImplementation, IOrdpPreiseAktualisierer ordpPreiseAktualisierer, IArtikeldatenSucher artikeldatenSucher)
		{
			OrderArtikelliste = new OrderArtikelliste(auswahlArtikelImplementation, artikeldatenSucher);

			_OrdpAktualisierer = new OrdpAktualisierer(ordpPreiseAktualisierer);
		}

		/// <summary>
		///  Die zu verarbeitenden Artikelpositionen.
		/// </summary>
		/// <value>Die Order-Positionen.</value>
		public IList<Ordp> PositionsListe { get; set; }

		/// <summary>
		/// Collects every position that could not be updated, whether the article was missing, an
		/// exception occurred or the price update reported errors.
		/// </summary>
		public IList<Ordp> PositionsFehlerListe { get; set; }

		/// <summary>
		///   Gibt an, ob Dispos nicht storniert werden sollen.
		/// </summary>
		/// <value>True, wenn bei einer Position ein Fehler aufgetreten ist.</value>
		public bool StorniereKeineDispos { get; set; }

		/// <summary>   Hole den Artikelabruf. </summary>
		/// <param name="serverParameter">   Das Server-Parameter. </param>
		/// <param name="lieferantenGln">    The lieferanten GLN. </param>
		/// <param name="positionen">        Die Positionen. </param>
		/// <param name="lieferantenRabatt"> Der Lieferantenrabatt. </param>
		/// <param name="rabattmodell">      Das Rabattmodell. </param>
		/// <returns> Die aufgetretenen Fehler. </returns>
		public FehlerObjekt ErmittlePositionsdaten(ServerParameter serverParameter, string lieferantenGln, IList<Ordp> positionen, LieferantenRabatt lieferantenRabatt, byte rabattmodell)
		{
			// All per-call state is reset here, so results from a previous order never carry over.
			_LieferantenRabatt = lieferantenRabatt;
			_RabattModell = rabattmodell;
			StorniereKeineDispos = false;
			PositionsListe = positionen;
			_Fehler = new FehlerObjekt();
			PositionsFehlerListe = new List<Ordp>();
			OrderArtikelliste.Initialisiere();

			foreach (var ordp in positionen)
			{
				_Aktualisiere(serverParameter, lieferantenGln, ordp);
			}

			return _Fehler;
		}

		private void _Aktualisiere(ServerParameter serverParameter, string lieferantenGln, Ordp ordp)
		{
			try
			{
				// A missing article is only logged as info and not added to the returned errors;
				// the position is still marked as failed.
				var artikel = OrderArtikelliste.HoleArtikel(serverParameter, lieferantenGln, ordp);
				if (artikel == null)
				{
					string msg = "Dispo nicht gebucht: Fehler beim Laden der Konditionen. Lieferant: " + lieferantenGln + " EAN: " + ordp.ordp_ean + " Katalog: " +
							ordp.ordp_katalognr;
					PositionsFehlerListe.Add(ordp);
					// Set once any position fails and never reset within the same call.
					StorniereKeineDispos = true;

					LogSchreiber.SchreibeLogEintrag(LogLevel.Info, msg, serverParameter.UserId, "IPOS", null);
				}
				else
				{
					_AktualisiereOrdp(serverParameter, ordp, artikel);
				}
			}
			catch (Exception ex)
			{
				var msg = "Fehler beim Laden der Konditionen. Lieferant: " + lieferantenGln + " EAN: " + ordp.ordp_ean + " Katalog: " + ordp.ordp_katalognr;
				LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, msg, serverParameter.UserId, "IPOS", ex);

				_Fehler.Add(msg + "\r\nException:\r\n" + ex);
				PositionsFehlerListe.Add(ordp);
				StorniereKeineDispos = true;
			}
		}

		private void _AktualisiereOrdp(ServerParameter serverParameter, Ordp ordp, Artikel artikel)
		{
			var konditionen = OrderArtikelliste.ErmittleKondition(artikel.Grunddaten.agru_key_agru, artikel.Ausfuehrung.aaus_key_aaus);
			if (konditionen == null)
			{
				// Thrown deliberately so the caller's catch logs it and marks the position as
				// failed.
				throw new InvalidDataException("Keine Konditionen gefunden.");
			}
			var fehler = _OrdpAktualisierer.AktualisiereOrdp(serverParameter, ordp, artikel, konditionen, _LieferantenRabatt, _RabattModell);
			if (fehler.HatFehler())
			{
				// Update errors mark the position as failed but do not set StorniereKeineDispos
				// and are not added to _Fehler.
				PositionsFehlerListe.Add(ordp);
			}
		}
	}
}
