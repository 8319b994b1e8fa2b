/*
 * Contract with two operations that each return a FehlerObjekt: updating Ambm data for an Artikel
 * from its Bestellkonditionen, and setting a decimal minimum order quantity on an Ambm for a given
 * keyLief.
 */
namespace Implementationen.EDI
{
    using GlobaleDefinitionen;

    public interface IArtikelAmbmService 
    {
        FehlerObjekt AktualisiereAmbm(ServerParameter serverParameter, Artikel aktuellerArtikel, Bestellkonditionen bestellkonditionen);

        FehlerObjekt SetzeMindesbestellmenge(Ambm ambm, int keyLief, decimal mindestbestellmenge);
    }
}
