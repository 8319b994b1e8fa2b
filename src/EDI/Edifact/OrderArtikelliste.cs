/*
 * Caches articles and their order conditions while order positions are being processed. Both lists
 * are null until Initialisiere runs or they are assigned. HoleArtikel first searches the cache by
 * EAN, ignoring leading zeros. If that finds nothing, it loads the article through the selection
 * service using the supplier GLN and catalog number, and falls back to a plain EAN search. Loaded
 * articles and conditions are added to the lists, and ErmittleKondition reads a condition back by
 * article and variant key.
 */
using ElvoNex;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Implementationen.EDI.Edifact
{
    internal class OrderArtikelliste
    {
        private readonly IAuswahlArtikelService _AuswahlArtikelImplementation;
        private readonly IArtikeldatenSucher _ArtikeldatenSucher;

        public IList<Bestellkonditionen> KonditionenListe { get; set; }

        public IList<Artikel> ArtikeldatenListe { get; set; }

        public OrderArtikelliste(
          IAuswahlArtikelService auswahlArtikelImplementation,
          IArtikeldatenSucher artikeldatenSucher)
        {
            _AuswahlArtikelImplementation = auswahlArtikelImplementation;
            _ArtikeldatenSucher = artikeldatenSucher;
        }

        public void Initialisiere()
        {
            KonditionenListe = new List<Bestellkonditionen>();
            ArtikeldatenListe = new List<Artikel>();
        }

        public Artikel HoleArtikel(
          ServerParameter serverParameter,
          string lieferantenGln,
          Ordp ordp)
        {
            Artikel artikel = _ErmittleArtikel(ordp);
            if (artikel == null)
                artikel = _LadeArtikel(serverParameter, lieferantenGln, ordp);
            return artikel;
        }

        private Artikel _ErmittleArtikel(Ordp ordp)
        {
            try
            {
                // SingleOrDefault throws when more than one cached article carries the EAN. The
                // catch turns that, or any other exception, into null, so the article is loaded
                // again instead.
                return ArtikeldatenListe.SingleOrDefault(x => x.AeanGroessenListe.Any(g => g.aean_ean13.EntferneFuehrendeNullen() == ordp.ordp_ean.EntferneFuehrendeNullen()));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private Artikel _LadeArtikel(
          ServerParameter serverParameter,
          string lieferantenGln,
          Ordp ordp)
        {
            string meldung = string.Empty;
            // The EAN is sent without leading zeros, together with the supplier GLN and the
            // catalog number.
            AuswahlArtikelListeOderKonditionenAntwortNachricht antwortNachricht = _AuswahlArtikelImplementation.GetArtikelMitKonditionenNachFilterUndSortierung(serverParameter, ordp.ordp_ean.EntferneFuehrendeNullen(), lieferantenGln, ordp.ordp_katalognr);
            if (antwortNachricht != null && antwortNachricht.HatFehler())
                LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, antwortNachricht.Fehlermeldung, "Edifact", "IPOS");
            Artikeldaten artikeldaten = null;
            // An article from this query is kept only if conditions came with it and one of its
            // EANs matches. On a mismatch it is dropped, and a message records why.
            if (antwortNachricht != null && antwortNachricht.Artikel != null && antwortNachricht.Bestellkonditionen != null)
            {
                artikeldaten = antwortNachricht.Artikel;
                if (!_PasstDerArtikelZuDerEan(artikeldaten, ordp.ordp_ean))
                {
                    meldung = string.Format("Artikel (ArtikelKey: {0}) passt nicht zu der gesuchten Ean {1}", ((Artikel)artikeldaten).Grunddaten.agru_anr, ordp.ordp_ean);
                    artikeldaten = null;
                }
            }
            else if (antwortNachricht == null || antwortNachricht.Artikel == null)
            {
                meldung = "Artikel fehlt für Lieferant: " + lieferantenGln + " EAN: " + ordp.ordp_ean + " Katalog: " + ordp.ordp_katalognr + "\r\n";
            }
            else
            {
                meldung = "Keine Konditionen zum Artikel gefunden. ArtikelKey: " + ((Artikel)antwortNachricht.Artikel).Grunddaten.agru_key_agru + " EAN: " + ordp.ordp_ean + "\r\n";
            }
            // The fallback search gets the EAN as stored, and it replaces antwortNachricht, so
            // only conditions from this second answer are added below.
            if (artikeldaten == null)
            {
                antwortNachricht = _ArtikeldatenSucher.SucheFuer(serverParameter, ordp.ordp_ean);
                artikeldaten = antwortNachricht.Artikel;
            }
            // With no article from either search, the message is logged with a "Dispo nicht
            // gebucht" prefix and null is returned.
            if (artikeldaten == null)
            {
                meldung = string.Format("Dispo nicht gebucht: {0}", meldung);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, meldung, serverParameter.UserId, "IPOS");
                return null;
            }
            // An article that was found after a problem is still used, but the problem is logged
            // together with the article key it was booked on.
            if (!string.IsNullOrEmpty(meldung))
            {
                meldung = string.Format("Dispo gebucht auf ArtikelKey {0}: {1}", ((Artikel)artikeldaten).Grunddaten.agru_key_agru, meldung);
                LogSchreiber.SchreibeLogEintrag(LogLevel.Fehler, meldung, serverParameter.UserId, "IPOS");
            }
            // Conditions are added on every load that returns them, even when the article is already
            // cached, so the list can hold duplicates.
            if (antwortNachricht.Bestellkonditionen != null)
                KonditionenListe.Add(antwortNachricht.Bestellkonditionen);
            _FuegeDenArtikelInDieArtikeldatenListeEin(artikeldaten);
            return (Artikel)artikeldaten;
        }

        private bool _PasstDerArtikelZuDerEan(Artikeldaten artikel, string ean)
        {
            Aean aean = ((Artikel)artikel).AeanGroessenListe.FirstOrDefault(e => e.aean_ean13.EntferneFuehrendeNullen() == ean.EntferneFuehrendeNullen());
            return aean != null;
        }

        private void _FuegeDenArtikelInDieArtikeldatenListeEin(Artikeldaten artikel)
        {
            // Articles are kept once per agru_key_agru, even when several EANs or loads lead to
            // the same article.
            if (ArtikeldatenListe.FirstOrDefault(a => a.Grunddaten.agru_key_agru == ((Artikel)artikel).Grunddaten.agru_key_agru) == null)
                ArtikeldatenListe.Add((Artikel)artikel);
        }

        public Bestellkonditionen ErmittleKondition(int KeyAgru, byte KeyAaus)
        {
            // Returns the first condition with both the same article key and the same variant key,
            // or null if none matches.
            return KonditionenListe.FirstOrDefault(x =>
            {
                int keyAgru = x.KeyAgru;
                if (keyAgru != KeyAgru)
                    return false;
                return x.KeyAaus == KeyAaus;
            });
        }
    }
}
