/*
 * Brings a booking's list of price breaks (PreisPosition, keyed by arek_pos_ref) in line with the
 * purchase prices of the booking's positions, then recomputes breaks that no position touched.
 * Initialisiere must run first: it resolves the calculation engine and the house currency and
 * builds the price calculator from them. Aktualisiere walks the positions from the highest PosRef
 * down and matches each one to the smallest break at or above its PosRef. For an open position
 * whose prices differ, it either overwrites that break group or inserts copies keyed to the
 * position. Breaks still Unveraendert are then refilled from the order conditions, taking the
 * discount of the nearest changed break. Failures for single items are collected in the returned
 * error object instead of being thrown.
 */
namespace Implementationen.EDI.Edifact
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using ElvoNex.Datenzugriff;
    using ElvoNex.Implementationen.Buchungen;
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.Artikelverwaltung;

    public class ArtikelPreisAktualisiererFuerBuchung : IArtikelPreisAktualisiererFuerBuchung
    {
        private readonly IKalkulationsBerechnerErmittler _KalkulationsBerechnerErmittler;
        private readonly IRabattErmittler _RabattErmittler;
        private readonly IErmittlerHauswaehrung _ErmittlerHauswaehrung;
        private readonly IPreisBerechnerErzeuger _PreisBerechnerErzeuger;
        private readonly IObjektKopierer _ObjektKopierer;

        /// <summary>
        /// From here on the fields hold per-call state that each Aktualisiere call overwrites, so
        /// two concurrent calls on one instance would share them.
        /// </summary>
        private ServerParameter _ServerParameter;
        private byte _MaxBuchPosRef;
        private FehlerObjekt _Fehler;
        private IList<PreisPosition> _PreisspruengeFuerBuchung;
        private IKalkulationsBerechner _KalkulationsBerechner;
        private IPreisPositionsBerechner _PreisPositionsBerechner;
        private String _Hauswaehrung;
        private Boolean _WurdePreisAktualisiert;
        private IBuchungDispoPlus _Buchung;
        private Bestellkonditionen _Kondition;

        /// <summary>
        /// Clock for the ab-date and edit-date stamps; as an internal field it can be swapped for a
        /// fixed clock within the assembly.
        /// </summary>
        internal Func<DateTime> _ErzeugeDatum = () => DateTime.Now;

        /// <summary>
        /// Only the calculation-engine resolver is injected; the other collaborators are created
        /// here, and Initialisiere must still be called before Aktualisiere.
        /// </summary>
        public ArtikelPreisAktualisiererFuerBuchung(IKalkulationsBerechnerErmittler kalkulationsBerechnerErmittler)
        {
            this._KalkulationsBerechnerErmittler = kalkulationsBerechnerErmittler;
            this._ObjektKopierer = new ObjektKopierer();
            this._RabattErmittler = new RabattErmittler();
            this._ErmittlerHauswaehrung = new ErmittlerHauswaehrung();
            this._PreisBerechnerErzeuger = new PreisBerechnerErzeuger();
        }

        public void Initialisiere(ServerParameter serverParameter, IDbZugriff dbZugriff)
        {
            this._ServerParameter = serverParameter;

            // The resolver must be initialised with the database access before it can hand out an
            // engine, and the same holds for the currency resolver below.
            this._KalkulationsBerechnerErmittler.InitialisiereKalkulationsBerechnerErmittler(serverParameter, dbZugriff);
            this._KalkulationsBerechner = this._KalkulationsBerechnerErmittler.ErmittleKalkulationsBerechnerMit(this._ServerParameter);

            this._ErmittlerHauswaehrung.Initialisiere(dbZugriff);
            this._Hauswaehrung = this._ErmittlerHauswaehrung.ErmittleHauswaehrungFuer(this._ServerParameter);

            // Runs last because it needs both the engine and the currency resolved above.
            this._ErstellePreisBerechner();
        }

        private void _ErstellePreisBerechner()
        {
            // Throws a plain Exception so that Initialisiere fails instead of leaving a calculator
            // built on a missing engine or currency.
            if (this._KalkulationsBerechner == null)
            {
                throw new Exception("KalkulationsBerechner kann nicht erstellt werden.");
            }

            if (String.IsNullOrEmpty(this._Hauswaehrung))
            {
                throw new Exception("Hauswährung kann nicht ermittelt werden.");
            }

            // The factory must receive engine and currency before Erzeuge is called.
            this._InitialisierePreisBerechnerErzeuger();

            // es muss Inputstatus verwendet werden, sonst wird keine Stafflepreisberechnung verwendet!!!!
            this._PreisPositionsBerechner = this._PreisBerechnerErzeuger.Erzeuge(ElementStatus.Inputstatus);
        }

        private void _InitialisierePreisBerechnerErzeuger()
        {
            this._PreisBerechnerErzeuger.KalkulationsBerechner = this._KalkulationsBerechner;
            this._PreisBerechnerErzeuger.Hauswaehrung = this._Hauswaehrung;
        }

        /// <summary>
        /// Changes the passed price list in place, both by editing fields and by adding copies, and
        /// reports problems only through the returned error object.
        /// </summary>
        public FehlerObjekt Aktualisiere(
            ServerParameter serverParameter,
            IList<PreisPosition> preise,
            IBuchungDispoPlus buchung,
            Bestellkonditionen kondition)
        {
            this._UebernimmtParameter(serverParameter, preise, buchung, kondition);
            this._SetzeStartwerte();

            // Used by the last-position rule in _AktualisierePreissprungFuerListe; for positions
            // 1, 3 and 5 it is 5. If Positionen is empty, Max throws before any price is touched.
            this._MaxBuchPosRef = buchung.Positionen.Max(x => x.PosRef);

            // Wir sortieren die Positionen in umgekehrter Folge, weil die Nachfolgerpositionen sind immer grösser
            // als die Vorgängerpositionen.
            foreach (var buchungDispoPos in buchung.Positionen.OrderByDescending(x => x.PosRef))
            {
                this._AktualisierePreisFuer(buchungDispoPos);
            }

            // Runs after the loop so that every break touched by any position already counts as
            // changed.
            this._AktualisierePreiseOhneDispos();

            return this._Fehler;
        }

        private void _UebernimmtParameter(ServerParameter serverParameter, IList<PreisPosition> preise, IBuchungDispoPlus buchung, Bestellkonditionen kondition)
        {
            this._ServerParameter = serverParameter;
            this._PreisspruengeFuerBuchung = preise;
            this._Buchung = buchung;
            this._Kondition = kondition;
        }

        private void _SetzeStartwerte()
        {
            this._Fehler = new FehlerObjekt();
            this._MaxBuchPosRef = 0;
            this._WurdePreisAktualisiert = false;
        }

        /// <summary>
        /// An exception for one position, for example when no break is found, is recorded, and the
        /// loop goes on with the next position.
        /// </summary>
        private void _AktualisierePreisFuer(BuchungDispoPlusPosition buchungsPosition)
        {
            try
            {
                var preisSprung = this._ErmittlePreissprungFuer(buchungsPosition);

                if (this._MussAktualisiertWerden(buchungsPosition, preisSprung) == false)
                {
                    return;
                }

                this._AktualisierePreissprungFuerListe(buchungsPosition, preisSprung);
            }
            catch (Exception exc)
            {
                this._Fehler.Add(new Fehler { Fehlermeldung = exc.Message });
            }

        }

        private PreisPosition _ErmittlePreissprungFuer(BuchungDispoPlusPosition buchungsPosition)
        {
            // Breaks at 2 and 6 give 6 for PosRef 4, and nothing for PosRef 7, which raises the
            // DataException. Copies added earlier in the same run take part in this lookup.
            var result = this._PreisspruengeFuerBuchung.Where(p => p.Ek.arek_pos_ref >= buchungsPosition.PosRef).OrderBy(x => x.Ek.arek_pos_ref).FirstOrDefault();

            if (result == null)
            {
                throw new DataException("Naechstgroesseren Preissprung nicht gefunden zu PosRef " + buchungsPosition.PosRef + ".");
            }

            return result;
        }

        private void _AktualisierePreissprungFuerListe(BuchungDispoPlusPosition position, PreisPosition preissprung)
        {
            // wenn Position und Preissprung gleich, Preissprung aktualisieren
            // wenn die Position die letzte Position, ist auch Preissprung aktualisieren,
            // weil im Kopf können sich Preise auch geändert haben, während die letzte Position ergänzt wird.
            // Wenn beide nicht zutreffen, soll ein neuer Preissprung erzeugt werden.
            if (preissprung.Ek.arek_pos_ref == position.PosRef || position.PosRef == this._MaxBuchPosRef)
            {
                this._AktualisierePreissprung(position, preissprung);
            }
            else
            {
                this._ErzeugeNeuenPreissprung(position, preissprung);
            }

            // Wir markieren es so, dass wir am Schluss prüfen, ob noch weitere Spruenge ohne Dispo zu aktualisieren sind.
            this._WurdePreisAktualisiert = true;
        }

        private void _ErzeugeNeuenPreissprung(BuchungDispoPlusPosition position, PreisPosition preissprung)
        {
            // es kann sein, dass für eine Buchungsposition mehrere Preissprünge erzeugt wurden, dann muss eine
            // Kopie für alle Preissprüngen erzeugt werden
            var gleicheSprungholePosListe = this._PreisspruengeFuerBuchung.Where(p => p.Ek.arek_pos_ref == preissprung.Ek.arek_pos_ref).ToList();

            // The group is a snapshot taken with ToList, so the copies added below neither disturb
            // the loop nor get copied again.
            foreach (var gleicheSprungholePos in gleicheSprungholePosListe)
            {
                var kopie = this._Kopiere(gleicheSprungholePos);
                // Both EK and VK references move to the position, so the copy becomes the exact
                // match for this PosRef in later lookups for smaller positions.
                kopie.Ek.arek_pos_ref = position.PosRef;
                kopie.Vk.arvk_pos_ref = position.PosRef;

                this._AktualisierePreiseFuer(position, kopie);

                this._PreisspruengeFuerBuchung.Add(kopie);
            }
        }

        private Boolean _MussAktualisiertWerden(BuchungDispoPlusPosition buchungsPosition, PreisPosition preisSprung)
        {
            // Positions that are not open never change any break.
            if (buchungsPosition.OrdpStatus != OrdpStatus.Offen)
            {
                return false;
            }

            return this._PreisHatSichGeaendert(buchungsPosition, preisSprung);
        }

        private Boolean _PreisHatSichGeaendert(BuchungDispoPlusPosition buchungsPosition, PreisPosition preisSprung)
        {
            // A difference in any EK field or in the booking currency counts as a change.
            if (buchungsPosition.EkKosten == preisSprung.Ek.arek_kosten &&
                buchungsPosition.EkBrutto == preisSprung.Ek.arek_brutto &&
                buchungsPosition.EkNetto == preisSprung.Ek.arek_netto &&
                buchungsPosition.EkLief == preisSprung.Ek.arek_ek_lief &&
                buchungsPosition.Kurs == preisSprung.Ek.arek_kurs &&
                this._Buchung.Waehrung == preisSprung.Ek.arek_ek_waer)
            {
                return false;
            }

            return true;
        }

        private void _AktualisierePreissprung(
            BuchungDispoPlusPosition pos,
            PreisPosition preissprung)
        {
            // Every break that shares the matched reference is overwritten, not just the one found
            // by the lookup.
            var spruengeZuPos = this._PreisspruengeFuerBuchung.Where(p => p.Ek.arek_pos_ref == preissprung.Ek.arek_pos_ref).ToList();

            foreach (var preis in spruengeZuPos)
            {
                this._AktualisierePreiseFuer(pos, preis);
            }
        }

        private void _AktualisierePreiseFuer(BuchungDispoPlusPosition pos, PreisPosition preis)
        {
            // Status Neu is what later places this break among the changed ones and keeps it out
            // of the untouched set.
            preis.SetzePreisStatus(ElementStatus.Neu);
            preis.Ek.arek_brutto = pos.EkBrutto;
            preis.Ek.arek_netto = pos.EkNetto;
            preis.Ek.arek_ek_lief = pos.EkLief;
            preis.Ek.arek_kurs = pos.Kurs;
            preis.Ek.arek_kosten = pos.EkKosten;
            preis.Ek.arek_ek_waer = this._Buchung.Waehrung;
            // Brutto and netto are read with Value, so a missing value raises an exception that
            // _AktualisierePreisFuer records as an error.
            preis.Ek.arek_rabatt = this._RabattErmittler.BerechneRabatt(preis.Ek.arek_brutto.Value, preis.Ek.arek_netto.Value, preis.Ek.arek_kosten);
            // The markup is recomputed from the new netto and brutto and the VK target, with
            // missing values taken as 0.
            preis.Vk.arvk_aufs = this._KalkulationsBerechner.BerechneKalkulation(preis.Ek.arek_netto ?? 0, preis.Ek.arek_brutto ?? 0, preis.Vk.arvk_vk_soll ?? 0);
            preis.SetzeAbDatumUndEditdatAuf(this._ErzeugeDatum());
        }

        private PreisPosition _Kopiere(PreisPosition quelle)
        {
            if (quelle == null)
            {
                return null;
            }

            return this._ObjektKopierer.KopiereObjekt<PreisPosition>(quelle);
        }

        private void _AktualisierePreiseOhneDispos()
        {
            // If no position changed a price, untouched breaks are left exactly as they are.
            if (this._WurdePreisAktualisiert == false)
            {
                return;
            }

            var preisePreiseOhneDispo = this._ErmittlePreisspruengeOhneDispos();

            if (preisePreiseOhneDispo.Any() == false)
            {
                return;
            }

            var preisePreiseMitDispo = this._ErmittlePreisspruengeMitDispos();
            this._AktualisierePreiseAus(preisePreiseOhneDispo, preisePreiseMitDispo);
        }

        private IList<PreisPosition> _ErmittlePreisspruengeOhneDispos()
        {
            // The break itself and both its EK and VK parts must be Unveraendert; a break whose
            // parts differ in status belongs to neither this set nor the changed set.
            return this._PreisspruengeFuerBuchung.Where(p => p.Status == ElementStatus.Unveraendert &&
                                                             p.Ek.Status == ElementStatus.Unveraendert &&
                                                             p.Vk.Status == ElementStatus.Unveraendert).ToList();
        }

        private IList<PreisPosition> _ErmittlePreisspruengeMitDispos()
        {
            return this._PreisspruengeFuerBuchung.Where(p => p.Status == ElementStatus.Neu &&
                                                             p.Ek.Status == ElementStatus.Neu &&
                                                             p.Vk.Status == ElementStatus.Neu).ToList();
        }

        private void _AktualisierePreiseAus(IEnumerable<PreisPosition> preiseOhneDispos, IList<PreisPosition> preiseMitDispos)
        {
            // Each untouched break is handled on its own, so one failure is recorded and the rest
            // are still updated.
            foreach (var preisOhneDispo in preiseOhneDispos)
            {
                try
                {
                    var preisMitDispo = this._ErmittleNaechstGeaendertenPreisposition(preisOhneDispo, preiseMitDispos);

                    this._AktualisierePreiseOhneDispoFuer(preisOhneDispo, preisMitDispo);
                }
                catch (Exception exc)
                {
                    this._Fehler.Add(new Fehler { Fehlermeldung = exc.Message });
                }
            }
        }

        private PreisPosition _ErmittleNaechstGeaendertenPreisposition(PreisPosition preisPosition, IList<PreisPosition> preiseMitDispos)
        {
            // Takes the nearest changed break above and falls back to the nearest one below. With
            // changed breaks at 3 and 8, a break at 5 gets 8 and a break at 10 gets 3. A null
            // result makes the discount copy in _AktualisierePreiseOhneDispoFuer throw, and
            // _AktualisierePreiseAus records that.
            var preisNachPreisSchluessel = preiseMitDispos
                .Where(p => p.Ek.arek_pos_ref > preisPosition.Ek.arek_pos_ref)
                .OrderBy(p => p.Ek.arek_pos_ref).FirstOrDefault();

            if (preisNachPreisSchluessel == null)
            {
                preisNachPreisSchluessel = preiseMitDispos
                    .Where(p => p.Ek.arek_pos_ref < preisPosition.Ek.arek_pos_ref)
                    .OrderByDescending(p => p.Ek.arek_pos_ref).FirstOrDefault();
            }

            return preisNachPreisSchluessel;
        }

        private void _AktualisierePreiseOhneDispoFuer(
            PreisPosition preiseOhneDispo,
            PreisPosition preisMitDispo)
        {
            // A null result, when the conditions have no break at or above this reference, makes
            // the next lines throw, and the error is recorded.
            var preisAusKondition = this._ErmittlePreiseAusKonditionFuer(preiseOhneDispo);

            preiseOhneDispo.Ek.arek_ek_lief = preisAusKondition.Ek.arek_ek_lief;
            preiseOhneDispo.Ek.arek_brutto = preisAusKondition.Ek.arek_brutto;
            preiseOhneDispo.Ek.arek_kurs = preisAusKondition.Ek.arek_kurs;
            preiseOhneDispo.Ek.arek_ek_waer = preisAusKondition.Ek.arek_ek_waer;
            // Supplier price, brutto, rate and currency come from the conditions, but the discount
            // comes from the neighbouring changed break, so netto is derived from brutto, that
            // discount and the existing costs.
            preiseOhneDispo.Ek.arek_rabatt = preisMitDispo.Ek.arek_rabatt;
            preiseOhneDispo.Ek.arek_netto = this._PreisPositionsBerechner.BerechneEkNettoAusEkbruttoUndRabattUndKosten(preiseOhneDispo.Ek.arek_brutto ?? 0, preiseOhneDispo.Ek.arek_rabatt, preiseOhneDispo.Ek.arek_kosten);
            preiseOhneDispo.Vk.arvk_aufs = this._KalkulationsBerechner.BerechneKalkulation(preiseOhneDispo.Ek.arek_netto ?? 0, preiseOhneDispo.Ek.arek_brutto ?? 0, preiseOhneDispo.Vk.arvk_vk_soll ?? 0);
            // Marked Neu only after all values are set.
            preiseOhneDispo.SetzePreisStatus(ElementStatus.Neu);
            preiseOhneDispo.SetzeAbDatumUndEditdatAuf(this._ErzeugeDatum.Invoke());
        }

        private PreisPosition _ErmittlePreiseAusKonditionFuer(PreisPosition preiseOhneDispos)
        {
            // Uses the same rule as _ErmittlePreissprungFuer, the smallest reference at or above,
            // but applied to the conditions' prices.
            return this._Kondition.Artikelpreise.Preise.Where(p => p.Ek.arek_pos_ref >= preiseOhneDispos.Ek.arek_pos_ref).OrderBy(p => p.Ek.arek_pos_ref).FirstOrDefault();
        }
    }
}
