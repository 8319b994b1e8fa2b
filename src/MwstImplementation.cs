using System.Collections.ObjectModel;
using System.Linq;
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

        /// <summary>
        /// Der Steuersatz des Mandanten, dessen Kennzeichen den Mehrwertsteuertyp hat.
        /// </summary>
        public Mwst HoleFuerMandantUndMwkzTyp(ServerParameter parameter, short mwkzTyp)
        {
            return Mapper.HoleFuerMandant(parameter).FirstOrDefault(m => m.mwkz_mwst_typ == mwkzTyp);
        }
    }
}
