/*
 * Splits the quantities of incoming order-response booking positions across the open size records
 * (Bpag) of an order and collects the results as output bookings per branch and running number.
 * VerteileBuchungen checks and stores its arguments and computes each matching size's open
 * quantity (OffeneDispo). It then loads the branch list and handles each incoming booking position
 * by position. Instance fields carry the state of one run between the private methods: the current
 * booking, the current size, the remaining quantity and the output list. OffeneDispo on the shared
 * Bpag objects goes down as quantity is assigned, so later positions see only what is left.
 * InitialisiereDbZugriff passes database access to the branch service that is used when the branch
 * list is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using Implementationen;
using GlobaleDefinitionen.Extensions;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact.OrdRspImport.Verarbeitung
{
	public class PositionsbuchungenVerteiler : IPositionsbuchungenVerteiler
	{
		/// <summary>
		/// Branch key 0. It is tried as the ordering branch on the fallback paths and is skipped
		/// when the other real branches are iterated.
		/// </summary>
		private const int _KeyFili0 = 0;

		private readonly IFiliService _FiliService;

		private readonly IOrdRspEkPreiseKorrektur _OrdRspEkPreiseKorrektur;

		/// <summary>
		/// Result of the last VerteileBuchungen call. It is replaced by a new list on each call, or
		/// by the input list itself when the order has no sizes.
		/// </summary>
		public IList<IBuchungDispoPlus> Buchungen { get; set; }
		private IList<IBuchungDispoPlus> _EingangsBuchungen;
		private Auftragsdaten _Auftragsdaten;
		private Bpag _Bpag;
		/// <summary>
		/// Quantity of the current position still to be placed. Each created dispo position
		/// subtracts its amount from it, and it must not drop below 0.
		/// </summary>
		private int _ZuVerteilendeMenge;
		private IList<BuchungDispoPlus> _AusgangsBuchungen;
		private ServerParameter _ServerParameter;
		private IList<Fili> _FiliListe;
		private FehlerObjekt _Fehler;
		private BuchungDispoPlusPosition _DispoPlusPosition;

		private IBuchungDispoPlus _AktuelleBuchung;

		private Lein _Lieferanteneinstellungen;

		/// <summary>
		/// Wires the concrete branch service and purchase-price correction.
		/// </summary>
		public PositionsbuchungenVerteiler()
			: this(new FiliImplementation(), new OrdRspEkPreiseKorrektur())
		{
		}

		public PositionsbuchungenVerteiler(IFiliService filiService, IOrdRspEkPreiseKorrektur ordRspEkPreiseKorrektur)
		{
			_FiliService = filiService;
			_OrdRspEkPreiseKorrektur = ordRspEkPreiseKorrektur;
		}

		public void InitialisiereDbZugriff(IDbZugriff dbZugriff)
		{
			_FiliService.InitialisiereImplementation(dbZugriff);
		}

		/// <summary>
		/// Null server parameters, bookings or order data throw ArgumentNullException. The supplier
		/// settings are not checked; they are only passed on to the price correction.
		/// </summary>
		public FehlerObjekt VerteileBuchungen(ServerParameter serverParameter, IList<IBuchungDispoPlus> buchungen, Auftragsdaten auftragsdaten, Lein lieferanteneinstellungen)
		{
			_PruefeUndSpeichereParameter(serverParameter, buchungen, auftragsdaten, lieferanteneinstellungen);
			_InitialisiereAusgangsBuchungen();
			return _ErmittleAusgangsBuchungen();
		}

		private void _PruefeUndSpeichereParameter(ServerParameter serverParameter, IList<IBuchungDispoPlus> buchungen, Auftragsdaten auftragsdaten, Lein lieferanteneinstellungen)
		{
			if (serverParameter == null)
			{
				throw new ArgumentNullException("serverParameter");
			}
			if (buchungen == null)
			{
				throw new ArgumentNullException("buchungen");
			}
			if (auftragsdaten == null)
			{
				throw new ArgumentNullException("auftragsdaten");
			}
			_ServerParameter = serverParameter;
			_EingangsBuchungen = buchungen;
			_Auftragsdaten = auftragsdaten;
			_Bpag = null;
			_Lieferanteneinstellungen = lieferanteneinstellungen;
			// Open quantities must be set before distribution, because both size loaders and the
			// per-branch split select only sizes with OffeneDispo > 0.
			_TrageOffeneDispoInAuftragEin();
		}

		private void _TrageOffeneDispoInAuftragEin()
		{
			if (_EingangsBuchungen == null || !_EingangsBuchungen.Any())
			{
				return;
			}
			// Only the first booking's order number and article keys select the sizes to
			// initialise. Sizes matching other bookings keep whatever OffeneDispo they already
			// had.
			int bestNr = _EingangsBuchungen[0].Bestellnummer;
			int keyAgru = _EingangsBuchungen[0].KeyAgru;
			byte keyAaus = _EingangsBuchungen[0].KeyAaus;
			List<Bpag> groessen = (from g in _Auftragsdaten.Groessen
				where g.bpag_bestnr == bestNr && g.bpag_key_agru == keyAgru && g.bpag_key_aaus == keyAaus
				select g).ToList();
			groessen.ForEach(delegate(Bpag g)
			{
				// Example: bpag_menge 10 and bpag_eing_menge 4 give OffeneDispo 6, and a null
				// eing_menge gives 10. The int cast truncates, so 10 - 3.5 becomes 6.
				g.OffeneDispo = (int)(g.bpag_menge - (g.bpag_eing_menge ?? 0m));
			});
		}

		private void _InitialisiereAusgangsBuchungen()
		{
			Buchungen = new List<IBuchungDispoPlus>();
		}

		private FehlerObjekt _ErmittleAusgangsBuchungen()
		{
			_Fehler = new FehlerObjekt();
			// With no sizes there is nothing to split, so the input bookings are returned
			// unchanged and no branch list is loaded.
			if (!_Auftragsdaten.Groessen.Any())
			{
				Buchungen = _EingangsBuchungen;
				return _Fehler;
			}
			if (!_EmittleDieFilialen())
			{
				return _Fehler;
			}
			foreach (IBuchungDispoPlus buchung in _EingangsBuchungen)
			{
				_UebernehmeDieDispoPlusBuchung(buchung);
			}
			return _Fehler;
		}

		/// <summary>
		/// Returns the negation of HatFehler. An empty branch list records an error, and an
		/// exception records its text and returns false directly. A non-empty list is re-sorted by
		/// fili_fili, which sets the order later used by _VerteileMengeAufDieEchteFiliale.
		/// </summary>
		private bool _EmittleDieFilialen()
		{
			try
			{
				_FiliListe = _FiliService.HoleSortierteKurzlisteDerFilialen(_ServerParameter);
				if (_FiliListe.Any())
				{
					_FiliListe = (from y in _FiliListe
						orderby y.fili_fili
						select y).ToList();
				}
				else
				{
					_Fehler.Add("PositionsbuchungenVerteiler: Es konnte keine Liste der Filialen ermittelt werden.");
				}
			}
			catch (Exception ex)
			{
				_Fehler.Add(ex.ToString());
				return false;
			}
			return !_Fehler.HatFehler();
		}

		/// <summary>
		/// Each incoming booking gets a fresh output list that is appended to Buchungen only after
		/// all its positions are handled. _Bpag is reset so the booking lookup does not use a size
		/// from the previous booking.
		/// </summary>
		private void _UebernehmeDieDispoPlusBuchung(IBuchungDispoPlus buchung)
		{
			_AktuelleBuchung = buchung;
			_AusgangsBuchungen = new List<BuchungDispoPlus>();
			_Bpag = null;
			foreach (BuchungDispoPlusPosition position in buchung.Positionen)
			{
				_VerteileDieMengenDerPosition(position);
			}
			Buchungen.AddRange(_AusgangsBuchungen);
		}

		private void _VerteileDieMengenDerPosition(IBuchungDispoPlusPosition buchungsPosition)
		{
			BuchungDispoPlusPosition position = _ErzeugeNeuePositionAus(buchungsPosition);
			int? keyFiliLieferort = _Auftragsdaten.Kopf.bkop_key_fili_lieferort;
			// Lifted comparison: a null delivery branch compares as not greater than 0, so null, 0
			// and negative keys all take the dispo path.
			if (keyFiliLieferort > 0)
			{
				_VerteileMitAuftragsdaten(position);
			}
			else
			{
				_VerteileMitDispodaten(position);
			}
		}

		/// <summary>
		/// Fallback order: sizes with the matching delivery date, then sizes without the date
		/// check, then branch 0 across both lists. Anything still unplaced goes to the
		/// delivery-branch position through _BeruecksichtigeRest.
		/// </summary>
		private void _VerteileMitAuftragsdaten(BuchungDispoPlusPosition position)
		{
			_ErmittleDieZuVerteilendeMenge(position);
			IList<Bpag> bestellPositionenMitLiefertermin = _LadeBestellpositionenMitBeruecksichtigungDerLiefertermin(position);
			if (_VerteileDieBestaetigteMengeMitAuftragsdaten(position, bestellPositionenMitLiefertermin))
			{
				return;
			}
			IList<Bpag> bestellPositionenOhneLiefertermin = _LadeBestellpositionenOhneBeruecksichtigungDerLiefertermin(position);
			if (!_VerteileDieBestaetigteMengeMitAuftragsdaten(position, bestellPositionenOhneLiefertermin) && !_VerteileMengenAufDieBestellFiliale(_KeyFili0, position, bestellPositionenMitLiefertermin, bestellPositionenOhneLiefertermin))
			{
				_BeruecksichtigeRest(position);
			}
		}

		/// <summary>
		/// When the position names a specific branch (not the unassigned-dispo key), only that
		/// branch's sizes are tried, and the remainder becomes a position for the position's own
		/// branch. Otherwise branch 0 is tried, and the remainder is added for the position's
		/// branch.
		/// </summary>
		private void _VerteileMitDispodaten(BuchungDispoPlusPosition position)
		{
			_ErmittleDieZuVerteilendeMenge(position);
			IList<Bpag> bestellPositionenMitLiefertermin = _LadeBestellpositionenMitBeruecksichtigungDerLiefertermin(position);
			IList<Bpag> bestellPositionenOhneLiefertermin = _LadeBestellpositionenOhneBeruecksichtigungDerLiefertermin(position);
			if (position.KeyFili != _Auftragsdaten.KeyFiliUnverteilteDispo)
			{
				if (!_VerteileMengenAufDieBestellFiliale(position.KeyFili, position, bestellPositionenMitLiefertermin, bestellPositionenOhneLiefertermin))
				{
					BuchungDispoPlusPosition posNeu = _ErzeugeNeuePositionFuerRestmenge(position);
					_FuegeZuPositionenHinzu(posNeu);
					return;
				}
			}
			else
			{
				if (_VerteileMengenAufDieBestellFiliale(_KeyFili0, position, bestellPositionenMitLiefertermin, bestellPositionenOhneLiefertermin))
				{
					return;
				}
				_FuegeDenRestFuerDieLieferFilialeHinzu(position);
			}
		}

		private bool _VerteileMengenAufDieBestellFiliale(int keyFili, BuchungDispoPlusPosition position, IEnumerable<Bpag> bestellPositionenMitLiefertermin, IEnumerable<Bpag> bestellPositionenOhneLiefertermin)
		{
			// Short-circuit: the undated list is tried only if the dated list did not use up the
			// quantity. A size present in both lists cannot be assigned twice, because its
			// OffeneDispo has already been lowered.
			return _VerteileDieBestaetigteMengeFuerEineFiliale(keyFili, position, bestellPositionenMitLiefertermin) || _VerteileDieBestaetigteMengeFuerEineFiliale(keyFili, position, bestellPositionenOhneLiefertermin);
		}

		private void _ErmittleDieZuVerteilendeMenge(IBuchungDispoPlusPosition position)
		{
			_ZuVerteilendeMenge = position.Menge;
		}

		/// <summary>
		/// Tries the order's delivery branch first when one is set and positive, then every other
		/// real branch.
		/// </summary>
		private bool _VerteileDieBestaetigteMengeMitAuftragsdaten(BuchungDispoPlusPosition position, IList<Bpag> bpagListe)
		{
			if (bpagListe == null || !bpagListe.Any())
			{
				return false;
			}
			int? keyFiliLieferort = _Auftragsdaten.Kopf.bkop_key_fili_lieferort;
			if (keyFiliLieferort.HasValue)
			{
				if (keyFiliLieferort > 0 && _VerteileDieBestaetigteMengeFuerEineFiliale(_Auftragsdaten.Kopf.bkop_key_fili_lieferort.Value, position, bpagListe))
				{
					return true;
				}
			}
			return _VerteileMengeAufDieEchteFiliale(position, bpagListe);
		}

		private IList<Bpag> _LadeBestellpositionenMitBeruecksichtigungDerLiefertermin(BuchungDispoPlusPosition position)
		{
			// With an EAN on the position, only order lines carrying that EAN provide allowed
			// running numbers. Without one, all order lines do.
			List<short> verfuegbareLfdNummern = (string.IsNullOrWhiteSpace(position.FsEan) ? _Auftragsdaten.Positionen.Select((Bpar x) => x.bpar_lfd_nr).Distinct().ToList() : _Auftragsdaten.Positionen.Where((Bpar p) => p.bpar_fs_eannr == position.FsEan).Select((Bpar x) => x.bpar_lfd_nr).Distinct().ToList());
			// Matches the current booking's article keys, order number and delivery date, plus the
			// position reference, and keeps only sizes with open quantity.
			return _Auftragsdaten.Groessen.Where((Bpag x) => x.bpag_key_agru == _AktuelleBuchung.KeyAgru && x.bpag_key_aaus == _AktuelleBuchung.KeyAaus && x.bpag_bestnr == _AktuelleBuchung.Bestellnummer && x.bpag_liefzeit == _AktuelleBuchung.Liefertermin && x.bpag_pos_ref == position.PosRef && x.OffeneDispo > 0 && verfuegbareLfdNummern.Contains(x.bpag_lfd_nr)).ToList();
		}

		private IList<Bpag> _LadeBestellpositionenOhneBeruecksichtigungDerLiefertermin(BuchungDispoPlusPosition position)
		{
			List<short> verfuegbareLfdNummern = ((!string.IsNullOrWhiteSpace(position.FsEan)) ? _Auftragsdaten.Positionen.Where((Bpar p) => p.bpar_fs_eannr == position.FsEan).Select((Bpar x) => x.bpar_lfd_nr).Distinct().ToList() : _Auftragsdaten.Positionen.Select((Bpar x) => x.bpar_lfd_nr).Distinct().ToList());
			return _Auftragsdaten.Groessen.Where((Bpag x) => x.bpag_key_agru == _AktuelleBuchung.KeyAgru && x.bpag_key_aaus == _AktuelleBuchung.KeyAaus && x.bpag_bestnr == _AktuelleBuchung.Bestellnummer && x.bpag_pos_ref == position.PosRef && x.OffeneDispo > 0 && verfuegbareLfdNummern.Contains(x.bpag_lfd_nr)).ToList();
		}

		private bool _VerteileMengeAufDieEchteFiliale(BuchungDispoPlusPosition position, IList<Bpag> bpagListe)
		{
			// Walks the branches in fili_fili order, leaving out the delivery branch and branch 0,
			// and stops at the first branch that takes the full remaining quantity.
			foreach (Fili filiale in _FiliListe.Where((Fili x) => x.fili_key_fili != _Auftragsdaten.Kopf.bkop_key_fili_lieferort && x.fili_key_fili != _KeyFili0))
			{
				if (_VerteileDieBestaetigteMengeFuerEineFiliale(filiale.fili_key_fili, position, bpagListe))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// An exact match is preferred. Example: with 5 remaining and sizes open 3 and 5, the size
		/// with 5 is used. With sizes 3 and 4, the first takes 3, the second takes 2 and keeps 2
		/// open, and the method returns true.
		/// </summary>
		private bool _VerteileDieBestaetigteMengeFuerEineFiliale(int keyFili, BuchungDispoPlusPosition position, IEnumerable<Bpag> bpagListe)
		{
			List<Bpag> groessenDerFiliale = (from x in bpagListe
				where x.bpag_key_fili == keyFili && x.OffeneDispo > 0
				select x).ToList();
			if (!groessenDerFiliale.Any())
			{
				return false;
			}
			// _Bpag stays on the last size considered. _FuegeZuPositionenHinzu and the booking
			// lookup read it for price correction and running-number grouping.
			_Bpag = groessenDerFiliale.FirstOrDefault((Bpag x) => x.OffeneDispo == _ZuVerteilendeMenge);
			if (_Bpag != null)
			{
				return _ErstelleDispoPositionen(position, _Bpag);
			}
			foreach (Bpag groesse in groessenDerFiliale)
			{
				_Bpag = groesse;
				if (_ErstelleDispoPositionen(position, _Bpag))
				{
					return true;
				}
			}
			return false;
		}

		private bool _ErstelleDispoPositionen(IBuchungDispoPlusPosition position, Bpag bpag)
		{
			_ErstelleNeueDispoPlusPositionAus(position, bpag);
			// _ErstelleNeueDispoPlusPositionAus never assigns more than the remaining quantity, so
			// a negative result can only come from a negative starting quantity. Returns true only
			// when nothing is left.
			_ZuVerteilendeMenge -= _DispoPlusPosition.Menge;
			if (_ZuVerteilendeMenge < 0)
			{
				throw new Exception("Zu verteilende Menge < 0 : KeyAgru: " + _AktuelleBuchung.KeyAgru + " " + position);
			}
			_FuegeZuPositionenHinzu(_DispoPlusPosition);
			return _ZuVerteilendeMenge == 0;
		}

		private void _ErstelleNeueDispoPlusPositionAus(IBuchungDispoPlusPosition position, Bpag bestellGroesse)
		{
			_DispoPlusPosition = _ErzeugeNeuePositionAus(position);
			_DispoPlusPosition.KeyFili = bestellGroesse.bpag_key_fili;
			// Example: 7 remaining against 4 open assigns 4 and sets open to 0. 3 remaining
			// against 4 open assigns 3 and leaves 1 open.
			if (_ZuVerteilendeMenge > bestellGroesse.OffeneDispo)
			{
				_DispoPlusPosition.Menge = bestellGroesse.OffeneDispo;
				bestellGroesse.OffeneDispo = 0;
			}
			else
			{
				_DispoPlusPosition.Menge = _ZuVerteilendeMenge;
				bestellGroesse.OffeneDispo -= _ZuVerteilendeMenge;
			}
		}

		/// <summary>
		/// Puts the leftover on the output booking that already has a delivery-branch position with
		/// the same PosRef, else on the first output booking, else on a looked-up or new booking.
		/// No price correction is applied on this path.
		/// </summary>
		private void _BeruecksichtigeRest(BuchungDispoPlusPosition position)
		{
			if (_ZuVerteilendeMenge == 0)
			{
				return;
			}
			BuchungDispoPlus buchung = _AusgangsBuchungen.FirstOrDefault((BuchungDispoPlus x) => x.Positionen.Any((BuchungDispoPlusPosition p) => p.KeyFili == _Auftragsdaten.Kopf.bkop_key_fili_lieferort && p.PosRef == position.PosRef)) ?? _AusgangsBuchungen.FirstOrDefault();
			if (buchung == null)
			{
				buchung = _ErmittleOderErzeugeBuchungFuerLfdNr();
			}
			// The fallback booking may have no such position, in which case a new rest position
			// with the original branch is appended.
			BuchungDispoPlusPosition trueposition = buchung.Positionen.FirstOrDefault((BuchungDispoPlusPosition p) => p.KeyFili == _Auftragsdaten.Kopf.bkop_key_fili_lieferort && p.PosRef == position.PosRef);
			if (trueposition != null)
			{
				trueposition.Menge += _ZuVerteilendeMenge;
			}
			else
			{
				buchung.Positionen.Add(_ErzeugeNeuePositionFuerRestmenge(position));
			}
		}

		private BuchungDispoPlusPosition _ErzeugeNeuePositionFuerRestmenge(BuchungDispoPlusPosition position)
		{
			BuchungDispoPlusPosition posRest = _ErzeugeNeuePositionAus(position);
			posRest.Menge = _ZuVerteilendeMenge;
			return posRest;
		}

		private BuchungDispoPlusPosition _ErzeugeNeuePositionAus(IBuchungDispoPlusPosition position)
		{
			return new BuchungDispoPlusPosition
			{
				EkBrutto = position.EkBrutto,
				EkKosten = position.EkKosten,
				EkLief = position.EkLief,
				EkNetto = position.EkNetto,
				FsAnzahl = position.FsAnzahl,
				FsBez = position.FsBez,
				FsEan = position.FsEan,
				FsMenge = position.FsMenge,
				FsName = position.FsName,
				KeyFili = position.KeyFili,
				KeyFiliLieferung = position.KeyFiliLieferung,
				Kurs = position.Kurs,
				Menge = position.Menge,
				PosRef = position.PosRef,
				Referenz = position.Referenz,
				VkAktBrutto = position.VkAktBrutto,
				VkSollBrutto = position.VkSollBrutto,
				OrdpStatus = position.OrdpStatus
			};
		}

		/// <summary>
		/// Positions are merged by branch and PosRef. Price correction runs only when a new
		/// position is added and a size is current, so a merged quantity keeps the prices of the
		/// existing position.
		/// </summary>
		private void _FuegeZuPositionenHinzu(BuchungDispoPlusPosition neuePosition)
		{
			BuchungDispoPlus buchung = _ErmittleOderErzeugeBuchungFuerLfdNr();
			BuchungDispoPlusPosition posFuerAendern = buchung.Positionen.FirstOrDefault((BuchungDispoPlusPosition x) => x.KeyFili == neuePosition.KeyFili && x.PosRef == neuePosition.PosRef);
			if (posFuerAendern == null)
			{
				if (_Bpag != null)
				{
					_OrdRspEkPreiseKorrektur.PasseEkPreiseAnFuer(neuePosition, _Bpag, _Lieferanteneinstellungen);
				}
				buchung.Positionen.Add(neuePosition);
			}
			else
			{
				posFuerAendern.Menge += neuePosition.Menge;
			}
		}

		/// <summary>
		/// Lookup order: the booking with the current size's running number, then one with running
		/// number 0, else a new copy of the current input booking. The new copy gets the size's
		/// running number, or 0 if an earlier booking in Buchungen already uses that number.
		/// </summary>
		private BuchungDispoPlus _ErmittleOderErzeugeBuchungFuerLfdNr()
		{
			BuchungDispoPlus buchung = null;
			if (_Bpag != null)
			{
				buchung = _AusgangsBuchungen.FirstOrDefault((BuchungDispoPlus b) => b.LfdNr == _Bpag.bpag_lfd_nr);
			}
			if (buchung == null)
			{
				buchung = _AusgangsBuchungen.FirstOrDefault((BuchungDispoPlus b) => b.LfdNr == 0);
			}
			if (buchung == null)
			{
				buchung = _ErstelleNeueBuchungAus(_AktuelleBuchung);
				if (_Bpag != null)
				{
					buchung.LfdNr = (_WurdeLfdNrEingetragen() ? ((short)0) : _Bpag.bpag_lfd_nr);
				}
				_AusgangsBuchungen.Add(buchung);
			}
			return buchung;
		}

		/// <summary>
		/// Checks only Buchungen, meaning bookings from previously processed inputs, because the
		/// current output list is appended only after all its positions are done.
		/// </summary>
		private bool _WurdeLfdNrEingetragen()
		{
			return Buchungen.Any((IBuchungDispoPlus b) => b.LfdNr == _Bpag.bpag_lfd_nr);
		}

		private BuchungDispoPlus _ErstelleNeueBuchungAus(IBuchungDispoPlus buchung)
		{
			BuchungDispoPlus buchungDispoPlus = new BuchungDispoPlus();
			buchungDispoPlus.Bestellnummer = buchung.Bestellnummer;
			buchungDispoPlus.Katalognummer = buchung.Katalognummer;
			buchungDispoPlus.KeyAaus = buchung.KeyAaus;
			buchungDispoPlus.KeyAgru = buchung.KeyAgru;
			buchungDispoPlus.LfdNr = buchung.LfdNr;
			buchungDispoPlus.Liefertermin = buchung.Liefertermin;
			buchungDispoPlus.Parameter = buchung.Parameter;
			buchungDispoPlus.Waehrung = buchung.Waehrung;
			buchungDispoPlus.Warengruppe = buchung.Warengruppe;
			buchungDispoPlus.Einkaufskonditionen = buchung.Einkaufskonditionen;
			buchungDispoPlus.Positionen = new List<BuchungDispoPlusPosition>();
			return buchungDispoPlus;
		}

		/// <summary>
		/// Appends directly without merging by branch and PosRef and without price correction, so
		/// repeated rests for the same reference stay separate positions.
		/// </summary>
		private void _FuegeDenRestFuerDieLieferFilialeHinzu(BuchungDispoPlusPosition position)
		{
			BuchungDispoPlusPosition posRest = _ErzeugeNeuePositionAus(position);
			posRest.Menge = _ZuVerteilendeMenge;
			BuchungDispoPlus buchung = _ErmittleOderErzeugeBuchungFuerLfdNr();
			buchung.Positionen.Add(posRest);
		}
	}
}
