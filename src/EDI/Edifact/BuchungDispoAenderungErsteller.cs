/*
 * Builds one BuchungDispoAenderung record per call, either for a delivery-date change or for a
 * price change. Each public method first checks its arguments and copies them into fields. It then
 * creates a fresh record and fills the shared key values from the order position, the
 * order-response header and the branch key. Last, it writes the change-specific values. Because
 * the arguments pass through instance fields, calls on one instance must not overlap.
 */
using System;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
	public class BuchungDispoAenderungErsteller : IBuchungDispoAenderungErsteller
	{
		private ServerParameter _ServerParameter;
		private Ordk _OrdRspKopf;
		private Bpar _AuftragsPosition;
		private Bpag _AuftragsGroesse;
		private DateTime _BisherigerLiefertermin;
		private int _KeyFili;

		/// <summary>
		/// Record under construction. It is replaced by a new object on every call, so records
		/// returned earlier are not touched again.
		/// </summary>
		private BuchungDispoAenderung _BuchungDispoAenderung;

		public BuchungDispoAenderung ErstelleBuchungLieferterminAenderung(ServerParameter serverParameter, Bpar auftragsPosition, DateTime bisherigerLiefertermin, int keyFili, Ordk ordRspKopf)
		{
			// Must run first, because the key step below reads the fields that this check sets.
			_PruefeLieferteminAenderungsParameter(serverParameter, auftragsPosition, bisherigerLiefertermin, keyFili, ordRspKopf);
			_BereiteAenderungsBuchungVor();

			_TrageLieferterminAenderungEin();
			return _BuchungDispoAenderung;
		}

		public BuchungDispoAenderung ErstelleBuchungPreisAenderung(ServerParameter serverParameter, Bpar auftragsPosition, Bpag auftragsGroesse, Ordk ordRspKopf)
		{
			_PruefePreisAenderungsParameter(serverParameter, auftragsPosition, auftragsGroesse, ordRspKopf);
			_BereiteAenderungsBuchungVor();

			_TragePreisAenderungEin();
			return _BuchungDispoAenderung;
		}

		private void _TrageLieferterminAenderungEin()
		{
			// Only the date passed in is written and the price fields stay unset. PosRef is forced
			// to 0, so every date change of a position has size reference 0.
			_BuchungDispoAenderung.Liefertermin = _BisherigerLiefertermin;
			_BuchungDispoAenderung.PosRef = 0;
		}

		/// <summary>
		/// Does not set Liefertermin; the grouping step tells price records and date records apart
		/// only by that date.
		/// </summary>
		private void _TragePreisAenderungEin()
		{
			_BuchungDispoAenderung.EkLief = _AuftragsGroesse.bpag_ek_lief;
			// The exchange rate comes from the order position, while the prices and PosRef come
			// from the size row.
			_BuchungDispoAenderung.Kurs = _AuftragsPosition.bpar_kurs;
			_BuchungDispoAenderung.EkBrutto = _AuftragsGroesse.bpag_ek_brutto;
			_BuchungDispoAenderung.EkNetto = _AuftragsGroesse.bpag_ek;
			_BuchungDispoAenderung.VkSollBrutto = _AuftragsGroesse.bpag_vk_soll_brutto;
			_BuchungDispoAenderung.PosRef = _AuftragsGroesse.bpag_pos_ref;
		}

		private void _BereiteAenderungsBuchungVor()
		{
			_InitialisiereBuchungDispoAenderung();
			_TrageSchluesselwerteEin();
		}

		private void _InitialisiereBuchungDispoAenderung()
		{
			_BuchungDispoAenderung = new BuchungDispoAenderung();
		}

		private void _TrageSchluesselwerteEin()
		{
			_BuchungDispoAenderung.Parameter = _ServerParameter;
			_BuchungDispoAenderung.Bestellnummer = _AuftragsPosition.bpar_bestnr;
			_BuchungDispoAenderung.LfdNr = _AuftragsPosition.bpar_lfd_nr;
			_BuchungDispoAenderung.KeyAgru = _AuftragsPosition.bpar_key_agru;
			_BuchungDispoAenderung.KeyAaus = _AuftragsPosition.bpar_key_aaus;
			// For date changes the branch key comes from the argument; for price changes it comes
			// from the size row.
			_BuchungDispoAenderung.KeyFili = _KeyFili;
			_BuchungDispoAenderung.KeyOrdk = _OrdRspKopf.ordk_key_ordk;
		}

		private void _PruefeLieferteminAenderungsParameter(ServerParameter serverParameter, Bpar auftragsPosition, DateTime bisherigerLiefertermin, int keyFili, Ordk ordRspKopf)
		{
			if (serverParameter is null)
				throw new ArgumentNullException(nameof(serverParameter));
			if (auftragsPosition is null)
				throw new ArgumentNullException(nameof(auftragsPosition));
			if (ordRspKopf is null)
				throw new ArgumentNullException(nameof(ordRspKopf));

			_ServerParameter = serverParameter;
			_AuftragsPosition = auftragsPosition;
			// The date is a value type and is not checked, so any value is accepted, including the
			// default.
			_BisherigerLiefertermin = bisherigerLiefertermin;
			_KeyFili = keyFili;
			_OrdRspKopf = ordRspKopf;
		}

		private void _PruefePreisAenderungsParameter(ServerParameter serverParameter, Bpar auftragsPosition, Bpag auftragsGroesse, Ordk ordRspKopf)
		{
			if (serverParameter is null)
				throw new ArgumentNullException(nameof(serverParameter));
			if (auftragsPosition is null)
				throw new ArgumentNullException(nameof(auftragsPosition));
			if (auftragsGroesse is null)
				throw new ArgumentNullException(nameof(auftragsGroesse));
			if (ordRspKopf is null)
				throw new ArgumentNullException(nameof(ordRspKopf));

			_ServerParameter = serverParameter;
			_AuftragsPosition = auftragsPosition;
			_AuftragsGroesse = auftragsGroesse;
			// Price changes take their branch key from the size row instead of a separate
			// argument.
			_KeyFili = auftragsGroesse.bpag_key_fili;
			_OrdRspKopf = ordRspKopf;
		}
	}
}
