/*
 * Rolls an order position's quantities and prices up from its Auftragsmengen and, when a reference
 * position is given, adds up the differences to it. Aktualisiere stores position and reference in
 * fields and then walks each quantity. Each quantity is matched to a reference quantity by PosRef,
 * and its amounts and differences are added to the position. Discount, open quantity and
 * delivery-day difference are then set for the whole position. Amounts are added with +=, so
 * values already in those position fields are added onto, not replaced.
 */
using System;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Edi.Auftragshistorie;
using GlobaleDefinitionen.Artikelverwaltung;

namespace Implementationen.EDI.Auftragshistorie
{
    public class AuftragsPositionAktualisierer : IAuftragsPositionAktualisierer
    {
        private readonly IRabattErmittler _RabattErmittler;

        /// <summary>
        /// This is per-call state shared by the private steps; each Aktualisiere overwrites it, so
        /// one instance handles one position at a time.
        /// </summary>
        private GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsposition _Position;
        private GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsposition _Referenz;

        public AuftragsPositionAktualisierer(IRabattErmittler rabattErmittler)
        {
            _RabattErmittler = rabattErmittler;
        }

        public void Aktualisiere(
            GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsposition position, GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsposition referenz)
        {
            _UebernehmeParameter(position, referenz);
            _AktualisiereMengenUndPreise();
            _AktualisierePosition();
        }

        private void _UebernehmeParameter(
            GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsposition position, GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsposition referenz)
        {
            _Position = position;
            _Referenz = referenz;
        }

        private void _AktualisiereMengenUndPreise()
        {
            foreach (var auftragsmenge in _Position.Auftragsmengen)
            {
                _AktualisiereFuer(auftragsmenge);
            }
        }

        private void _AktualisiereFuer(Auftragsmenge auftragsmenge)
        {
            var auftragsmengenReferenz = _ErmittleAuftragsmengenReferenz(auftragsmenge);

            _AktualisiereMengen(auftragsmenge, auftragsmengenReferenz);
            _AktualisierePreise(auftragsmenge, auftragsmengenReferenz);
        }

        private GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsmenge _ErmittleAuftragsmengenReferenz(GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsmenge auftragsmenge)
        {
            if (_Referenz == null)
                return null;

            // Quantities are matched on PosRef. With no reference position or no match, the
            // quantity still adds to the totals but produces no differences.
            return _Referenz.Auftragsmengen.FirstOrDefault(menge => menge.PosRef == auftragsmenge.PosRef);
        }

        private void _AktualisiereMengen(GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsmenge auftragsmenge, GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsmenge referenzMenge)
        {
            // Menge accumulates even without a reference: quantities 3 and 4 add 7 to the
            // position.
            _Position.Menge += auftragsmenge.Menge;

            if (referenzMenge == null)
                return;

            // The difference is stored on the quantity and summed into the position: 3 against a
            // reference of 5 gives −2 on both.
            auftragsmenge.MengeDifferenz = auftragsmenge.Menge - referenzMenge.Menge;
            _Position.MengeDifferenz += auftragsmenge.MengeDifferenz;
        }

        private void _AktualisierePreise(GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsmenge auftragsmenge, GlobaleDefinitionen.Edi.Auftragshistorie.Auftragsmenge referenzMenge)
        {
            // The position's VkWert is summed from GesamtVkSollBrutto, and EkKosten feeds only the
            // discount calculation.
            _Position.EkBrutto += auftragsmenge.GesamtEkBrutto;
            _Position.EkNetto += auftragsmenge.GesamtEkNetto;
            _Position.VkWert += auftragsmenge.GesamtVkSollBrutto;
            _Position.EkKosten += auftragsmenge.GesamtEkKosten;

            if (referenzMenge == null)
                return;

            // Differences are summed only for EK gross, EK net and VK; EK costs have no difference
            // field.
            _Position.EkBruttoDifferenz += auftragsmenge.GesamtEkBrutto - referenzMenge.GesamtEkBrutto;
            _Position.EkNettoDifferenz += auftragsmenge.GesamtEkNetto - referenzMenge.GesamtEkNetto;
            _Position.VkWertDifferenz += auftragsmenge.GesamtVkSollBrutto - referenzMenge.GesamtVkSollBrutto;
        }

        private void _AktualisierePosition()
        {
            // The discount is computed after all quantities are summed, from the position totals,
            // and is rounded to two decimals, so RabattDifferenz uses rounded values.
            _Position.Rabatt = Math.Round(_RabattErmittler.BerechneRabatt(_Position.EkBrutto, _Position.EkNetto, _Position.EkKosten), 2);
            // Offen is replaced rather than added: it is the sum of the quantities' Offen.
            _Position.Offen = _Position.Auftragsmengen.Sum(m => m.Offen);
            _SetzeDifferenzen();
        }

        private void _SetzeDifferenzen()
        {
            if (_Referenz == null)
                return;

            _Position.RabattDifferenz = _Position.Rabatt - _Referenz.Rabatt;
            // Liefertermin is not computed here. The difference compares the position and
            // reference dates by calendar day only.
            _Position.LieferterminDifferenz = (_Position.Liefertermin.Date - _Referenz.Liefertermin.Date).Days;
        }
    }
}
