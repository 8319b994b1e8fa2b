using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi
{
    /// <summary>
    /// Vergibt die Artikelnummer (agru_artnr) eines neuen Artikels.
    /// </summary>
    public interface IArtikelnummerVerwalter
    {
        void SetzeArtikelnummerIn(ServerParameter serverParameter, Artikel artikel, bool nummernkreisJeLieferant);

        /// <summary>
        /// Die Stellen, die die Eigenschaft in der Artikelnummer belegt; 0, wenn sie nicht dazu gehört.
        /// </summary>
        int ErmittleEigenschaftsbreiteFuer(Artikeleigenschaft eigenschaft);
    }
}
