using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Die Preise eines Artikels: je Größe (Positionsreferenz) und Gültigkeitsdatum ein
    /// Einkaufs- und ein Verkaufspreis.
    /// </summary>
    [DataContract]
    public class Artikelpreise : Artikelverwaltung.IArtikelpreise
    {
        [DataMember] public ObservableCollection<PreisPosition> Preise { get; set; }

        /// <summary>
        /// Der zuletzt gültig gewordene Preis der Größe für die Filiale; ohne eigenen Preis der
        /// Filiale der für alle Filialen (0), sonst null. Die Preise sind Preissprünge: ein Preis
        /// gilt bis zu seiner Positionsreferenz, also zählt der Sprung mit der kleinsten
        /// Positionsreferenz ab der Größe.
        /// </summary>
        public PreisPosition ErmittleArtikelpreisFuer(int keyFili, byte posRef)
        {
            var preise = (Preise ?? new ObservableCollection<PreisPosition>())
                .Where(x => x.Vk != null && x.Vk.arvk_pos_ref >= posRef)
                .OrderBy(x => x.Vk.arvk_pos_ref)
                .ThenByDescending(x => x.Vk.arvk_ab)
                .ToList();
            return preise.FirstOrDefault(x => x.Vk.arvk_key_fili == keyFili)
                   ?? preise.FirstOrDefault(x => x.Vk.arvk_key_fili == 0);
        }
    }
}
