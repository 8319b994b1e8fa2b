/*
 * Sets the aaus_nos_aktiv flag on the article variants that order positions refer to. For each
 * distinct pair of group and variant keys, the method finds the article carrying both keys. If its
 * flag is false or null, it asks the service to update it. Errors from every update are merged
 * into the returned object.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using Implementationen;
using GlobaleDefinitionen;

namespace Implementationen.EDI.Edifact
{
    public class NosAktivAktualisierer : INosAktivAktualisierer
    {
        private readonly IAausService _AausService;

        public NosAktivAktualisierer() : this(new AausImplementation()) { }

        public NosAktivAktualisierer(IAausService aausService)
        {
            _AausService = aausService;
        }

        public void InitialisiereNosAktivAktualisierer(IDbZugriff dbZugriff)
        {
            _AausService.InitialisiereImplementation(dbZugriff);
        }

        public FehlerObjekt AktualisiereNosFuer(ServerParameter serverParameter, IList<Ordp> ordpListe, IList<Artikel> artikelDatenListe)
        {
            var fehlerObjekt = new FehlerObjekt();
            // Anonymous types compare by value, so Distinct leaves each key pair once even when
            // many positions share it.
            var gefilterteBpaps = ordpListe.Select(p => new { p.KeyAgru, p.KeyAaus }).Distinct().ToList();

            foreach (var aausIds in gefilterteBpaps)
            {
                var artikel = artikelDatenListe.Where(x => x.Grunddaten.agru_key_agru == aausIds.KeyAgru).FirstOrDefault(y => y.Ausfuehrung.aaus_key_aaus == aausIds.KeyAaus);
                // Key pairs without a matching article are skipped without an error.
                if (artikel == null) { continue; }
                if (artikel.Ausfuehrung.aaus_nos_aktiv == false || artikel.Ausfuehrung.aaus_nos_aktiv == null)
                {
                    fehlerObjekt.AddRange(_AausService.AktualisiereNosAktivFuer(serverParameter, artikel.Ausfuehrung.aaus_key_aaus, artikel.Grunddaten.agru_key_agru));
                }
            }
            return fehlerObjekt;
        }
    }
}
