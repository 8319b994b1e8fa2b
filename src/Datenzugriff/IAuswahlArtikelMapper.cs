using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Datenzugriff
{
    /// <summary>
    /// Mapper der Katalogartikelauswahl. Die Auswahl selbst kommt aus dem Webkatalog; der Mapper
    /// ist die Grundlage des Dienstes (ImplementationenBasis).
    /// </summary>
    public interface IAuswahlArtikelMapper : IDatenMapper<AuswahlArtikel>
    {
    }
}
