/*
 * Prepares the order positions of an EDIFACT order. ErmittleDaten resets the result lists, loads
 * supplier discounts where the discount model calls for it, and lets ArtikelAbruf fill article
 * data and conditions. It then removes from PositionsListe every position found in the error list.
 * All properties except PositionsListe read and write the ArtikelAbruf instance directly, so
 * setting them here sets what ArtikelAbruf works with. EntferneErledigtePositionen can then drop
 * positions with status 9.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
	public class PositionsErmittler : IPositionsErmittler
	{
		private readonly ILieferantenRabattErmittlerFuerEdifact _RabattErmittler;
		private FehlerObjekt _Fehler;
		private readonly ArtikelAbruf _ArtikelAbruf;

		public IList<Ordp> PositionsListe { get; set; }
		public IList<Bestellkonditionen> KonditionenListe { get { return _ArtikelAbruf.OrderArtikelliste.KonditionenListe; } set { _ArtikelAbruf.OrderArtikelliste.KonditionenListe = value; } }
		public IList<Artikel> ArtikeldatenListe { get { return _ArtikelAbruf.OrderArtikelliste.ArtikeldatenListe; } set { _ArtikelAbruf.OrderArtikelliste.ArtikeldatenListe = value; } }
		public IList<Ordp> PositionsFehlerListe { get { return _ArtikelAbruf.PositionsFehlerListe; } set { _ArtikelAbruf.PositionsFehlerListe = value; } }
		public bool StorniereKeineDispos { get { return _ArtikelAbruf.StorniereKeineDispos; } set { _ArtikelAbruf.StorniereKeineDispos = value; } }


		public PositionsErmittler()
			: this(GlobaleDefinitionen.Fabriken.EdiFabrik.Invoke().Erzeuge<IAuswahlArtikelService>(), new OrdpPreiseAktualisierer(), new LieferantenRabattErmittlerFuerEdifact(), new ArtikeldatenSucher())
		{
		}

		public PositionsErmittler(IAuswahlArtikelService artikelImplementation, IOrdpPreiseAktualisierer ordpPreiseAktualisierer, ILieferantenRabattErmittlerFuerEdifact rabattErmittler, IArtikeldatenSucher artikeldatenSucher)
		{
			_RabattErmittler = rabattErmittler;
			_ArtikelAbruf = new ArtikelAbruf(artikelImplementation, ordpPreiseAktualisierer, artikeldatenSucher);
		}

		/// <summary>
		/// Resets the flag and lists so nothing carries over from a previous call. The returned
		/// FehlerObjekt comes from ArtikelAbruf. Since PositionsListe is the caller's own list,
		/// removals change that list.
		/// </summary>
		public FehlerObjekt ErmittleDaten(ServerParameter serverParameter, int keyOrdk, string lieferantenGln, IList<Ordp> positionsListe, byte rabattModell)
		{
			StorniereKeineDispos = false;
			PositionsListe = positionsListe;
			KonditionenListe = new List<Bestellkonditionen>();
			ArtikeldatenListe = new List<Artikel>();
			PositionsFehlerListe = new List<Ordp>();
			_Fehler = new FehlerObjekt();
			LieferantenRabatt lieferantenRabattListe = _ErmittleLieferantenRabatt(serverParameter, lieferantenGln, rabattModell);
			_Fehler = _ArtikelAbruf.ErmittlePositionsdaten(serverParameter, lieferantenGln, positionsListe, lieferantenRabattListe, rabattModell);
			_EntferneFehlerhaftePositionen();
			return _Fehler;
		}
		/// <summary>
		/// Discount model for which no supplier discount list is loaded.
		/// </summary>
		private const int _RabattModellErweitert = 2;

		/// <summary>
		/// A null list is replaced by an empty one. Matching positions are copied to a separate
		/// list first, because removing items while enumerating the Where query over the same list
		/// would break the enumeration.
		/// </summary>
		public void EntferneErledigtePositionen()
		{
			if (PositionsListe == null)
			{
				PositionsListe = new List<Ordp>();
			}
			if (!PositionsListe.Any())
				return;

			List<Ordp> erledigtePositionenListe = PositionsListe.Where(x => x.ordp_status == 9).ToList();
			foreach (Ordp position in erledigtePositionenListe)
			{
				PositionsListe.Remove(position);
			}
		}

		/// <summary>
		/// List.Remove drops one matching position from PositionsListe for each entry in the error
		/// list.
		/// </summary>
		private void _EntferneFehlerhaftePositionen()
		{
			foreach (Ordp position in PositionsFehlerListe)
			{
				PositionsListe.Remove(position);
			}
		}

		/// <summary>
		/// Model 2 gets an empty discount list, and every other model queries the supplier's
		/// discounts by GLN.
		/// </summary>
		private LieferantenRabatt _ErmittleLieferantenRabatt(ServerParameter serverParameter, string lieferantenGln, byte rabattModell)
		{
			if (rabattModell != _RabattModellErweitert)
			{
				return _RabattErmittler.ErmittleRabattListeFuer(serverParameter, lieferantenGln);
			}
			return new LieferantenRabatt { RabattListe = new List<Rabf>() };
		}
	}
}
