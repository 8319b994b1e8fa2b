/*
 * Loads all price bands once and gives each price position that has a Vk the band whose range
 * contains its target price. Positions without a Vk are left unchanged.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Die Preislage eines Verkaufspreises ist die der Tabelle prla, in deren Bereich
    /// (prla_von bis prla_bis) sein Sollpreis liegt; außerhalb aller Bereiche 0.
    /// </summary>
    public class PreislagenSetzer : IPreislagenSetzer
    {
        private readonly IImplementation<Prla> _PrlaService;

        /// <summary>
        /// Without a service, the bands come from the generic mapper.
        /// </summary>
        public PreislagenSetzer() : this(new ImplementationenBasis<Prla, IDatenMapper<Prla>>(new DatenMapper<Prla>()))
        {
        }

        public PreislagenSetzer(IImplementation<Prla> prlaService)
        {
            _PrlaService = prlaService;
        }

        public void SetzePreislagenIn(ServerParameter serverParameter, ObservableCollection<PreisPosition> preise)
        {
            var preislagen = _PrlaService.HoleAlle(serverParameter);
            foreach (var vk in preise.Where(p => p.Vk != null).Select(p => p.Vk))
            {
                // Both bounds count, and with overlapping bands the first one returned wins; a
                // target of 79.95 falls in a band from 50 to 99.99.
                var preislage = preislagen.FirstOrDefault(x => x.prla_von <= vk.arvk_vk_soll && vk.arvk_vk_soll <= x.prla_bis);
                vk.arvk_preislage = preislage?.prla_preislage ?? 0;
            }
        }
    }
}
