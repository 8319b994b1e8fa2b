/*
 * Finds the order line number (bpar_lfd_nr) in the order data that a DispoPlus booking belongs to,
 * and returns 0 when no line is found or the booking counts as new. ErmittlePassendeLaufendeNummer
 * does one strict match on the article keys, the date and every size line, and throws unless
 * exactly one line fits. ErmittleLaufendeNummer runs a cascade of looser searches: exact date and
 * prices, order splitting, price change, then date change. It stops at the first search that sets
 * the number. All working state sits in instance fields that each call overwrites, so calls on one
 * instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using System.IO;

namespace Implementationen.EDI.Edifact
{
    public class LaufendeNummerErmittlerAuftrag:ILaufendeNummerErmittlerAuftrag
    {
        #region Konstanten
        /// <summary>
        /// Serves as the result for non-DispoPlus bookings and for no match, and as the "not yet
        /// set" marker that _WurdeDieLaufendeNummerGefunden tests.
        /// </summary>
        private const short _NichtGefundenOderNeu = 0;
        #endregion

        #region Instanzvariablen
        /// <summary>
        /// The current booking cast to the concrete class; null when the booking is of another
        /// type.
        /// </summary>
        private BuchungDispoPlus _Buchung;
        /// <summary>
        /// The result being built; _BereiteDieErmittlungVor resets it to 0 on each
        /// ErmittleLaufendeNummer call, and each cascade step writes it.
        /// </summary>
        private short _LfdNr;
        private Auftragsdaten _Auftrag;
        /// <summary>
        /// Every booking of the batch that is a BuchungDispoPlus; used to see which line numbers
        /// and dates other bookings already carry.
        /// </summary>
        private IList<BuchungDispoPlus> _DispoPlusBuchungen;
        /// <summary>
        /// Filled only by _ErmittleAuftragspositionenFuerArtikel, which must run before the
        /// splitting count and the date-change step read it.
        /// </summary>
        private List<Bpar> _AuftragspositionenFuerArtikel;
        #endregion

        #region Methoden
        /// <summary>
        /// Strict entry point: returns 0 for a booking that is not IBuchungDispoPlus, otherwise
        /// returns a number or throws. Only _Auftrag is set here, and the buchungen list is not
        /// read.
        /// </summary>
        public short ErmittlePassendeLaufendeNummer(IList<IBuchung> buchungen, IBuchung dp, Auftragsdaten auftrag)
        {
            IBuchungDispoPlus dispoPlusBuchung = dp as IBuchungDispoPlus;
            if (dispoPlusBuchung == null) return _NichtGefundenOderNeu;

            _Auftrag = auftrag;

            return _ErmittlePassendeLaufendeNummer(dispoPlusBuchung);
        }

        private short _ErmittlePassendeLaufendeNummer(IBuchungDispoPlus dp)
        {
            short lfdNr;

            // An order line qualifies only if order number, both key fields, date and EAN all
            // equal the booking's, and every booking position finds a fitting size line under that
            // line's number.
            List<Bpar> passendePositionen = _Auftrag.Positionen.Where(bpar => 
                    bpar.bpar_bestnr == dp.Bestellnummer
                    && bpar.bpar_key_agru == dp.KeyAgru
                    && bpar.bpar_key_aaus == dp.KeyAaus
                    && bpar.bpar_liefzeit == dp.Liefertermin
                    && bpar.bpar_fs_eannr == dp.FsEan
                    && _PruefePositionen(bpar.bpar_lfd_nr, dp.Positionen)
                ).ToList();
           
            // No match and several matches both throw InvalidDataException, so a DispoPlus booking
            // never gets 0 from this path.
            if (!passendePositionen.Any()) throw new InvalidDataException("LfdNr - konnte nicht ermittelt werden!");
            if (passendePositionen.Count() == 1)
            {
                lfdNr = passendePositionen.First().bpar_lfd_nr;
            }
            else
            {
                throw new InvalidDataException("LfdNr - konnte nicht eindeutig ermittelt werden!");
            }

            return lfdNr;
        }

        /// <summary>
        /// Each booking position needs a size line of the given order line with the same position
        /// ref, branch and all four purchase prices, and a size quantity at least the booked one.
        /// For example, booked 3 against 5 passes, while booked 6 against 5 fails. No positions at
        /// all yields true.
        /// </summary>
        private bool _PruefePositionen(short bparLfdNr, IEnumerable<BuchungDispoPlusPosition> positionen)
        {
            List<Bpag> passendeGroessen = _Auftrag.Groessen.Where(x => x.bpag_lfd_nr == bparLfdNr).ToList();
            foreach (BuchungDispoPlusPosition pos in positionen)
            {
                if (!passendeGroessen.Any(bpag => (pos.PosRef == bpag.bpag_pos_ref
                                            && pos.KeyFili == bpag.bpag_key_fili
                                            && pos.EkBrutto == bpag.bpag_ek_brutto
                                            && pos.EkKosten == bpag.bpag_ek_kosten
                                            && pos.EkLief == bpag.bpag_ek_lief
                                            && pos.EkNetto == bpag.bpag_ek
                                            && pos.Menge <= bpag.bpag_menge))
                    ) return false;
            }
            return true;
        }

        /// <summary>
        /// Throws ArgumentNullException for null inputs before any search starts.
        /// </summary>
        public short ErmittleLaufendeNummer(IList<IBuchung> buchungen, IBuchung aktuelleBuchung, Auftragsdaten auftrag)
        {
            _BereiteDieErmittlungVor(buchungen, aktuelleBuchung, auftrag);
           
            return _ErmittleLaufendeNummer();
        }

        /// <summary>
        /// Each later step runs only while _LfdNr is still 0, so moving a step changes which rule
        /// wins when several would fit.
        /// </summary>
        private short _ErmittleLaufendeNummer()
        {
            // Bookings that are not BuchungDispoPlus are treated as new.
            if (!_IstEsEineDispoPlusBuchung()) return _NichtGefundenOderNeu;

            _SucheDieLaufendeNummerImAuftragMitBeachtungDesLieferterminsUndDerEkPreise();
            if (_WurdeDieLaufendeNummerGefunden()) return _LfdNr;

            // Must precede the splitting count and the date-change step, which both read
            // _AuftragspositionenFuerArtikel.
            _ErmittleAuftragspositionenFuerArtikel();
            // Counts distinct dates of bookings of this article that appear on no order line; more
            // than one means the order was split across several new dates.
            bool gibtEsMehrAlsEinenNeuenLieferterminInDenBuchungen = _GibtEsMehrAlsEinenNeuenLieferterminInDenBuchungen();
            // Several new dates on a splitting order go to the splitting search. Without the
            // splitting flag, the booking is treated as new and 0 is returned.
            if (gibtEsMehrAlsEinenNeuenLieferterminInDenBuchungen && _Auftrag.IstAuftragsSplitting)
                return _ErmittleLaufendeNummerFuerDasAuftragssplitting();
            if (gibtEsMehrAlsEinenNeuenLieferterminInDenBuchungen) return _NichtGefundenOderNeu;

            _ErmittleLaufendeNummerFuerPreisaenderung();
            if (_WurdeDieLaufendeNummerGefunden()) return _LfdNr;

            // Reached only when the price-change step found nothing.
            _ErmittleLaufendeNummerFuerLieferterminaenderung();
            if (_WurdeDieLaufendeNummerGefunden()) return _LfdNr;

            // Last fallback; if it does not fit either, _LfdNr stays 0.
            _ErmittleObEsSichUmEinePreisAenderungHandelt();
            
            return _LfdNr;
        }

        private bool _IstEsEineDispoPlusBuchung()
        {
            return _Buchung != null;
        }

        /// <summary>
        /// Compares no dates, since split bookings carry new ones. It first looks for a line whose
        /// prices and quantities both match, then for quantities alone. FirstOrDefault yields 0
        /// when nothing matches, so 0 can come back from here.
        /// </summary>
        private short _ErmittleLaufendeNummerFuerDasAuftragssplitting()
        {
            _LfdNr = _Auftrag.Positionen.Where(bpar =>
                            bpar.bpar_bestnr == _Buchung.Bestellnummer
                            && bpar.bpar_key_agru == _Buchung.KeyAgru
                            && bpar.bpar_key_aaus == _Buchung.KeyAaus
                            && bpar.bpar_fs_eannr == _Buchung.FsEan
                            && _VergleichePreise(bpar.bpar_lfd_nr, _Auftrag.Groessen, _Buchung.Positionen)
                            && _VergleicheMengen(bpar.bpar_lfd_nr, _Auftrag.Groessen, _Buchung.Positionen)
                        ).Select(bpar => bpar.bpar_lfd_nr).FirstOrDefault();
            if (_WurdeDieLaufendeNummerGefunden()) return _LfdNr;

            _LfdNr = _Auftrag.Positionen.Where(bpar =>
                            bpar.bpar_bestnr == _Buchung.Bestellnummer
                            && bpar.bpar_key_agru == _Buchung.KeyAgru
                            && bpar.bpar_key_aaus == _Buchung.KeyAaus
                            && bpar.bpar_fs_eannr == _Buchung.FsEan
                            && _VergleicheMengen(bpar.bpar_lfd_nr, _Auftrag.Groessen, _Buchung.Positionen)
                ).Select(bpar => bpar.bpar_lfd_nr).FirstOrDefault();

            return _LfdNr;
        }

        /// <summary>
        /// Example: the article's order lines are dated D1 and bookings are dated D2, D2 and D3,
        /// giving the new dates {D2, D3}, a count of 2 and true. Bookings dated D1 and D2 give only
        /// D2, a count of 1 and false.
        /// </summary>
        private bool _GibtEsMehrAlsEinenNeuenLieferterminInDenBuchungen()
        {
            IEnumerable<BuchungDispoPlus> buchungenGanzenArtikel = _ErmittleBuchungenFuerDenAktuellenArtikel();
            int anzahlDerBuchungenMitNeuenLieferterminen = buchungenGanzenArtikel.Where(buchung =>
                _AuftragspositionenFuerArtikel.All(x => x.bpar_liefzeit != buchung.Liefertermin))
                .Select(buchung => buchung.Liefertermin).Distinct().Count();
            return anzahlDerBuchungenMitNeuenLieferterminen > 1;
        }

        /// <summary>
        /// Same article means the same order number, both key fields and EAN. The list includes the
        /// current booking itself if it is part of the batch.
        /// </summary>
        private IEnumerable<BuchungDispoPlus> _ErmittleBuchungenFuerDenAktuellenArtikel()
        {
            var buchungenGanzenArtikel = _DispoPlusBuchungen.Where(buchungDispoPlus =>
                buchungDispoPlus.Bestellnummer == _Buchung.Bestellnummer &&
                buchungDispoPlus.KeyAgru == _Buchung.KeyAgru &&
                buchungDispoPlus.KeyAaus == _Buchung.KeyAaus &&
                buchungDispoPlus.FsEan == _Buchung.FsEan).ToList();
            return buchungenGanzenArtikel;
        }

        /// <summary>
        /// Takes lines with the booking's date regardless of price. Several lines are decided by
        /// branch. A single line is taken only if no batch booking carries its number yet. No line
        /// leaves _LfdNr unchanged.
        /// </summary>
        private void _ErmittleLaufendeNummerFuerPreisaenderung()
        {
            
            List<short> bparLfdNrList = _Auftrag.Positionen.Where(bpar =>
                bpar.bpar_bestnr == _Buchung.Bestellnummer
                    && bpar.bpar_key_agru == _Buchung.KeyAgru
                    && bpar.bpar_key_aaus == _Buchung.KeyAaus
                    && bpar.bpar_liefzeit == _Buchung.Liefertermin
                    && bpar.bpar_fs_eannr == _Buchung.FsEan
                ).Select(bpar => bpar.bpar_lfd_nr).ToList();
            if (bparLfdNrList.Count > 1)
            {
                _SucheAnhandDerFilialen(bparLfdNrList);
                return;
            }
            if (bparLfdNrList.Count == 1 && _WurdeLaufendeNummerNochNichtVergeben(bparLfdNrList.First())) _LfdNr = bparLfdNrList.FirstOrDefault();
        }

        /// <summary>
        /// Takes the first article line, in the order of _Auftrag.Positionen, whose date no batch
        /// booking carries any more. The booking is then taken to move that line to a new date.
        /// </summary>
        private void _ErmittleLaufendeNummerFuerLieferterminaenderung()
        {
            foreach (Bpar position in _AuftragspositionenFuerArtikel)
            {
                if (!_BleibtLieferterminErhalten(position))
                {
                    _LfdNr = position.bpar_lfd_nr;
                    break;
                }
            }
        }

        /// <summary>
        /// Takes the KeyAgru of the first batch booking with the line's keys and date. It returns
        /// true only if such a booking exists and that value is above 0; with no such booking,
        /// FirstOrDefault yields 0 and false.
        /// </summary>
        private bool _BleibtLieferterminErhalten(Bpar position)
        {
            int anzahlDerLieferterminenBeibehalten = _DispoPlusBuchungen.Where(buchungDispoPlus =>
                    buchungDispoPlus.Bestellnummer == position.bpar_bestnr
                    && buchungDispoPlus.KeyAgru == position.bpar_key_agru
                    && buchungDispoPlus.KeyAaus == position.bpar_key_aaus
                    && buchungDispoPlus.FsEan == position.bpar_fs_eannr
                    && buchungDispoPlus.Liefertermin == position.bpar_liefzeit
                ).Select(buchungDispoPlus => buchungDispoPlus.KeyAgru).FirstOrDefault();
            return anzahlDerLieferterminenBeibehalten > 0;
        }

        private void _ErmittleAuftragspositionenFuerArtikel()
        {
            _AuftragspositionenFuerArtikel = _Auftrag.Positionen.Where(bpar => bpar.bpar_bestnr == _Buchung.Bestellnummer
                                                                               && bpar.bpar_key_agru == _Buchung.KeyAgru
                                                                               && bpar.bpar_key_aaus == _Buchung.KeyAaus
                                                                               && bpar.bpar_fs_eannr == _Buchung.FsEan).ToList();
        }

        private bool _WurdeDieLaufendeNummerGefunden()
        {
            return _LfdNr != _NichtGefundenOderNeu;
        }

        /// <summary>
        /// Three stages narrow the search. Stage 1 adds the catalogue number and compares prices
        /// for the branch of the booking's first position, which assumes the booking has at least
        /// one position. Stage 2 drops the catalogue number. Stage 3 compares prices over all
        /// branches.
        /// </summary>
        private void _SucheDieLaufendeNummerImAuftragMitBeachtungDesLieferterminsUndDerEkPreise()
        {
            List<short> passendeLfdNrn = _Auftrag.Positionen.Where(bpar =>
                            bpar.bpar_bestnr == _Buchung.Bestellnummer
                            && bpar.bpar_key_agru == _Buchung.KeyAgru
                            && bpar.bpar_key_aaus == _Buchung.KeyAaus
                            && bpar.bpar_liefzeit == _Buchung.Liefertermin
                            && bpar.bpar_fs_eannr == _Buchung.FsEan
                            && bpar.bpar_katalognr == _Buchung.Katalognummer
                            && _VergleichePreiseFuerFiliale(bpar.bpar_lfd_nr, _Auftrag.Groessen, _Buchung.Positionen, _Buchung.Positionen[0].KeyFili)).Select(bpar => bpar.bpar_lfd_nr).ToList();

            // A single hit in stage 1 is taken without checking whether another booking already
            // uses it. Zero or several hits fall through to stage 2.
            if (passendeLfdNrn.Count == 1)
            {
                _LfdNr = passendeLfdNrn.First();
            }
            else
            {
                passendeLfdNrn = _Auftrag.Positionen.Where(bpar =>
                                    bpar.bpar_bestnr == _Buchung.Bestellnummer
                                    && bpar.bpar_key_agru == _Buchung.KeyAgru
                                    && bpar.bpar_key_aaus == _Buchung.KeyAaus
                                    && bpar.bpar_liefzeit == _Buchung.Liefertermin
                                    && bpar.bpar_fs_eannr == _Buchung.FsEan
                                    && _VergleichePreiseFuerFiliale(bpar.bpar_lfd_nr, _Auftrag.Groessen, _Buchung.Positionen, _Buchung.Positionen[0].KeyFili))
                    .Select(bpar => bpar.bpar_lfd_nr).ToList();
                if (passendeLfdNrn.Count == 1)
                {
                    // Without a delivery location in the header, the number must be unused by
                    // every batch booking; with one, it only needs to be unused for the booking's
                    // branches.
                    if (_KeinLieferortEingetragen())
                    {
                        if (_WurdeLaufendeNummerNochNichtVergeben(passendeLfdNrn.First()))
                        {
                            _LfdNr = passendeLfdNrn.FirstOrDefault();
                            return;
                        }
                    }
                    else
                    {
                        if (_WurdeLaufendeNummerNochNichtFuerDieFilialeVergeben(passendeLfdNrn.First()))
                        {
                            _LfdNr = passendeLfdNrn.FirstOrDefault();                            
                            return;
                        }
                    }
                    
                }

                // Reached when stage 2 found no line, several lines, or a line already taken.
                passendeLfdNrn = _Auftrag.Positionen.Where(bpar =>
                                        bpar.bpar_bestnr == _Buchung.Bestellnummer
                                        && bpar.bpar_key_agru == _Buchung.KeyAgru
                                        && bpar.bpar_key_aaus == _Buchung.KeyAaus
                                        && bpar.bpar_liefzeit == _Buchung.Liefertermin
                                        && bpar.bpar_fs_eannr == _Buchung.FsEan
                                        && _VergleichePreise(bpar.bpar_lfd_nr, _Auftrag.Groessen, _Buchung.Positionen))
                                        .Select(bpar => bpar.bpar_lfd_nr).ToList();
                // Several price matches are decided by branch, and the method returns whatever
                // that decides, including nothing.
                if (passendeLfdNrn.Count > 1)
                {
                    _SucheAnhandDerFilialen(passendeLfdNrn);
                    return;
                }
                if (passendeLfdNrn.Count == 1)
                {
                    if (_KeinLieferortEingetragen())
                    {
                        if (_WurdeLaufendeNummerNochNichtVergeben(passendeLfdNrn.First()))
                        {
                            _LfdNr = passendeLfdNrn.FirstOrDefault();
                        }
                    }
                    else
                    {
                        if (_WurdeLaufendeNummerNochNichtFuerDieFilialeVergeben(passendeLfdNrn.First()))
                        {
                            _LfdNr = passendeLfdNrn.FirstOrDefault();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the header's delivery-branch field has no value.
        /// </summary>
        private bool _KeinLieferortEingetragen()
        {
            return !_Auftrag.Kopf.bkop_key_fili_lieferort.HasValue;
        }

        /// <summary>
        /// True when no booking of the batch already carries lfdNr.
        /// </summary>
        private bool _WurdeLaufendeNummerNochNichtVergeben(short lfdNr)
        {
            return _DispoPlusBuchungen.All(x => x.LfdNr != lfdNr);
        }
        
        /// <summary>
        /// Rejects lfdNr if any batch booking with that number has a position for one of the
        /// current booking's branches. Example: the current booking is for branch 12; another
        /// booking with number 4 also has branch 12, so 4 is rejected. If that other booking had
        /// only branch 15, 4 would pass.
        /// </summary>
        private bool _WurdeLaufendeNummerNochNichtFuerDieFilialeVergeben(short lfdNr)
        {
            bool positionBereitsAufEinemAnderenFahrzeug = _Buchung.Positionen.Any(position =>
                _DispoPlusBuchungen.Any(x => x.Positionen.Any(y => y.KeyFili.Equals(position.KeyFili)) && x.LfdNr == lfdNr));
            if (positionBereitsAufEinemAnderenFahrzeug) return false;
            return true;
        }

        /// <summary>
        /// Keeps the size lines of the candidate numbers whose branch occurs in the booking's
        /// positions. Example: candidates {3, 5} and booking branch 7, where branch 7 size lines
        /// exist only under 5, give 5. Hits under more than one number, or no hits, leave _LfdNr
        /// unchanged.
        /// </summary>
        private void _SucheAnhandDerFilialen(List<short> passendeLfdNr)
        {
            IEnumerable<Bpag> grossen = _Auftrag.Groessen.Where(bpag => passendeLfdNr.Contains(bpag.bpag_lfd_nr));
            List<Bpag> gefundeneGroessen = grossen.Where(b => _Buchung.Positionen.Any(p => p.KeyFili == b.bpag_key_fili)).ToList();
            IEnumerable<short> bparLfdNrs = gefundeneGroessen.Select(x => x.bpag_lfd_nr).Distinct();
            if (bparLfdNrs.Count() > 1) return;
            Bpag passenderBpag = gefundeneGroessen.FirstOrDefault();
            if (passenderBpag != null) _LfdNr = passenderBpag.bpag_lfd_nr;
        }
        #endregion

        #region Hilfsmethoden

        /// <summary>
        /// Validation comes first so nothing is overwritten by a rejected call. Resetting _LfdNr
        /// last keeps an earlier call's result from leaking into this one.
        /// </summary>
        private void _BereiteDieErmittlungVor(IList<IBuchung> buchungen, IBuchung aktuelleBuchung, Auftragsdaten auftrag)
        {
            _PruefeParameter(buchungen, aktuelleBuchung, auftrag);
            _WandleDieAktuelleBuchung(aktuelleBuchung);
            _WandleBuchungen(buchungen);
            _Auftrag = auftrag;
            _LfdNr = _NichtGefundenOderNeu;
        }

        private void _PruefeParameter(IList<IBuchung> buchungen, IBuchung aktuelleBuchung, Auftragsdaten auftrag)
        {
            if (buchungen == null) throw new ArgumentNullException("buchungen");
            if (aktuelleBuchung == null) throw new ArgumentNullException("aktuelleBuchung");
            // A missing header, line list or size list is reported under the auftrag parameter
            // name.
            if (auftrag == null || auftrag.Kopf == null || auftrag.Positionen == null || auftrag.Groessen == null)
                throw new ArgumentNullException("auftrag");
        }

        private void _WandleDieAktuelleBuchung(IBuchung aktuelleBuchung)
        {
            // The as cast yields null for other booking types, which _IstEsEineDispoPlusBuchung
            // then reports.
            _Buchung = aktuelleBuchung as BuchungDispoPlus;
        }

        private void _WandleBuchungen(IEnumerable<IBuchung> buchungen)
        {
            _DispoPlusBuchungen = new List<BuchungDispoPlus>();

            // OfType drops null entries and other booking types, so the list holds only DispoPlus
            // bookings.
            foreach (BuchungDispoPlus buchungDispoPlus in buchungen.OfType<BuchungDispoPlus>())
            {
                _DispoPlusBuchungen.Add(buchungDispoPlus);
            }
        }

        /// <summary>
        /// For each booking position, the first size line of this order line with the same position
        /// ref must match all four purchase prices. Positions without such a size line are skipped,
        /// and branches are not compared. Having no size lines or no positions yields false.
        /// </summary>
        private bool _VergleichePreise(short bparLfdNr, IEnumerable<Bpag> groessen, IList<BuchungDispoPlusPosition> positionen)
        {
            List<Bpag> passendeGroessen = groessen.Where(x => x.bpag_lfd_nr == bparLfdNr).ToList();

            if (!passendeGroessen.Any() || !positionen.Any())
                return false;

            foreach (BuchungDispoPlusPosition pos in positionen)
            {
                Bpag gefundeneGroesse = passendeGroessen.FirstOrDefault(b => b.bpag_pos_ref == pos.PosRef);
                if (gefundeneGroesse != null)
                {
                    if (pos.EkBrutto != gefundeneGroesse.bpag_ek_brutto
                        || pos.EkKosten != gefundeneGroesse.bpag_ek_kosten
                        || pos.EkLief != gefundeneGroesse.bpag_ek_lief
                        || pos.EkNetto != gefundeneGroesse.bpag_ek)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same shape as _VergleichePreise, but it requires exact quantity equality, unlike the
        /// at-least rule in _PruefePositionen.
        /// </summary>
        private bool _VergleicheMengen(short bparLfdNr, IEnumerable<Bpag> groessen, IList<BuchungDispoPlusPosition> positionen)
        {
            List<Bpag> passendeGroessen = groessen.Where(x => x.bpag_lfd_nr == bparLfdNr).ToList();

            if (!passendeGroessen.Any() || !positionen.Any())
                return false;

            foreach (BuchungDispoPlusPosition pos in positionen)
            {
                Bpag gefundeneGroesse = passendeGroessen.FirstOrDefault(b => b.bpag_pos_ref == pos.PosRef);
                if (gefundeneGroesse != null)
                    if (pos.Menge != gefundeneGroesse.bpag_menge)
                        return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts the only article line with the booking's date, provided no batch booking already
        /// carries its number.
        /// </summary>
        private void _ErmittleObEsSichUmEinePreisAenderungHandelt()
        {
            List<Bpar> passendeAenderung = _Auftrag.Positionen.Where(bpar =>
                bpar.bpar_bestnr == _Buchung.Bestellnummer
                && bpar.bpar_key_agru == _Buchung.KeyAgru
                && bpar.bpar_key_aaus == _Buchung.KeyAaus
                && bpar.bpar_liefzeit == _Buchung.Liefertermin
                && bpar.bpar_fs_eannr == _Buchung.FsEan).ToList();

            if (passendeAenderung.Count() == 1 && _WurdeLaufendeNummerNochNichtVergeben(passendeAenderung.First().bpar_lfd_nr))
            {
                _LfdNr = passendeAenderung.First().bpar_lfd_nr;
            }
        }

        /// <summary>
        /// Considers only size lines of keyFili that have a positive quantity, so a line with
        /// nothing ordered for that branch never matches. Each booking position is still compared
        /// by position ref, whatever its own branch.
        /// </summary>
        private bool _VergleichePreiseFuerFiliale(short bparLfdNr, IEnumerable<Bpag> groessen, IList<BuchungDispoPlusPosition> positionen, int keyFili)
        {
            List<Bpag> passendeGroessen = groessen.Where(x => x.bpag_lfd_nr == bparLfdNr && x.bpag_key_fili == keyFili && x.bpag_menge > 0).ToList();

            if (!passendeGroessen.Any() || !positionen.Any())
                return false;

            foreach (BuchungDispoPlusPosition pos in positionen)
            {
                Bpag gefundeneGroesse = passendeGroessen.FirstOrDefault(b => b.bpag_pos_ref == pos.PosRef);
                if (gefundeneGroesse != null)
                {
                    if (pos.EkBrutto != gefundeneGroesse.bpag_ek_brutto
                        || pos.EkKosten != gefundeneGroesse.bpag_ek_kosten
                        || pos.EkLief != gefundeneGroesse.bpag_ek_lief
                        || pos.EkNetto != gefundeneGroesse.bpag_ek)
                        return false;
                }
            }
            return true;
        }
        #endregion
    }
}
