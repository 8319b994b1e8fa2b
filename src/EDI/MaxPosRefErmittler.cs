/*
 * Finds the highest size position of a size run. Both arguments are checked for null before
 * anything is loaded. It then loads the run's sizes through the service and returns the largest
 * grps_pos_ref, or 0 when the run has no sizes.
 */
using GlobaleDefinitionen;
using System;
using System.Linq;

namespace Implementationen.EDI
{
    public class MaxPosRefErmittler : IMaxPosRefErmittler
    {
        /// <summary>
        /// Size service; the parameterless constructor uses GrpsImplementation.
        /// </summary>
        private IGrpsService _GrpsService;

        public MaxPosRefErmittler()
        {
            _GrpsService = new GrpsImplementation();
        }

        public MaxPosRefErmittler(IGrpsService grpsService)
        {
            _GrpsService = grpsService;
        }

        public byte ErmittleMaxPosRefFuer(ServerParameter serverParameter,
                                          string gg)
        {
            _PruefeParameter(serverParameter, gg);

            var liste = _GrpsService.LadeGroessen(serverParameter, gg);

            // Returning early avoids Max, which throws on an empty sequence.
            if (liste.Count == 0)
            {
                return 0;
            }

            // Example: sizes with positions 1, 3 and 7 give 7.
            return liste.Max(x => x.grps_pos_ref);
        }

        private static void _PruefeParameter(
            ServerParameter serverParameter, string groessenGang)
        {
            if (serverParameter == null)
            {
                throw new ArgumentNullException("serverParameter");
            }

            if (groessenGang == null)
            {
                throw new ArgumentNullException("groessenGang");
            }
        }

    }
}
