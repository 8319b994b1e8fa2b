/*
 * Reads the house currency as mans_waer of the first row the mans service returns; Initialisiere
 * passes the database access on to that service.
 */
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Hauswährung ist die Währung des Mandanten (mans_waer); ohne Eintrag "".
    /// </summary>
    public class ErmittlerHauswaehrung : IErmittlerHauswaehrung
    {
        private readonly IMansService _MansService;

        public ErmittlerHauswaehrung() : this(new MansImplementation())
        {
        }

        public ErmittlerHauswaehrung(IMansService mansService)
        {
            _MansService = mansService;
        }

        public void Initialisiere(ElvoNex.Datenzugriff.IDbZugriff dbZugriff)
        {
            _MansService.InitialisiereImplementation(dbZugriff);
        }

        public string ErmittleHauswaehrungFuer(ServerParameter serverParameter)
        {
            // No row, or a null field, gives an empty string, never null.
            return _MansService.HoleAlle(serverParameter).FirstOrDefault()?.mans_waer ?? string.Empty;
        }
    }
}
