/*
 * Builds in-memory DispoPlus bookings, which are a header with order keys plus a list of branch
 * and size positions. ErweitereBuchungenUm finds an existing booking in a list whose header keys
 * match and which shares a branch/size position, or else takes a fresh copy of a template header.
 * It then appends one new position carrying a quantity difference. ErstelleDispoPlusFuer copies a
 * whole booking and scales each position's quantity by a count. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class DispoPlusBuchungErsteller
    {
        internal Func<DateTime> _AktuellesDatum = () => DateTime.Now;

        /// <summary>
        /// The returned booking is either one already in buchungen or a new object built from
        /// buchungDispoPlus; the new object is not added to buchungen here, so the caller must add
        /// it if it is to be kept.
        /// </summary>
        public BuchungDispoPlus ErweitereBuchungenUm(IList<IBuchung> buchungen, IBuchungDispoPlusPosition pos, int diff, BuchungDispoPlus buchungDispoPlus)
        {
            // Matching compares the template's positions against the existing ones, so the
            // template needs positions for any existing booking to be found.
            var buchungDispoPlusBuchung = HoleBuchungDiposPlusBuchung(buchungen, buchungDispoPlus);
            var buchungDispoPlusPosition = ErstelleNeueBuchungDispoPlusPosition(diff, pos);
            buchungDispoPlusBuchung.Positionen.Add(buchungDispoPlusPosition);
            return buchungDispoPlusBuchung;
        }

        /// <summary>
        /// Only objects whose runtime type is exactly BuchungDispoPlus are considered, so
        /// subclasses are never matched. A match needs all six header keys equal and at least one
        /// position pair with the same KeyFili and PosRef. If buchung has no positions, nothing
        /// matches and a new empty-position copy is returned.
        /// </summary>
        public BuchungDispoPlus HoleBuchungDiposPlusBuchung(IList<IBuchung> buchungen, IBuchungDispoPlus buchung)
        {
            // Built before the search and discarded when a match is found.
            var buchungDispoPlus = ErstelleNeueDispoPlus(buchung);

            var dispoPlusBuchung = buchungen
                .Where(b => b.GetType() == typeof (BuchungDispoPlus))
                .Cast<BuchungDispoPlus>()
                .FirstOrDefault(diposplusbuchung =>
                    !_HandeltEsSichUmVerschiedeneAuftragspositionen(buchung, diposplusbuchung) &&
                    _GibtEsPositionenMitGleicherGroesseUndFiliale(buchung, diposplusbuchung));
            if (dispoPlusBuchung == null)
            {
                return buchungDispoPlus;
            }

            return dispoPlusBuchung;
        }

        /// <summary>
        /// Menge comes straight from diff, so a negative diff gives a negative quantity. Unlike
        /// _ErstellePositionenAusDerBuchung, this copies KeyAkez and not KeyFiliLieferung.
        /// </summary>
        public BuchungDispoPlusPosition ErstelleNeueBuchungDispoPlusPosition(int diff, IBuchungDispoPlusPosition pos)
        {
            return new BuchungDispoPlusPosition
            {
                KeyFili = pos.KeyFili,
                PosRef = pos.PosRef,
                Menge = diff,
                EkBrutto = pos.EkBrutto,
                EkKosten = pos.EkKosten,
                EkLief = pos.EkLief,
                EkNetto = pos.EkNetto,
                FsAnzahl = pos.FsAnzahl,
                FsBez = pos.FsBez,
                FsEan = pos.FsEan,
                FsMenge = pos.FsMenge,
                FsName = pos.FsName,
                Referenz = pos.Referenz,
                VkAktBrutto = pos.VkAktBrutto,
                VkSollBrutto = pos.VkSollBrutto,
                Kurs = pos.Kurs,
                KeyAkez =  pos.KeyAkez,
                OrdpStatus = pos.OrdpStatus
            };
        }

        /// <summary>
        /// Copies only header fields and starts with an empty position list, which the caller
        /// fills.
        /// </summary>
        public BuchungDispoPlus ErstelleNeueDispoPlus(IBuchungDispoPlus buchung)
        {
            var buchungNeu = new BuchungDispoPlus
            {
                Bestellnummer = buchung.Bestellnummer,
                Katalognummer = buchung.Katalognummer,
                KeyAaus = buchung.KeyAaus,
                KeyAgru = buchung.KeyAgru,
                Liefertermin = buchung.Liefertermin,
                Parameter = buchung.Parameter,
                Waehrung = buchung.Waehrung,
                Warengruppe = buchung.Warengruppe,
                LfdNr = buchung.LfdNr,
                Einkaufskonditionen = buchung.Einkaufskonditionen,
                Positionen = new List<BuchungDispoPlusPosition>()
            };
            return buchungNeu;
        }

        private static bool _GibtEsPositionenMitGleicherGroesseUndFiliale(IBuchungDispoPlus buchung,
            BuchungDispoPlus vorhandeneBuchung)
        {
            // Pairs every incoming position with every existing one. The result is true as soon as
            // one pair shares both branch key and position reference.
            return buchung.Positionen.SelectMany(buchpos => vorhandeneBuchung.Positionen, (buchpos, dispopos) => new { buchpos, dispopos })
                .Where(a => a.dispopos.KeyFili == a.buchpos.KeyFili && a.dispopos.PosRef == a.buchpos.PosRef)
                .Select(a => a.buchpos)
                .Any();
        }

        private static bool _HandeltEsSichUmVerschiedeneAuftragspositionen(IBuchungDispoPlus buchung,
            BuchungDispoPlus diposplusbuchung)
        {
            // Parameter, Warengruppe, LfdNr and Einkaufskonditionen are not compared, so bookings
            // that differ only in these count as the same order position.
            return diposplusbuchung.Bestellnummer != buchung.Bestellnummer
                || diposplusbuchung.Liefertermin != buchung.Liefertermin
                || diposplusbuchung.Katalognummer != buchung.Katalognummer
                || diposplusbuchung.Waehrung != buchung.Waehrung
                || diposplusbuchung.KeyAgru != buchung.KeyAgru
                || (diposplusbuchung.KeyAaus != buchung.KeyAaus);
        }

        /// <summary>
        /// Throws InvalidCastException unless buchung is a BuchungDispoPlus. The sign of anzahl is
        /// dropped, so -3 and 3 give the same positions.
        /// </summary>
        public IBuchung ErstelleDispoPlusFuer(IBuchung buchung, int anzahl)
        {
            return new BuchungDispoPlus
            {
                Bestellnummer = ((IBuchungDispoPlus) buchung).Bestellnummer,
                Katalognummer = ((IBuchungDispoPlus) buchung).Katalognummer,
                KeyAaus = ((IBuchungDispoPlus) buchung).KeyAaus,
                KeyAgru = ((IBuchungDispoPlus) buchung).KeyAgru,
                Liefertermin = ((IBuchungDispoPlus) buchung).Liefertermin,
                Parameter = buchung.Parameter,
                Warengruppe = ((IBuchungDispoPlus) buchung).Warengruppe,
                Waehrung = ((IBuchungDispoPlus) buchung).Waehrung,
                LfdNr = ((IBuchungDispoPlus) buchung).LfdNr,
                Einkaufskonditionen = ((IBuchungDispoPlus) buchung).Einkaufskonditionen,
                Positionen =
                    _ErstellePositionen(((BuchungDispoPlus) buchung).Positionen, Math.Abs(anzahl)
                )
            };
        }

        private List<BuchungDispoPlusPosition> _ErstellePositionen(IEnumerable<IBuchungDispoPlusPosition> buchungsPositionen, int anzahl)
        {
            // Every element must be a BuchungDispoPlusPosition, or the Cast throws while the list
            // is built.
            return buchungsPositionen.Cast<BuchungDispoPlusPosition>().Select(position => _ErstellePositionenAusDerBuchung(position, anzahl)).ToList();
        }

        private BuchungDispoPlusPosition _ErstellePositionenAusDerBuchung(BuchungDispoPlusPosition position, int anzahl)
        {
            return new BuchungDispoPlusPosition
            {
                KeyFili = position.KeyFili,
                PosRef = position.PosRef,
                Menge = position.FsMenge*anzahl,
                EkBrutto = position.EkBrutto,
                EkKosten = position.EkKosten,
                EkLief = position.EkLief,
                EkNetto = position.EkNetto,
                FsAnzahl = anzahl,
                FsBez = position.FsBez,
                FsEan = position.FsEan,
                FsMenge = position.FsMenge,
                FsName = position.FsName,
                VkAktBrutto = position.VkAktBrutto,
                Referenz = position.Referenz,
                VkSollBrutto = position.VkSollBrutto,
                Kurs = position.Kurs,
                KeyFiliLieferung = position.KeyFiliLieferung,
                OrdpStatus = position.OrdpStatus
            };
        }
    }
}
