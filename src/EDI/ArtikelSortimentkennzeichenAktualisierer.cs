/*
 * Validates a request to update article assortment marks identified by EAN and passes it to an
 * injected update service. A failed check, or any exception the service throws, comes back as a
 * returned error object instead. The parameterless constructor supplies the default service, and
 * the other one lets a caller pass its own.
 */
using System.Collections.Generic;
using System.Linq;
using Implementationen.EDI.Interfaces;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.WebService;

namespace Implementationen.EDI
{
    public class ArtikelSortimentkennzeichenAktualisierer : IArtikelSortimentkennzeichenAktualisierer
    {
        private readonly IAttrStkzAktualisiererService _AttrStkzAktualisiererService;

        public ArtikelSortimentkennzeichenAktualisierer()
            : this(new AttrStkzAktualisiererImplementation())
        {
        }

        public ArtikelSortimentkennzeichenAktualisierer(IAttrStkzAktualisiererService attrStkzAktualisiererService)
        {
            _AttrStkzAktualisiererService = attrStkzAktualisiererService;
        }

        /// <summary>
        /// Methode ruft die Artikel anhand der Eans ab und passt das Sortimentszeichen an wenn nötig.
        /// </summary>
        /// <param name="serverparameter">Die Serverparameter mit UserId Infos</param>
        /// <param name="eansMitStkz">Liste mit Eans und dem dazugehörigen SK1</param>
        /// <returns>Einen Fehlerstatus.</returns>
        public FehlerObjekt AktualisiereAlleArtikelnSortimentkennzeichen(ServerParameter serverparameter, IList<StkzEan> eansMitStkz)
        {
            // A null server parameter, a null list and an empty list all fail this check, and the
            // service is then not called.
            if (!_PrueferParameter(serverparameter, eansMitStkz))
            {
                var fehlerparameter = StaticsResourcen.Resourcen["UebergabeparameterIstLeer"];

                return new FehlerObjekt(fehlerparameter);
            }

            try
            {
                return _AttrStkzAktualisiererService.AktualisiereArtikelSortimentskennzeichen(serverparameter, eansMitStkz);
            }
            catch (System.Exception ex)
            {
                // Only the exception message is kept, so callers handle a thrown failure the same
                // way as a failed parameter check.
                return new FehlerObjekt(ex.Message);
            }
        }

        private bool _PrueferParameter(ServerParameter serverparameter, IEnumerable<StkzEan> eansMitStkz)
        {
            return serverparameter != null && eansMitStkz != null && eansMitStkz.Any();
        }
    }
}
