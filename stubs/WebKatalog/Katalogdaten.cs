// Stand-in for the data behind the web catalogue server: customers allowed to call it, suppliers
// and catalogue articles, read from the shipped data file (katalog.json, pictures under bilder/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;
using Implementationen.Verschluesselung;
using Newtonsoft.Json;

namespace WebKatalog
{
    /// <summary>
    /// Die Daten des Katalogs und die Regeln, nach denen die Dienste suchen. Kundendaten kommen
    /// verschlüsselt an und werden mit dem Schlüssel aus der Konfiguration entschlüsselt.
    /// </summary>
    public class Katalogdaten
    {
        public List<Kunde> Kunden { get; set; } = new List<Kunde>();

        public List<WsLieferant> Lieferanten { get; set; } = new List<WsLieferant>();

        public List<Katalogeintrag> Artikel { get; set; } = new List<Katalogeintrag>();

        [JsonIgnore]
        public ICryptoProvider CryptoProvider { get; set; }

        [JsonIgnore]
        public string Verzeichnis { get; set; }

        public static Katalogdaten Lade(string datei, ICryptoProvider cryptoProvider)
        {
            var daten = JsonConvert.DeserializeObject<Katalogdaten>(File.ReadAllText(datei));
            daten.CryptoProvider = cryptoProvider;
            daten.Verzeichnis = Path.GetDirectoryName(Path.GetFullPath(datei));
            return daten;
        }

        /// <summary>
        /// Ein Kunde darf zugreifen, wenn GLN und Kundennummer (entschlüsselt) einem Kunden der
        /// Datei entsprechen. Was sich nicht entschlüsseln lässt, ist nicht erlaubt.
        /// </summary>
        public bool IstKundeErlaubt(string kundenGlnVerschluesselt, string kundenNrVerschluesselt)
        {
            try
            {
                var gln = CryptoProvider.Decrypt(kundenGlnVerschluesselt);
                var nr = CryptoProvider.Decrypt(kundenNrVerschluesselt);
                return Kunden.Any(k => k.Gln == gln && k.Nr == nr);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return false;
            }
        }

        public string Entschluessele(string text)
        {
            return CryptoProvider.Decrypt(text);
        }

        /// <summary>
        /// Die Artikel, auf die alle gesetzten Suchangaben zutreffen; leere Angaben schränken nicht
        /// ein. Texte vergleichen ohne Groß-/Kleinschreibung, Modell als Teil, EANs ohne führende
        /// Nullen; BestNr "EAN..." sucht die EAN, sonst die Bestellnummern.
        /// </summary>
        public IEnumerable<Katalogeintrag> Suche(WsArtikelListenSuchParameter p)
        {
            return Artikel.Where(e =>
                (p.Eanliste == null || p.Eanliste.Length == 0 || p.Eanliste.Any(ean => e.HatEan(ean)))
                && _PasstBestNr(e, p.BestNr)
                && (_Leer(p.LiefHerstGln) || e.Artikel.LieferantenGln == p.LiefHerstGln || e.Artikel.HerstellerGln == p.LiefHerstGln)
                && _Gleich(p.Warengruppe, e.Artikel.Warengruppe)
                && _Gleich(p.Fedas, e.Artikel.Fedas)
                && _Gleich(p.Katalog, e.Artikel.Katalog?.Nummer)
                && _Gleich(p.SaisonJahr, e.Artikel.Katalog?.SaisonJahr.ToString())
                && _Gleich(p.JzKz, e.Artikel.Katalog?.Jahreszeitenkennzeichen.ToString())
                && _Gleich(p.Ausfuehrung, e.Artikel.Ausfuehrung)
                && (_Leer(p.Modell) || (e.Artikel.Model ?? string.Empty).IndexOf(p.Modell, StringComparison.OrdinalIgnoreCase) >= 0)
                && (!p.NosFaehig.HasValue || e.NosFaehig == p.NosFaehig.Value)
                && (!p.LetzteArtikelAenderung.HasValue || e.Geaendert >= p.LetzteArtikelAenderung.Value));
        }

