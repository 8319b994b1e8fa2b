/*
 * Saves the changed purchase and sales prices of an article. Each price position hands its EK to
 * the arek service and its VK to the arvk service, and the errors of all saves are gathered in one
 * FehlerObjekt. InitialisiereImplementation gives both services the same database access and
 * belongs before Speichere.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert Preisstufen eines Artikels: je Preisposition den EK (arek) und den VK (arvk)
    /// nach ihrem Status.
    /// </summary>
    public class ArtikelpreiseImplementation : IArtikelpreiseService
    {
        private readonly IImplementation<Arek> _ArekService;
        private readonly IImplementation<Arvk> _ArvkService;

        /// <summary>
        /// Builds both services on the generic base class, each with a plain DatenMapper.
        /// </summary>
        public ArtikelpreiseImplementation()
            : this(new ImplementationenBasis<Arek, IDatenMapper<Arek>>(new DatenMapper<Arek>()),
                   new ImplementationenBasis<Arvk, IDatenMapper<Arvk>>(new DatenMapper<Arvk>()))
        {
        }

        public ArtikelpreiseImplementation(IImplementation<Arek> arekService, IImplementation<Arvk> arvkService)
        {
            _ArekService = arekService;
            _ArvkService = arvkService;
        }

        public void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            _ArekService.InitialisiereImplementation(dbZugriff);
            _ArvkService.InitialisiereImplementation(dbZugriff);
        }

        public FehlerObjekt Speichere(ServerParameter parameter, Artikelpreise artikelpreise)
        {
            var fehler = new FehlerObjekt();
            // A null Artikelpreise or a null Preise list saves nothing and returns an empty error
            // object.
            foreach (var preis in artikelpreise?.Preise ?? new System.Collections.ObjectModel.ObservableCollection<PreisPosition>())
            {
                // Only entries whose status is not Unveraendert reach the database, and a failing
                // EK save stops neither the VK save nor the later positions.
                if (preis.Ek != null && preis.Ek.Status != ElementStatus.Unveraendert)
                    fehler.AddRange(_ArekService.Speichere(parameter, preis.Ek));
                if (preis.Vk != null && preis.Vk.Status != ElementStatus.Unveraendert)
                    fehler.AddRange(_ArvkService.Speichere(parameter, preis.Vk));
            }
            return fehler;
        }
    }
}
