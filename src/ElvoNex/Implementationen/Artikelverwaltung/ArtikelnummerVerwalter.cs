using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Artikelverwaltung
{
    /// <summary>
    /// Gibt einem Artikel ohne Artikelnummer die nächste freie: die größte vergebene plus eins.
    /// Mit Nummernkreis je Lieferant (Option 516) zählt jeder Lieferant für sich, ab
    /// Lieferant * 100000 + 1; Lieferant 12 vergibt also 1200001, 1200002, ...
    /// </summary>
    public class ArtikelnummerVerwalter : IArtikelnummerVerwalter
    {
        private const int _NummernJeLieferant = 100000;
        private readonly IAgruService _AgruService;
        private readonly IList<Arau> _Aufbau;

        public ArtikelnummerVerwalter() : this(new AgruImplementation())
        {
        }

        public ArtikelnummerVerwalter(IAgruService agruService)
        {
            _AgruService = agruService;
            _Aufbau = new List<Arau>();
        }

        /// <summary>
        /// Mit dem Aufbau der Artikelnummer (arau): welche Eigenschaft wie viele Stellen belegt.
        /// </summary>
        public ArtikelnummerVerwalter(ObservableCollection<Arau> aufbau) : this(new AgruImplementation())
        {
            _Aufbau = aufbau ?? new ObservableCollection<Arau>();
        }

        /// <summary>
        /// Die Stellen, die die Eigenschaft in der Artikelnummer belegt; 0, wenn sie nicht dazu gehört.
        /// </summary>
        public int ErmittleEigenschaftsbreiteFuer(Artikeleigenschaft eigenschaft)
        {
            return _Aufbau.Where(a => a.arau_eigenschaft == eigenschaft.ToString()).Sum(a => (int)a.arau_laenge);
        }

        public void SetzeArtikelnummerIn(ServerParameter serverParameter, Artikel artikel, bool nummernkreisJeLieferant)
        {
            if (artikel?.Grunddaten == null) { throw new ArgumentNullException("artikel"); }
            var agru = artikel.Grunddaten;
            if (agru.agru_artnr != 0)
                return;

            if (!nummernkreisJeLieferant)
                agru.agru_artnr = _AgruService.HoleAlle(serverParameter).Select(x => x.agru_artnr).DefaultIfEmpty(0).Max() + 1;
            else
                agru.agru_artnr = _NaechsteNummerDesLieferanten(serverParameter, agru);
            // Der Matchcode eines neuen Artikels ist seine Nummer (Bildnamen: Matchcode und Ausführung).
            agru.agru_matchcode = agru.agru_anr;
        }

        private int _NaechsteNummerDesLieferanten(ServerParameter serverParameter, Agru agru)
        {
            var erste = agru.agru_key_lief * _NummernJeLieferant;
            var vergebene = _AgruService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "agru_key_lief", agru.agru_key_lief))
                .Select(x => x.agru_artnr).Where(x => x > erste && x <= erste + _NummernJeLieferant);
            return vergebene.DefaultIfEmpty(erste).Max() + 1;
        }
    }
}