        /// <summary>
        /// Der Auswahlartikel eines Eintrags: die EAN ist die gesuchte (falls eine Liste kam), sonst
        /// die erste Größe; die Kurzbezeichnungen sind die Namen der Lieferanten.
        /// </summary>
        public AuswahlArtikel ZuAuswahlArtikel(Katalogeintrag e, string[] eanliste)
        {
            var ean = eanliste?.FirstOrDefault(x => e.HatEan(x)) ?? e.Artikel.Groessen?.FirstOrDefault()?.Ean;
            return new AuswahlArtikel
            {
                ArtikelKey = e.ArtikelKey,
                KatalogKey = e.KatalogKey,
                Ean = ean,
                LieferantenGln = e.Artikel.LieferantenGln,
                HerstellerGln = e.Artikel.HerstellerGln,
                LieferantenKurzBez = Lieferanten.FirstOrDefault(l => l.Gln == e.Artikel.LieferantenGln)?.Name,
                HerstellerKurzBez = Lieferanten.FirstOrDefault(l => l.Gln == e.Artikel.HerstellerGln)?.Name
            };
        }

        /// <summary>
        /// Eine Kopie des Katalogartikels eines Eintrags mit dem Bild aus seiner Datei.
        /// </summary>
        public KatalogArtikel ZuKatalogArtikel(Katalogeintrag e)
        {
            var artikel = JsonConvert.DeserializeObject<KatalogArtikel>(JsonConvert.SerializeObject(e.Artikel));
            if (!string.IsNullOrEmpty(e.BildDatei))
            {
                artikel.Bild = new KatalogArtikelBild
                {
                    Name = Path.GetFileName(e.BildDatei),
                    Bild = File.ReadAllBytes(Path.Combine(Verzeichnis, e.BildDatei))
                };
            }
            return artikel;
        }

        /// <summary>
        /// Sortiert nach dem genannten Feld des Auswahlartikels ("Ean", "Modell" ...; mit " DESC"
        /// absteigend); ohne Angabe nach Artikelschlüssel.
        /// </summary>
        public IEnumerable<Katalogeintrag> Sortiere(IEnumerable<Katalogeintrag> liste, string sortierung)
        {
            var teile = (sortierung ?? string.Empty).Trim().Split(' ');
            Func<Katalogeintrag, object> schluessel;
            switch (teile[0].ToLowerInvariant())
            {
                case "ean": schluessel = e => e.Artikel.Groessen?.FirstOrDefault()?.Ean; break;
                case "modell": schluessel = e => e.Artikel.Model; break;
                case "lieferantengln": schluessel = e => e.Artikel.LieferantenGln; break;
                case "herstellergln": schluessel = e => e.Artikel.HerstellerGln; break;
                case "bestnr": schluessel = e => e.Artikel.LieferantenBestellNr; break;
                default: schluessel = e => e.ArtikelKey; break;
            }
            var absteigend = teile.Length > 1 && teile[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
            return absteigend ? liste.OrderByDescending(schluessel) : liste.OrderBy(schluessel);
        }

        public IEnumerable<WsLieferant> SucheLieferanten(LieferantenSuchParameter p)
        {
            return Lieferanten.Where(l =>
                (_Leer(p.Name) || (l.Name ?? string.Empty).IndexOf(p.Name, StringComparison.OrdinalIgnoreCase) >= 0)
                && _Gleich(p.Gln, l.Gln)
                && _Gleich(p.Land, l.Land)
                && _Gleich(p.LieferantenNr, l.LieferantenNr));
        }

        private static bool _PasstBestNr(Katalogeintrag e, string bestNr)
        {
            if (_Leer(bestNr))
                return true;
            if (bestNr.StartsWith("EAN", StringComparison.OrdinalIgnoreCase))
                return e.HatEan(bestNr.Substring(3));
            return _Gleich(bestNr, e.Artikel.LieferantenBestellNr) || _Gleich(bestNr, e.Artikel.HerstellerBestellNr);
        }

        private static bool _Leer(string wert)
        {
            return string.IsNullOrWhiteSpace(wert);
        }

        private static bool _Gleich(string gesucht, string wert)
        {
            return _Leer(gesucht) || string.Equals(gesucht.Trim(), wert, StringComparison.OrdinalIgnoreCase);
        }
    }
}
