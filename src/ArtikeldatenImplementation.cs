/*
 * Combines eight table services, a session factory and a key generator into one article view.
 * Reading loads the agru rows for the criteria, then fetches aaus, attr, lief, arek and arvk for
 * all found keys in one query each. It joins them in memory into one Artikel per aaus. Saving
 * opens a session and runs _Speichere inside its transaction; that method first binds six of the
 * services to the transaction's database access, assigns keys with _VergibSchluessel and only then
 * saves the parts. Lief and Ambm are not bound there, and Ambm rows are saved separately through
 * SpeichereAmbm and LoescheAmbm.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert einen Artikel in einer Transaktion: Grunddaten (agru), Ausführung (aaus),
    /// Attribute (attr), EANs (aean), Einkaufs- (arek) und Verkaufspreise (arvk). Ein Artikel
    /// ohne agru-Schlüssel ist neu: er bekommt den nächsten Schlüssel aus dem
    /// Schlüsselgenerator, seine erste Ausführung den Schlüssel 1, und alle seine Teile werden
    /// eingefügt. Gelesen werden Artikel je Ausführung als Artikeldaten.
    /// </summary>
    public class ArtikeldatenImplementation : IArtikeldatenService
    {
        private readonly IDbSessionFactory _DbSessionFactory;
        /// <summary>
        /// This is a factory rather than an instance: a new generator is created for each new
        /// article and initialised with the current transaction's database access.
        /// </summary>
        private readonly Func<ISchluesselGenerator> _SchluesselGeneratorAgru;
        private readonly IImplementation<Agru> _AgruService;
        private readonly IImplementation<Aaus> _AausService;
        private readonly IImplementation<Attr> _AttrService;
        private readonly IImplementation<Aean> _AeanService;
        private readonly IImplementation<Arek> _ArekService;
        private readonly IImplementation<Arvk> _ArvkService;
        private readonly IImplementation<Lief> _LiefService;
        private readonly IImplementation<Ambm> _AmbmService;

        /// <summary>
        /// The default wiring gives each table its own service instance and creates the agru key
        /// generator with "agru".
        /// </summary>
        public ArtikeldatenImplementation()
            : this(new DbSessionFactory(), () => new SchluesselGenerator("agru"), new AgruImplementation(),
                new ImplementationenBasis<Aaus, IDatenMapper<Aaus>>(new DatenMapper<Aaus>()),
                new ImplementationenBasis<Attr, IDatenMapper<Attr>>(new DatenMapper<Attr>()), new AeanImplementation(),
                new ImplementationenBasis<Arek, IDatenMapper<Arek>>(new DatenMapper<Arek>()),
                new ImplementationenBasis<Arvk, IDatenMapper<Arvk>>(new DatenMapper<Arvk>()), new LiefImplementation(),
                new ImplementationenBasis<Ambm, IDatenMapper<Ambm>>(new DatenMapper<Ambm>()))
        {
        }

        public ArtikeldatenImplementation(IDbSessionFactory dbSessionFactory, Func<ISchluesselGenerator> schluesselGeneratorAgru,
            IImplementation<Agru> agruService, IImplementation<Aaus> ausService, IImplementation<Attr> attrService,
            IImplementation<Aean> aeanService, IImplementation<Arek> arekService, IImplementation<Arvk> arvkService,
            IImplementation<Lief> liefService, IImplementation<Ambm> ambmService)
        {
            _DbSessionFactory = dbSessionFactory;
            _SchluesselGeneratorAgru = schluesselGeneratorAgru;
            _AgruService = agruService;
            _AausService = ausService;
            _AttrService = attrService;
            _AeanService = aeanService;
            _ArekService = arekService;
            _ArvkService = arvkService;
            _LiefService = liefService;
            _AmbmService = ambmService;
        }

        /// <summary>
        /// Kriterien auf aaus-Felder wählen die Ausführungen, alle anderen die Grunddaten (agru).
        /// Je Ausführung ein Artikeldaten mit Grunddaten, Ausführung, Attributen, Preisen (arek mit
        /// dem arvk derselben Größe) und den Kurzbezeichnungen von Lieferant und Hersteller (Weitere).
        /// </summary>
        public IList<Artikel> HoleAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            // A null criteria list is treated as an empty list.
            var kriterien = filterkriterien ?? new List<Filterkriterium>();
            var artikelListe = new List<Artikel>();
            // Every criterion not on an aaus_ field goes to the agru query, including criteria
            // without a Tabellenfeld.
            var grunddaten = _AgruService.HoleAlleFuerFilter(serverParameter, kriterien.Where(k => !_IstAausFeld(k)).ToList());
            // No agru rows means no further queries and an empty result.
            if (!grunddaten.Any())
            {
                return artikelListe;
            }

            var keysAgru = grunddaten.Select(g => g.agru_key_agru).Distinct().ToList();
            var aausKriterien = kriterien.Where(_IstAausFeld).ToList();
            // The aaus query keeps the caller's aaus_ criteria and adds a SelectIn criterion on
            // aaus_key_agru with the found agru keys.
            aausKriterien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.SelectIn, "aaus_key_agru", keysAgru));
            var ausfuehrungen = _AausService.HoleAlleFuerFilter(serverParameter, aausKriterien);
            var attribute = _AttrService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "attr_key_agru", keysAgru));
            // Supplier and manufacturer keys share one lief query, because both are looked up in
            // the same lieferanten list below.
            var keysLief = grunddaten.SelectMany(g => new[] { g.agru_key_lief, g.agru_key_herst }).Distinct().ToList();
            var lieferanten = _LiefService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "lief_key_lief", keysLief));
            var ekPreise = _ArekService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "arek_key_agru", keysAgru));
            var vkPreise = _ArvkService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.SelectIn, "arvk_key_agru", keysAgru));

            // Creates one Artikel per aaus, ordered by agru key and then aaus key; agru rows
            // without any matching aaus produce no Artikel.
            foreach (var aaus in ausfuehrungen.OrderBy(a => a.aaus_key_agru).ThenBy(a => a.aaus_key_aaus))
            {
                // First throws if no loaded agru has this aaus's key.
                var agru = grunddaten.First(g => g.agru_key_agru == aaus.aaus_key_agru);
                artikelListe.Add(new Artikel
                {
                    Grunddaten = agru,
                    Ausfuehrung = aaus,
                    Attribute = attribute.FirstOrDefault(a => a.attr_key_agru == aaus.aaus_key_agru && a.attr_key_aaus == aaus.aaus_key_aaus),
                    Artikelpreise = new Artikelpreise
                    {
                        Preise = new ObservableCollection<PreisPosition>(ekPreise
                            .Where(ek => ek.arek_key_agru == aaus.aaus_key_agru && ek.arek_key_aaus == aaus.aaus_key_aaus)
                            .Select(ek => new PreisPosition
                            {
                                Ek = ek,
                                Vk = vkPreise.FirstOrDefault(vk => vk.arvk_key_agru == ek.arek_key_agru && vk.arvk_key_aaus == ek.arek_key_aaus && vk.arvk_pos_ref == ek.arek_pos_ref)
                            }))
                    },
                    Weitere = new ArtikelWeitereDaten
                    {
                        lief_kurz = lieferanten.Where(l => l.lief_key_lief == agru.agru_key_lief).Select(l => l.lief_kurz).FirstOrDefault(),
                        lief_herst_kurz = lieferanten.Where(l => l.lief_key_lief == agru.agru_key_herst).Select(l => l.lief_kurz).FirstOrDefault()
                    },
                    Status = ElementStatus.Unveraendert
                });
            }
            return artikelListe;
        }

        private static bool _IstAausFeld(Filterkriterium kriterium)
        {
            // A null Tabellenfeld counts as not an aaus field, and the prefix test is
            // case-sensitive.
            return kriterium.Tabellenfeld != null && kriterium.Tabellenfeld.StartsWith("aaus_");
        }

        public IList<Artikel> HoleAlleFuerFilterUndErweitereArtikelDaten(ServerParameter serverParameter, IList<Filterkriterium> filterkriterien)
        {
            // Unlike HoleAlleFuerFilter, this method uses only criteria on agru_ and aaus_ fields
            // and ignores any other criterion.
            var agruFilter = filterkriterien.Where(f => f.Tabellenfeld.StartsWith("agru_")).ToList();
            var aausFilter = filterkriterien.Where(f => f.Tabellenfeld.StartsWith("aaus_")).ToList();
            var artikel = new List<Artikel>();
            foreach (var agru in _AgruService.HoleAlleFuerFilter(serverParameter, agruFilter))
            {
                // Runs one aaus query per agru, restricted to that agru's key in addition to the
                // caller's aaus_ criteria.
                var filter = new List<Filterkriterium>(aausFilter)
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "aaus_key_agru", agru.agru_key_agru)
                };
                foreach (var aaus in _AausService.HoleAlleFuerFilter(serverParameter, filter))
                {
                    // Attributes are looked up by agru key only and the first row is taken, so
                    // every aaus of an agru gets the first attr of that agru. Prices, EANs and
                    // Weitere are not filled here.
                    artikel.Add(new Artikel
                    {
                        Grunddaten = agru,
                        Ausfuehrung = aaus,
                        Attribute = _AttrService.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "attr_key_agru", agru.agru_key_agru)).FirstOrDefault()
                    });
                }
            }
            return artikel;
        }

        /// <summary>
        /// Die Mindestbestellmengen (ambm) einer Ausführung beim Lieferanten.
        /// </summary>
        public IList<Ambm> HoleAmbms(ServerParameter serverParameter, int keyAgru, byte keyAaus, int keyLief)
        {
            return _AmbmService.HoleAlleFuerFilter(serverParameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "ambm_key_agru", keyAgru),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "ambm_key_aaus", keyAaus),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "ambm_key_lief", keyLief)
            });
        }

        /// <summary>
        /// Fügt eine neue Mindestbestellmenge ein oder ändert sie, nach ihrem Status.
        /// </summary>
        public FehlerObjekt SpeichereAmbm(ServerParameter serverParameter, Ambm ambm)
        {
            return _AmbmService.Speichere(serverParameter, ambm);
        }

        /// <summary>
        /// Löscht eine Mindestbestellmenge.
        /// </summary>
        public FehlerObjekt LoescheAmbm(ServerParameter serverParameter, Ambm ambm)
        {
            // The caller's object is marked Geloescht before it goes to the same Speichere as
            // SpeichereAmbm, so its Status stays Geloescht afterwards.
            ambm.Status = ElementStatus.Geloescht;
            return _AmbmService.Speichere(serverParameter, ambm);
        }

        public FehlerObjekt Speichere(ServerParameter serverParameter, Artikel artikel)
        {
            // Arguments are checked before a session is opened; a missing Grunddaten or
            // Ausfuehrung is reported as a null artikel.
            if (serverParameter == null) { throw new ArgumentNullException("serverParameter"); }
            if (artikel == null || artikel.Grunddaten == null || artikel.Ausfuehrung == null) { throw new ArgumentNullException("artikel"); }

            // The whole save, key assignment included, runs in one call to the session's
            // FuehreInTransaktionAus.
            var fehler = _DbSessionFactory.CreateSession().FuehreInTransaktionAus(dbZugriff => _Speichere(dbZugriff, serverParameter, artikel));
            // Only the Artikel's own Status is reset on success; the Status of its parts is not
            // touched here.
            if (!fehler.HatFehler())
            {
                artikel.Status = ElementStatus.Unveraendert;
            }
            return fehler;
        }

        private FehlerObjekt _Speichere(IDbZugriff dbZugriff, ServerParameter parameter, Artikel artikel)
        {
            // Binds the six services that _Speichere uses to the transaction's database access
            // before anything is read or written.
            _AgruService.InitialisiereImplementation(dbZugriff);
            _AausService.InitialisiereImplementation(dbZugriff);
            _AttrService.InitialisiereImplementation(dbZugriff);
            _AeanService.InitialisiereImplementation(dbZugriff);
            _ArekService.InitialisiereImplementation(dbZugriff);
            _ArvkService.InitialisiereImplementation(dbZugriff);

            // Keys must be in place first, because every part below is saved with the agru and
            // aaus keys set here.
            _VergibSchluessel(dbZugriff, parameter, artikel);

            var fehler = new FehlerObjekt();
            // Parts are saved in the order agru, aaus, attr, EANs, Ek prices and Vk prices. Errors
            // are collected, and later parts are still saved after an earlier part fails.
            fehler.AddRange(_AgruService.Speichere(parameter, artikel.Grunddaten));
            fehler.AddRange(_AausService.Speichere(parameter, artikel.Ausfuehrung));
            if (artikel.Attribute != null)
            {
                fehler.AddRange(_AttrService.Speichere(parameter, artikel.Attribute));
            }
            // A null EAN or price list becomes an empty list, and only non-null Ek and Vk entries
            // are passed on.
            fehler.AddRange(_AeanService.SpeichereListe(parameter, artikel.AeanGroessenListe ?? new List<Aean>()));
            var preise = artikel.Artikelpreise?.Preise?.ToList() ?? new List<PreisPosition>();
            fehler.AddRange(_ArekService.SpeichereListe(parameter, preise.Where(p => p.Ek != null).Select(p => p.Ek).ToList()));
            fehler.AddRange(_ArvkService.SpeichereListe(parameter, preise.Where(p => p.Vk != null).Select(p => p.Vk).ToList()));
            return fehler;
        }

        /// <summary>
        /// Trägt die Schlüssel des Artikels und seiner Ausführung in alle Teile ein; die EANs
        /// bekommen den Lieferanten des Artikels, die Preise eines neuen Artikels den Status Neu.
        /// </summary>
        private void _VergibSchluessel(IDbZugriff dbZugriff, ServerParameter parameter, Artikel artikel)
        {
            var agru = artikel.Grunddaten;
            var aaus = artikel.Ausfuehrung;
            // A zero agru key marks a new article; only then is the key generator used and agru,
            // aaus and attr set to Neu.
            var neuerArtikel = agru.agru_key_agru == 0;
            if (neuerArtikel)
            {
                var generator = _SchluesselGeneratorAgru();
                generator.InitialisiereSchluesselGenerator(dbZugriff);
                agru.agru_key_agru = generator.HoleSchluesselFuer(parameter);
                agru.Status = ElementStatus.Neu;
                aaus.Status = ElementStatus.Neu;
                if (artikel.Attribute != null) { artikel.Attribute.Status = ElementStatus.Neu; }
            }

            // An aaus key of zero gets the highest existing aaus key of this agru plus one,
            // computed as int and then cast to byte. For example, existing keys 1, 2 and 4 give 5,
            // and no keys give 1. This also runs for a new agru, whose aaus with key zero
            // therefore gets 1.
            if (aaus.aaus_key_aaus == 0)
            {
                var vorhandene = _AausService.HoleAlleFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "aaus_key_agru", agru.agru_key_agru));
                aaus.aaus_key_aaus = (byte)(vorhandene.Select(x => (int)x.aaus_key_aaus).DefaultIfEmpty(0).Max() + 1);
                aaus.Status = ElementStatus.Neu;
                if (artikel.Attribute != null) { artikel.Attribute.Status = ElementStatus.Neu; }
            }

            // The foreign keys are overwritten on every save, for existing articles too, so aaus
            // and attr always carry the current agru and aaus keys.
            aaus.aaus_key_agru = agru.agru_key_agru;
            if (artikel.Attribute != null)
            {
                artikel.Attribute.attr_key_agru = agru.agru_key_agru;
                artikel.Attribute.attr_key_aaus = aaus.aaus_key_aaus;
            }

            foreach (var aean in artikel.AeanGroessenListe ?? new List<Aean>())
            {
                aean.aean_key_agru = agru.agru_key_agru;
                aean.aean_key_aaus = aaus.aaus_key_aaus;
                // EANs take the supplier key of the agru, whatever they carried before.
                aean.aean_key_lief = agru.agru_key_lief;
                // Ohne Änderungsdatum (Katalogimport) gilt der EAN als jetzt geändert; EanLoescher
                // löscht EANs nach diesem Datum.
                if (aean.aean_editdat == default(DateTime)) { aean.aean_editdat = DatumsBereitsteller.Jetzt(); }
            }

            // Price keys are set for existing articles too; only for a new article are the prices
            // also forced to Neu.
            foreach (var preis in artikel.Artikelpreise?.Preise ?? Enumerable.Empty<PreisPosition>())
            {
                if (preis.Ek != null) { preis.Ek.arek_key_agru = agru.agru_key_agru; preis.Ek.arek_key_aaus = aaus.aaus_key_aaus; }
                if (preis.Vk != null) { preis.Vk.arvk_key_agru = agru.agru_key_agru; preis.Vk.arvk_key_aaus = aaus.aaus_key_aaus; }
                // Die Preise eines neuen Artikels sind neu (der Katalogimport liefert sie ohne Status).
                if (neuerArtikel && preis.Ek != null) { preis.Ek.Status = ElementStatus.Neu; }
                if (neuerArtikel && preis.Vk != null) { preis.Vk.Status = ElementStatus.Neu; }
            }
        }
    }
}
