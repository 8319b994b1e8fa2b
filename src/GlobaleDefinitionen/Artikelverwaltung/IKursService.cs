using System.Collections.Generic;
using GlobaleDefinitionen;

namespace GlobaleDefinitionen.Artikelverwaltung
{
    /// <summary>
    /// Die Währungskurse (Tabelle kurs).
    /// </summary>
    public interface IKursService : IImplementation<Kurs>
    {
        /// <summary>
        /// Die Kurse zwischen den Währungen: der Kurs der Saison, sonst der allgemeine
        /// (Saison 0), sonst 1:1; jeder trägt keySaison in KeySaison.
        /// </summary>
        IList<Kurs> HoleSaisonkurseZuWaehrungen(ServerParameter parameter, IList<string> waehrungen, int keySaison);
    }
}
