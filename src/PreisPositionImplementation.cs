/*
 * Reads the purchase rows (arek) and sales rows (arvk) of one article and combination key in two
 * queries, then pairs them in memory. Each sales row gets one PreisPosition, with its purchase row
 * chosen by position reference and validity start. InitialisiereImplementation must run first so
 * both data services have database access.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Liest die Preisstufen eines Artikels: je VK-Stufe (arvk, Filiale, Größe, ab) eine
    /// Preisposition mit dem EK (arek) derselben Größe, der am selben Tag oder zuletzt davor gilt.
    /// </summary>
    public class PreisPositionImplementation
    {
        private readonly IImplementation<Arek> _ArekService;
        private readonly IImplementation<Arvk> _ArvkService;

        public PreisPositionImplementation()
            : this(new ImplementationenBasis<Arek, IDatenMapper<Arek>>(new DatenMapper<Arek>()),
                   new ImplementationenBasis<Arvk, IDatenMapper<Arvk>>(new DatenMapper<Arvk>()))
        {
        }

        public PreisPositionImplementation(IImplementation<Arek> arekService, IImplementation<Arvk> arvkService)
        {
            _ArekService = arekService;
            _ArvkService = arvkService;
        }

        public void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            _ArekService.InitialisiereImplementation(dbZugriff);
            _ArvkService.InitialisiereImplementation(dbZugriff);
        }

        public ObservableCollection<PreisPosition> HoleArtikelpreiseFuer(ServerParameter parameter, int keyAgru, byte keyAaus)
        {
            var ek = _ArekService.HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "arek_key_agru", keyAgru),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "arek_key_aaus", keyAaus)
            });
            var vk = _ArvkService.HoleAlleFuerFilter(parameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "arvk_key_agru", keyAgru),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "arvk_key_aaus", keyAaus)
            });
            var preise = new ObservableCollection<PreisPosition>();
            foreach (var v in vk)
            {
                // The latest EK starting on or before the VK is preferred. With EK rows starting
                // at 10 and 40, a VK at 30 gets 10. A VK at 5 finds none before it and falls back
                // to the earliest, 10. Without any EK for the same position reference, Ek stays
                // null.
                var passenderEk = ek.Where(e => e.arek_pos_ref == v.arvk_pos_ref && e.arek_ab <= v.arvk_ab).OrderByDescending(e => e.arek_ab).FirstOrDefault()
                                  ?? ek.Where(e => e.arek_pos_ref == v.arvk_pos_ref).OrderBy(e => e.arek_ab).FirstOrDefault();
                // Positions start as unchanged because they are read straight from the database.
                preise.Add(new PreisPosition { Ek = passenderEk, Vk = v, Status = ElementStatus.Unveraendert });
            }
            return preise;
        }
    }
}
