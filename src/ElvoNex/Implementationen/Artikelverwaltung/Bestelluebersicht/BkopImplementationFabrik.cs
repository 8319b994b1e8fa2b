/*
 * Builds the bkop service on request by type.
 */
using System;
using ElvoNex.Implementationen.Buchungen;

namespace ElvoNex.Implementationen.Artikelverwaltung.Bestelluebersicht
{
    /// <summary>
    /// Erzeugt den Dienst der Auftragsköpfe (bkop) für die Bestellübersicht.
    /// </summary>
    public static class BkopImplementationFabrik
    {
        public static T Erzeuge<T>() where T : class
        {
            // Accepts any T that BkopImplementation can be assigned to, such as the class itself
            // or an interface it implements.
            if (typeof(T).IsAssignableFrom(typeof(BkopImplementation)))
            {
                return new BkopImplementation() as T;
            }
            // Any other type throws instead of returning null.
            throw new ArgumentException("Die Fabrik erzeugt keinen " + typeof(T).Name + ".");
        }
    }
}
