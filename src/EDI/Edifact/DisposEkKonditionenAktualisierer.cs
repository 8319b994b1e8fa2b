/*
 * Recomputes purchase conditions and net purchase prices for dispo bookings from the conditions of
 * an order. Aktualisiere matches each booking with LfdNr 0 to a condition by article and variant
 * key. It then copies the booking's data into fields, asks the supplier condition lookup for
 * extended discount parameters, and writes those parameters and each position's net price back
 * into the booking. Because this per-booking state lives in instance fields, one instance handles
 * one booking at a time. InitialisiereDbZugriff hands the database access to the condition lookup.
 */
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;
using GlobaleDefinitionen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Implementationen.EDI.Edifact
{
    public class DisposEkKonditionenAktualisierer : IDisposEkKonditionenAktualisierer
    {
        private const int _KeyFili0 = 0;
        private readonly ILieferantenKonditionenErmittler _LieferantenKonditionenErmittler;
        /// <summary>
        /// The fields from here down describe the booking currently being processed. _Initialisiere
        /// overwrites them for every booking, so they only hold meaning during one _Aktualisiere
        /// call.
        /// </summary>
        private ServerParameter _Parameter;
        private Bestellkonditionen _Bestellkondition;
        private Bkop _AuftragKopf;
        private ErweiterteRabattParameter _ErweiterteRabattParameter;
        private int _KeyAgru;
        private string _Warengruppe;
        private DateTime? _Liefertermin;
        private BuchungDispoPlus _Buchung;

        public DisposEkKonditionenAktualisierer() : this(new LieferantenKonditionenErmittler())
        {
        }

        public DisposEkKonditionenAktualisierer(ILieferantenKonditionenErmittler lieferantenKonditionenErmittler)
        {
            _LieferantenKonditionenErmittler = lieferantenKonditionenErmittler;
        }

        public void InitialisiereDbZugriff(IDbZugriff dbZugriff)
        {
            _LieferantenKonditionenErmittler.Initialisiere(dbZugriff);
        }

        public void Aktualisiere(ServerParameter parameter, Bkop auftragKopf, IList<BuchungDispoPlus> buchungen, IList<Bestellkonditionen> konditionen)
        {
            // Only bookings with LfdNr 0 are updated. ToList takes a snapshot of the selection
            // before any booking is changed.
            foreach (BuchungDispoPlus buchung in buchungen.Where(b => b.LfdNr == 0).ToList())
            {
                // A booking without a condition for its article and variant keeps its conditions
                // and prices.
                Bestellkonditionen kondition = konditionen.FirstOrDefault(x => x.KeyAgru == buchung.KeyAgru && x.KeyAaus == buchung.KeyAaus);
                if (kondition == null)
                    continue;
                _Aktualisiere(parameter, auftragKopf, buchung, kondition);
            }
        }

        private void _Aktualisiere(ServerParameter parameter, Bkop auftragKopf, BuchungDispoPlus buchung, Bestellkonditionen kondition)
        {
            // This must run first, because the filter building and price calculation read the
            // fields it sets rather than taking parameters.
            _Initialisiere(parameter, auftragKopf, buchung, kondition);
            _TrageEinkaufskonditionenInBuchungEin();
        }

        private void _Initialisiere(ServerParameter parameter, Bkop auftragKopf, BuchungDispoPlus buchung, Bestellkonditionen kondition)
        {
            _Parameter = parameter;
            _AuftragKopf = auftragKopf;
            _Bestellkondition = kondition;
            _Buchung = buchung;
            _KeyAgru = buchung.KeyAgru;
            _Warengruppe = buchung.Warengruppe;
            _Liefertermin = buchung.Liefertermin;
        }

        private void _TrageEinkaufskonditionenInBuchungEin()
        {
            KonditionFilterParameter filterParameter = _ErstelleKonditionFilterParameter();
            _ErweiterteRabattParameter = _LieferantenKonditionenErmittler.HoleKonditionenFuer(_Parameter, filterParameter);
            _TrageErweitertRabattInBuchungEin();
        }

        private KonditionFilterParameter _ErstelleKonditionFilterParameter()
        {
            KonditionFilterParameter filterParameter = new KonditionFilterParameter();
            // Supplier, order number and order property come from the order header; article key,
            // product group and delivery date come from the booking; the condition-group values
            // come from the matched condition.
            filterParameter.KeyLief = _AuftragKopf.bkop_key_lief;
            filterParameter.BestellNr = _AuftragKopf.bkop_bestnr;
            filterParameter.Bestelleigenschaft = _AuftragKopf.bkop_beig;
            filterParameter.AktuelleSaison = int.MaxValue;
            filterParameter.KeyAgru = _KeyAgru;
            filterParameter.Warengruppe = _Warengruppe;
            filterParameter.Liefertermin = _Liefertermin;
            filterParameter.KeyKonditionsgruppe = _Bestellkondition.KeyKond;
            // A missing percentage becomes 0, and the adjustment flag is true only when KeyKond is
            // set. For example, KeyKond null with a null percentage gives percent 0 and flag
            // false.
            filterParameter.KonditionsgruppenProzent = _Bestellkondition.KonditionsgruppenProzent ?? 0M;
            filterParameter.MussKonditionsgruppeAngepasstWerden = _Bestellkondition.KeyKond.HasValue;
            return filterParameter;
        }

        private void _TrageErweitertRabattInBuchungEin()
        {
            // The fetched parameters replace the booking's previous conditions, and the same
            // object is then used for every position's net price.
            _Buchung.Einkaufskonditionen = _ErweiterteRabattParameter;
            _TrageEkNettoInPositionenEin();
        }

        private void _TrageEkNettoInPositionenEin()
        {
            _Buchung.Positionen.ToList().ForEach(_BerechneEkNettoFuer);
        }

        private void _BerechneEkNettoFuer(BuchungDispoPlusPosition pos)
        {
            // Prices are looked up for branch key 0 (_KeyFili0) and the position's size reference;
            // a missing gross purchase price counts as 0. Without an article price for the size the
            // position keeps its EkNetto.
            PreisPosition pricing = _Bestellkondition.Artikelpreise.ErmittleArtikelpreisFuer(_KeyFili0, pos.PosRef);
            if (pricing == null)
                return;
            decimal ekBrutto = pricing.Ek.arek_brutto ?? 0M;
            // The net price is computed from the position's own branch key, the gross price looked
            // up for branch 0, the position's EkKosten and the extended discount parameters. A
            // result of 0 or less leaves the existing EkNetto unchanged.
            decimal ekAbLieferant = _LieferantenKonditionenErmittler.BerechneEkNetto(pos.KeyFili, ekBrutto, pos.EkKosten, _ErweiterteRabattParameter);
            if (!(ekAbLieferant > 0M))
                return;
            pos.EkNetto = ekAbLieferant;
        }
    }
}
