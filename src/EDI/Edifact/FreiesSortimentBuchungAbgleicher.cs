/*
 * Compares incoming DispoPlus bookings for freely allocated positions with the stored order data
 * and collects the correcting bookings in a fresh list. GleicheBuchungenFuerFreieEinteilungAb
 * stores the order data and input bookings in fields and takes the server parameter from the first
 * booking. It then creates DispoMinus bookings for stored sizes that no incoming booking mentions
 * any more. After that, for every DispoPlus booking whose positions all lack an FS-EAN, it books
 * the quantity difference per position against the matching stored size. Every call resets these
 * fields, so one instance serves one call at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class FreiesSortimentBuchungAbgleicher : IFreiesSortimentBuchungAbgleicher
    {
        private Auftragsdaten _Auftragsdaten;
        private ServerParameter _ServerParameter;
        private IList<IBuchung> _PositionsBuchungen;
        private IList<IBuchung> _Buchungen;
        /// <summary>
        /// The minus creator gets its ServerParameter in _EigenschaftenSetzen, and the plus creator
        /// is used without one.
        /// </summary>
        private readonly DispoMinusBuchungErsteller _DispoMinusBuchungErsteller = new DispoMinusBuchungErsteller();
        private readonly DispoPlusBuchungErsteller _DispoPlusBuchungErsteller = new DispoPlusBuchungErsteller();

        /// <summary>
        /// When storniereKeineDispos is true, the cancellation step is skipped, so only differences
        /// from the incoming bookings end up in the result.
        /// </summary>
        public IList<IBuchung> GleicheBuchungenFuerFreieEinteilungAb(IList<IBuchung> positionsBuchungen, Auftragsdaten auftragsdaten, bool storniereKeineDispos)
        {
            _Auftragsdaten = auftragsdaten;
            _PositionsBuchungen = positionsBuchungen;
            _Buchungen = new List<IBuchung>();
            _EigenschaftenSetzen(positionsBuchungen);
            // This must follow _EigenschaftenSetzen, because it uses the minus creator configured
            // there.
            _ErstelleDispoMinusFuerAlleNichtMehrVorhandenenPositionen(storniereKeineDispos);

            IEnumerable<IBuchung> mitFreierEinteilung = _ErmittleBuchungenMitFreierEinteilung(positionsBuchungen);
            foreach (var buchung in mitFreierEinteilung)
            {
                // The filter passes only BuchungDispoPlus instances, so this cast cannot fail.
                _GleichePositionenAbFuer((BuchungDispoPlus)buchung);
            }

            return _Buchungen;
        }

        private void _EigenschaftenSetzen(IList<IBuchung> positionsBuchungen)
        {
            // A null or empty input list throws here, because the first booking is read without a
            // check.
            _ServerParameter = positionsBuchungen[0].Parameter;
            _DispoMinusBuchungErsteller.ServerParameter = _ServerParameter;
        }

        /// <summary>
        /// Erstellt Dispo-Minus-Buchungen für alle Positionen, die es nicht mehr in der Order gibt
        /// Soll / Muss nur gemacht werden, falls der Auftrag kein AuftragsSplitting ist
        /// AuftragsSplitting-Buchungen werden NIE von extern angestoßen, daher müssen alle nicht genannten Positionen schon gestorniert sein
        /// </summary>
        private void _ErstelleDispoMinusFuerAlleNichtMehrVorhandenenPositionen(bool storniereKeineDispos)
        {
            // Cancellation needs complete order data, which is checked by
            // _SindAuftragsdatenVorhanden.
            if (!_SindAuftragsdatenVorhanden() || _Auftragsdaten.IstAuftragsSplitting || storniereKeineDispos) 
            {
                return;
            }

            // Only positions without an FS-EAN are checked, which matches the free-allocation
            // bookings handled later.
            List<Bpar> auftragsPositionenOhneFsEan = _Auftragsdaten.Positionen.Where(x => x.bpar_fs_eannr == null).ToList();
            var dispoPlusBuchungen = _PositionsBuchungen.OfType<BuchungDispoPlus>().ToList();
            foreach (var auftragsposition in auftragsPositionenOhneFsEan)
            {
                // Bookings are matched to a position by running number. If none match, every size
                // of the position is cancelled; otherwise only the sizes missing from the matched
                // bookings are cancelled.
                List<BuchungDispoPlus> gefundeneBuchungen = dispoPlusBuchungen.Where(x => x.LfdNr == auftragsposition.bpar_lfd_nr).ToList();
                if (!gefundeneBuchungen.Any())
                {
                    _Storniere(auftragsposition.bpar_lfd_nr);
                    continue;
                }

                _StorniereEntfalleneGroessen(auftragsposition.bpar_lfd_nr, gefundeneBuchungen);
            }
        }

        private bool _LieferortEingetragen()
        {
            return !_KeinLieferortEingetragen();
        }

        private bool _KeinLieferortEingetragen()
        {
            return !_Auftragsdaten.Kopf.bkop_key_fili_lieferort.HasValue;
        }

        private void _StorniereEntfalleneGroessen(short bparLfdNr, IList<BuchungDispoPlus> buchungen)
        {
            var groessen = _Auftragsdaten.Groessen.Where(x => x.bpag_lfd_nr == bparLfdNr).ToList();
            foreach (var groesse in groessen)
            {
                // A size counts as present when a position in some matched booking has the same
                // branch key and PosRef. For example, a size for branch 5 with PosRef 2 and no
                // such position gets a DispoMinus for its open quantity.
                var gefundenerBuchung = buchungen.Where(x => x.Positionen.Any(y => y.KeyFili.Equals(groesse.bpag_key_fili) && y.PosRef.Equals(groesse.bpag_pos_ref))).ToList();
                if (!gefundenerBuchung.Any())
                {
                    _ErstelleDispoMinusBuchungFuer(groesse);
                }

                // Zero or one match needs no further step, while two or more matches throw a
                // DataException naming the size's bpag_bestnr and the running number.
                if (gefundenerBuchung.Count() != 1 && gefundenerBuchung.Count() > 1)
                {
                    throw new System.Data.DataException("Dispo-Abgleich fehlgeschlagen. Position für Storno nicht eindeutig. " + groesse.bpag_bestnr + " " + bparLfdNr);  
                }
                //else nichts machen
            }
        }

        /// <summary>
        /// This overload compares only PosRef, not the branch key, and it never throws.
        /// </summary>
        private void _StorniereEntfalleneGroessen(short bparLfdNr, IBuchungDispoPlus buchung)
        {
            var groessen = _Auftragsdaten.Groessen.Where(x => x.bpag_lfd_nr == bparLfdNr).ToList();
            groessen = groessen.Where(x => buchung.Positionen.All(p => p.PosRef != x.bpag_pos_ref)).ToList();
            foreach (var groesse in groessen)
            {
                _ErstelleDispoMinusBuchungFuer(groesse);
            }
        }

        private void _Storniere(short bparLfdNr)
        {
            var groessen = _Auftragsdaten.Groessen.Where(x => x.bpag_lfd_nr == bparLfdNr);

            foreach (var groesse in groessen)
            {
                _ErstelleDispoMinusBuchungFuer(groesse);
            }
        }

        /// <summary>
        /// Ermittelt die Buchungen mit Freier Einteilung zu ab (FS-EAN ist leer bei allen Positionen)
        /// </summary>
        private IEnumerable<IBuchung> _ErmittleBuchungenMitFreierEinteilung(IEnumerable<IBuchung> buchungen)
        {
            // The result is materialised, so the filter runs once before the bookings are
            // processed.
            var result = buchungen.Where(_IstBuchungFuerFreieEinteilung).ToList();
            return result;
        }

        private void _GleichePositionenAbFuer(BuchungDispoPlus buchung)
        {
            foreach (var position in buchung.Positionen)
            {
                _GleichPositionAb(buchung, position);
            }
        }

        /// <summary>
        /// Prüft die Position und gleicht sie ggf. mit der Order ab
        /// </summary>
        private void _GleichPositionAb(BuchungDispoPlus buchung, BuchungDispoPlusPosition position)
        {
            // If the order data is incomplete or no stored size matches, the groesse stays null
            // and the whole position quantity is booked as DispoPlus.
            Bpag groesse = null;
            if (_SindAuftragsdatenVorhanden())
            {
                groesse = _ErmittleVorhandeneBuchung(buchung, position);
            }

            if (groesse == null)
            {
                _FuegeDipoPlusDenBuchungenHinzu(buchung, position, position.Menge);
            }
            else
            {
                _ErzeugeBuchungFuer(buchung, position, groesse);
            }
        }

        private void _ErstelleDispoMinusBuchungFuer(Bpag groesse)
        {
            // The cancelled quantity is ordered minus received, and a null received quantity
            // counts as 0. For example, 10 ordered and 4 received gives 6.
            BuchungDispoMinus buchung = _DispoMinusBuchungErsteller.ErweitereBuchungenUm(_Buchungen, _Auftragsdaten.Kopf.bkop_auftragsnr, groesse, Convert.ToInt32(groesse.bpag_menge - (groesse.bpag_eing_menge ?? 0)));
            _UebernimmBuchung(buchung);
        }

        /// <summary>
        /// Prüft ob es sich bei der Buchung um eine der ersten handelt, die zur Disposition aufgeteilt ist
        /// </summary>
        private bool _IstBuchungFuerFreieEinteilung(IBuchung buchung)
        {
            var buchungDispoPlus = buchung as BuchungDispoPlus;
            if (buchungDispoPlus == null)
            {
                return false;
            }

            var positionen = ((BuchungDispoPlus)buchung).Positionen;
            if (positionen != null && positionen.Any())
            {
                // A booking qualifies only with at least one position and no position carrying an
                // FS-EAN. Null or empty positions give false.
                return positionen.All(p => p.FsEan == null);
            }

            return false;
        }

        private bool _SindAuftragsdatenVorhanden()
        {
            // _Auftragsdaten itself must not be null here, or this line throws.
            bool result = _Auftragsdaten.Kopf != null && _Auftragsdaten.Positionen != null && _Auftragsdaten.Positionen.Count > 0 && _Auftragsdaten.Groessen != null && _Auftragsdaten.Groessen.Count > 0;
            return result;
        }

        private Bpag _ErmittleVorhandeneBuchung(BuchungDispoPlus buchung, BuchungDispoPlusPosition pos)
        {
            if (pos == null)
            {
                throw new ArgumentNullException("pos");
            }

            // All five keys must be equal. FirstOrDefault returns the first of several matching
            // sizes, or null when none match.
            Bpag groesse = _Auftragsdaten.Groessen.FirstOrDefault(x => x.bpag_key_agru == buchung.KeyAgru && x.bpag_key_aaus == buchung.KeyAaus && x.bpag_pos_ref == pos.PosRef && x.bpag_key_fili == pos.KeyFili && x.bpag_lfd_nr == buchung.LfdNr);
            return groesse;
        }

        private void _ErzeugeBuchungFuer(BuchungDispoPlus buchung, BuchungDispoPlusPosition position, Bpag auftragsdaten)
        {
            _ErzeugeDifferenzbuchung(buchung, position, auftragsdaten);
        }

        /// <summary>
        /// Diese Methode berechnet die Differenz zwischen dem Sollbestand und den BuchungDispoPlusPosition
        /// </summary>
        private void _ErzeugeDifferenzbuchung(BuchungDispoPlus buchung, BuchungDispoPlusPosition position, Bpag auftragsdaten)
        {
            // Example with 10 stored: a position quantity of 8 gives -2 and a DispoMinus, 12 gives
            // +2 and a DispoPlus of 2, and 10 books nothing.
            int diff = position.Menge - Convert.ToInt32(auftragsdaten.bpag_menge);
            if (diff == 0)
            {
                return;
            }

            if (_IstDieNeueMengeKleinerAlsDieSchonGebuchte(diff))
            {
                // Differenzmenge < 0
                int zuBuchendeMenge = _ErmittleZuBuchendeMenge(auftragsdaten, diff);
                _FuegeDispoMinusDenBuchungenHinzu(auftragsdaten, zuBuchendeMenge);
            }
            else
            {
                _FuegeDipoPlusDenBuchungenHinzu(buchung, position, diff);
            }
        }

        /// <summary>
        /// Ermittelt die zu buchende Menge. Diese ist max von der Differenz der eingetragenen Auftragsmenge und der bereits verfügbaren Menge.
        /// </summary>
        private int _ErmittleZuBuchendeMenge(Bpag auftragsdaten, int differenz)
        {
            // The reduction is capped at the open quantity. For example, a difference of -5 with
            // 10 ordered and 7 received books 3. If received exceeds ordered, the negative open
            // quantity is returned.
            var bereitsVerfuegbareMenge = Convert.ToInt32(auftragsdaten.bpag_menge - (auftragsdaten.bpag_eing_menge ?? 0));
            var betrag = Math.Abs(differenz);
            if (betrag <= bereitsVerfuegbareMenge)
            {
                return betrag;
            }
            
            return bereitsVerfuegbareMenge;
        }

        /// <summary>
        /// Fügt dem Dispo-Buchungen einen DispoMinus hinzu
        /// </summary>
        /// <param name="auftragsdaten">Position, für die eine Dispo Minus erstellt werden soll</param>
        /// <param name="menge">Zu buchende Menge</param>
        private void _FuegeDispoMinusDenBuchungenHinzu(Bpag auftragsdaten, int menge)
        {
            BuchungDispoMinus buchung = _DispoMinusBuchungErsteller.ErweitereBuchungenUm(_Buchungen, _Auftragsdaten.Kopf.bkop_auftragsnr, auftragsdaten, menge);
            _UebernimmBuchung(buchung);
        }
        
        private void _FuegeDipoPlusDenBuchungenHinzu(BuchungDispoPlus buchungDispoPlus, IBuchungDispoPlusPosition pos, int diff)
        {
            // The incoming booking is passed to the creator along with the position and quantity.
            // For positions without a stored size, diff is the full position quantity.
            BuchungDispoPlus buchung = _DispoPlusBuchungErsteller.ErweitereBuchungenUm(_Buchungen, pos, diff, buchungDispoPlus);
            _UebernimmBuchung(buchung);
        }

        private bool _IstDieNeueMengeKleinerAlsDieSchonGebuchte(int diff )
        {
            return diff < 0;
        }

        private void _UebernimmBuchung(IBuchung buchung)
        {
            // Each booking appears once in the result, even when a creator returns one that was
            // already added.
            if (!_Buchungen.Contains(buchung))
            {
                _Buchungen.Add(buchung);
            }
        }
    }
}
