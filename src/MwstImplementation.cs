using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die Mehrwertsteuersätze des Mandanten mit dem Typ ihres Kennzeichens.
    /// </summary>
    public class MwstImplementation : ImplementationenBasis<Mwst, MwstMapper>, IMwstService
    {
        public MwstImplementation() : base(new MwstMapper())
        {
        }

        public ObservableCollection<Mwst> HoleFuerMandant(ServerParameter parameter)
        {
            return Mapper.HoleFuerMandant(parameter);
        }
    }
}
