/*
 * Turns a list of size strings into BriGroesseSuche records. The Grps table is tried first and the
 * Frgg table second. When a Groessengang is passed in, that Groessengang's rows are loaded and
 * each search size is matched against them. If neither table yields a match, or no Groessengang
 * was given, a Groessengang is first picked from the already cached rows and then, failing that,
 * by a service query, and the match is repeated. Two per-instance dictionaries cache the converted
 * rows per Groessengang and are also scanned when picking one, so results depend on earlier calls
 * on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Abbildungen;
using GlobaleDefinitionen.Abbildungen.Suche;

using Implementationen.EDI;
using Implementationen.EDI.Artikelimport;

namespace Implementationen
{
    /// <summary>
    /// _GrpsService is used below but not declared here, so it is inherited from
    /// StandardGroessengangErmittler, which receives grpsService through the base constructor.
    /// </summary>
    public class BridgeGroessengangErmittler : StandardGroessengangErmittler, IBridgeGroessengangErmittler
    {

        /// <summary>
        /// Service for the Frgg table, which is the second source after Grps.
        /// </summary>
        private readonly IFrggService _FrggService;

        /// <summary>
        /// Converted Grps rows keyed by Groessengang. Entries are only ever added, and an empty
        /// list is stored when nothing was loaded, so that key is not queried again. This cache is
        /// also scanned first by _ErmittleGroessengangAusGrpsDictionary.
        /// </summary>
        private readonly Dictionary<string, IList<BriGroesseSuche>> _GeladeneGroessenAusTabelleGrps;

        /// <summary>
        /// Same cache for Frgg rows, with the same rules, scanned by
        /// _ErmittleGroessengangAusFrggDictionary.
        /// </summary>
        private readonly Dictionary<string, IList<BriGroesseSuche>> _GeladeneGroessenAusTabelleFrgg;

        /// <summary>
        /// Wires concrete implementations; the four-argument constructor lets callers pass their
        /// own services.
        /// </summary>
        public BridgeGroessengangErmittler()
            : this(new GrpsImplementation(), new FrggImplementation(), new GroessengangSucher(), new FedasGroessengangErzeuger())
        {
        }

        public BridgeGroessengangErmittler(IGrpsService grpsService, IFrggService frggService, IGroessengangSucher groessengangSucher, IFedasGroessengangErzeuger fedasGroessengangErzeuger)
            : base(grpsService, groessengangSucher, fedasGroessengangErzeuger)
        {
            _FrggService = frggService;

            _GeladeneGroessenAusTabelleGrps = new Dictionary<string, IList<BriGroesseSuche>>();
            _GeladeneGroessenAusTabelleFrgg = new Dictionary<string, IList<BriGroesseSuche>>();
        }

        /// <summary>
        /// A null, empty or whitespace-only groessengang is treated as absent. The result can be
        /// null when neither table matches any search size on the path without a Groessengang.
        /// </summary>
        public IList<BriGroesseSuche> LadeGroessenFuer(ServerParameter serverParameter, string groessengang, IList<string> suchGroessen)
        {
            if (!string.IsNullOrWhiteSpace(groessengang))
            {
                return _LadeGroessenMitGroessengang(serverParameter, groessengang, suchGroessen);
            }

            return _LadeGroessenOhneGroessengang(serverParameter, suchGroessen);
        }

        /// <summary>
        /// Order is Grps, then Frgg, then the search without a Groessengang. That last step may
        /// settle on a different Groessengang than the one passed in, because it ignores the
        /// argument.
        /// </summary>
        private IList<BriGroesseSuche> _LadeGroessenMitGroessengang(ServerParameter serverParameter, string groessengang, IList<string> suchGroessen)
        {
            IList<BriGroesseSuche> geladeneGroessenGrps = _PruefeGroessenAnhandGrps(serverParameter, groessengang, suchGroessen);

            if (geladeneGroessenGrps != null)
            {
                return geladeneGroessenGrps;
            }

            IList<BriGroesseSuche> geladeneGroessenFrgg = _PruefeGroessenAnhandFrgg(serverParameter, groessengang, suchGroessen);

            if (geladeneGroessenFrgg != null)
            {
                return geladeneGroessenFrgg;
            }

            return _LadeGroessenOhneGroessengang(serverParameter, suchGroessen);
        }

        /// <summary>
        /// Returning null, not an empty list, is what tells the caller to try the next source; an
        /// empty or unloaded Groessengang counts as no match.
        /// </summary>
        private IList<BriGroesseSuche> _PruefeGroessenAnhandGrps(ServerParameter serverParameter, string groessengang, IEnumerable<string> suchGroessen)
        {
            IList<BriGroesseSuche> groessenListe = _HoleGroessenMitGroessengangAusTabelleGrps(serverParameter, groessengang);

            if (groessenListe == null || !groessenListe.Any())
            {
                return null;
            }

            return _PruefeVorhandeneGroessenAnhandGrps(groessenListe, suchGroessen);
        }

        /// <summary>
        /// Frgg counterpart of _PruefeGroessenAnhandGrps, with the same null contract.
        /// </summary>
        private IList<BriGroesseSuche> _PruefeGroessenAnhandFrgg(ServerParameter serverParameter, string groessengang, IEnumerable<string> suchGroessen)
        {
            IList<BriGroesseSuche> groessenListe = _HoleGroessenMitGroessengangAusTabelleFrgg(serverParameter, groessengang);

            if (groessenListe == null || !groessenListe.Any())
            {
                return null;
            }

            return _PruefeVorhandeneGroessenAnhandFrgg(groessenListe, suchGroessen);
        }

        /// <summary>
        /// Loads at most once per Groessengang and caches the result. Because an empty list is
        /// cached too, a second request for an unknown key skips the service call.
        /// </summary>
        private IList<BriGroesseSuche> _HoleGroessenMitGroessengangAusTabelleGrps(ServerParameter serverParameter, string groessengang)
        {
            if (_GeladeneGroessenAusTabelleGrps.ContainsKey(groessengang))
            {
                return _GeladeneGroessenAusTabelleGrps[groessengang];
            }

            IEnumerable<Grps> loadedGroessen = _HoleGroessenAusTabelleGrps(serverParameter, groessengang);
            IList<BriGroesseSuche> briGroessenListGrps = _WandleListeGrpsInBriGroesseSuche(loadedGroessen);

            _GeladeneGroessenAusTabelleGrps.Add(groessengang, briGroessenListGrps);

            return briGroessenListGrps;
        }

        /// <summary>
        /// Frgg counterpart of the Grps cache lookup, filling _GeladeneGroessenAusTabelleFrgg.
        /// </summary>
        private IList<BriGroesseSuche> _HoleGroessenMitGroessengangAusTabelleFrgg(ServerParameter serverParameter, string groessengang)
        {
            if (_GeladeneGroessenAusTabelleFrgg.ContainsKey(groessengang))
            {
                return _GeladeneGroessenAusTabelleFrgg[groessengang];
            }

            IEnumerable<Frgg> loadedGroessen = _HoleGroessenAusTabelleFrgg(serverParameter, groessengang);
            IList<BriGroesseSuche> briGroessenListFrgg = _WandleListeFrggInBriGroesseSuche(loadedGroessen);

            _GeladeneGroessenAusTabelleFrgg.Add(groessengang, briGroessenListFrgg);

            return briGroessenListFrgg;
        }

        /// <summary>
        /// Grps rows carry no reference Groessengang or origin, so refgg is null and herkunft is 0.
        /// A null input gives an empty list.
        /// </summary>
        private IList<BriGroesseSuche> _WandleListeGrpsInBriGroesseSuche(IEnumerable<Grps> listeGrps)
        {
            if(listeGrps != null)
            {
                return listeGrps.Select(groesse => _ErtelleBriSuchGroesse(groesse.grps_gg, null, 0, groesse.grps_pos_ref, groesse.grps_groesse, groesse.grps_druck, groesse.grps_originalgroesse)).ToList();
            }

            return new List<BriGroesseSuche>();
        }

        /// <summary>
        /// Frgg rows have no original size, so originalgroesse is set to string.Empty.
        /// </summary>
        private IList<BriGroesseSuche> _WandleListeFrggInBriGroesseSuche(IEnumerable<Frgg> listeFrgg)
        {
            if (listeFrgg != null)
            {
                return listeFrgg.Select(groesse => _ErtelleBriSuchGroesse(groesse.frgg_gg, groesse.frgg_refgg, groesse.frgg_herkunft, groesse.frgg_pos_ref, groesse.frgg_eingabegroesse, groesse.frgg_druckgroesse, string.Empty)).ToList();
            }

            return new List<BriGroesseSuche>();
        }

        /// <summary>
        /// For each search size in order, takes the first row whose eingabe, druck or original size
        /// equals it, and drops sizes with no row. For example, searching 38, 40 and 99 in a range
        /// holding 38 and 40 yields two records; searching only 99 yields null. A search size
        /// listed twice returns the same row twice.
        /// </summary>
        private IList<BriGroesseSuche> _PruefeVorhandeneGroessenAnhandGrps(IEnumerable<BriGroesseSuche> groessenListe, IEnumerable<string> suchGroessen)
        {
            IList<BriGroesseSuche> vorhandeneGroessen = suchGroessen.Select(suchGroesse => groessenListe.FirstOrDefault(x => x.eingabegroesse == suchGroesse || x.druckgroesse == suchGroesse || x.originalgroesse == suchGroesse)).Where(groesse => groesse != null).ToList();

            if (!vorhandeneGroessen.Any())
            {
                return null;
            }

            return vorhandeneGroessen;
        }

        /// <summary>
        /// Same as the Grps check but without originalgroesse, which is empty for Frgg rows anyway.
        /// </summary>
        private IList<BriGroesseSuche> _PruefeVorhandeneGroessenAnhandFrgg(IEnumerable<BriGroesseSuche> groessenListe, IEnumerable<string> suchGroessen)
        {
            IList<BriGroesseSuche> vorhandeneGroessen = suchGroessen.Select(suchGroesse => groessenListe.FirstOrDefault(x => x.eingabegroesse == suchGroesse || x.druckgroesse == suchGroesse)).Where(groesse => groesse != null).ToList();

            if (!vorhandeneGroessen.Any())
            {
                return null;
            }

            return vorhandeneGroessen;
        }

        /// <summary>
        /// Single equality filter on grps_gg. A null service result becomes an empty list.
        /// </summary>
        private IEnumerable<Grps> _HoleGroessenAusTabelleGrps(ServerParameter serverParameter, string groessengang)
        {
            List<Filterkriterium> filterListe = Filterkriterium.FilterkriterienFuer(Filtertyp.Originalgroesse, Operator.Gleich, "grps_gg", groessengang);

            IEnumerable<Grps> loadedGroessen = _GrpsService.HoleAlleFuerFilter(serverParameter, filterListe);

            if(loadedGroessen != null)
            {
                return loadedGroessen.ToList();
            }

            return new List<Grps>();
        }

        /// <summary>
        /// Same query against frgg_gg through the Frgg service.
        /// </summary>
        private IEnumerable<Frgg> _HoleGroessenAusTabelleFrgg(ServerParameter serverParameter, string groessengang)
        {
            List<Filterkriterium> filterListe = Filterkriterium.FilterkriterienFuer(Filtertyp.Originalgroesse, Operator.Gleich, "frgg_gg", groessengang);

            IEnumerable<Frgg> loadedGroessen = _FrggService.HoleAlleFuerFilter(serverParameter, filterListe);

            if (loadedGroessen != null)
            {
                return loadedGroessen.ToList();
            }

            return new List<Frgg>();
        }

        /// <summary>
        /// Plain mapping shared by both tables so that matching code can treat Grps and Frgg rows
        /// alike.
        /// </summary>
        private BriGroesseSuche _ErtelleBriSuchGroesse(string gg, string refGg, byte herkunft, byte posRef, string eingabeGroesse, string druckGroesse, string originalGroesse)
        {
            return new BriGroesseSuche()
            {
                gg = gg,
                refgg = refGg,
                herkunft = herkunft,
                pos_ref = posRef,
                eingabegroesse = eingabeGroesse,
                druckgroesse = druckGroesse,
                originalgroesse = originalGroesse
            };
        }

        /// <summary>
        /// The Frgg result is returned even when it is null, which is how LadeGroessenFuer can end
        /// up returning null.
        /// </summary>
        private IList<BriGroesseSuche> _LadeGroessenOhneGroessengang(ServerParameter serverParameter, IList<string> suchGroessen)
        {
            IList<BriGroesseSuche> geladeneGroessenGrps = _PruefeGroessenOhneGroessengangAnhandGrps(serverParameter, suchGroessen);

            if (geladeneGroessenGrps != null)
            {
                return geladeneGroessenGrps;
            }

            IList<BriGroesseSuche> geladeneGroessenFrgg = _PruefeGroessenOhneGroessengangAnhandFrgg(serverParameter, suchGroessen);

            return geladeneGroessenFrgg;
        }

        /// <summary>
        /// Once a Groessengang is found, the regular load-and-match path runs. If it came from the
        /// cache, that load is served from the cache as well.
        /// </summary>
        private IList<BriGroesseSuche> _PruefeGroessenOhneGroessengangAnhandGrps(ServerParameter serverParameter, IList<string> suchGroessen)
        {
            string groessengangAusTabelleGrps = _ErmittleGroessengangAusGrps(serverParameter, suchGroessen);

            if (groessengangAusTabelleGrps != null)
            {
                return _PruefeGroessenAnhandGrps(serverParameter, groessengangAusTabelleGrps, suchGroessen);
            }

            return null;
        }

        /// <summary>
        /// Frgg counterpart, used only after the Grps search without a Groessengang returned null.
        /// </summary>
        private IList<BriGroesseSuche> _PruefeGroessenOhneGroessengangAnhandFrgg(ServerParameter serverParameter, IList<string> suchGroessen)
        {
            string groessengangAusTabelleFrgg = _ErmittleGroessengangAusFrgg(serverParameter, suchGroessen);

            if (groessengangAusTabelleFrgg != null)
            {
                return _PruefeGroessenAnhandFrgg(serverParameter, groessengangAusTabelleFrgg, suchGroessen);
            }

            return null;
        }

        /// <summary>
        /// Cached ranges are checked before a service query. A Groessengang found by the query
        /// reaches the cache only through the later _PruefeGroessenAnhandGrps call.
        /// </summary>
        private string _ErmittleGroessengangAusGrps(ServerParameter serverParameter, IList<string> suchGroessen)
        {
            string maxGgAusGrps = _ErmittleGroessengangAusGrpsDictionary(suchGroessen, _GeladeneGroessenAusTabelleGrps);

            if(maxGgAusGrps != null)
            {
                return maxGgAusGrps;
            }

            maxGgAusGrps = _ErmittleGroessengangAusDerTabelleGrps(serverParameter, suchGroessen);

            if(maxGgAusGrps != null)
            {
                return maxGgAusGrps;
            }

            return null;
        }

        /// <summary>
        /// Same cache-then-query order for Frgg.
        /// </summary>
        private string _ErmittleGroessengangAusFrgg(ServerParameter serverParameter, IList<string> suchGroessen)
        {
            string maxGgAusFrgg = _ErmittleGroessengangAusFrggDictionary(suchGroessen, _GeladeneGroessenAusTabelleFrgg);

            if (maxGgAusFrgg != null)
            {
                return maxGgAusFrgg;
            }

            maxGgAusFrgg = _ErmittleGroessengangAusDerTabelleFrgg(serverParameter, suchGroessen);

            if (maxGgAusFrgg != null)
            {
                return maxGgAusFrgg;
            }

            return null;
        }

        /// <summary>
        /// A cached range qualifies when the number of its rows matching any search size equals the
        /// number of search sizes. With search 38 and 40 and rows 36, 38, 40 and 42, two rows match
        /// and the key is returned. The first qualifying entry wins, and Dictionary enumeration
        /// order is not specified, so with several qualifying ranges the pick is not defined by
        /// this code.
        /// </summary>
        private string _ErmittleGroessengangAusGrpsDictionary(IList<string> suchGroessen, Dictionary<string, IList<BriGroesseSuche>> geladeneGroessen)
        {
            foreach (KeyValuePair<string, IList<BriGroesseSuche>> kvp in geladeneGroessen)
            {
                IList<BriGroesseSuche> groessen = kvp.Value;

                IEnumerable<BriGroesseSuche> distinctGroessen = groessen.Where(x => suchGroessen.Any(suchGroesse => x.druckgroesse == suchGroesse || x.eingabegroesse == suchGroesse || x.originalgroesse == suchGroesse)).Distinct();

                if (distinctGroessen.Count() == suchGroessen.Count)
                {
                    return kvp.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Same counting rule for Frgg, comparing only druck and eingabe sizes.
        /// </summary>
        private string _ErmittleGroessengangAusFrggDictionary(IList<string> suchGroessen, Dictionary<string, IList<BriGroesseSuche>> geladeneGroessen)
        {
            foreach (KeyValuePair<string, IList<BriGroesseSuche>> kvp in geladeneGroessen)
            {
                IList<BriGroesseSuche> groessen = kvp.Value;

                IEnumerable<BriGroesseSuche> distinctGroessen = groessen.Where(x => suchGroessen.Any(suchGroesse => x.druckgroesse == suchGroesse || x.eingabegroesse == suchGroesse)).Distinct();

                if (distinctGroessen.Count() == suchGroessen.Count)
                {
                    return kvp.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// The filter and the number of search sizes go to the service. Among the returned
        /// candidates, the one with the smallest grps_gg under the default string ordering is
        /// chosen, so the result is deterministic for the same candidate list.
        /// </summary>
        private string _ErmittleGroessengangAusDerTabelleGrps(ServerParameter serverParameter, IList<string> suchGroessen)
        {
            IList<Filterkriterium> filterListe = _ErstelleFilterZumErmittelnDesGroessengangsAusGrps(suchGroessen);

            IList<Grps> alleMoeglichenGroessengaenge = _GrpsService.HoleDiePassendenGroessengaengeFuer(serverParameter, filterListe, suchGroessen.Count);

            if (alleMoeglichenGroessengaenge == null || !alleMoeglichenGroessengaenge.Any())
            {
                return null;
            }

            Grps er = alleMoeglichenGroessengaenge.OrderBy(x => x.grps_gg).First();

            return er.grps_gg;
        }

        /// <summary>
        /// Frgg counterpart, choosing the smallest frgg_gg among the candidates.
        /// </summary>
        private string _ErmittleGroessengangAusDerTabelleFrgg(ServerParameter serverParameter, IList<string> suchGroessen)
        {
            IList<Filterkriterium> filterListe = _ErstelleFilterZumErmittelnDesGroessengangsAusFrgg(suchGroessen);

            IList<Frgg> alleMoeglichenGroessengaenge = _FrggService.HoleDiePassendenGroessengaengeFuer(serverParameter, filterListe, suchGroessen.Count);

            if (alleMoeglichenGroessengaenge == null || !alleMoeglichenGroessengaenge.Any())
            {
                return null;
            }

            Frgg er = alleMoeglichenGroessengaenge.OrderBy(x => x.frgg_gg).First();

            return er.frgg_gg;
        }

        /// <summary>
        /// Builds one criterion per search size for each of the three size columns and groups each
        /// column's criteria with _ErstelleOrFilterListeMit. The three groups are then wrapped in
        /// one outer criterion. For 38 and 40 that is six single criteria in three groups under a
        /// single top-level entry.
        /// </summary>
        private IList<Filterkriterium> _ErstelleFilterZumErmittelnDesGroessengangsAusGrps(IList<string> suchGroessen)
        {
            List<Filterkriterium> filterkriterienAufEingabegroesse = suchGroessen.Select(g => _ErstelleFilterkriteriumFuer(g, "grps_groesse")).ToList();
            List<Filterkriterium> filterkriterienAufDruckgroesse = suchGroessen.Select(g => _ErstelleFilterkriteriumFuer(g, "grps_druck")).ToList();
            List<Filterkriterium> filterkriterienAufOriginalgroesse = suchGroessen.Select(g => _ErstelleFilterkriteriumFuer(g, "grps_originalgroesse")).ToList();

            Filterkriterium eingabegroessenFilter = _ErstelleOrFilterListeMit(filterkriterienAufEingabegroesse);
            Filterkriterium druckgroessenFilter = _ErstelleOrFilterListeMit(filterkriterienAufDruckgroesse);
            Filterkriterium originalgroessenFilter = _ErstelleOrFilterListeMit(filterkriterienAufOriginalgroesse);

            List<Filterkriterium> filterListeMitOrs = new List<Filterkriterium>
                                                      {
                                                          eingabegroessenFilter,
                                                          druckgroessenFilter,
                                                          originalgroessenFilter
                                                      };

            return new List<Filterkriterium>() { _ErstelleOrFilterListeMit(filterListeMitOrs) };
        }

        /// <summary>
        /// Same structure with only the eingabe and druck columns, matching the two fields compared
        /// for Frgg rows.
        /// </summary>
        private IList<Filterkriterium> _ErstelleFilterZumErmittelnDesGroessengangsAusFrgg(IList<string> groessen)
        {
            List<Filterkriterium> filterkriterienAufEingabegroesse = groessen.Select(x => _ErstelleFilterkriteriumFuer(x, "frgg_eingabegroesse")).ToList();
            List<Filterkriterium> filterkriterienAufDruckgroesse = groessen.Select(x => _ErstelleFilterkriteriumFuer(x, "frgg_druckgroesse")).ToList();

            Filterkriterium eingabegroessenFilter = _ErstelleOrFilterListeMit(filterkriterienAufEingabegroesse);
            Filterkriterium druckgroessenFilter = _ErstelleOrFilterListeMit(filterkriterienAufDruckgroesse);

            List<Filterkriterium> filterListeMitOrs = new List<Filterkriterium>
                                                      {
                                                          eingabegroessenFilter,
                                                          druckgroessenFilter,
                                                      };

            return new List<Filterkriterium>() { _ErstelleOrFilterListeMit(filterListeMitOrs) };
        }
    }
}
