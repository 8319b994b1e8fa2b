/*
 * Saves an Impk together with its Impa and Impg lists, and loads the Impa and Impg rows that
 * belong to a given Impk. Saving runs as one transaction of a fresh database session. The Impk is
 * stored first, and the key it returns is copied into every Impa and Impg as impa_key_impk and
 * impg_key_impk. Then the Impa list is stored and, only if that succeeded, the Impg list. Loading
 * fills the Artikel and Groessen properties through equality filters on those key columns; read
 * failures are logged and leave empty lists instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class ImportArtikelImplementation : IImportArtikelImplementation
    {
        private static IDbSessionFactory _DbSessionFactory;
        /// <summary>
        /// A new session is created from the factory on each Speichere call, not once at
        /// construction.
        /// </summary>
        private readonly Func<IDbSession> _DbSession = () => _DbSessionFactory.CreateSession();

        private readonly IImpkService _ImpkService;
        private readonly IImpaService _ImpaService;
        private readonly IImpgService _ImpgService;

        public IList<Impa> Artikel { get; private set; }
        public IList<Impg> Groessen { get; private set; }

        public ImportArtikelImplementation() : this(new DbSessionFactory(), new ImpkImplementation(), new ImpaImplementation(), new ImpgImplementation())
        {
            
        }


        public ImportArtikelImplementation(IDbSessionFactory factory, IImpkService impkService, IImpaService impaService, IImpgService impgService)
        {
            _DbSessionFactory = factory;
            _ImpkService = impkService;
            _ImpaService = impaService;
            _ImpgService = impgService;
        }

        public FehlerObjekt Speichere(ServerParameter serverparameter, Impk kopf, IList<Impa> artikel, IList<Impg> groessen)
        {
            return _DbSession()
                .FuehreInTransaktionAus(_SpeichereImportArtikelInTransaktion(serverparameter, kopf, artikel, groessen));
        }

        /// <summary>
        /// Returns the work as a function so FuehreInTransaktionAus can run it with its own
        /// IDbZugriff. A null or failing result from the Impk save is returned unchanged, and
        /// nothing else is stored.
        /// </summary>
        private Func<IDbZugriff, FehlerObjekt> _SpeichereImportArtikelInTransaktion(ServerParameter parameter, Impk kopf, IList<Impa> artikel, IList<Impg> groessen)
        {
            return dbZugriff =>
                {
                    var fehlerObjekt = _SpeichereKopf(dbZugriff, parameter, kopf);
                    return fehlerObjekt != null && !fehlerObjekt.HatFehler()
                           ? _SpeichereArtikelUndGroessen(dbZugriff, parameter, kopf, artikel, groessen, fehlerObjekt.EingefuegterSchluessel)
                           : fehlerObjekt;
                };
        }

        private FehlerObjekt _SpeichereKopf(IDbZugriff dbZugriff, ServerParameter parameter, Impk kopf)
        {
            // Each service is bound to the same IDbZugriff handed in by the transaction before it
            // stores anything.
            _ImpkService.InitialisiereImplementation(dbZugriff);
            return _ImpkService.Speichere(parameter, kopf);
        }

        private FehlerObjekt _SpeichereArtikelUndGroessen(IDbZugriff dbZugriff, ServerParameter parameter, Impk kopf, IList<Impa> artikel, IList<Impg> groessen, string eingefuegterSchluessel)
        {
            // A null or empty key leaves the existing foreign keys untouched, and a non-numeric
            // key makes Int32.Parse throw. Example: the key 42 sets impa_key_impk and
            // impg_key_impk to 42 on every entry.
            if (!String.IsNullOrEmpty(eingefuegterSchluessel))
            {
                _TrageSchluesselInArtikelUndGroessenEin(Int32.Parse(eingefuegterSchluessel), artikel, groessen);
            }

            // Sizes are stored only after the article list succeeded; a failure there returns that
            // error object without storing any Impg.
            var fehlerObjekt = _SpeichereArtikel(dbZugriff, parameter, artikel);
            return fehlerObjekt != null && !fehlerObjekt.HatFehler()
                   ? _SpeichereGroessen(dbZugriff, parameter, groessen) 
                   : fehlerObjekt;
        }

        private void _TrageSchluesselInArtikelUndGroessenEin(Int32 impkKeyImpk, IEnumerable<Impa> artikel, IEnumerable<Impg> groessen)
        {
            artikel.Each(a => a.impa_key_impk = impkKeyImpk);
            groessen.Each(g => g.impg_key_impk = impkKeyImpk);
        }

        private FehlerObjekt _SpeichereArtikel(IDbZugriff dbZugriff, ServerParameter parameter, IList<Impa> artikel)
        {
            _ImpaService.InitialisiereImplementation(dbZugriff);
            return _ImpaService.SpeichereListe(parameter, artikel);
        }

        private FehlerObjekt _SpeichereGroessen(IDbZugriff dbZugriff, ServerParameter parameter, IList<Impg> groessen)
        {
            _ImpgService.InitialisiereImplementation(dbZugriff);
            return _ImpgService.SpeichereListe(parameter, groessen);
        }

        public void LadeFuer(ServerParameter serverparameter, Impk kopf)
        {
            if (serverparameter == null)
            {
                throw new ArgumentNullException("serverparameter");
            }

            if (kopf == null)
            {
                throw new ArgumentNullException("kopf");
            }

            // Articles load before sizes because the size step is skipped when no articles were
            // found.
            _HoleArtikelFuer(serverparameter, kopf);
            _HoleGroessenFuer(serverparameter, kopf);
        }

        private void _HoleArtikelFuer(ServerParameter serverparameter, Impk kopf)
        {
            try
            {
                var filter = _ErstelleImpaFilterFuer(kopf);
                Artikel = _ImpaService.HoleAlleFuerFilter(serverparameter, filter).ToList();
            }
            catch (Exception exception)
            {
                // A failed article read also resets Groessen, so the size step then sees no
                // articles and both properties end up as empty lists.
                LogSchreiber.SchreibeException(exception, serverparameter.UserId, "IPOS");
                Artikel = new List<Impa>();
                Groessen = new List<Impg>();
            }
        }

        private void _HoleGroessenFuer(ServerParameter serverparameter, Impk kopf)
        {
            try
            {
                // Returning early skips the size query when there are no articles to attach sizes
                // to.
                if (Artikel == null || !Artikel.Any()) { return; }
                var filter = _ErstelleImpgFilterFuer(kopf);
                Groessen = _ImpgService.HoleAlleFuerFilter(serverparameter, filter).ToList();
            }
            catch (Exception exception)
            {
                LogSchreiber.SchreibeException(exception, serverparameter.UserId, "IPOS");
                Groessen = new List<Impg>();
            }
        }

        private IList<Filterkriterium> _ErstelleImpaFilterFuer(Impk kopf)
        {
            // Matches rows whose impa_key_impk column equals the given Impk's impk_key_impk.
            return Filterkriterium.FilterkriterienFuer(Filtertyp.Vergleichsfilter, Operator.Gleich, "impa_key_impk", kopf.impk_key_impk);
        }

        private IList<Filterkriterium> _ErstelleImpgFilterFuer(Impk kopf)
        {
            return Filterkriterium.FilterkriterienFuer(Filtertyp.Vergleichsfilter, Operator.Gleich, "impg_key_impk", kopf.impk_key_impk);
        }
    }
}
