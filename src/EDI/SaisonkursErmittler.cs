/*
 * Returns exchange rates between a set of currencies for one season and keeps every loaded rate in
 * _Kurse, so repeated calls for the same currencies and season need no new service lookup.
 * HoleKurseFuer removes duplicate currencies, then either answers from the cache or loads rates,
 * adds the new ones and answers from the cache. InitialisiereDbZugriff passes database access on
 * to the rate service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using System.Diagnostics.CodeAnalysis;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen.Artikelverwaltung;
using GlobaleDefinitionen.Extensions;

namespace Implementationen.EDI
{
    public class SaisonkursErmittler : ISaisonkursErmittler
    {
        private readonly IKursService _KursImplementation; 
        protected IList<Kurs> _Kurse;
            
        public SaisonkursErmittler()
            : this(new KursImplementation())
        {
        }

        public SaisonkursErmittler(IKursService kursImplementation) {
            _KursImplementation = kursImplementation;
            _Kurse = new List<Kurs>();
        }

        public void InitialisiereDbZugriff(IDbZugriff dbZugriff) {
            _KursImplementation.InitialisiereImplementation(dbZugriff);
        }

        public IList<Kurs> HoleKurseFuer(ServerParameter parameter, IList<string> waehrungen, int keySaison) {
            var zuErmittelndeKurse =  waehrungen.Distinct().ToList();
            // If the cache holds, for every requested currency, a rate between requested currencies
            // for the season, it is used as is.
            if (!_SindKurseVorhanden(zuErmittelndeKurse, keySaison)) {
                return _HoleKurseFuer(parameter, zuErmittelndeKurse, keySaison);
            }
            return _ErmittleKurseFuer(zuErmittelndeKurse, keySaison);
        }

        bool _SindKurseVorhanden(IList<string> waehrungen, int keySaison) {
            // Example: for EUR and USD in season 3, a cached EUR to USD rate of season 3 covers
            // both; an EUR to CHF rate does not count, since CHF was not requested.
            return waehrungen.All(w => _Kurse.Any(x => x.KeySaison == keySaison && (x.kurs_waervon == w || x.kurs_waerin == w) && waehrungen.Contains(x.kurs_waervon) && waehrungen.Contains(x.kurs_waerin)));
        }

        IList<Kurs> _ErmittleKurseFuer(IList<string> waehrungen, int keySaison) {
            return _Kurse.Where(x => x.KeySaison == keySaison && waehrungen.Contains(x.kurs_waervon) && waehrungen.Contains(x.kurs_waerin)).ToList();
        }

        IList<Kurs> _HoleKurseFuer(ServerParameter parameter, IList<string> waehrungen, int keySaison) {
            var ermittelterKurs = _KursImplementation.HoleSaisonkurseZuWaehrungen(
                parameter,
                waehrungen,
                keySaison);
            if (ermittelterKurs != null && ermittelterKurs.Count > 0) {
                // Only rates whose season and currency pair are not yet cached are added, so the
                // cache holds no duplicates. The answer is then read back from the cache and can
                // be empty if the service returned nothing.
                _Kurse.AddRange(ermittelterKurs.Where(k => !_Kurse.Any(x => x.KeySaison == k.KeySaison && x.kurs_waervon == k.kurs_waervon && x.kurs_waerin == k.kurs_waerin)).ToList());
            }
            return _ErmittleKurseFuer(waehrungen, keySaison);
        }
    }
}
