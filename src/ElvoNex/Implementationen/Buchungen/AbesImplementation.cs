/*
 * Service for the stock table abes; its three extra queries go unchanged to the abes mapper.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Buchungen
{
    /// <summary>
    /// Mindest-, Höchst- und Istbestände (Tabelle abes).
    /// </summary>
    public class AbesImplementation : ImplementationenBasis<Abes, IAbesMapper>, IAbesService
    {
        public AbesImplementation() : base(new AbesMapper())
        {
        }

        /// <summary>
        /// Delegates to the mapper, which selects the NOS rows for the supplier.
        /// </summary>
        public IList<Abes> HoleAlleNosDaten(ServerParameter parameter, int keyLief)
        {
            return Mapper.HoleAlleNosDaten(parameter, keyLief);
        }

        /// <summary>
        /// Passes the agru key and aaus key unchanged and returns the mapper's branch keys.
        /// </summary>
        public IList<int> ErmittleBereitsBelieferteFilialen(ServerParameter parameter, int keyAgru, byte keyAaus)
        {
            return Mapper.ErmittleBereitsBelieferteFilialen(parameter, keyAgru, keyAaus);
        }

        /// <summary>
        /// Same keys as above; the mapper decides which branches count as already disposed.
        /// </summary>
        public IList<int> ErmittleBereitsDisponierteFilialen(ServerParameter parameter, int keyAgru, byte keyAaus)
        {
            return Mapper.ErmittleBereitsDisponierteFilialen(parameter, keyAgru, keyAaus);
        }
    }
}
