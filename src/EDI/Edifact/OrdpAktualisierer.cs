/*
 * Fills an order position from its resolved article: article key, variant key and product group,
 * then the size reference found from the EAN, then the supplier discount. The price update is then
 * handed to IOrdpPreiseAktualisierer with the article's season key, the condition and the discount
 * model. A size reference of 0 stops the process before the discount and prices are set.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Abbildungen.Artikel;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Implementationen.EDI.Edifact
{
    internal class OrdpAktualisierer
    {
        private readonly IOrdpPreiseAktualisierer _OrdpPreiseAktualisierer;

        public OrdpAktualisierer(IOrdpPreiseAktualisierer ordpPreiseAktualisierer)
        {
            _OrdpPreiseAktualisierer = ordpPreiseAktualisierer;
        }

        public FehlerObjekt AktualisiereOrdp(ServerParameter serverParameter, Ordp ordp, Artikel artikel, Bestellkonditionen kondition, LieferantenRabatt lieferantenRabatt, byte rabattmodell)
        {
            // The keys are written before the size reference, and a key conflict throws a
            // DataException, which is not caught here.
            _TrageKeyAgruUndKeyAausEin(ordp, artikel);
            _TragePosRefEin(artikel.AeanGroessenListe, ordp);
            byte? posRef = ordp.PosRef;
            // A PosRef of exactly 0 returns an error object with a message but
            // FehlerNummer.KeinFehler, and prices are not updated. A null PosRef passes this
            // check.
            if (posRef.GetValueOrDefault() == 0 && posRef.HasValue)
                return new FehlerObjekt("Artikelnicht vollständig.", null, FehlerNummer.KeinFehler);
            _TrageLieferantenRabattEin(ordp, lieferantenRabatt);
            _OrdpPreiseAktualisierer.Aktualisiere(serverParameter, ordp, artikel.Grunddaten.agru_key_saison, kondition, rabattmodell);
            return new FehlerObjekt();
        }

        private static void _TrageKeyAgruUndKeyAausEin(Ordp ordp, Artikel artikelDaten)
        {
            int? keyAgru = ordp.KeyAgru;
            // A positive KeyAgru already on the position must match the article. A null or
            // non-positive one is simply overwritten.
            if (keyAgru.HasValue && keyAgru.Value > 0 && keyAgru.Value != artikelDaten.Grunddaten.agru_key_agru)
                throw new DataException("Artikeldaten passen nicht fuer EAN: " + ordp.ordp_ean + " Ordp-KeyAgru: " + (ordp.KeyAgru.HasValue ? ordp.KeyAgru.ToString() : "") + " WS-KeyAgru: " + artikelDaten.Grunddaten.agru_key_agru);
            ordp.KeyAgru = artikelDaten.Grunddaten.agru_key_agru;
            ordp.KeyAaus = artikelDaten.Ausfuehrung.aaus_key_aaus;
            ordp.Warengruppe = artikelDaten.Grunddaten.agru_warengrp;
        }

        private void _TragePosRefEin(IEnumerable<Aean> groessenListe, Ordp ordp)
        {
            byte? posRef = ordp.PosRef;
            // A PosRef above 0 is kept. A null or 0 value is looked up again, and if no size entry
            // matches, it stays as it was.
            if (posRef.HasValue)
            {
                if (posRef.GetValueOrDefault() > 0 && posRef.HasValue)
                    return;
            }
            Aean aean = _SucheAeanInGroessenListe(groessenListe, ordp.ordp_ean.EntferneFuehrendeNullen());
            if (aean == null)
                return;
            ordp.PosRef = aean.aean_pos_ref;
        }

        private void _TrageLieferantenRabattEin(Ordp ordp, LieferantenRabatt lieferantenRabatt)
        {
            ordp.LieferantenRabatt = lieferantenRabatt;
        }

        private static Aean _SucheAeanInGroessenListe(IEnumerable<Aean> groessenListe, string ordpEan)
        {
            return groessenListe.FirstOrDefault(g =>
            {
                // Size entries with the right EAN but pos_ref 0 are skipped, so a match always
                // yields a non-zero reference.
                if (g.aean_ean13.EntferneFuehrendeNullen() == ordpEan.EntferneFuehrendeNullen())
                    return g.aean_pos_ref != 0;
                return false;
            });
        }
    }
}
