/*
 * ErzeugeFuer runs three helpers in a fixed order, each reading state left by the one before. The
 * order finder sets Bestellnummer and Auftragswert, the data finder fills NosAuftragsdaten, and
 * the converter turns those data into Buchungen. The first error stops the chain and is returned,
 * leaving NosAuftrag only partly filled. ErmittleBestellkonditionen reads the data finder's state,
 * so it reflects the latest ErzeugeFuer run.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Baut die NOS-Bestellung einer Einstellung: der offene Auftrag und sein Wert
    /// (NosAuftragsErmittler), die nachzubestellenden Artikel mit Konditionen
    /// (NosAuftragsdatenErmittler) und ihre DispoPlus-Buchungen (NosAuftragsdatenInBuchungWandler).
    /// Der Auftragswert ist der Wert des offenen Auftrags plus Menge mal EK netto der Buchungen.
    /// </summary>
    public class NosAuftragErzeuger : INosAuftragErzeuger
    {
        /// <summary>
        /// The helpers live as long as this object, and their properties carry the results of their
        /// last run.
        /// </summary>
        private readonly INosAuftragsErmittler _NosAuftragsErmittler;
        private readonly INosAuftragsdatenErmittler _NosAuftragsdatenErmittler;
        private readonly INosAuftragsdatenInBuchungWandler _NosAuftragsdatenInBuchungWandler;

        public NosAuftragErzeuger()
            : this(new NosAuftragsErmittler(), new NosAuftragsdatenErmittler(), new NosAuftragsdatenInBuchungWandler())
        {
        }

        public NosAuftragErzeuger(INosAuftragsErmittler nosAuftragsErmittler, INosAuftragsdatenErmittler nosAuftragsdatenErmittler, INosAuftragsdatenInBuchungWandler nosAuftragsdatenInBuchungWandler)
        {
            _NosAuftragsErmittler = nosAuftragsErmittler;
            _NosAuftragsdatenErmittler = nosAuftragsdatenErmittler;
            _NosAuftragsdatenInBuchungWandler = nosAuftragsdatenInBuchungWandler;
        }

        /// <summary>
        /// Die Bestellung der letzten ErzeugeFuer; auch bei einem Fehler gesetzt (ohne Buchungen).
        /// </summary>
        public NosAuftrag NosAuftrag { get; set; }

        public FehlerObjekt ErzeugeFuer(ServerParameter parameter, Nose nosEinstellung)
        {
            // A fresh order on each call, so nothing from an earlier run stays in NosAuftrag.
            NosAuftrag = new NosAuftrag { NosEinstellung = nosEinstellung };

            FehlerObjekt fehler = _NosAuftragsErmittler.ErmittleFuer(parameter, nosEinstellung);
            if (fehler.HatFehler())
            {
                return fehler;
            }
            // Order number and value are taken over only after the order finder succeeded.
            NosAuftrag.Bestellnummer = _NosAuftragsErmittler.Bestellnummer;
            NosAuftrag.Auftragswert = _NosAuftragsErmittler.Auftragswert;

            fehler = _NosAuftragsdatenErmittler.ErmittleFuer(parameter, nosEinstellung);
            if (fehler.HatFehler())
            {
                return fehler;
            }

            // The converter works on the data the finder just produced, so this step must follow a
            // successful ErmittleFuer.
            fehler = _NosAuftragsdatenInBuchungWandler.Wandle(parameter, nosEinstellung, _NosAuftragsdatenErmittler.NosAuftragsdaten);
            if (fehler.HatFehler())
            {
                return fehler;
            }

            NosAuftrag.Buchungen = _NosAuftragsdatenInBuchungWandler.Buchungen;
            // Only DispoPlus bookings count, and only positions with a positive quantity. An open
            // order worth 100 plus positions 3 × 12.50 and -1 × 20 gives 137.50.
            NosAuftrag.Auftragswert += NosAuftrag.Buchungen.OfType<BuchungDispoPlus>()
                .SelectMany(b => b.Positionen)
                .Where(p => p.Menge > 0)
                .Sum(p => p.Menge * p.EkNetto);
            // At this point fehler is the converter's result, which reported no error.
            return fehler;
        }

        public IList<Bestellkonditionen> ErmittleBestellkonditionen()
        {
            // Before any data step has run, or when it found no articles, the list is empty.
            var artikel = _NosAuftragsdatenErmittler.NosAuftragsdaten?.NosArtikel ?? new List<NosArtikelposition>();
            return artikel.Select(a => a.Bestellkonditionen).ToList();
        }
    }
}
