/*
 * Maps one booking position and its purchase and sales price conditions onto a
 * BuchungDispoPlusPosition, turning every missing price into 0. The net purchase price comes from
 * the position unless that price is missing or zero.
 */
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
	public class BuchungDispoPlusPositionErsteller : IBuchungDispoPlusPositionErsteller
	{
		public BuchungDispoPlusPosition ErstelleFuer(BuchnungsPositionsDaten positionsDaten)
		{
			// positionsDaten, its Preise and their Ek and Vk parts must be non-null, since they
			// are read without checks.
			var preis_ek = positionsDaten.Preise.Ek;
			var preis_vk = positionsDaten.Preise.Vk;
			var buchungDispoPlusPosition = new BuchungDispoPlusPosition
			{
				KeyFili = positionsDaten.KeyFili,
				PosRef = positionsDaten.PosRef,
				Menge = positionsDaten.Menge,
				EkNetto = _ErmittlePreisFuer(positionsDaten.EkNetto, preis_ek.arek_netto),
				EkBrutto = _WandlePreis(preis_ek.arek_brutto),
				Kurs = _WandlePreis(preis_ek.arek_kurs),
				EkKosten = _WandlePreis(preis_ek.arek_kosten),
				EkLief = _WandlePreis(preis_ek.arek_ek_lief),
				VkAktBrutto = _WandlePreis(preis_vk.arvk_vk_akt),
				VkSollBrutto = _WandlePreis(preis_vk.arvk_vk_soll),
				KeyFiliLieferung = positionsDaten.KeyFiliLieferung,
				OrdpStatus = positionsDaten.OrdpStatus
			};

			return buchungDispoPlusPosition;
		}

		private decimal _ErmittlePreisFuer(decimal? preisPosition, decimal? preisKonditionen)
		{
			// Falls back to the condition price when the position price is null or 0. A position
			// price of 0 with a condition price of 12.50 gives 12.50, and null with null gives 0.
			return _WandlePreis(_IstPreisUngueltig(preisPosition) ? preisKonditionen : preisPosition);
		}

		private decimal _WandlePreis(decimal? preis)
		{
			return preis ?? 0;
		}

		private bool _IstPreisUngueltig(decimal? preisPosition)
		{
			return preisPosition == null || preisPosition.Value == 0;
		}
	}
}
