using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Artikelimport
{
    /// <summary>
    /// Diese Klasse holt die Lieferanteneinstellung anhand der übergebenen Voraussetzungen aus der Datenbank und erstellt eine Instanz von dieser.
    /// </summary>
    public class LieferanteneinstellungenErsteller : ILieferanteneinstellungenErsteller
    {
        //------------------------------------------------------------------------
        // Dependencies
        //------------------------------------------------------------------------
        private readonly ILeinService _LeinService;

        /// <summary>
        /// Uses the default supplier settings service.
        /// </summary>
        public LieferanteneinstellungenErsteller()
        {
            _LeinService = new LeinImplementation();
        }

        /// <summary>
        /// Lets a different settings service be passed in.
        /// </summary>
        public LieferanteneinstellungenErsteller(ILeinService leinService)
        {
            _LeinService = leinService;
        }

        //------------------------------------------------------------------------
        // Öffentliche Methoden
        //------------------------------------------------------------------------
        /// <summary>
        /// Holt die zum übergebenen Artikel an Informationen zur Lieferanteneinstellung aus der Datenbank und hinterlegt diese in einer Liste.
        /// </summary>
        /// <param name="artikel">Der aktuell verwendete Artikel.</param>
        /// <returns>Gibt eine Liste zurück, welche die Informationen zur Lieferanteneinstellung des Artikels besitzt.</returns>
        public virtual IList<Lein> ErzeugeLieferanteneinstellungen(ServerParameter serverParameter, Artikel artikel)
        {
            // Both arguments are checked before the article is read.
            _PruefeParameter(serverParameter, artikel);

            var lieferanteneinstellungen =
                _LeinService.HoleAlleFuerFilter(serverParameter, _HoleFilterFuerLieferanteneinstellungen(artikel));

            // An empty result is logged as a warning and returned as an empty list instead of
            // null.
            if (lieferanteneinstellungen == null || !lieferanteneinstellungen.Any())
            {
                LogSchreiber.SchreibeLogEintrag(LogLevel.Warning, "Keine LeinEinstellungen vorhanden!",
                    serverParameter.UserId ?? "Keine UserId", "IPOS", null);
                return new List<Lein>();
            }

            return lieferanteneinstellungen;
        }

        //------------------------------------------------------------------------
        // Private Methoden
        //------------------------------------------------------------------------
        /// <summary>
        /// Erstellt die Filter fuer die Auswahl der Lieferanteneinstellungen.
        /// </summary>
        /// <param name="artikel">Der Artikel anhand welchem die Lieferanteneinstellung ausgesucht werden soll.</param>
        /// <returns>Gibt die Filterkriterien anhand derer die Lieferanteneinstellungen ermittelt werden.</returns>
        private List<Filterkriterium> _HoleFilterFuerLieferanteneinstellungen(Artikel artikel)
        {
            // Settings are searched for the supplier, the wholesaler supplier and the default key
            // 0; for suppliers 12 and 40 the filter value is "12,40,0".
            var keyLiefs = new List<int> {artikel.Grunddaten.agru_key_lief, artikel.Grunddaten.agru_key_lief_gh, 0 /*Standard*/};

            return
                new List<Filterkriterium>
                {
                    new Filterkriterium
                    {
                        Filtertyp = Filtertyp.Vergleichsfilter, 
                        Operator = Operator.SelectIn, 
                        Tabellenfeld = "lein_key_lief",
                        Wert = string.Join(",", keyLiefs.Select(x => x))
                    },
                };
        }

        /// <summary>
        /// Prueft die Parameter auf NULL.
        /// </summary>
        private static void _PruefeParameter(ServerParameter serverParameter, Artikel artikel)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            if (artikel == null)
            {
                throw new ArgumentNullException("artikel");
            }
        }
    }
}
