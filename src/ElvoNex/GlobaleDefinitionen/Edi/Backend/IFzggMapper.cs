using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace ElvoNex.GlobaleDefinitionen.Edi.Backend
{
    /// <summary>
    /// Der Mapper der Zuordnung FEDAS-Warengruppe zu Referenzgrößengang (fzgg).
    /// </summary>
    public interface IFzggMapper : IDatenMapper<Fzgg>
    {
    }
}
