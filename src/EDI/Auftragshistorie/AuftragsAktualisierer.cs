/*
 * Recomputes an order's header totals from its positions and, when a reference order is set, the
 * differences against that reference. SetzeReferenz stores the reference and recalculates it.
 * Later Aktualisiere calls compare each order with it, so the reference has to be set first for
 * differences to appear. Each order runs in two steps. First, every position is handed with its
 * matching reference position to the position updater. Then the header is summed from the updated
 * positions. Both steps share the current order through a field.
 */
using System;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen.Edi.Auftragshistorie;

namespace Implementationen.EDI.Auftragshistorie
{
    public class AuftragsAktualisierer : IAuftragAktualisierer
    {
        private readonly IAuftragsPositionAktualisierer _PositionAktualisierer;
        private readonly IRabattErmittler _RabattErmittler;

        /// <summary>
        /// This is the order currently being recalculated; the private steps read it from here
        /// instead of taking a parameter.
        /// </summary>
        private GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag _Auftrag;
        /// <summary>
        /// The reference persists across Aktualisiere calls, so one reference serves many orders
        /// until SetzeReferenz replaces it.
        /// </summary>
        internal GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag _Referenz;

        /// <summary>
        /// The same RabattErmittler goes to the position updater, so header and position discounts
        /// use one calculation.
        /// </summary>
        public AuftragsAktualisierer()
        {
            _RabattErmittler = new RabattErmittler();
            _PositionAktualisierer = new AuftragsPositionAktualisierer(_RabattErmittler);
        }

        public AuftragsAktualisierer(
            IAuftragsPositionAktualisierer positionAktualisierer, IRabattErmittler rabattErmittler)
        {
            _PositionAktualisierer = positionAktualisierer;
            _RabattErmittler = rabattErmittler;
        }

        /// <summary>
        /// The reference is stored even when it is null; later orders then get no differences. A
        /// non-null reference is recalculated itself. Every one of its positions finds itself as
        /// its reference, so all its differences come out as zero.
        /// </summary>
        public void SetzeReferenz(GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag referenz)
        {
            _Referenz = referenz;

            if (!_IstReferenzGueltig())
                return;

            _Auftrag = referenz;

            _AktualisierePositionen();
            _AktualisiereAuftragskopf();
        }

        private bool _IstReferenzGueltig()
        {
            return _Referenz != null;
        }

        /// <summary>
        /// Null is skipped, and so is an order that equals the current reference, which keeps the
        /// reference from being processed again.
        /// </summary>
        public void Aktualisiere(GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag auftrag)
        {
            if (!_IstAuftragGueltig(auftrag))
                return;

            _Auftrag = auftrag;

            _AktualisierePositionen();
            _AktualisiereAuftragskopf();
        }

        private bool _IstAuftragGueltig(GlobaleDefinitionen.Edi.Auftragshistorie.Auftrag auftrag)
        {
            return auftrag != null && auftrag != _Referenz;
        }

        private void _AktualisierePositionen()
        {
            // Positions must be updated before the header, because the header sums their Menge,
            // Offen and price fields.
            foreach (var postion in _Auftrag.Auftragspositionen)
            {
                _AktualisiereFuer(postion);
            }
        }

        private void _AktualisiereFuer(Auftragsposition postion)
        {
            var positionRef = _ErmittleReferenzPosition(postion);

            _PositionAktualisierer.Aktualisiere(postion, positionRef);
        }

        private Auftragsposition _ErmittleReferenzPosition(Auftragsposition postion)
        {
            if (_Referenz == null)
                return null;

            // Positions are matched on KeyFili plus LfdNr. A position without a match gets a null
            // reference and so no differences.
            return _Referenz.Auftragspositionen
                    .FirstOrDefault(pos => pos.KeyFili == postion.KeyFili && pos.LfdNr == postion.LfdNr);
        }

        private void _AktualisiereAuftragskopf()
        {
            // Sums over an empty position list give 0, but the Min below throws for an order
            // without positions.
            _Auftrag.Menge = _Auftrag.Auftragspositionen.Sum(pos => pos.Menge);
            _Auftrag.Offen = _Auftrag.Auftragspositionen.Sum(pos => pos.Offen);
            _Auftrag.EkBrutto = _Auftrag.Auftragspositionen.Sum(pos => pos.EkBrutto);
            _Auftrag.EkNetto = _Auftrag.Auftragspositionen.Sum(pos => pos.EkNetto);
            _Auftrag.VkWert = _Auftrag.Auftragspositionen.Sum(pos => pos.VkWert);
            var ekKosten = _Auftrag.Auftragspositionen.Sum(pos => pos.EkKosten);

            // The discount comes from summed EK gross, EK net and EK costs and is rounded to 2
            // decimals, so RabattDifferenz compares rounded values.
            _Auftrag.Rabatt = Math.Round(_RabattErmittler.BerechneRabatt(_Auftrag.EkBrutto, _Auftrag.EkNetto, ekKosten), 2);
            // The header delivery date is the earliest position date.
            _Auftrag.Liefertermin = _Auftrag.Auftragspositionen.Min(x => x.Liefertermin);
            _SetzeDifferenzen();
        }

        private void _SetzeDifferenzen()
        {
            if (_Referenz == null)
                return;

            _Auftrag.MengeDifferenz = _Auftrag.Menge - _Referenz.Menge;
            // Only calendar days count: a date two days later but at an earlier time of day still
            // gives 2.
            _Auftrag.LieferterminDifferenz = (_Auftrag.Liefertermin.Date - _Referenz.Liefertermin.Date).Days;
            _Auftrag.EkBruttoDifferenz = _Auftrag.EkBrutto - _Referenz.EkBrutto;
            _Auftrag.EkNettoDifferenz = _Auftrag.EkNetto - _Referenz.EkNetto;
            _Auftrag.VkWertDifferenz = _Auftrag.VkWert - _Referenz.VkWert;
            _Auftrag.RabattDifferenz = _Auftrag.Rabatt - _Referenz.Rabatt;
        }
    }
}
