/*
 * Turns each article position of a NOS order data set into one DispoPlus booking, with one booking
 * line per stock entry that has a price. For each article, the booking header is built from the
 * order conditions. Each line gets its quantity from NosBuchungsMengenErmittler. The FS correction
 * then runs, followed by the VPE correction, and a log entry is written when the VPE step lowers
 * the total. Wandle stores its arguments in fields and replaces Buchungen, so bookings from an
 * earlier call are dropped. Failures during conversion are logged and returned as a FehlerObjekt
 * carrying the message, while null arguments throw before any state changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElvoNex;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using Implementationen.EDI.Nos;


namespace Implementationen
{
	/// <summary>
	/// Wandelt NosAuftragsdaten in DispoPlus-Buchungen um
	/// </summary>
	public class NosAuftragsdatenInBuchungWandler : INosAuftragsdatenInBuchungWandler
	{
		#region member

		/// <summary>
		/// Supplied through the constructor; the parameterless constructor creates the default
		/// implementations.
		/// </summary>
		private readonly IVpeMengenInBuchungKorrigierer _VpeMengenInBuchungKorrigierer;
		private readonly IFsMengenInBuchungKorrigierer _FsMengenInBuchungKorrigierer;
		private readonly INosBuchungsMengenErmittler _NosBuchungsMengenErmittler;

		private GlobaleDefinitionen.ServerParameter _ServerParameter;
		private Nose _Nose;
		/// <summary>
		/// Set on each Wandle call and read by the private helpers.
		/// </summary>
		private NosAuftragsdaten _NosAuftragsdaten;
		#endregion

		/// <summary>
		/// Die Buchungen die erstellt wurden
		/// </summary>
		public IList<IBuchung> Buchungen { get; set; }

		/// <summary>
		/// KOnstruktor
		/// </summary>
		public NosAuftragsdatenInBuchungWandler()
			: this(new VpeMengenInBuchungKorrigierer(), new FsMengenInBuchungKorrigierer(), new NosBuchungsMengenErmittler())
		{ }

		public NosAuftragsdatenInBuchungWandler(IVpeMengenInBuchungKorrigierer vpeMengenInBuchungKorrigierer, IFsMengenInBuchungKorrigierer fsMengenInBuchungKorrigierer, INosBuchungsMengenErmittler nosBuchungsMengenErmittler)
		{
			_VpeMengenInBuchungKorrigierer = vpeMengenInBuchungKorrigierer;
			_FsMengenInBuchungKorrigierer = fsMengenInBuchungKorrigierer;
			_NosBuchungsMengenErmittler = nosBuchungsMengenErmittler;
			// Initialised so that Buchungen is not null before the first Wandle call.
			Buchungen = new List<IBuchung>();
		}

		/// <summary>
		/// Wandelt die NosAuftragsdaten in DispoPlus-Buchungen um
		/// </summary>
		/// <param name="serverParameter">ServerParameter</param>
		/// <param name="nose">Benötigt die Nose-Einstellungen</param>
		/// <param name="nosAuftragsdaten">Enthält die Daten aus dem NOOS</param>
		public FehlerObjekt Wandle(ServerParameter serverParameter, Nose nose, NosAuftragsdaten nosAuftragsdaten)
		{
			// Checked before any field is assigned, so a null argument leaves the previous state
			// and bookings untouched.
			_PruefeParameter(serverParameter, nose, nosAuftragsdaten);

			_ServerParameter = serverParameter;
			_NosAuftragsdaten = nosAuftragsdaten;
			_Nose = nose;
			Buchungen = new List<IBuchung>();

			return _Wandle();
		}

		private static void _PruefeParameter(ServerParameter serverParameter, Nose nose, NosAuftragsdaten nosAuftragsdaten)
		{
			if (serverParameter == null)
			{
				throw new ArgumentNullException("serverParameter");
			}
			if (nose == null)
			{
				throw new ArgumentNullException("nose");
			}
			if (nosAuftragsdaten == null)
			{
				throw new ArgumentNullException("nosAuftragsdaten");
			}
		}

		private FehlerObjekt _Wandle()
		{
			// Every exception raised while converting is caught here, including the null checks on
			// articles and conditions; bookings added before the failure remain in Buchungen.
			try
			{
                // A null article list is an error, while an empty list gives no bookings and a
                // successful result.
                if (_NosAuftragsdaten.NosArtikel == null)
                {
                    throw new ArgumentException(StaticsResourcen.Resourcen["NosArtikelNull"]);
                }

				// One booking per article position, in list order.
				foreach (var p in _NosAuftragsdaten.NosArtikel)
					Buchungen.Add(_ErzeugeDispoPlusBuchungenFuer(p));
			}
			catch (Exception x)
			{
				// The exception is logged under the user id with the source "IPOS", and its
				// message is returned.
				LogSchreiber.SchreibeException(x, _ServerParameter.UserId, "IPOS");
				return new FehlerObjekt(x.Message);
			}
			return new FehlerObjekt();
		}

		private BuchungDispoPlus _ErzeugeDispoPlusBuchungenFuer(NosArtikelposition nosArtikel)
		{
			if (nosArtikel == null)
			{
                throw new ArgumentNullException(StaticsResourcen.Resourcen["NosArtikelNull"]);
			}
			var buchung = _ErzeugeBuchung(nosArtikel);

			// FS correction runs before VPE correction, so the VPE step works on quantities
			// already corrected by the FS step.
			_FsMengenInBuchungKorrigierer.KorrigiereFuer(_ServerParameter, buchung, nosArtikel.Bestellkonditionen, _Nose);
			_KorrigiereMengenAnhandVpe(nosArtikel, buchung);

			return buchung;
		}

		private void _KorrigiereMengenAnhandVpe(NosArtikelposition nosArtikel, BuchungDispoPlus buchung)
		{
			// Totals are taken before and after the VPE correction; only a decrease is logged, for
			// example 7 before and 6 after logs "Menge: 7 => 6".
			var mengeGesamtVorKorrekturPerVpe = buchung.Positionen.Sum(p => p.Menge);
			_VpeMengenInBuchungKorrigierer.KorrigiereFuer(buchung, nosArtikel.Bestellkonditionen, _Nose);
			var mengeGesamtNachKorrekturPerVpe = buchung.Positionen.Sum(p => p.Menge);

			if (mengeGesamtVorKorrekturPerVpe > mengeGesamtNachKorrekturPerVpe)
				LogSchreiber.SchreibeLogEintrag(LogLevel.Info, "Mengenkorrektur aus VPE - KeyAgru: " + buchung.KeyAgru + " Menge: " + mengeGesamtVorKorrekturPerVpe + " => " + mengeGesamtNachKorrekturPerVpe, _ServerParameter.UserId, "IPOS");
		}

		private BuchungDispoPlus _ErzeugeBuchung(NosArtikelposition nosArtikel)
		{
			var buchung = _ErzeugeBuchungDispoPlus(nosArtikel);
			_FuegeBuchungspositionenHinzu(nosArtikel, buchung);

			return buchung;
		}

		private BuchungDispoPlus _ErzeugeBuchungDispoPlus(NosArtikelposition nosArtikel)
		{
            // These checks stop the price list access below from failing on null; the currency
            // comes from the first price entry.
            if (nosArtikel.Bestellkonditionen == null)
            {
                throw new DataException((StaticsResourcen.Resourcen["NosArtikelBestellkonditionenSindNull"]));
            }

            if (nosArtikel.Bestellkonditionen.Artikelpreise == null)
            {
                throw new DataException((StaticsResourcen.Resourcen["NosArtikelBestellkonditionenArtikelpreiseSindNull"]));
            }

            if (nosArtikel.Bestellkonditionen.Artikelpreise.Preise == null)
            {
                throw new DataException((StaticsResourcen.Resourcen["NosArtikelBestellkonditionenArtikelpreisePreiseSindNull"]));
            }

			return new BuchungDispoPlus()
			{
				Parameter = _ServerParameter,
				KeyAgru = nosArtikel.Bestellkonditionen.KeyAgru,
				KeyAaus = nosArtikel.Bestellkonditionen.KeyAaus,
				Liefertermin = DateTime.Today.AddDays(_Nose.nose_liefertermin_heute_plus),
				Waehrung = nosArtikel.Bestellkonditionen.Artikelpreise.Preise[0].Ek.arek_ek_waer,
				Warengruppe = nosArtikel.Bestellkonditionen.Warengruppe,
				Katalognummer = nosArtikel.Bestellkonditionen.KatalogNummer,
				Positionen = new List<BuchungDispoPlusPosition>()
			};
		}

		private void _FuegeBuchungspositionenHinzu(NosArtikelposition nosArtikel, BuchungDispoPlus buchung)
		{
			foreach (var abes in nosArtikel.Bestand)
			{
				// A stock entry with no price for its branch and pos ref is skipped, so a booking
				// can end up without lines.
				var preisPosition = nosArtikel.Bestellkonditionen.Artikelpreise.ErmittleArtikelpreisFuer(abes.abes_key_fili, abes.abes_pos_ref);
				if (preisPosition != null)
					buchung.Positionen.Add(_ErzeugeBuchungDispoPlusPosition(abes, preisPosition));
			}
		}

		private BuchungDispoPlusPosition _ErzeugeBuchungDispoPlusPosition(Abes abes, PreisPosition pp)
		{
			// The quantity can be 0, and such a line is still added.
			var buchungsMenge = _NosBuchungsMengenErmittler.ErmittleBuchungsMengeMit(_ServerParameter, abes, _Nose);
			
			return new BuchungDispoPlusPosition()
			{
				KeyFili = abes.abes_key_fili,
				PosRef = abes.abes_pos_ref,
				Menge = buchungsMenge,
				Kurs = pp.Ek.arek_kurs ?? 0,
				EkNetto = pp.Ek.arek_netto ?? 0,
				EkBrutto = pp.Ek.arek_brutto ?? 0,
				EkLief = pp.Ek.arek_ek_lief ?? 0,
				EkKosten = pp.Ek.arek_kosten,
				VkAktBrutto = pp.Vk.arvk_vk_akt,
				VkSollBrutto = pp.Vk.arvk_vk_soll ?? 0
			};
		}
	}
}
