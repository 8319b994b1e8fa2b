using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Speichert Preisstufen eines Artikels (arek und arvk) nach ihrem Status.
    /// </summary>
    public interface IArtikelpreiseService
    {
        void InitialisiereImplementation(ElvoNex.Datenzugriff.IDbZugriff dbZugriff);

        FehlerObjekt Speichere(ServerParameter parameter, Artikelpreise artikelpreise);
    }
}
