/*
 * Size range finder that never finds a range. ErmittleGroessengang does nothing,
 * GroessengangErmittelt always reads false and ignores assignments, and IstGgErmittlungMoeglich
 * returns true for any input.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen.EDI
{
    public class GgErmittlerUnbekannt : IGgErmittlerUnbekannt
    {
        /// <summary>
        /// A plain auto-property that this class never assigns itself.
        /// </summary>
        public Frgg Frgg { get; set; }

        public bool GroessengangErmittelt
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public void ErmittleGroessengang(ServerParameter serverParameter, IList<string> groessen, string ggFedas, string wgruFedas, string wgruEas)
        {
        }

        public bool IstGgErmittlungMoeglich(string wgruEas)
        {
            return true;
        }
    }
}
