using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Edifact
{
    /// <summary>
    /// Die Köpfe der eingelesenen Rechnungen (Tabelle invk).
    /// </summary>
    public class InvkImplementation : ImplementationenBasis<Invk, IDatenMapper<Invk>>, IInvkService
    {
        /// <summary>Eingelesen, noch nicht aktualisiert.</summary>
        public const byte StatusNeu = 0;

        /// <summary>Aktualisiert (Lieferant ermittelt); ihre Positionen werden zugeordnet.</summary>
        public const byte StatusAktualisiert = 1;

        public InvkImplementation() : base(new DatenMapper<Invk>())
        {
        }

        public InvkImplementation(IDatenMapper<Invk> mapper) : base(mapper)
        {
        }

        public ObservableCollection<Invk> HoleAlleMitStatus(ServerParameter serverParameter, byte status)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Feld, Operator.Gleich, "invk_status", status));
        }
    }
}
