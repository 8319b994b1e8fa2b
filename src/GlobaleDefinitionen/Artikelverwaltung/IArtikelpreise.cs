using System.Collections.ObjectModel;

namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Die Preisstaffel eines Artikels (je Größe ab arek_pos_ref ein Ek und ein Vk).
    /// </summary>
    public interface IArtikelpreise
    {
        ObservableCollection<PreisPosition> Preise { get; set; }
    }
}
