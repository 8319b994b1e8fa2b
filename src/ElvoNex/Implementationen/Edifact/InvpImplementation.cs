using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Positionen der eingelesenen Rechnungen (Tabelle invp).
    /// </summary>
    public class InvpImplementation : ImplementationenBasis<Invp, IDatenMapper<Invp>>, IInvpService
    {
        /// <summary>Noch keinem Wareneingang zugeordnet.</summary>
        public const byte StatusOffen = 0;

        /// <summary>Einer Position der Lieferavis (invp_key_dadp) zugeordnet.</summary>
        public const byte StatusZugeordnet = 1;

        public InvpImplementation() : base(new DatenMapper<Invp>())
        {
        }

        public InvpImplementation(IDatenMapper<Invp> mapper) : base(mapper)
        {
        }

        /// <summary>
        /// Die noch nicht zugeordneten Positionen einer Rechnung.
        /// </summary>
        public ObservableCollection<Invp> HoleOffeneFuer(ServerParameter serverParameter, int keyInvk)
        {
            return HoleAlleFuerFilter(serverParameter, new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "invp_key_invk", keyInvk),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Feld, Operator.Gleich, "invp_status", StatusOffen)
            });
        }
    }
}
