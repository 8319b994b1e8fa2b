/*
 * Contract that returns a bool for whether a KatalogArtikel's barcodes exist on other articles,
 * given keyAgru and keyAaus, with a read-only FehlerObjekt beside it.
 */
namespace Implementationen.EDI
{
    using GlobaleDefinitionen;
    using GlobaleDefinitionen.WebService;

    public interface IBarcodePruefer 
    {
        FehlerObjekt FehlerObjekt { get; }

        bool PruefeObBarcodesBeiAndernArtikelVorhandenSind(ServerParameter serverParameter, KatalogArtikel katalogArtikel, int keyAgru, byte keyAaus);
    }
}
