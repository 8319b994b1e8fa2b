using ElvoNex.GlobaleDefinitionen.Edi.Backend;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff.Edi
{
    /// <summary>
    /// Liest die Zuordnung FEDAS-Warengruppe zu Referenzgrößengang (fzgg).
    /// </summary>
    public class FzggMapper : DatenMapper<Fzgg>, IFzggMapper
    {
    }
}
