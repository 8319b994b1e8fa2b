/*
 * Creates an article-number manager for a call, and checks the server parameter only for null.
 */
using System;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend;
using ElvoNex.GlobaleDefinitionen.Artikelverwaltung.Backend.Edi;
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Artikelverwaltung
{
    /// <summary>
    /// Erzeugt den Artikelnummernverwalter über der Tabelle agru.
    /// </summary>
    public class ArtikelnummerVerwalterErzeuger : IArtikelnummerVerwalterErzeuger
    {
        public IArtikelnummerVerwalter Erzeuge(ServerParameter serverParameter)
        {
            // A null parameter throws before anything is built.
            if (serverParameter == null) { throw new ArgumentNullException("serverParameter"); }
            // The default constructor gives the manager an empty number layout (arau) and its own
            // agru service.
            return new ArtikelnummerVerwalter();
        }
    }
}
