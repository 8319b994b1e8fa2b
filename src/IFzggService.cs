using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Der Datendienst für die Zuordnung FEDAS-Warengruppe zu Referenzgrößengang (fzgg).
    /// </summary>
    public interface IFzggService : IImplementation<Fzgg>
    {
    }
}
