/*
 * Creates, from the server parameters, the article number assigner that gives new articles their
 * number.
 */
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;
using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend
{
    /// <summary>
    /// Erzeugt den Artikelnummernverwalter des Mandanten.
    /// </summary>
    public interface IArtikelnummerVerwalterErzeuger
    {
        IArtikelnummerVerwalter Erzeuge(ServerParameter serverParameter);
    }
}
