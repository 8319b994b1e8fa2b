using System.Collections.Generic;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>
    /// Mindest-, Höchst- und Istbestände (Tabelle abes) mit den NOS-Abfragen.
    /// </summary>
    public interface IAbesMapper : IDatenMapper<Abes>
    {
        /// <summary>
        /// Die Bestände der NOS-Artikel (nosl) des Lieferanten, mit nosl_ohne_startvorgang.
        /// </summary>
        IList<Abes> HoleAlleNosDaten(ServerParameter parameter, int keyLief);

        /// <summary>
        /// Die Filialen, bei denen vom Artikel schon Ware eingegangen ist.
        /// </summary>
        IList<int> ErmittleBereitsBelieferteFilialen(ServerParameter parameter, int keyAgru, byte keyAaus);

        /// <summary>
        /// Die Filialen, für die der Artikel schon bestellt oder geliefert ist.
        /// </summary>
        IList<int> ErmittleBereitsDisponierteFilialen(ServerParameter parameter, int keyAgru, byte keyAaus);
    }
}
