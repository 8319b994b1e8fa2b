using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi
{
    /// <summary>
    /// Vergibt die Artikelnummer (agru_artnr) eines neuen Artikels.
    /// </summary>
    public interface IArtikelnummerVerwalter
    {
        void SetzeArtikelnummerIn(ServerParameter serverParameter, Artikel artikel, bool nummernkreisJeLieferant);
    }
}
